/*
 * A close-only popup: Initialize wires the close button once, any wired click calls CloseFunction
 * if it is set, and SetVisible slides the popup between x 0 and x 2500.
 */
using UnityEngine;

public class GiftPopup : MonoBehaviour, IPopup
{
	public delegate void CloseDelegate();
	public CloseDelegate CloseFunction;

	public GameObject buttonClose;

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
		if( CloseFunction != null ){
			CloseFunction();
		}
	}
}
