// Stand-in for NGUI: UITexture, a widget that draws a whole texture through its material.
using UnityEngine;

public class UITexture : UIWidget
{
	public Material material;
}
