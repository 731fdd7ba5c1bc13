/*
 * Shows and hides an animated child object. Play moves this object to viewPos, activates the
 * child, rewinds its animation and plays it. Hiding stops the animation and parks the object at
 * local x 1000. PlayComplete runs completeFunction before hiding.
 */
using UnityEngine;

[System.Serializable]
public class ChangeColor
{
    public bool isChange;
    public UISprite sprite;
}

public class AnimationControl : MonoBehaviour
{
    public delegate void VoidDelegate();
    public VoidDelegate completeFunction;

    public Vector3 viewPos;
    
    public GameObject anim;
    
    public ChangeColor changeColor;

    void Update()
    {
        if (changeColor.isChange && changeColor.sprite != null)
        {
            // While isChange is set, the sprite's UVs are refreshed every frame.
            changeColor.sprite.UpdateUVs(true);
        }
    }

    public void Initialize()
    {
        Visible(false);
    }

    public void Visible(bool b)
    {
        anim.SetActiveRecursively(b);

        if (b)
        {
            this.transform.localPosition = viewPos;
            anim.animation.Rewind();
            anim.transform.localScale = Vector3.one;
        }
        else
        {
            anim.animation.Stop();
            VectorUtil.localx(this.transform, 1000f);
        }
    }

    public void Play()
    {
        Visible(true);
        anim.animation.Play();
    }

    public void PlayComplete()
    {
        if (completeFunction != null)
        {
            completeFunction();
        }
        Stop();
    }

    public void Stop()
    {
        Visible(false);
    }
}
