/*
 * Runs the ready-go intro: Play shows the ready object, starts the attached animation and plays
 * the ready voice, and PlayNext swaps in the start object. PlayComplete invokes StartFunction and
 * then hides everything. No method in this class calls PlayNext or PlayComplete.
 */
using UnityEngine;

public class ReadyStart : MonoBehaviour {
	public delegate void StartDelegate();
	public StartDelegate StartFunction;
	public GameObject ready;
	public GameObject start;

	
	public void Initialize() {
		Stop();
	}
	
	public void Play() {
		VectorUtil.localZeroX(transform);
		PlayReady();
		animation.Play();
		SoundControl.instance.PlayVoice("VoiceReady");
	}
	
	public void PlayReady() {
		ready.SetActiveRecursively(true);
	}
	
	public void PlayNext() {
		SoundControl.instance.PlayVoice("VoiceGo");
		ready.SetActiveRecursively(false);
		start.SetActiveRecursively(true);
	}
	
	public void PlayComplete() {
		// The callback runs before Stop, so the intro objects are still shown while it executes.
		if (StartFunction != null) {
			StartFunction();
		}
		Stop();
	}
	
	public void Stop() {
		VectorUtil.localx(transform, 1000);
		animation.Stop();
		animation.Rewind();
		ready.SetActiveRecursively(false);
		start.SetActiveRecursively(false);
	}
}
