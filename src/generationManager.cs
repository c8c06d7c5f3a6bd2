/*
 * Builds an endless run of pipe prefabs along z and keeps at most four of them alive. Start seeds
 * the list with the scene's opening pipe and three generated pipes. After that, Update adds one
 * pipe each time this object's z passes the stored threshold, and the threshold then moves to a
 * later pipe's end point. Difficulty is drawn from weights chosen by level time against
 * pipeTiming. The same object hands out power-ups on a 15-second cooldown, lays coin lanes while
 * the flying disk is active, and swaps in the baby cart pipe on request.
 */
using UnityEngine;
using System.Collections;
using System;

public class generationManager : MonoBehaviour 
{
	/// <summary>
	/// This script controls the level generation.
	/// </summary>
	public Transform[] easyPipeList, mediumPipeList, hardPipeList;
	/// <summary>
	/// Read in order: the index of the first entry at or above the clamped level time selects a
	/// weight level. Only levels 0 to 6 have weights.
	/// </summary>
	public float[] pipeTiming;
	public Transform[] powerUps;
	public Transform[] toys;
	/// <summary>
	/// Holds the active pipes, oldest first, and is trimmed back to four entries.
	/// </summary>
	ArrayList activePipeList;
	Vector3 lastEndPoint, nextEndPoint;
	float pipeThreshold;
	float distance;
	/// <summary>
	/// This starts at 0, so the first power-up becomes possible once Time.time reaches 15 seconds.
	/// </summary>
	float lastPowerUpTime;
	bool dontUpdateDistance = false;
	System.Random random = new System.Random();
	// Flying Disk Stuff
	// ##################
	public Transform babyCartPipe;
	public Transform coinPrefab;
	/// <summary>
	/// Holds the end point of the oldest active pipe. BabyCartLevel returns its z as a respawn
	/// position.
	/// </summary>
	Vector3 firstEndPoint;

	ArrayList coinPaths;
	Vector3 lastFramePos;
	Vector3 lastDeathPoint;

	bool flyingDisk;
	float height;
	/// <summary>
	/// Holds the z of the last coin spawned. It is not reset between flying disk sessions.
	/// </summary>
	float lastCoinZ;
	// ##################
	void Start ()
	{
		// Create the list of active pipes
		activePipeList = new ArrayList ();
		coinPaths = new ArrayList ();

		// Add the first opening pipe to the list
		Transform _pipe = GameObject.Find ("Master_Pipe_01").transform;
		activePipeList.Add (_pipe);

		// Set last Z point of that pipe (first pipe)
		lastEndPoint = GetEndPointOfPipe (_pipe);

		// Generate 3 new pipes
		GenerateNewPipe (3, false);
		// After three pipes are generated the list holds four, so index 0 is still the opening
		// pipe, and crossing its end triggers the first extra pipe.
		nextEndPoint = GetEndPointOfPipe ((Transform)activePipeList [0]);
		pipeThreshold = nextEndPoint.z;


		lastFramePos = transform.position;
	}
	
	void Update () 
	{
		// Pipe generation when a certain amount of pipes are remaining
		if (transform.position.z >= pipeThreshold) 
		{
			GenerateNewPipe (1, true);
		}

		if (flyingDisk == true) 
		{
			// Flying disk stuff
			if (transform.position.z - lastCoinZ > 23f) 
			{
				float tempX = 0;
				switch (random.Next (0, 3)) 
				{
				case 0 : tempX = -0.9f; break;
				case 1 : tempX = 0f; break;
				case 2 : tempX = 0.9f; break;
				}

				float tempZ = transform.position.z + 7f;
				Transform tempCoin = Instantiate (coinPrefab, new Vector3 (tempX, height - 0.2f, tempZ), coinPrefab.rotation) as Transform;
				coinPaths.Add (tempCoin);
				lastCoinZ = tempZ;
			}
		}
		lastFramePos = transform.position;
	}
	
	void GenerateNewPipe (int amount, bool updateThreshold) 
	{
		for (int i = 0; i < amount; i ++) 
		{
			int pipeDifficulty = GetPipeDifficulty ();
			
			Transform pipePrefab =  GetPipe (pipeDifficulty);

			// Each pipe starts at the previous pipe's end z, so the pipes chain end to end along
			// z.
			Transform newPipe = Instantiate (pipePrefab, new Vector3 (0f, 0f, lastEndPoint.z), pipePrefab.rotation) as Transform;
			
			activePipeList.Add (newPipe);
			lastEndPoint = GetEndPointOfPipe (newPipe);

			// Destroy end pipe if there are more than four
			if (activePipeList.Count > 4) 
			{
				Transform tempObject = (Transform)activePipeList [0];
				Destroy (tempObject.gameObject);
				activePipeList.RemoveAt (0);
			}
			
			// Set the next pipe endPoint to be the new threshold
			if (updateThreshold == true)
			{
				// Index 1 is the second-oldest pipe after trimming. It always exists once Start
				// has built four pipes.
				nextEndPoint = GetEndPointOfPipe ((Transform)activePipeList [1]);
				pipeThreshold = nextEndPoint.z;
			}
			// Set end point of first pipe for babyCart location
			firstEndPoint = GetEndPointOfPipe ((Transform)activePipeList [0]);
		}
	}


	
	int GetPipeDifficulty ()
	{
		int difficulty = 0;
		Vector3 weights = GetPipeWeights ();
		
		// The roll runs from 1 to 100, so the weights act as percentages. With weights (50, 50,
		// 0), a roll of 37 gives easy (0) and a roll of 73 gives medium (1).
		int randomNum = random.Next (1, 101); // max is exclusive

		if (randomNum <= weights.x) {
			difficulty = 0;
		} 
		else if (randomNum <= weights.x + weights.y) 
		{
			difficulty = 1;
		} 
		else 
		{
			difficulty = 2;
		}
		return difficulty;
	}
	
	Vector3 GetPipeWeights () 
	{
		int counter = 0;
		int level = 0;
		// Loop through the pipeTiming array to get the weights corresponding to the player's progess through the game
		foreach (float t in pipeTiming) 
		{
			// Clamping to the last entry guarantees a match once time exceeds every entry. For
			// example, with {10, 30, 60} both 45 s and 100 s give level 2. An empty array skips
			// the loop and leaves level 0.
			if (Mathf.Clamp (Time.timeSinceLevelLoad, 0f, pipeTiming [pipeTiming.Length - 1]) <= t) 
			{
				level = counter;
				break;
			}
			counter++;
		}

		// Lots of weights to play around with
		switch (level) 
		{
			case 0 : return new Vector3 (100f, 0f, 0f);
			case 1 : return new Vector3 (50f, 50f, 0f);
			case 2 : return new Vector3 (0f, 100f, 0f);
			case 3 : return new Vector3 (0f, 50f, 50f);
			case 4 : return new Vector3 (0f, 0f, 100f);
			case 5 : return new Vector3 (0f, 35f, 65f);
			case 6 : return new Vector3 (15f, 35f, 50f);
		}
		// Reached only when pipeTiming has more than seven entries and a level above 6 is
		// selected.
		throw new Exception ("GetPipeWeights() could not return a value.");
	}
	
	Transform GetPipe (int id)
	{
		switch (id) 
		{
		case 0 :
			int index = random.Next (0, easyPipeList.Length);
			return easyPipeList [index];
		case 1 :
			index = random.Next (0, mediumPipeList.Length);
			return mediumPipeList [index];
		case 2 :
			index = random.Next (0, hardPipeList.Length);
			return hardPipeList [index];
		}
		throw new Exception ("GetPipe() could not return a value.");
	}
	
	Vector3 GetEndPointOfPipe (Transform pipe)
	{
		// Search through pipe to find the pipes point lol
		foreach (Transform child in pipe) 
		{
			// Only direct children are checked. A pipe without a child tagged EndPoint throws.
			if (child.CompareTag ("EndPoint") == true)
				return child.position;
		}
		throw new Exception ("GetEndPoint() could not find a value.");
	}

	public bool SpawnPowerUp (out Transform powerUp)
	{
		// The cooldown uses Time.time, not level time.
		if (Time.time - lastPowerUpTime >= 15f)
		{
			powerUp = GetPowerUp ();
			lastPowerUpTime = Time.time;
			return true;
		}
		powerUp = null;
		return false;
	}

	Transform GetPowerUp () 
	{
		// The odds are 3 in 10 for powerUps[0], 1 in 10 each for powerUps[1] to powerUps[5], and 2
		// in 10 for a random toy. This needs at least six power-ups.
		int roll = random.Next (0, 10);
		Transform returnPowerUp = null;
		switch (roll)
		{
			case 0 : returnPowerUp = powerUps [0]; break;
			case 1 : returnPowerUp = powerUps [0]; break;
			case 2 : returnPowerUp = powerUps [0]; break;
			case 3 : returnPowerUp = powerUps [1]; break;
			case 4 : returnPowerUp = powerUps [2]; break;
			case 5 : returnPowerUp = powerUps [3]; break;
			case 6 : returnPowerUp = powerUps [4]; break;
			case 7 : returnPowerUp = powerUps [5]; break;
			case 8 : returnPowerUp = toys [random.Next (0, toys.Length)]; break;
			case 9 : returnPowerUp = toys [random.Next (0, toys.Length)]; break;
			default: throw new Exception ("GetPowerUp() could not return a value.");
		}
		return returnPowerUp;
	}

	public void FlyingDiskActive (float _height) 
	{
		height = _height;
		flyingDisk = true;
	}

	public void FlyingDiskInactive ()
	{
		flyingDisk = false;
		// The count is taken first because each RemoveAt(0) shrinks the list. The null check skips
		// coins that are already destroyed.
		int count = coinPaths.Count;
		for (int i = 0; i < count; i++) 
		{
			Transform tempCoin = (Transform)coinPaths [0];
			if (tempCoin != null) Destroy (tempCoin.gameObject);
			coinPaths.RemoveAt (0);
		}
	}

	/// <summary>
	/// Replaces the second-oldest pipe with the baby cart pipe at the same place. It returns the
	/// oldest pipe's end z, as recorded by the last GenerateNewPipe call.
	/// </summary>
	public float BabyCartLevel (Vector3 originalPos)
	{
		Transform tempPipe = (Transform)activePipeList [1];
		Transform newPipe = Instantiate (babyCartPipe, tempPipe.position, tempPipe.rotation) as Transform;
		Destroy (tempPipe.gameObject);
		activePipeList [1] = newPipe;

		return firstEndPoint.z;
	}

	public float DistanceIntoLevel ()
	{
		return distance;
	}


}
