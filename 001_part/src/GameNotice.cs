/*
 * Scrolls a notice label from right to left by 2 local units per frame, and restarts it at x 650
 * once its right end passes x -50.
 */
using UnityEngine;

public class GameNotice : MonoBehaviour 
{
	public GameObject scrolling;
	public UILabel label;

	float fontSize;

	public void SetVisible(bool b)
	{
		gameObject.SetActiveRecursively(b);
		VectorUtil.localx(label.transform, 650);
	}
	
	void Update()
	{
		if(label.text != string.Empty)
        {
            float nowx = label.transform.localPosition.x;
            VectorUtil.addlocalx(label.transform, -2);

            // fontSize is the x scale captured in SetNotice, so this product gives the label's
            // width in local units; for example, a width of 300 resets the label once x drops
            // below -350.
            float n = label.relativeSize.x * fontSize;
            float v = -(n+50);
            if(v > nowx)
            {
                VectorUtil.localx(label.transform, 650);
            }
        }
    }

    public void SetNotice(string str)
    {
		SetVisible(true);
		VectorUtil.localx(label.transform, 650);
		fontSize = label.transform.localScale.x;
		label.text = str;
    }
}
