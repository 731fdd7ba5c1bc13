/*
 * Plays a non-looping sprite animation at random idle moments: while it is stopped, each fixed
 * step has a one-in-five chance to start it.
 */
using UnityEngine;

public class PenguinAnim : MonoBehaviour 
{
	public UISpriteAnimationCustom spriteanim;

	void Start()
	{
		spriteanim.loop = false;
		spriteanim.destroy = false;
		spriteanim.isAutoRewind = true;
	}

	void FixedUpdate()
	{
		if(spriteanim.isPlay == false)
		{
			if(Random.Range(0,5) == 0)
			{
				spriteanim.Play();
			}
		}
	}
}
