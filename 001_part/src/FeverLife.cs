/*
 * Shows a row of life icons: Initialize moves the object to viewPos and hides every icon, SetLife
 * shows the first num icons, and RemoveLife plays one icon's animation.
 */
using UnityEngine;

public class FeverLife : MonoBehaviour 
{
	public Vector3 viewPos;
	public AnimationControl[] life;

	public void Initialize()
	{
		gameObject.transform.position = viewPos;
		for(int i=0;i<life.Length;i++)
		{
			life[i].Visible(false);
		}
	}

	public void SetLife(int num)
	{
		for(int i=0;i<life.Length;i++)
		{
			if(num>i)
				life[i].Visible(true);
			else
				life[i].Visible(false);
		}
	}

	public void RemoveLife(int num)
	{
		if(life.Length<= num)return;
		life[num].Play();
	}
}
