using UnityEngine;

/// <summary>
/// The ice ball's trail. Play first drops the old trail, so no streak is drawn from where the
/// ball was parked, then the trail's length fades from its full time to nothing over fadeTime.
/// </summary>
[RequireComponent(typeof(TrailRenderer))]
public class TrailFade : MonoBehaviour
{
	public float fadeTime = 1f;

	TrailRenderer trail;
	float length = -1f;
	float elapsed;
	bool isClear = false;

	public void Play()
	{
		trail = GetComponent<TrailRenderer>();
		if(length < 0f)
			length = trail.time;

		// With a time of 0 every point expires, so the old trail is gone by the next frame.
		trail.time = 0f;
		isClear = true;
		elapsed = 0f;
	}

	void Update()
	{
		if(trail == null || elapsed >= fadeTime)
			return;

		// The zero time is kept for one frame before the fade starts.
		if(isClear)
		{
			isClear = false;
			return;
		}

		elapsed += Time.deltaTime;
		float rest = 1f - elapsed / fadeTime;
		trail.time = (rest > 0f) ? length * rest : 0f;
	}
}
