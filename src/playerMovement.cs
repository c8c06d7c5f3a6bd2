/*
 * Runs the player character. FixedUpdate moves the CharacterController forward by speed each step,
 * adding a gravity-clamped vertical velocity, or moves it flat at a multiplied speed while the
 * flying disk is on. Update turns keys or a swipe into a jump, a lane step or a slide, and mirrors
 * each one in Animator parameters on the player and, when it is active, the baby cart. Speed ramps
 * up at 50 and 100 seconds of level time. A blocked forward move with no immunity left ends the
 * run, unless the baby cart absorbs it. Power-ups arrive through BabyCart and FlyingDisk, which
 * are timed with Invoke and coordinated with generationManager, GameMenu and cameraMovement.
 */
using UnityEngine;
using System.Collections;

public class playerMovement : MonoBehaviour 
{

	/// <summary>
	/// This is reset to Running every Update before TouchInput, so a swipe acts for that single
	/// frame only.
	/// </summary>
	PlayerState currentState;
	public Transform[] characters;
	public Transform babyCartTransform;
	public Transform flyingDiskTransform;
	public Transform shadow;
	
	GameMenu gui;
	cameraMovement cam;
	playerCollision col;
	generationManager scene;

	CharacterController controller;
	/// <summary>
	/// Saved so that SlideInvoke and RemoveFlyingDisk can restore the collider after it is shrunk
	/// or lowered.
	/// </summary>
	float controllerHeight;
	float controllerCenter;

	Animator anim;
	Animator babyCartAnim;
	HashIDs hash;

	/// <summary>
	/// Counts FixedUpdate steps since the jump began. A landing is accepted only after 20 steps.
	/// </summary>
	float jumpFrames = 0f;
	/// <summary>
	/// Counts down once per grounded Update, so it measures frames, not seconds. Game over needs it
	/// to be exactly 0.
	/// </summary>
	float immunityFrames = 0f;

	public float gravity = 0.005f;
	public float jumpPower = 0.085f;
	public float startSpeed = 0.11f;
	public float midSpeed = 0.16f;
	public float highSpeed = 0.21f;
	public float flyingDiskHeight = 1.5f;
	public float flyingDiskSpeedMultiplier = 3f;
	float speed = 0.11f;
	/// <summary>
	/// Goes 0, 1, 2. SetSpeed increments it immediately, so each ramp starts only once.
	/// </summary>
	int speedStage = 0;
	float yVelocity;
	public bool jumping = false;
	bool sideStepping = false;
	bool sliding = false;
	bool dashing = false;
	public bool babyCart = false;
	public bool flyingDisk = false;
	bool gameOver = false;
	bool gameRestarting = false;
	/// <summary>
	/// The lane step ends when x equals this value exactly. Lerp returns the target exactly once
	/// its fraction reaches 1.
	/// </summary>
	float targetX;
	float x;

	Vector2 touchStartPos;
	float touchStart;
	System.Random random = new System.Random ();
	
	public enum PlayerState
	{
		Running,
		SteppingRight,
		SteppingLeft,
		Jumping,
		Sliding
	}

	/// <summary>
	/// Karma
	/// </summary>
	public float jumpAmt, rollAmt, flyingDiskAmt, babyCartAmt;


	void Start () 
	{
		// The PlayerPrefs "Character" value indexes characters and defaults to 0.
		characters [PlayerPrefs.GetInt ("Character")].gameObject.SetActive (true);

		controller = GetComponent<CharacterController> ();
		controllerHeight = controller.height;
		controllerCenter = controller.center.y;

		anim = GameObject.FindGameObjectWithTag ("Player").GetComponent<Animator> ();
		babyCartAnim = babyCartTransform.GetComponent<Animator> ();
		hash = GetComponent<HashIDs> ();

		gui = GameObject.FindGameObjectWithTag ("GUI").GetComponent<GameMenu> ();
		cam = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<cameraMovement> ();
		col = GetComponent<playerCollision> ();
		scene = GameObject.FindGameObjectWithTag ("SceneManager").GetComponent<generationManager> ();

		speed = startSpeed;

		// Make it so the player can't die for the first few seconds
		immunityFrames = 20f;
	}

	void Update () 
	{
		if (gameOver == true)
			return;
		currentState = PlayerState.Running;
		
		TouchInput ();
		
		// Stage 0 ramps to midSpeed at 50 s, and stage 1 ramps to highSpeed at 100 s. Stage 2 has
		// no further ramp.
		switch (speedStage) 
		{
			case 0: 
				if (Time.timeSinceLevelLoad >= 50f) 
					StartCoroutine (SetSpeed (startSpeed, midSpeed, Time.time));
					break;
			case 1: 
				if (Time.timeSinceLevelLoad >= 100f) 
					StartCoroutine (SetSpeed (midSpeed, highSpeed, Time.time));
					break;
		}

		if (flyingDisk == false) 
		{
			if (controller.isGrounded == true) 
			{
				if (immunityFrames > 0f) 
				{ 
					immunityFrames -= 1; 
				}

				// A jump needs the controller grounded and no jump in progress. Any slide is
				// cancelled first so the collider is full height.
				if (Input.GetKeyDown (KeyCode.Space) || currentState == PlayerState.Jumping) 
				{
					if (jumping == false) 
					{
						if (sliding == true) { SlideInvoke (); }
						jumpAmt += 1f;
						GooglePlayManager.Instance.jumpCount = (int)jumpAmt;
						shadow.gameObject.SetActive (false);
						col.PlaySound (1);
						jumpFrames = 0f;
						jumping = true;
						anim.SetBool (hash.jumping, true);
						if (babyCart == true) babyCartAnim.SetBool (hash.jumping, true);
	
						// Next(0, 2) yields 0 or 1 and picks one of two jump animation variants.
						anim.SetFloat (hash.randomNum, random.Next (0, 2));
						yVelocity = jumpPower;
					}
				} 
				else 
				{
					// Waiting 20 steps keeps the jump from ending on the frame it starts, while
					// the controller still reports grounded.
					if (jumping == true && jumpFrames >= 20f) 
					{
						jumping = false;
						shadow.gameObject.SetActive (true);
						anim.SetBool (hash.jumping, false);
						if (babyCart == true)
							babyCartAnim.SetBool (hash.jumping, false);
					}
				}

				if (sideStepping == true) 
				{
					if (transform.position.x == targetX) 
					{
						sideStepping = false;
						anim.SetBool (hash.sideStepping, false);
						if (babyCart == true)
							babyCartAnim.SetBool (hash.sideStepping, false);
						anim.SetFloat (hash.sideSpeed, 0f);
					}
				}
			}
			
			if (Input.GetKeyDown (KeyCode.D) || currentState == PlayerState.SteppingRight) 
			{
				// The lanes sit at -0.9, 0 and 0.9. A step is refused at the edge lane or while
				// another step is running.
				if (transform.position.x < 0.9f && sideStepping == false) 
				{
					anim.SetFloat (hash.sideSpeed, 1f);
					targetX = transform.position.x + 0.9f;
					StartCoroutine (SideStep (transform.position.x, Time.time, 1f));
				}
			} 
			else 
			{
				if (Input.GetKeyDown (KeyCode.A) || currentState == PlayerState.SteppingLeft) 
				{
					if (transform.position.x > -0.9f && sideStepping == false) 
					{
						anim.SetFloat (hash.sideSpeed, 0.5f);
						targetX = transform.position.x - 0.9f;
						StartCoroutine (SideStep (transform.position.x, Time.time, -1f));
					}
				}
			}
			
			// A slide is allowed in the air too, where it drives the player down. The collider
			// collapses to height 0 with center 0.075 until SlideInvoke restores it after one
			// second.
			if (Input.GetKeyDown (KeyCode.S) || currentState == PlayerState.Sliding) 
			{
				if (sliding == false) 
				{
					DashInvoke ();
					rollAmt += 1f;
					GooglePlayManager.Instance.rollCount = (int)rollAmt;
					col.PlaySound (1);
					yVelocity = -jumpPower;
	
					jumping = false;
					anim.SetBool (hash.jumping, false);
					if (babyCart == true)
						babyCartAnim.SetBool (hash.jumping, false);
	
					controller.height = 0f;
					controller.center = new Vector3 (controller.center.x, 0.075f, controller.center.z);
					sliding = true;
					anim.SetBool (hash.sliding, true);
					if (babyCart == true)
						babyCartAnim.SetBool (hash.sliding, true);
					// The integer Range excludes its maximum, so this gives 0 or 1.
					anim.SetFloat (hash.randomNum, UnityEngine.Random.Range (0, 2));
					Invoke ("SlideInvoke", 1f);
				}
			}

			// Zero forward velocity means something blocked the move. This check runs only off the
			// flying disk.
			if (controller.velocity.z == 0f && immunityFrames == 0f) { GameOver (); }
		} 
		else if (flyingDisk == true) 
		{
			if (sideStepping == true) 
			{
				if (transform.position.x == targetX) 
				{
					sideStepping = false;
					anim.SetBool (hash.sideStepping, false);
					anim.SetFloat (hash.sideSpeed, 0f);
				}
			}

			if (Input.GetKeyDown (KeyCode.D) || currentState == PlayerState.SteppingRight) 
			{
				if (transform.position.x < 0.9f && sideStepping == false) 
				{
					anim.SetFloat (hash.sideSpeed, 1f);
					targetX = transform.position.x + 0.9f;
					StartCoroutine (SideStep (transform.position.x, Time.time, 1f));
				}
			} 
			else 
			{
				if (Input.GetKeyDown (KeyCode.A) || currentState == PlayerState.SteppingLeft) 
				{
					if (transform.position.x > -0.9f && sideStepping == false) 
					{
						anim.SetFloat (hash.sideSpeed, 0.5f);
						targetX = transform.position.x - 0.9f;
						StartCoroutine (SideStep (transform.position.x, Time.time, -1f));
					}
				}
			}
		}
	}

	void FixedUpdate () 
	{
		if (flyingDisk == false) 
		{
			// Velocities are per physics step and not scaled by time. With jumpPower 0.085 and
			// gravity 0.005, the rise lasts 17 steps before falling, capped at -0.075 per step.
			yVelocity = Mathf.Clamp (yVelocity - gravity, -0.075f, 0.2f);
			// Object moving forward using controller
			controller.Move (new Vector3 (0f, yVelocity, speed));
		
			// Set how long to clear a jump
			if (jumpFrames < 20f) { jumpFrames += 1f; }
		} 
		else if (flyingDisk == true) 
		{
			// No vertical move is made here. FlyUp sets the height directly.
			controller.Move (new Vector3 (0f, 0f, speed * flyingDiskSpeedMultiplier));
		}
	}

	void GameOver () 
	{
		// The baby cart works as a shield. It is removed, the player is moved to the z returned by
		// BabyCartLevel, and the run continues.
		if (babyCart == true) 
		{
			RemoveBabyCart ();
			transform.position = new Vector3 (transform.position.x, transform.position.y, scene.BabyCartLevel (transform.position));
			gui.StartCoroutine ("BabyCartFlash");
			return;
		}
		if (gameOver == false) 
		{
			gameOver = true;
			shadow.gameObject.SetActive (false);
			cam.StartCoroutine ("MoveCamToPlayer");
			col.PlaySound (2);
	
			// The next FixedUpdate clamps this to -0.075, pushing the player down, while speed 0
			// stops forward motion.
			yVelocity = -200f;
	
			anim.SetBool (hash.dead, true);
			anim.SetBool (hash.sliding, false);
			anim.SetBool (hash.jumping, false);
			anim.SetBool (hash.dashing, false);
			anim.SetBool (hash.sideStepping, false);
			speed = 0f;
			anim.SetFloat (hash.speed, 0f);
			gui.StartCoroutine ("OnGameOver");
		}
	}

	public void LifeUsed () 
	{
		gameRestarting = true;
		shadow.gameObject.SetActive (true);
		anim.SetBool (hash.dead, false);
		cam.StartCoroutine ("ContinueGame");
		// gameOver stays true, so Update is skipped until ContinueGame runs.
		transform.position = new Vector3 (transform.position.x, 0f, scene.BabyCartLevel (transform.position));
	}
	
	/// <summary>
	/// Restores the speed of the current stage, which is already the target speed of any ramp that
	/// began. It grants 60 frames of immunity.
	/// </summary>
	public void ContinueGame () 
	{
		gameOver = false;
		switch (speedStage) 
		{
			case 0: speed = startSpeed; break;
			case 1: speed = midSpeed; break;
			case 2: speed = highSpeed; break;
		}
		anim.SetFloat (hash.speed, speed);

		immunityFrames = 60f;
	}

	IEnumerator FlyUp () 
	{
		float startTime = Time.time;
		// The fraction grows with time from the start, so y reaches the disk height exactly after
		// one second.
		while (transform.position.y != flyingDiskHeight)
		{
			transform.position = new Vector3 (transform.position.x, Mathf.Lerp (transform.position.y, flyingDiskHeight, Time.time - startTime), transform.position.z);
			yield return null;
		}
	}

	void SlideInvoke () 
	{
		sliding = false;
		anim.SetBool (hash.sliding, false);
		if (babyCart == true)
			babyCartAnim.SetBool (hash.sliding, false);
		controller.height = controllerHeight;
		controller.center = new Vector3 (controller.center.x, controllerCenter, controller.center.z);
	}

	void DashInvoke () 
	{
		dashing = false;
		anim.SetBool (hash.dashing, false);
	}

	/// <summary>
	/// The ramp lasts 4 seconds. A game over stops it, and ContinueGame then sets the final speed.
	/// </summary>
	IEnumerator SetSpeed (float from, float to, float startTime) 
	{ 
		speedStage += 1;
		while (speed != to && gameOver == false) 
		{
			speed = Mathf.Lerp (from, to, (Time.time - startTime)/4f);
			anim.SetFloat (hash.speed, speed);
			yield return null;
		}
	}

	IEnumerator SideStep (float _x, float _time, float _direction) 
	{
		DashInvoke ();
		sideStepping = true;
		// Gives a small hop while stepping.
		yVelocity = 0.025f;

		anim.SetBool (hash.sideStepping, true);
		if (babyCart == true)
			babyCartAnim.SetBool (hash.sideStepping, true);

		while (transform.position.x != targetX) 
		{
			// The step completes in 0.2 seconds. From 0.06 seconds on (fraction 0.3), a side
			// raycast checks for a blocking object.
			x = Mathf.Lerp (_x , targetX, (Time.time - _time) * 5f);
			// On a hit, the return to the starting lane takes over, and sideStepping stays true
			// until x reaches targetX, which is reset to the start.
			if ((Time.time - _time) * 5f >= 0.3f && PerformSideRaycast (_direction)) { StartCoroutine (SideStepFailed (x, _x, _time)); break; }
			transform.position = new Vector3 (x , transform.position.y, transform.position.z);
			yield return null;
		}
	}

	IEnumerator SideStepFailed (float _from, float _to, float _time) 
	{
		// When GameMenu.LifeThresholdDown returns false, the run ends.
		if (gui.LifeThresholdDown () == false)
		{
			GameOver ();
			StopCoroutine ("SideStepFailed");
		}
		dashing = true;
		anim.SetBool (hash.dashing, true);
		col.PlaySound (2);
		Invoke ("DashInvoke", 2f);
		targetX = _to;
		while (transform.position.x != _to) 
		{
			// The fraction still uses the step's start time, so the return reaches the starting
			// lane 0.2 seconds after the step began.
			x = Mathf.Lerp (_from, _to, (Time.time - _time) * 5f);
			transform.position = new Vector3 (x , transform.position.y, transform.position.z);
			yield return null;
		}
	}

	bool PerformSideRaycast (float _direction)
	{
		// Casts 0.2 units sideways. Hits on coins and power-ups do not count as blocking.
		Ray ray = new Ray (transform.position, new Vector3 (_direction, 0f, 0f));
		RaycastHit hit = new RaycastHit ();
		if (Physics.Raycast (ray, out hit, 0.2f))
		{
			if (hit.transform.CompareTag ("Coin") == true || hit.transform.CompareTag ("PowerUp") == true)
					return false;
			else 
				return true;
		}
		return false;
	}

	void TouchInput() 
	{
		// Only the first touch is read. On release, moves of 2.4 pixels or less are ignored. The
		// angle runs counterclockwise from the right: 45–135° jumps, 135–225° steps left, 225–315°
		// slides, and anything else steps right. An angle exactly on a boundary selects nothing.
		if (Input.touchCount > 0) 
		{
			Touch touch = Input.touches [0];
			switch (touch.phase)
			{
				case TouchPhase.Stationary :
					break;
				case TouchPhase.Began : 
					touchStartPos = Input.touches [0].position;
					touchStart = Time.time;
					break;
				case TouchPhase.Ended :
					
					float timeTaken = Time.time - touchStart;
					float distance = (Input.touches [0].position - touchStartPos). magnitude;
					Vector2 touchVect = (Input.touches [0].position - touchStartPos);

					if (touchVect.magnitude > 2.4f) 
					{		
						touchVect.Normalize ();
						float angle = Mathf.Atan2 (touchVect.y, touchVect.x) * Mathf.Rad2Deg;
					
					if (angle < 0f) angle += 360;
					if (angle > 45f && angle < 135f) 
					{
						angle = 90f;
						currentState = PlayerState.Jumping;
					} 
					else if (angle > 135f && angle < 225f) 
					{
							angle = 180f;
							currentState = PlayerState.SteppingLeft;
					} 
					else if (angle > 225f && angle < 315f) 
					{
							angle = 270f;
							currentState = PlayerState.Sliding;
					} 
					else if (angle > 315f || angle < 45f) 
					{
							angle = 0f;
							currentState = PlayerState.SteppingRight;
					}
					}
					break;
			}
		}
	}
	
	/// <summary>
	/// A repeat pickup restarts the removal timer instead of stacking it.
	/// </summary>
	public void BabyCart (float time) 
	{
		babyCart = true;
		babyCartAmt += 1f;
		GooglePlayManager.Instance.babyCart = (int)babyCartAmt;
		anim.SetBool (hash.babyCart, true);
		babyCartTransform.gameObject.SetActive (true);
		CancelInvoke ("RemoveBabyCart");
		Invoke ("RemoveBabyCart", time);
	}

	public void RemoveBabyCart () {
		babyCart = false;
		anim.SetBool (hash.babyCart, false);
		anim.SetBool (hash.sliding, false);
		anim.SetBool (hash.jumping, false);
		anim.SetBool (hash.dashing, false);
		anim.SetBool (hash.sideStepping, false);
		babyCartTransform.gameObject.SetActive (false);
	}

	/// <summary>
	/// The baby cart is dropped first, and its timer cancelled, so the two power-ups are never
	/// active together. The collider center is lowered to a third, and coin spawning begins at the
	/// disk height.
	/// </summary>
	public void FlyingDisk (float time) 
	{
		if (babyCart == true)
		{
			CancelInvoke ("RemoveBabyCart");
			RemoveBabyCart ();
		}
		flyingDisk = true;
		StartCoroutine (FlyUp ());
		anim.SetBool (hash.flyingDisk, true);
		flyingDiskTransform.gameObject.SetActive (true);
		controller.center = new Vector3 (controller.center.x, controllerCenter / 3f, controller.center.z);
		scene.FlyingDiskActive (flyingDiskHeight);
		CancelInvoke ("RemoveFlyingDisk");
		Invoke ("RemoveFlyingDisk", time);
	}

	public void RemoveFlyingDisk () 
	{
		// Moves the player to the z returned by BabyCartLevel, clears the coin lane and grants 20
		// frames of immunity.
		transform.position = new Vector3 (transform.position.x, transform.position.y, scene.BabyCartLevel (transform.position));
		flyingDisk = false;
		anim.SetBool (hash.flyingDisk, false);
		flyingDiskTransform.gameObject.SetActive (false);
		controller.center = new Vector3 (controller.center.x, controllerCenter, controller.center.z);
		scene.FlyingDiskInactive ();
		immunityFrames = 20f;
	}
}
