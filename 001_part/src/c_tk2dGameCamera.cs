using UnityEngine;

/// <summary>
/// The game's own copy of tk2d's camera: keeps scale, the screen pixels per world unit that make
/// the design width fill the screen. In the editor, forceResolution stands in for the screen when
/// forceResolutionInEditor is set.
/// </summary>
[RequireComponent(typeof(Camera))]
public class c_tk2dGameCamera : MonoBehaviour
{
	public bool forceResolutionInEditor = false;
	public Vector2 forceResolution = new Vector2(960f, 640f);

	[HideInInspector]
	public float scale = 1f;

	void Update()
	{
		Camera cam = GetComponent<Camera>();
		float width = cam.pixelWidth;
		if(forceResolutionInEditor && Application.isEditor)
		{
			width = forceResolution.x;
		}
		scale = width / Defines.designWidth;
	}
}
