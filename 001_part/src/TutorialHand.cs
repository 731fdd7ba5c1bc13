/*
 * Shows a tutorial hand and plays its animation. Step 1 plays clip1 and any other step plays
 * clip2. SetVisible changes activation only when the state differs from the requested one.
 */
using UnityEngine;

public class TutorialHand : MonoBehaviour
{
	public AnimationClip clip1;
	public AnimationClip clip2;
	
	public void Initialize()
	{
		SetVisible(false);
	}
	
	public void PlayStep(int step)
	{
		SetVisible(true);
		if(step == 1){
			animation.clip = clip1;
		}else{
			animation.clip = clip2;
		}
		
		animation.Play();
	}
	
	public void SetVisible(bool b)
	{
		if(b)
		{
			if(gameObject.active == false){
				gameObject.SetActiveRecursively(b);
			}
		}
		else
		{
			if(gameObject.active){
				gameObject.SetActiveRecursively(b);
			}
		}
	}
}
