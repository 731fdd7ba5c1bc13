/*
 * Shows the life count as a row of heart sprites plus a label. FixedUpdate copies GAME_DATA.life
 * into value on every physics step, and the value setter redraws the view. An optional add button
 * calls HeartFunction.
 */
using UnityEngine;
using System;
using lormevex;

public class HeartDisplay : MonoBehaviour
{
	public HeartDelegate HeartFunction;
	
	private int _value;
	
	public GameObject buttonHeartAdd;
	
	public UISprite[] heart;
	
	public UILabel addnum;

	public void Start()
	{
		Initialize();
	}
	
	public void Initialize()
	{
		value = GAME_DATA.life;
		
		// The listener check keeps repeated Initialize calls from adding the handler twice.
		if(buttonHeartAdd != null && buttonHeartAdd.GetComponent<UIEventListener>() == null){
			UIEventListener listener = UIEventListener.Get(buttonHeartAdd);
			listener.onClick += ClickButton;
		}
	}
	
	private void ClickButton(GameObject go)
	{
		if(go == buttonHeartAdd && HeartFunction != null){
			HeartFunction();
		}
	}
	
	public void UpdateView()
	{
		// Sprite i is shown only when value is above i, so a value of 3 shows sprites 0 to 2.
		for(int i = 0; i < heart.Length; i ++){
			if(value > i)
				heart[i].enabled = true;
			else
				heart[i].enabled = false;
		}
		
		if(addnum != null){
			// The label shows the extra count above five, MAX at exactly five, and otherwise the
			// refill time; for example, 7 shows +2.
			if(value > 5){
				addnum.text = "+" + (value-5);	
			}else if(value == 5) {
				addnum.text = "MAX ";	
			} else {
			   addnum.text = GetRemainTime(GAME_DATA.getLifeTick());
			}
		}
	}
	
	public int value
	{
		get {
			return _value;	
		}
		set {
			_value = value;
			UpdateView();
		}
	}
	
	void FixedUpdate()
	{
		value = GAME_DATA.life;
	}
	
	public string GetRemainTime(int second)
	{
		// A negative tick is shown as zero time and asks the server to recheck the tick.
		// ToS_CheckHeart limits this to one request until ReCheckLifeTick clears it a second
		// later.
		if(second < 0)
		{
			second = 0;
			
			if(!Defines.ToS_CheckHeart){
				Defines.ToS_CheckHeart = true;
				DevServer.checkLifeTick();	
				Invoke("ReCheckLifeTick", 1.0f);
			}
		} else if(second > 1000) 
		{
			// More than 1000 seconds also shows MAX.
			return "MAX ";	
		}
		
		// Here second is at most 1000, so the span is under 17 minutes and its Minutes and Seconds
		// parts cover it; for example, 125 gives 2 and 5.
		TimeSpan span = TimeSpan.FromSeconds(System.Convert.ToDouble(second));
		
		return string.Format(Defines.RemainTime[2], span.Minutes, span.Seconds);
	}
	
	/// <summary>
	/// Invoke calls this method by name, so renaming it would stop the flag from ever being
	/// cleared.
	/// </summary>
	public void ReCheckLifeTick()
	{
		Defines.ToS_CheckHeart = false;
	}
	
	public delegate void HeartDelegate();
}
