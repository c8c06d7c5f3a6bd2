using UnityEngine;

public class rotate : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		transform.Rotate(-Vector3.forward, 360 * Time.deltaTime);
	}
}
