/*
 * Loops two backgrounds placed 960 apart: a background that reaches y -960 or lower jumps up by
 * 1920 and keeps its overshoot, so -970 becomes 950.
 */
using UnityEngine;

public class RankingBg : MonoBehaviour 
{
	public GameObject bg1;
	public GameObject bg2;
	
	float tx1, tx2;
	
	public void Initialize()
	{
		VectorUtil.y(bg1.transform,0);
		VectorUtil.y(bg2.transform,960);
	}
	
	void Update()
	{
		if(bg1.transform.position.y <= -960)
		{
			tx1 = bg1.transform.position.y + 960;
			VectorUtil.y(bg1.transform,960 + tx1);
		}
		if(bg2.transform.position.y <= -960 )
		{
			tx2 = bg2.transform.position.y + 960;
			VectorUtil.y(bg2.transform,960 + tx2);
		}
	}
}
