/*
 * Animates a sugar sprite in two phases: a short gravity hop driven by Update, then a curved
 * HOTween flight to a fixed point near the top. When the flight ends, Stop fires CompleteFunction
 * and deactivates the object. Play sets the launch speeds and hides the sprite. On each frame the
 * hidden sprite has a one-in-five chance to appear, and the hop begins only once it is visible.
 * When the falling speed drops below -20, the tween phase starts from the current position.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class SugarEffect : MonoBehaviour {
	public UISprite sprite;
	public delegate void CompleteDelegate();
	public CompleteDelegate CompleteFunction;
	
	private Vector3[] path;
	private Vector3 path_start = new Vector3(0, 0, 0);
	private Vector3 path_point = new Vector3(-240, -50, 0);
	private Vector3 path_end = new Vector3(-160, 350, 0);
	
	private float gravity;
	private float speedy;
	private float speedx;
	private bool isPlay;
	private bool isTween;

	public void Initialize() {
		isPlay = false;
		isTween = false;
	}

	public void Play(Vector3 pos) {
		gravity = -2;
		// The int overload excludes the maximum, so the initial upward speed is between 5 and 14.
		speedy = Random.Range(5, 15);
		speedx = Random.Range(0, -5);
		VectorUtil.x(transform, pos.x);
		VectorUtil.y(transform, pos.y);
		gameObject.SetActiveRecursively(true);
		sprite.enabled = false;
		isPlay = true;
	}
	
	public void Stop() {
		if (CompleteFunction != null) {
			CompleteFunction();
		}
		gameObject.SetActiveRecursively(false);
		Initialize();
	}

	public void PlayTween(Vector3 pos) {
		path_start.x = pos.x;
		path_start.y = pos.y;
		path_start.z = pos.z;
		path_point.x = 150 + Random.Range(0, 100);
		path_point.y = 200 + Random.Range(0, 100);
		path_point.z = pos.z;
		path_end.x = 25;
		path_end.y = 400;
		path_end.y += Defines.iPhone5ShiftSize;
		path_end.z = pos.z;
		Tween(0.5f);
	}
	
	private void Tween(float time) {
		// Only the bend and end points are listed because the object is already at the position
		// passed to PlayTween.
		path = new Vector3[] { path_point, path_end };
		HOTween.To(transform, time, new TweenParms().Prop
		("position", new PlugVector3Path(path), false).AutoKill(true).Ease(EaseType.Linear).OnStepComplete(Stop));
	}

	private void Update () {
		if (isPlay && !isTween) {
			if (sprite.enabled) {
				VectorUtil.addy(transform, speedy);
				VectorUtil.addx(transform, speedx);
				speedy += gravity;
				// Speed drops by 2 after each moving frame. Starting at 5, the check first passes
				// after 13 frames (5 - 2·13 = -21); starting at 14, it passes after 18 frames.
				if (speedy < -20.0f) {
					// isTween is set before the tween starts, which stops Update from moving the
					// object or starting a second tween.
					isTween = true;
					PlayTween(transform.position);
				}
			} else {
				if (Random.Range(0, 5) == 0) {
					sprite.enabled = true;
				}
			}
		}
	}
}
