using UnityEngine;

public class MoveToMenu : MonoBehaviour {
	
	public int scene;
	public float time;
	private bool onlyOnce;
	
	// Use this for initialization
	void Start () 
	{
		onlyOnce = true;
		Invoke("LoadMenu", time);
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	
	void LoadMenu()
	{
		Application.LoadLevel(scene);
	}
}
