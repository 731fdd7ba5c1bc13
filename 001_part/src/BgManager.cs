/*
 * Keeps background sprites active only inside a vertical band. UpdateView, also run by Initialize,
 * activates each sprite whose world y is from -1500 up to below 550 and deactivates the rest.
 */
using UnityEngine;

public class BgManager : MonoBehaviour
{
    public UISprite[] sprites;

    public void Initialize()
    {
        UpdateView();
    }

    public void UpdateView()
    {
        for (int i = 0; i < this.sprites.Length; i++)
        {
            // Active flags are written only when they would change.
            if (sprites[i].gameObject.transform.position.y < -1500f)
            {
                if (sprites[i].gameObject.active)
                {
                    sprites[i].gameObject.active = false;
                }
            }
            else if (sprites[i].gameObject.transform.position.y < 550f)
            {
                if (!sprites[i].gameObject.active)
                {
                    sprites[i].gameObject.active = true;
                }
            }
            else
            {
                if (sprites[i].gameObject.active)
                {
                    sprites[i].gameObject.active = false;
                }
            }
        }
    }
}
