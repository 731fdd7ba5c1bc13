using UnityEngine;

/// <summary>
/// Debug log that a release build turns off by clearing isLog.
/// </summary>
public class SDebug
{
	public static bool isLog = true;

	public static void Log(string msg)
	{
		if(isLog)
			Debug.Log(msg);
	}
}
