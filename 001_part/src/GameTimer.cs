/*
 * Counts down the play time, showing whole seconds in the number and the remaining fraction of
 * fullTime on the slider, and calls TimeUp when the time reaches zero. AddTime extends endTime but
 * caps the remaining time at fullTime. LastTime switches to the item gauge sprite, and isLastTime
 * recognizes that sprite by its name.
 */
using UnityEngine;

public class GameTimer : MonoBehaviour 
{
	public VoidDelegate TimeUp;
	public delegate void VoidDelegate();
	
	public UISlider slider;
	public UIFilledSprite sprite;
	public NumberUI number;
	
	bool isPlay = false;
	
	Sfloat fullTime = Defines.FullTime; 
	Sfloat playTime = Defines.PlayTime;
	Sfloat currentTime = 0;
	Sfloat endTime = 0;
	Sfloat remainTime = 0;
	
	public void Initialize()
	{
		isPlay = false;
		sprite.spriteName = "time gauge";
		SetTimer(Defines.PlayTime, Defines.FullTime);
	}
	
	public void SetTimer(float t1, float t2)
	{
		playTime = t1;
		fullTime = t2;
		number.value = (int)playTime;
		remainTime = playTime;
		ChangeSlider();
	}
	
	public void StartTimer()
	{
		currentTime = 0;
		endTime = currentTime + playTime;
		isPlay = true;
	}
	
	public void StopTimer()
	{
		isPlay = false;
	}
	
	public bool isLastTime()
	{
		return (sprite.spriteName == "timegauge_item");
	}
	
	public void LastTime(float t)
	{
		sprite.spriteName = "timegauge_item";
		SetTimer(t, t);
		// SetTimer leaves endTime unchanged, so it is set here relative to the currentTime already
		// running.
		endTime = currentTime + t;
	}
	
	//오브젝트가 타임을 받아서 추가.
	public void AddTime(float t)
	{
		endTime += t;
		// For example, with fullTime 60 and 50 seconds left, AddTime(20) leaves 60 seconds, not
		// 70.
		if(endTime - currentTime > fullTime) endTime = fullTime + currentTime;
	}
	
	public void StopGame()
	{
		if(TimeUp != null) TimeUp();
	}
	
	void Update()
	{
		if(isPlay)
		{
			remainTime = endTime - currentTime;
			
			if(remainTime < 0)
				remainTime = 0;
			
			number.value = (int)remainTime;
			
			ChangeSlider();
			
			// While paused, endTime advances by the same step as currentTime, so the remaining
			// time stays the same.
			if(GameManager.Instance.isPause)
				endTime += Time.deltaTime;
			
			if(remainTime <= 0)
			{
				SDebug.Log("TimeUp");
				// isPlay stays true at zero, so TimeUp is raised every frame until StopTimer is
				// called.
				StopGame();
			}
			
			currentTime += Time.deltaTime;
		}
	}
	
	void ChangeSlider()
	{
		if(remainTime <= 0)
		{
			slider.sliderValue = 0;
		}
		else
		{
			slider.sliderValue = (float)remainTime / (float)fullTime;
		}
	}
}
