/*
 * Plays a two-part particle effect from a start point and reports when it has died out. Play
 * places the effect 50 units below the start at z -100, activates it and starts both emitters.
 * Initialize, also used as Stop, disables emission, deactivates the object and parks it at x 2000.
 */
using UnityEngine;

public class FireBall : MonoBehaviour
{
    public delegate void CompleteDelegate();
    public CompleteDelegate CompleteFunction;

    public ParticleSystem particle1;
    public ParticleSystem particle2;

    private bool isComplete = false;
    private bool isPause = false;
    private bool _isPlay = false;
    public bool isPlay
    {
        get { return _isPlay; }
    }

    Vector3 path_start = new Vector3(0f, 0f, 0f);
    float depth = -100f;

    public void Initialize()
    {
        _isPlay = false;
        isComplete = false;
        SetEnableParticle(false);
        VectorUtil.x(this.transform, 2000f);
    }

    public void Play(Vector3 start)
    {
        _isPlay = true;
        path_start.x = start.x;
        path_start.y = start.y - 50f;

        path_start.z = depth;
        this.gameObject.transform.position = path_start;
        SetEnableParticle(true);
    }

    void SetEnableParticle(bool b)
    {
        this.particle1.enableEmission = b;
        this.particle2.enableEmission = b;

        if (b)
        {
            particle1.Play();
            particle2.Play();
        }
        else
        {
            particle1.Stop();
            particle2.Stop();
        }

        gameObject.SetActiveRecursively(b);
    }

    void Stop()
    {
        this.Initialize();
    }

    void Update()
    {
        // Update does its work only while particle1 emits, which is from Play until the reset.
        if (this.particle1.enableEmission)
        {
            // Completion needs at least two unpaused frames. The first sets isComplete, and from
            // the next one on, once particle1 has no live particles, CompleteFunction runs and the
            // effect resets.
            if (isComplete && this.particle1.particleCount <= 0)
            {
                if (CompleteFunction != null)
                {
                    CompleteFunction();
                }
                Stop();
            }

            if (GameManager.Instance.isPause)
            {
                if (!isPause)
                {
                    isPause = true;
                }
            }
            else
            {
                if (!isComplete)
                {
                    isComplete = true;
                }

                if (isPause)
                {
                    isPause = false;
                }
            }
        }
    }
}
