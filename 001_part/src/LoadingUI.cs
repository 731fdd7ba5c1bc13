using UnityEngine;

public class LoadingUI : MonoBehaviour {
	public UISprite blackWindow;
	
	/// <summary>
	/// Sets the global loading flag before the object is shown; the black backdrop is optional.
	/// </summary>
	public void Open(bool black){
		DevServer.onLoading = true;
		gameObject.SetActiveRecursively(true);
		
		if( black ){
			blackWindow.enabled = true;
		} else {
			blackWindow.enabled = false;
		}		
	}

	public void Close(){
		DevServer.onLoading = false;
		gameObject.SetActiveRecursively(false);
	}
}
