/*
 * Shows level, experience, gold and money. The plain setters clear the NumberUI animate flag and
 * the Animation setters set it. SetInfo, including the zeroing in Initialize, uses the animated
 * setters.
 */
using UnityEngine;

public class MyInfo : MonoBehaviour
{
	public UILabel _level;
	public UILabel _exp;
	public UISlider _slider;

	public NumberUI gold_n;
	public NumberUI money_n;
	
	public void Initialize(){
		SetInfo( 0, 0.0f, 0, 0 );
	}

	public void SetLevel(int num) {
		_level.text = num.ToString();
	}

	/// <summary>
	/// exp is a fraction passed straight to the slider, and the percent is truncated, so 0.457
	/// shows 45%.
	/// </summary>
	public void SetExp(float exp) {
		_slider.sliderValue = exp;
		_exp.text = (int)(exp * 100f) + "%";
	}

	public void SetGold(int num) {
		gold_n.animate.isChange = false;
		gold_n.value = num;
	}

	public void SetMoney(int num) {
		money_n.animate.isChange = false;
		money_n.value = num;
	}

	public void SetMoneyAnimation(int num) {
		money_n.animate.isChange = true;
		money_n.value = num;
	}
	public void SetGoldAnimation(int num) {
		gold_n.animate.isChange = true;
		gold_n.value = num;
	}

	public void SetInfo(int lv, float exp, int gold, int money) {
		SetLevel( lv );
		SetExp( exp );
		SetMoneyAnimation( money );
		SetGoldAnimation( gold );
	}
}
