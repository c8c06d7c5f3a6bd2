using UnityEngine;
using System.Collections;
using System;

public class levelManager : MonoBehaviour 
{
	/// <summary>
	/// Controls the spawning of powerups and coins within 1 pipe. (therefore the script name)
	/// </summary>
	public int amtToSpawn;
	public Transform[] coinPaths;
	public Transform powerUpSpawn;
	generationManager manager;

	ArrayList paths = new ArrayList ();
	
	void Start () 
	{
		manager = GameObject.FindGameObjectWithTag ("SceneManager").GetComponent<generationManager> ();
		foreach (Transform t in coinPaths) 
		{
			paths.Add (t);
		}
		StartCoroutine (SpawnCoins ());
		if (powerUpSpawn != null) SpawnPowerUp ();
	}

	IEnumerator SpawnCoins () 
	{
		while (amtToSpawn != 0) 
		{
			//Pick random value
			int index = UnityEngine.Random.Range (0, paths.Count);
			
			//Assign value to t
			Transform t = (Transform)paths [index];
			
			//Set t to active
			t.gameObject.SetActive (true);
			
			//Remove the transform at "index" from the list.
			paths.RemoveAt (index);

			//Decrement amount 
			amtToSpawn -= 1;

			yield return null;
		}
	}

	void SpawnPowerUp () 
	{
		Transform temp = null;
		if (manager.SpawnPowerUp (out temp) == true)
			Instantiate (temp, powerUpSpawn.position, temp.rotation);
	}
}
