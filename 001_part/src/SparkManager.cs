/*
 * Pools spark particle systems and uses enableEmission as the busy flag. Play claims the first
 * system with emission off, moves it to the given local position at z 0 and starts it. If every
 * system is busy, Play does nothing. FixedUpdate frees any busy system whose particle count has
 * dropped to zero.
 */
using UnityEngine;

public class SparkManager : MonoBehaviour {
	public ParticleSystem[] particles;
	
	public void Initialize() {
		AllStop();
	}
	
	public void AllStop() {
		for (int i = 0; i < particles.Length; i++)
		{
			Stop(particles[i]);
		}
	}

	public void Play(Vector3 pos) {
		for (int i = 0; i < particles.Length; i++)
		{
			if (!particles[i].enableEmission) {
				particles[i].gameObject.SetActiveRecursively(true);
				pos.z = 0;
				particles[i].gameObject.transform.localPosition = pos;
				particles[i].enableEmission = true;
				particles[i].Play();
				return;
			}
		}
	}
	
	private void Stop(ParticleSystem particle) {
		particle.enableEmission = false;
		particle.Stop();
		particle.gameObject.SetActiveRecursively(false);
	}
	
	private void FixedUpdate() {
		for (int i = 0; i < particles.Length; i++)
		{
			if (particles[i].enableEmission && particles[i].particleCount == 0) {
				Stop(particles[i]);
			}
		}
	}
}
