/*
 * Shows the current floor number and eases the object's y toward a target, closing a tenth of the
 * remaining gap each frame and snapping to the target once within 0.1.
 */
using UnityEngine;

public class FloorDisplay : MonoBehaviour 
{
	public NumberUI display;
	
	bool isPlay = false;
	float ty = (int)Defines.scrollStartY;
	int padding = (int)Defines.floorHeight;
	int starty = (int)Defines.scrollStartY;
	Sfloat speed = .1f;
	
	public void Initialize()
	{
		starty = (int)Defines.scrollStartY;
		ty = starty;
		StopScroll();
		display.Initialize();
	}
	
	public void ChangeFloor(int i)
	{
		display.value = i;
		// Only floors up to 2 scroll; for example, floor 2 targets starty + 2 * padding.
		if(display.value<=2)
		{
			StartScroll(starty + padding * i);
		}
	}
	
	public void StartScroll(float value)
	{
		ty = value;
		isPlay = true;
	}
	
	public void StopScroll()
	{
		isPlay = false;
		VectorUtil.y(transform, ty );
	}
	
	void Update()
	{
		if(isPlay == true)
		{
			float dy =(float)speed * (ty-transform.position.y);
			VectorUtil.y(transform,transform.position.y + dy);
			
			if(Mathf.Abs(transform.position.y -ty)<0.1f)
			{
				StopScroll();
			}
		}
	}
}
