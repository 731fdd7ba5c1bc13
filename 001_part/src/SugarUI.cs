/*
 * Shows a sugar count through a NumberUI; AddSugar replays the object's animation and adds to the
 * number shown, and GetSugar reads that number back truncated to an int.
 */
using UnityEngine;

public class SugarUI : MonoBehaviour 
{
	public Sint Value = 0;
	public NumberUI number;

	public void Initialize()
	{
		number.value = 0;
		Value = 0;
	}

	public void SetSugar(int num)
	{
		number.value = num;
	}

	public void AddSugar(int num)
	{
		animation.Rewind();
		animation.Play();
		number.value += num;
	}

	public int GetSugar()
	{
		return (int)number.value;
	}
}
