using UnityEngine;
using lormevex;


/// <summary>
/// Holds a camera reference. All of its methods are empty.
/// </summary>
public class iPhone5Camera : MonoBehaviour {
	

	public c_tk2dGameCamera tk_camera;
	
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
		
	}
	
	void updateiPhone5Resolution () {
	}
}
