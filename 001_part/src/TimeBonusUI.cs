/*
 * Plays the bonus animations by type: ONE starts anim1, and TWO starts both anim1 and anim2.
 * Initialize stops both.
 */
using UnityEngine;

public class TimeBonusUI : MonoBehaviour
{
	public enum Type{
		ONE = 0,
		TWO,
	}
	
	public AnimationControl anim1;
	public AnimationControl anim2;
	
	public void Initialize()
	{
		anim1.Stop();
		anim2.Stop();
	}
	
	public void Play(Type type)
	{
		switch(type){
			case Type.ONE:
				anim1.Play();
				break;
			case Type.TWO:
				anim1.Play();
				anim2.Play();
				break;
		}
	}
}
