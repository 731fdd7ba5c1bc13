// Stand-in for NGUI: UIWidget, the base of every drawn UI element (colour, depth, pivot).
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { Left, Center, Right }

	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;

	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
}
