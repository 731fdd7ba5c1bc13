/*
 * A popup with an exit button and a heart store button, each forwarding to its own optional
 * callback. Initialize wires both once and fills the labels, and SetVisible slides the popup
 * between x 0 and x 2500.
 */
using UnityEngine;

public class HeartMsgPopup : MonoBehaviour, IPopup
{
	public delegate void ExitDelegate();
	public delegate void HeartDelegate();

	public ExitDelegate ExitFunction;
	public HeartDelegate HeartFunction;

	public GameObject buttonHeartStore;
	public GameObject buttonExit;

	public UILabel[] labels;

	public void Initialize(){
		if( buttonExit.GetComponent<UIEventListener>() == null ){
			UIEventListener listener = UIEventListener.Get( buttonExit );
			listener.onClick += ClickButton;

			listener = UIEventListener.Get( buttonHeartStore );
			listener.onClick += ClickButton;
		}

		// This runs on every Initialize, outside the listener guard, and Defines.HeartWant needs
		// at least labels.Length entries.
		for (int i = 0; i < labels.Length; i++) {
			labels[i].text = Defines.HeartWant[i];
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
		if( go == buttonExit ){
			if( ExitFunction != null ){
				ExitFunction();
			}
		}else if( go == buttonHeartStore ){
			if( HeartFunction != null ){
				HeartFunction();
			}
		}
	}
}
