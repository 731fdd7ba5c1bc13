/*
 * Scrolls three background layers for parallax. depth1 eases toward the target y by speed times
 * the remaining gap each frame, and depth2 and depth3 follow at 0.6 and 0.3 of its y. StartScroll
 * also turns child BgObjects on or off by height and refreshes bgManager. Nothing moves while the
 * game is paused.
 */
using UnityEngine;

public class Scroll : MonoBehaviour 
{
	public GameObject depth1; // depth 1 background ( 1.0x speed )
	public GameObject depth2; // depth 2 background ( 0.6x speed )
	public GameObject depth3; // depth 3 background ( 0.3x speed )
	public UISlicedSprite blackWindow;
	public BgManager bgManager;
	
	Sfloat _speed = .1f;
	Sfloat ty = 0f;
	
	BgObject[] objs;

	bool isPlay = false;

	public float speed
	{
		get{ return _speed;}
		set{ _speed = value;}
	}

	public void StartScroll(float value)
	{
		ty = value;
		isPlay = true;
		UpdateObjects();
		bgManager.UpdateView();
	}

	public void StopScroll()
	{
		isPlay = false;
		// Snaps all layers to their final positions; for example, ty -600 puts depth2 at -360 and
		// depth3 at -180.
		VectorUtil.y(depth1.transform, ty);
		VectorUtil.y(depth2.transform, ty * 0.6f);
		VectorUtil.y(depth3.transform, ty * 0.3f);
	}

	public void Initialize()
	{
		ty = 0f;
		isPlay = false;
		_speed = .1f;
		VectorUtil.y(depth1.transform, ty);
		// At ty 0, every layer ratio gives 0, so one value serves all three layers.
		VectorUtil.y(depth2.transform, ty);
		VectorUtil.y(depth3.transform, ty);
		ScreenInversion(false);
		InitBgObject();
		bgManager.Initialize();
		UpdateObjects();
	}

	public void Reset()
	{
		ty = 0f;
		VectorUtil.y(depth1.transform, ty);
		VectorUtil.y(depth2.transform, ty);
		VectorUtil.y(depth3.transform, ty);
		ResetBgObject();

		ScreenInversion(false);
	}

	void InitBgObject()
	{
		// Children are collected once, and later Initialize calls reuse the same array.
		if(objs==null) objs = gameObject.GetComponentsInChildren<BgObject>();

		foreach(BgObject b in objs)
		{
			b.SelectType();
			b.gameObject.active = false;
			b.isPlay = true;
		}

	}

	void ResetBgObject()
	{
		foreach(BgObject b in objs)
		{
			b.isPlay = false;
			b.Reset();
		}
	}

	public void ScreenInversion(bool b)
	{
		if(b == true)
		{
			VectorUtil.x(blackWindow.transform, 0);
		}
		else
		{
			VectorUtil.x(blackWindow.transform, -1000);
		}

		blackWindow.enabled = b;
	}
	
	void Update()
	{
		if(GameManager.Instance.isPause) return;
		if(isPlay == true)
		{
			// With speed 0.1, depth1 at 0 and ty -100, the first frame moves to -10 and the next
			// to -19, closing in geometrically until within 0.1.
			float dy =(float)_speed * ((float)ty-depth1.transform.position.y);
			VectorUtil.y(depth1.transform,depth1.transform.position.y + dy);
			VectorUtil.y(depth2.transform,depth1.transform.position.y * 0.6f);
			VectorUtil.y(depth3.transform,depth1.transform.position.y * 0.3f);
			
			if(Mathf.Abs(depth1.transform.position.y -(float)ty)<0.1f)
			{
				StopScroll();
			}
		}
	}

	void UpdateObjects()
	{
		// active = y < 600
		foreach(BgObject b in objs)
		{
			// These checks run only from StartScroll and Initialize, not every frame, so objects
			// are toggled only at those calls.
			if(b.gameObject.transform.position.y<600f&&!b.gameObject.active)
			{
				b.gameObject.active = true;
			}
			if(b.gameObject.transform.position.y<-600f&&b.gameObject.active)
			{
				b.gameObject.active = false;
			}
		}
	}
}
