using UnityEngine;
using lormevex;


/// <summary>
/// All methods here are empty, so attaching it has no effect.
/// </summary>
public class iPhone5Scale : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	void updateiPhone5Resolution () {
	}
	
	// Update is called once per frame
	void Update () {
	
		
	}
}
