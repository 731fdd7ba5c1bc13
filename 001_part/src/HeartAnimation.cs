/*
 * Plays a one-shot heart effect at a given point. A HOTween sequence first moves the heart to a
 * fixed point in half a second. It then grows the heart over the next half second while fading the
 * sprite out, and finally calls EndFunction and hides the object. Stop kills a running sequence,
 * and Initialize restores the hidden, full-alpha, unit-scale state so the heart can be played
 * again.
 */
using UnityEngine;

public class HeartAnimation : MonoBehaviour
{
	public UISprite heart;
	
	public EndDelegate EndFunction;
	
	public bool isPlay = false;
	
	private Vector3 startpos;
	
	/// <summary>
	/// The end point is applied through transform.position, the same world-space property that Play
	/// uses for the start point.
	/// </summary>
	private Vector3 endpos = new Vector3(0.0f, -260.0f, -50.0f);
	
	private Holoville.HOTween.Sequence sequence;

	public void Initialize()
	{
		isPlay = false;
		SetVisible(false);
		
		heart.alpha = 1.0f;
		transform.localScale = Vector3.one;
	}
	
	public void SetVisible(bool b)
	{
		gameObject.SetActiveRecursively(b);
	}
	
	public void Play(float x, float y)
	{
		isPlay = true;
		SetVisible(true);
		
		gameObject.transform.position = new Vector3(x,y,-50.0f);
		
		sequence = new Holoville.HOTween.Sequence(new Holoville.HOTween.SequenceParms().AutoKill(true));
		sequence.Append(Holoville.HOTween.HOTween.To(transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("position", endpos).Ease(Holoville.HOTween.EaseType.Linear)));
		// The true flag makes the scale change relative, so from Initialize's unit scale the heart
		// ends at (2.5, 2.5, 2). Complete runs when this step ends, one second after Play.
		sequence.Append(Holoville.HOTween.HOTween.To(transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1.5f,1.5f,1)
								, true).OnComplete(new Holoville.HOTween.Core.TweenDelegate.TweenCallback(Complete))));
		
		// Inserting at 0.5 seconds makes the fade run alongside the scale step instead of after
		// it.
		sequence.Insert(0.5f, Holoville.HOTween.HOTween.To(heart, 0.5f, new Holoville.HOTween.TweenParms().Prop("alpha", 0.0f, false)));
		
		sequence.Play();
	}

	public void Stop()
	{
		isPlay = false;
		// The null check covers Stop being called before any Play, or after Complete has cleared
		// the reference.
		if(sequence != null){
			Holoville.HOTween.HOTween.Kill(sequence);
		}
		Initialize();
	}

	private void Complete()
	{		
		sequence = null;
		
		if(EndFunction != null){
			EndFunction();
		}
		
		SetVisible(false);
	}
	
	public delegate void EndDelegate();
}
