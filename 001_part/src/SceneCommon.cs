using UnityEngine;

public class SceneCommon : MonoBehaviour {
	public GameObject SceneCamera;
	
	/// <summary>
	/// The Rect's y is the top edge: the box spans y from 480 down to -480 and x from -320 to 320,
	/// a 640×960 area centred on the transform.
	/// </summary>
	public Rect viewableArea = new Rect(-320f,480f,640f,960f);
	public bool viewGizmo = true;
	
	/// <summary>
	/// Drops this scene's own camera when a persistent SceneManager already exists, so two cameras
	/// never render at once.
	/// </summary>
	void Awake(){
		if( SceneManager.Instance != null && SceneCamera != null ){
			Destroy(SceneCamera);
		}
	}
	
	void OnDrawGizmos(){
		if( viewGizmo ){
			Vector3 tl = new Vector3(viewableArea.x + transform.position.x,viewableArea.y + transform.position.y);
			Vector3 bl = new Vector3(viewableArea.x + transform.position.x,viewableArea.y-viewableArea.height + transform.position.y);
			Vector3 br = new Vector3(viewableArea.x+viewableArea.width + transform.position.x,viewableArea.y-viewableArea.height + transform.position.y);
			Vector3 tr = new Vector3(viewableArea.x+viewableArea.width + transform.position.x,viewableArea.y + transform.position.y);
	
			Gizmos.color = Color.red;
			Gizmos.DrawLine(tl,bl);
			Gizmos.DrawLine(bl,br);
			Gizmos.DrawLine(br,tr);
			Gizmos.DrawLine(tr,tl);
		}
	}
}
