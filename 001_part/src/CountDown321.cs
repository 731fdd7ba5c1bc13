/*
 * Pairs a one-shot sprite animation with the object's legacy animation so both start and stop
 * together, and the sprite's completion calls Stop.
 */
using UnityEngine;

public class CountDown321 : MonoBehaviour 
{
	public UISpriteAnimationCustom spriteanim;

	void Start()
	{

		spriteanim.loop = false;
		spriteanim.destroy = false;
		spriteanim.isAutoRewind = false;
		spriteanim.OnComplete = Stop;
		spriteanim.Stop();
		animation.Stop();

	}

	public void Stop()
	{
		spriteanim.Stop();
		animation.Stop();
	}


	public void Play()
	{
		spriteanim.Play();
		animation.Play();
	}

	void Update()
	{

	}
}
