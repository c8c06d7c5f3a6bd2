/*
 * Gives this object's GUITexture a new random color about every tenth of a second, and does
 * nothing if no GUITexture is attached.
 */
using UnityEngine;

/// <summary>
/// Changes the GUI texture color randomly.
/// </summary>
public class RandomizeColor : MonoBehaviour 
{
	GUITexture me;
	float count = 0;
		
	void Start () 
	{ 
		me = gameObject.GetComponent<GUITexture>(); 
	}
	
	void Update () 
	{	
		if (me != null) 
		{
			count += Time.deltaTime;
			
			if (count > 0.1f)
			{
				count = 0;
				// Each channel falls between 0.1 and 0.9.
				me.color = new Color (Random.Range (0.1f, 0.9f), Random.Range (0.1f, 0.9f), Random.Range (0.1f, 0.9f));
			}
		}
	}
}
