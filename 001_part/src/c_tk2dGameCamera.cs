using UnityEngine;

/// <summary>
/// The game's own copy of tk2d's camera: an orthographic projection centred on the origin, with
/// scale screen pixels per world unit, so that the design width fills the screen. In the editor,
/// forceResolution stands in for the screen when forceResolutionInEditor is set.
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
		float height = cam.pixelHeight;
		if(forceResolutionInEditor && Application.isEditor)
		{
			width = forceResolution.x;
			height = forceResolution.y;
		}
		scale = width / Defines.designWidth;

		float far = cam.farClipPlane;
		float near = cam.near;
		Matrix4x4 m = new Matrix4x4();
		m[0,0] = 2f * scale / width;
		m[1,1] = 2f * scale / height;
		m[2,2] = -2f / (far - near);
		m[2,3] = -(far + near) / (far - near);
		m[3,3] = 1f;
		cam.projectionMatrix = m;
	}
}
