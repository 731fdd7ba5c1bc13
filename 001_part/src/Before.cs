/*
 * Moves an image to given coordinates, parks it at x -1000 on Initialize, and exposes the image's
 * active flag as Visible.
 */
using UnityEngine;

public class Before : MonoBehaviour
{
    public GameObject image;

    public void Initialize()
    {
        VectorUtil.x(this.image.transform, -1000);
    }

    public void Move(float tx,int ty)
    {
        VectorUtil.x(this.image.transform, tx);
        VectorUtil.y(this.image.transform, ty);
    }

    public bool Visible
    {
        get { return this.image.active; }
        set { this.image.active = value; }
    }
}
