/*
 * Mutes this object's AudioSource when the SoundDisabled preference equals 1.
 */
using UnityEngine;

public class setSound : MonoBehaviour 
{	
	void Awake ()
	{
		int soundEnabled = PlayerPrefs.GetInt ("SoundDisabled");
		if (soundEnabled == 1) transform.GetComponent <AudioSource> ().volume = 0f;

	}
}
