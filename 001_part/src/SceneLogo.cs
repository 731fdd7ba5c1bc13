/*
 * Sets the camera's clear colour by platform, white on iPhone and black elsewhere, then loads the
 * SceneManager level one second later.
 */
using UnityEngine;

public class SceneLogo : MonoBehaviour {
	
	public Camera clearCamera = null;
	void Start () {

		Debug.Log(string.Format("SceneLogo"));
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			clearCamera.backgroundColor = Color.white;
		}
		else 
		{
			clearCamera.backgroundColor = Color.black;
		}
		
		Invoke("Go",1f);
	}
	
	
	void Go()
	{
		Debug.Log(string.Format("SceneLogo Go"));
		Application.LoadLevel("SceneManager");
	}
}
