/*
 * Animates the life icons toward a target count. The life setter only records the target, and
 * FixedUpdate moves animnum one icon at a time, playing the add clip or the remove clip. While
 * isComplete is false, no new step starts until Complete is called, and Complete then takes the
 * next step at once.
 */
using UnityEngine;

public class GameLife : MonoBehaviour 
{
	const int maxnum = 4;
	
	public Vector3 viewPos;
	public AnimationControl[] lifeAnims;
	public UnityEngine.AnimationClip clipAdd;
	public UnityEngine.AnimationClip clipRemove;
	
	int lifenum = 0;
	int animnum = 0;
	
	bool isComplete = true;

	public int life
	{
		set{lifenum = value;}
	}

	void FixedUpdate()
	{
		if(isComplete == true)
		{
			if(lifenum > animnum)
			{
				AddLife();
			}
			else
			{
				RemoveLife();
			}
		}
	}

	public void Initialize()
	{
		isComplete = true;
		lifenum = 0;
		animnum = 0;
		SetVisible(lifenum);
		viewPos.y = -400 - Defines.iPhone5ShiftSize;
		gameObject.transform.position = viewPos;
	}
	
	public void SetVisible(int num)
	{
		for(int i=0;i<lifeAnims.Length;i++)
		{
			if(num>i)
				lifeAnims[i].Visible(true);
			else
				lifeAnims[i].Visible(false);
		}
	}

	public void AddLife()
	{
		// animnum is capped at maxnum (4), so a target of 6 still shows four icons, and further
		// calls do nothing.
		if(lifenum >= animnum && animnum < maxnum)
		{
			isComplete = false;
			lifeAnims[animnum].anim.animation.clip = clipAdd;
			lifeAnims[animnum].Play();
			animnum++;
		}
	}
	
	public void RemoveLife()
	{
		if(lifenum < animnum && animnum > 0)
		{
			isComplete = false;
			// animnum counts the icons shown, so the last shown icon is at index animnum-1.
			lifeAnims[animnum-1].anim.animation.clip = clipRemove;
			lifeAnims[animnum-1].Play();
			animnum--;
		}
	}
	
	public void Complete()
	{
		isComplete = true;
		
		if(lifenum > animnum)
		{
			AddLife();
		}
		if(lifenum < animnum)
		{
			RemoveLife();
		}
	}
}
