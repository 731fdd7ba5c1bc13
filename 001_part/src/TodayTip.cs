/*
 * Shows or hides a tip panel and sets its label text.
 */
using UnityEngine;

public class TodayTip : MonoBehaviour 
{
	public UILabel label;
	public void SetVisible(bool b)
	{
		gameObject.SetActiveRecursively(b);
	}
	
	public void SetTip(string text)
	{
		label.text = text;
	}
}
