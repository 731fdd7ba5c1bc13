using UnityEngine;

public class Util
{
	/// <summary>
	/// Frees what the scene just left behind.
	/// </summary>
	public static void GC()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// True when the screen is nearer the 640x1136 shape than the 640x960 one. In the editor,
	/// Defines.testResolutionInEditor forces it.
	/// </summary>
	public static bool IsIPhone5()
	{
		if(Application.isEditor && Defines.testResolutionInEditor)
			return true;

		float aspect = (float)Screen.width / (float)Screen.height;
		return Mathf.Abs(aspect - Defines.iPhone5Aspect) < Mathf.Abs(aspect - Defines.iPhone4Aspect);
	}
}
