/*
 * Turns the box collider on when the flag is true and off when it is false.
 */
using UnityEngine;

public class ButtonWall : MonoBehaviour
{
	public void Enable(bool b)
	{
		if(b){
			GetComponent<BoxCollider>().enabled = true;
		}else{
			GetComponent<BoxCollider>().enabled = false;
		}
	}
}
