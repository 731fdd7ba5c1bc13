/*
 * Shows two checkboxes with OK and Cancel buttons. OK reports through OKFunction whether both
 * boxes are checked, and Cancel calls CancelFunction.
 */
using UnityEngine;

public class ProvisionPopup : MonoBehaviour, IPopup
{
    public delegate void OKDelegate(bool b);
	public delegate void CancelDelegate();
	
	public OKDelegate OKFunction = null;
	public CancelDelegate CancelFunction = null;
	
	public UICheckbox checkbox1;
	public UICheckbox checkbox2;

    public GameObject buttonOK;
    public GameObject buttonCancel;

    public void Initialize(){
        if(buttonOK.GetComponent<UIEventListener>() == null){
            UIEventListener listener = UIEventListener.Get(buttonOK);
            // Assigning with = replaces any handler already on these listeners instead of adding
            // one.
            listener.onClick = OnClick;
            
            listener = UIEventListener.Get(buttonCancel);
            listener.onClick = OnClick;
        }
    }

	void OnClick(GameObject go){

        if(go == buttonOK){
			if (OKFunction != null){
				// This passes true only when both boxes are checked; one or none gives false.
				// Nothing is called when OKFunction is null.
				if (checkbox1.isChecked == true && checkbox2.isChecked == true) {
					OKFunction(true);
				} else {
					OKFunction(false);
				}
			}
        }else if(go == buttonCancel){
			if (CancelFunction != null) CancelFunction();
        }
    }

    public void SetVisible(bool b){
        if (b){
            VectorUtil.localx(transform, 0f);

        }else{
            VectorUtil.localx(transform, 2500f);

        }
    }

}
