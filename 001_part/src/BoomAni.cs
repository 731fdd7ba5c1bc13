using UnityEngine;

public class BoomAni : MonoBehaviour
{
    public UISpriteAnimationCustom spriteanim;

    public void Initialize()
    {
		spriteanim.loop = false;
        spriteanim.destroy = false;
        // Completion hides the effect, so one instance can be replayed through Play.
        spriteanim.OnComplete = Stop;
    }

    public void Stop()
    {
        spriteanim.Stop();
        this.gameObject.SetActiveRecursively(false);
    }

    public void Play(Vector3 pos)
    {
        this.gameObject.SetActiveRecursively(true);
        this.gameObject.transform.position = pos;
        spriteanim.Play();
    }
}
