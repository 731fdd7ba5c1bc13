/*
 * Fills a gauge toward needcount, then switches to fever mode. When full, usecount is set to
 * fevercount and StartFeverTime fires. Each UseGauge call spends one use, and the last one makes
 * EndGauge reset every value and fire EndFeverTime. Slider moves are tweened over delay seconds,
 * and during fever ParticleFunction fires every 15 frames.
 */
using UnityEngine;

public class GaugeBar : MonoBehaviour 
{
	public StartDelegate StartFeverTime;
	public ParticleDelegate ParticleFunction;
	public EndDelegate EndFeverTime;

	public delegate void StartDelegate();
	public delegate void ParticleDelegate();
	public delegate void EndDelegate();

	int countFireworks = 0;

	bool isFull = false;
	bool isCustom = false;

	Sint count = 0;
	Sint needcount = 20;
	Sint usecount = 0;
	Sint fevercount = 5;
	Sint startnum = 0;
	Sint endnum = 0;
	Sfloat time = 0;
	Sfloat step = 0;
	Sfloat delay = 0.2f;

	public UISlider slider;

	public void Initialize()
	{
		InitValue();
		VectorUtil.localZero(slider.transform);
	}

	void InitValue()
	{
		isFull = false;
		isCustom = false;
		count = 0;
		usecount = 0;
		fevercount = 5;
		needcount = 20;
		startnum = 0;
		endnum = 0;
		time = 0;
		step = 0;
		slider.sliderValue = 0;
		countFireworks = 0;
	}

	public int RemainCount{get{return usecount;}}

	public int MaxCount()
	{
		return needcount;
	}

	public bool CheckFull(int num)
	{
		// Only predicts whether adding num would fill the gauge; count is not changed.
		if(count + num >= needcount)
		{
			return true;
		}
		
		return false;
	}

	public bool IsFullGauge()
	{
		return isFull;
	}

	public void AddGauge(int num)
	{
		SetGauge(count + num);
	}

	public void SetGauge(int num)
	{
		// Calls made during fever are ignored, so points gained then are dropped.
		if(!isFull)
		{
			SetTween(count, num);
			count = num;
			CheckFull();
		}
	}
	
	public void SetCustomGauge(int num)
    {
		isCustom = true;
		fevercount = num;
		needcount = num;
		SetGauge(num);
    }
	
	public void UseGauge()
	{
		SetTween(usecount, usecount-1);
		usecount--;
		
		if( usecount <= 0)
		{
			EndGauge();
		}
	}

	void UpdateGauge(float current)
	{
		float count;
		// The divisor depends on the mode; for example, during fever with fevercount 5, a current
		// value of 3 shows 0.6.
		if(!isFull)
		{
			count = (float)needcount;
		}
		else
		{
			count = (float)fevercount;
		}
		slider.sliderValue =  current / count;
	}

	void SetTween(int from, int to)
	{
		time = 0;
		step = 0;
		startnum = from;
		endnum = to;
	}

	public void EndGauge()
	{
		if(isFull)
		{
			InitValue();
			if(EndFeverTime!=null)EndFeverTime();
		}
	}
	
	void CheckFull()
	{
		if(count >= needcount)
		{
			usecount = fevercount;
			count = needcount;
			slider.sliderValue = 1;

			// isFull is set only after this callback, so StartFeverTime runs while IsFullGauge
			// still returns false.
			if(StartFeverTime!=null)StartFeverTime();
			
			isFull = true;
			UpdateGauge(needcount);
		}
	}
	
	void Update()
	{
		if(GameManager.Instance.isPause) return;

		if(isFull)
		{
			countFireworks += 1;
			if(countFireworks >= 15)
			{
				countFireworks = 0;
				if(ParticleFunction!=null)ParticleFunction();
			}
		}

		// step runs from 0 to 1 over delay (0.2 s); for example, 0.1 s after SetTween it is 0.5,
		// halfway from startnum to endnum.
		if(step < 1f)
		{
			time += Time.deltaTime;
			step = time/delay;
			if(step>=1f)
			{
				step = 1f;
			}
			UpdateGauge(Mathf.Lerp(startnum, endnum, step));
		}
	}
}
