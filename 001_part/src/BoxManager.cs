/*
 * Pools a fixed set of box objects. Initialize parks each one at x 1000 and deactivates it. GetBox
 * activates and returns the first inactive one, or null when all are active.
 */
using UnityEngine;

public class BoxManager : MonoBehaviour
{
    public GameObject[] boxs;

    public void Initialize()
    {
        for (int i = 0; i < boxs.Length; i++)
        {
            VectorUtil.x(this.boxs[i].transform, 1000f);
            this.boxs[i].SetActiveRecursively(false);
        }
    }

    public GameObject GetBox()
    {
        for (int i = 0; i < boxs.Length; i++)
        {
            if (!boxs[i].active)
            {
                boxs[i].SetActiveRecursively(true);
                return boxs[i];
            }
        }
        return null;
    }
}
