/*
 * Pools ice balls and fire balls: each play method hands the request to the first element whose
 * isPlay is false, so lower indices are reused first. When every element is busy, ice-ball
 * requests are silently dropped and PlayFire returns null, so its callers must check the result.
 * Initialize and AllStop reset every element.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour {
	public IceBall[] iceballs;
	public FireBall[] fireballs;

	public void Initialize() {
		for (int i =0; i < iceballs.Length; i++)
		{
			iceballs[i].Initialize();
		}
		for (int i =0; i < fireballs.Length; i++)
		{
			fireballs[i].Initialize();
		}
	}
	
	public void AllStop() {
		Initialize();
	}
	
	public FireBall PlayFire(Vector3 pos) {
		for (int i =0; i < fireballs.Length; i++)
		{
			if (!fireballs[i].isPlay) {
				fireballs[i].Play(pos);
				return fireballs[i];
			}
		}
		return null;
	}
	
	public void Play(Vector3 start, Vector3 point, Vector3 end, float time) {
		for (int i =0; i < iceballs.Length; i++)
		{
			if (!iceballs[i].isPlay) {
				iceballs[i].Play(start, point, end, time);
				return;
			}
		}
	}
	
	public void PlayUp(Vector3 pos, float time) {
		for (int i =0; i < iceballs.Length; i++)
		{
			if (!iceballs[i].isPlay) {
				iceballs[i].PlayUp(pos, time);
				return;
			}
		}
	}
	
	public void PlayDown(Vector3 pos, float time) {
		for (int i =0; i < iceballs.Length; i++)
		{
			if (!iceballs[i].isPlay) {
				iceballs[i].PlayDown(pos, time);
				return;
			}
		}
	}
}
