using UnityEngine;

/// <summary>
/// Sets or moves one component of a Transform. Called as VectorUtil.x(t, v) or as t.x(v).
/// x, y, addx, addy and ZeroX work on the world position; the local ones on localPosition.
/// </summary>
public static class VectorUtil
{
	public static void x(this Transform t, float v)
	{
		Vector3 p = t.position;
		p.x = v;
		t.position = p;
	}

	public static void y(this Transform t, float v)
	{
		Vector3 p = t.position;
		p.y = v;
		t.position = p;
	}

	public static void addx(this Transform t, float v)
	{
		Vector3 p = t.position;
		p.x += v;
		t.position = p;
	}

	public static void addy(this Transform t, float v)
	{
		Vector3 p = t.position;
		p.y += v;
		t.position = p;
	}

	public static void ZeroX(this Transform t)
	{
		x(t, 0f);
	}

	public static void localx(this Transform t, float v)
	{
		Vector3 p = t.localPosition;
		p.x = v;
		t.localPosition = p;
	}

	public static void localy(this Transform t, float v)
	{
		Vector3 p = t.localPosition;
		p.y = v;
		t.localPosition = p;
	}

	public static void localz(this Transform t, float v)
	{
		Vector3 p = t.localPosition;
		p.z = v;
		t.localPosition = p;
	}

	public static void addlocalx(this Transform t, float v)
	{
		Vector3 p = t.localPosition;
		p.x += v;
		t.localPosition = p;
	}

	public static void localZero(this Transform t)
	{
		t.localPosition = Vector3.zero;
	}

	public static void localZeroX(this Transform t)
	{
		localx(t, 0f);
	}

	public static void localscalex(this Transform t, float v)
	{
		Vector3 s = t.localScale;
		s.x = v;
		t.localScale = s;
	}

	public static void localscaleY(this Transform t, float v)
	{
		Vector3 s = t.localScale;
		s.y = v;
		t.localScale = s;
	}

	public static void RotateAddZ(this Transform t, float deg)
	{
		t.Rotate(0f, 0f, deg);
	}
}
