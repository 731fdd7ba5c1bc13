/*
 * Moves a pooled ice-ball effect along a two-segment HOTween path at a fixed depth, with three
 * particle systems and a trail switched on during the flight. Each play method fills the start,
 * bend and end points, places the object at the start and hands off to PlayParticle, which starts
 * the tween. The tween's completion only sets a flag. Update returns the ball to idle once the
 * second particle system has no live particles, so the effect fades out instead of cutting off.
 * Update also pauses and resumes the tween to follow the game's pause state.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class IceBall : MonoBehaviour {
	public ParticleSystem particle1;
	public ParticleSystem particle2;
	public ParticleSystem particle3;
	public TrailFade trail;
	
	private Vector3 path_start = new Vector3(0, 0, 0);
	private Vector3 path_point = new Vector3(-240, -50, 0);
	private Vector3 path_end = new Vector3(-160, 350, 0);
	/// <summary>
	/// Every path point gets this z, whatever z the caller passes in, so the whole flight stays in
	/// one plane.
	/// </summary>
	private float depth = -100f;

	private Vector3[] path;
	private bool isComplete = false;
	private bool isPause = false;
	
	private bool _isPlay = false;
	public bool isPlay {
		get {
			return _isPlay;
		}
	}

	/// <summary>
	/// Parks the ball at x 2000 with emission off, and clears isPlay so the pool can hand the ball
	/// out again.
	/// </summary>
	public void Initialize() {
		_isPlay = false;
		isComplete = false;
		SetEnableParticle(false);
		VectorUtil.x(transform, 2000);
	}
	
	public void Play(Vector3 start, Vector3 point, Vector3 end, float time) {
		path_start.x = start.x;
		path_start.y = start.y;
		path_start.z = depth;
		gameObject.transform.position = path_start;
		path_point.x = point.x;
		path_point.y = point.y;
		path_point.z = depth;
		path_end.x = end.x;
		path_end.y = end.y;
		path_end.z = depth;
		PlayParticle(time);
	}
	
	public void PlayUp(Vector3 start, float time) {
		path_start.z = depth;
		path_start.x = start.x;
		path_start.y = start.y;
		gameObject.transform.position = path_start;
		path_point.z = depth;
		// These are the int overloads, so the maximum is excluded: the bend x falls in -250..99
		// and y in 0..99.
		path_point.x = Random.Range(-250, 100);
		path_point.y = Random.Range(0, 100);
		path_end.z = depth;
		path_end.x = -160;
		path_end.y = 350;
		path_end.y += Defines.iPhone5ShiftSize;
		PlayParticle(time);
	}
	
	public void PlayDown(Vector3 end, float time) {
		path_start.z = depth;
		path_start.x = Random.Range(-400, 400);
		path_start.y = 600;
		path_start.y += Defines.iPhone5ShiftSize;
		gameObject.transform.position = path_start;
		path_point.z = depth;
		path_point.x = Random.Range(-200, 200);
		path_point.y = 200;
		path_end.z = depth;
		path_end.x = end.x;
		path_end.y = end.y + (int)Defines.floorHeight / 2;
		PlayParticle(time);
	}
	
	private void SetEnableParticle(bool b) {
		particle1.enableEmission = b;
		particle2.enableEmission = b;
		particle3.enableEmission = b;
		if (b) {
			particle1.Play();
			particle2.Play();
			particle3.Play();
			trail.Play();
		} else {
			particle1.Stop();
			particle2.Stop();
			particle3.Stop();
		}
		gameObject.SetActiveRecursively(b);
	}
	
	private void PlayParticle(float time) {
		_isPlay = true;
		SetEnableParticle(true);
		// The start point is not in the array because the ball was already moved there before the
		// tween begins.
		path = new Vector3[] { path_point, path_end };
		HOTween.To(transform, time, new TweenParms().Prop
		("position", new PlugVector3Path(path), false).AutoKill(true).Ease(EaseType.Linear).OnStepComplete(TweenComplete));
	}

	private void TweenComplete() {
		isComplete = true;
	}
	
	private void Stop() {
		Initialize();
	}
	
	private void Update () {
		if (particle1.enableEmission) {
			if (isComplete && particle2.particleCount <= 0) {
				Stop();
			}
			// isPause records the last state applied, so HOTween.Pause and HOTween.Play run only
			// when the game's pause state changes, not on every frame.
			if (GameManager.Instance.isPause) {
				if (!isPause) {
					isPause = true;
					HOTween.Pause(transform);
				}
			} else {
				if (isPause) {
					isPause = false;
					HOTween.Play(transform);
				}
			}
		}
	}
}
