/*
 * Moves the camera after the runner, keeping it 2.25 units behind on z, easing x toward the runner
 * and easing height toward one of four bands picked from the runner's y. When the run ends,
 * MoveCamToPlayer freezes that following, waits a quarter second and glides to a close-up.
 * ContinueGame must be called afterwards to snap back behind the runner and resume following.
 */
using UnityEngine;
using System.Collections;

public class cameraMovement : MonoBehaviour {

	public Transform obj;
	private playerMovement player;

	private float y;
	private float smooth = 5;
	private bool dead;
	private bool flyingDisk;
	Vector3 originalPosition;
	Quaternion originalRotation;

	void Start () 
	{
		player = obj.GetComponent<playerMovement>();

		y = 1.3f;
	}
	
	void Update () 
	{
		// While dead, following stops so it cannot overwrite the close-up movement.
		if (dead) return;

		Vector3 playerPosition = obj.position;
		bool playerJumping = player.jumping;
		// For example, y 0.8 while not jumping eases toward 1.9. Jumping between 0.6 and 1.5
		// matches no branch, so the height from the last frame is kept.
		if(playerPosition.y >= 1.5f){
		  y = Mathf.Lerp(transform.position.y, 3.0f, smooth * Time.deltaTime);
		}else if (playerPosition.y >= 0.6f && !playerJumping){
		  y = Mathf.Lerp(transform.position.y, 1.9f, smooth * Time.deltaTime);
		}else if(playerPosition.y < 0.6f && playerPosition.y > -0.1f){
		   y = Mathf.Lerp(transform.position.y, 1.3f, smooth * Time.deltaTime);	
		}else if(playerPosition.y <= -0.1f){
		   y = Mathf.Lerp(transform.position.y, 0.7f, smooth * Time.deltaTime);
		}

		float x = Mathf.Lerp(transform.position.x, obj.position.x, smooth * Time.deltaTime);
		Vector3 newPosition = new Vector3(x, y, obj.position.z - 2.25f);
		transform.position = newPosition;
			
	}

	public IEnumerator MoveCamToPlayer()
	{
		dead = true;
		yield return new WaitForSeconds(.25f);

		Vector3 target = new Vector3(obj.position.x, obj.position.y + .25f, obj.position.z - 1.15f);

		float now = Time.time;
		while(transform.position != target)
		{
			// The blend factor grows with elapsed time and is clamped at 1, so the camera lands
			// exactly on target about one second after starting and the loop ends.
			transform.position = Vector3.Lerp(transform.position, target, Time.time - now);
			yield return null;
		}
	}

	public IEnumerator ContinueGame()
	{
		float now = Time.time;
		transform.position = new Vector3(obj.position.x, 1.3f, obj.position.z - 2.25f);
		dead = false;
		yield return null;
	}
}
