/*
 * A close-only popup: Initialize wires buttonClose once, a click on it calls CloseFunction if it
 * is set, and SetVisible slides the popup between x 0 and x 2500 instead of deactivating it.
 */
using UnityEngine;

public class InvitePopup : MonoBehaviour, IPopup
{
	public delegate void CloseDelegate();
	public CloseDelegate CloseFunction;

	public GameObject buttonClose;
	public HeartDisplay heartDisplay;

	public void Initialize(){
		if( buttonClose.GetComponent<UIEventListener>() == null ){
			UIEventListener listener = UIEventListener.Get( buttonClose );
			listener.onClick += ClickButton;
		}
	}
	
	public void SetVisible(bool b){
		if( b ){
			VectorUtil.localx( transform, 0f );
		}else{
			VectorUtil.localx( transform, 2500f );
		}
	}
	
	void ClickButton( GameObject go ){
		if( go == buttonClose ){
			if( CloseFunction != null ){
				CloseFunction();
			}
		}
	}
}
