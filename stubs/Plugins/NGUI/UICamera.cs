// Stand-in for NGUI: UICamera's touch dispatch - the press, release and click messages a tap sends to the object hit.
using UnityEngine;

public static class UICamera
{
	/// <summary>Only an active object can be hit, and, if it has a collider, only while that is enabled.</summary>
	static bool Hittable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider c = go.GetComponent<Collider>();
		return c == null || c.enabled;
	}

	public static bool Press(GameObject go)
	{
		if (!Hittable(go)) return false;
		go.SendMessage("OnPress", true);
		return true;
	}

	public static bool Release(GameObject go)
	{
		if (!Hittable(go)) return false;
		go.SendMessage("OnPress", false);
		return true;
	}

	/// <summary>Touch down and up on the same object: the release always reaches the pressed object, the click only if it can still be hit.</summary>
	public static bool Tap(GameObject go)
	{
		if (!Press(go)) return false;
		go.SendMessage("OnPress", false);
		if (Hittable(go)) go.SendMessage("OnClick");
		return true;
	}
}
