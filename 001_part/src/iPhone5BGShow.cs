using UnityEngine;
using lormevex;


public class iPhone5BGShow : MonoBehaviour {

	public GameObject bgUp;
	public GameObject bgDown;
	
	// Use this for initialization
	void Start () {
		// On iPhone 5 the extra top and bottom background objects are hidden. Each one is checked
		// for existence first.
		if(Util.IsIPhone5()) {
			if ((bool)bgDown) {
				bgDown.SetActiveRecursively(false);
			}
			if ((bool)bgUp) {
				bgUp.SetActiveRecursively(false);
			} 
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
