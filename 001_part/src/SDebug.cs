using UnityEngine;

/// <summary>
/// Debug log: passes the message on to Debug.Log.
/// </summary>
public class SDebug
{
	public static void Log(string msg)
	{
		Debug.Log(msg);
	}
}
