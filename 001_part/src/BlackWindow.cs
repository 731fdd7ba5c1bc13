/*
 * Fades a full-screen sprite between transparent and opaque with HOTween and reports each finished
 * fade through FadeFunction. Here FadeIn makes the screen opaque (alpha 0 to 1 in 0.3 s), and
 * FadeOut clears it (1 to 0 in 0.5 s). Play and Stop show and hide the window around the fades.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class BlackWindow : MonoBehaviour
{
	public enum Type
	{
		FadeOut,
		FadeIn,	
	}
	public delegate void FadeDelegate(Type type);
	public FadeDelegate FadeFunction;
	
	public UISprite sprite;
	/// <summary>
	/// Records which fade is running, so that the shared OnComplete callback can report the right
	/// Type.
	/// </summary>
	private Type step = Type.FadeIn;

	public void FadeIn()
	{
		step = Type.FadeIn;
		sprite.alpha = 0f;
		StartTween(0, 1, 0.3f);
	}
	
	public void FadeOut()
	{
		step = Type.FadeOut;
		sprite.alpha = 1f;
		StartTween(1, 0, 0.5f);
	}
	
	void StartTween(int from, int to, float time)
	{
		HOTween.To(sprite, time, new TweenParms().Prop("alpha", to).AutoKill(true).OnStepComplete(OnComplete).Ease(EaseType.Linear));
	}
	
	/// <summary>
	/// Runs when the tween finishes. A caller must set FadeFunction before starting a fade, or the
	/// finished fade goes unreported.
	/// </summary>
	void OnComplete()
	{
		if (step == Type.FadeIn)
		{
			if(FadeFunction!=null)
			{
				FadeFunction(Type.FadeIn);
			}
		}
		else
		{
			if(FadeFunction!=null)
			{
				FadeFunction(Type.FadeOut);
			}
		}
			
	}

	public void Play()
	{
		this.gameObject.SetActiveRecursively(true);
		VectorUtil.localx(this.gameObject.transform, 0f);
	}
	public void Stop()
	{
		// Stop moves the window 1000 units aside on local x before deactivating it; Play puts it
		// back at 0.
		VectorUtil.localx(this.gameObject.transform, 1000f);
		this.gameObject.SetActiveRecursively(false);
	}
}
