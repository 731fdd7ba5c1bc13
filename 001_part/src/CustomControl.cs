/*
 * Tunes Defines.AngelHeight in steps of 10 from two buttons and notifies ChangeFunction after each
 * change. The value is shown on a label that is rewritten every frame, so it also tracks changes
 * made elsewhere.
 */
using UnityEngine;

public class CustomControl : MonoBehaviour
{
    public delegate void ChangeDelegate();
    public ChangeDelegate ChangeFunction;
    
    public GameObject buttonUp;
    public GameObject buttonDown;
    public UILabel label;

    void Start()
    {
        label.text = Defines.AngelHeight.ToString();

        // Click handlers are attached only when buttonUp has no UIEventListener yet.
        if(buttonUp.GetComponent<UIEventListener>() == null)
        {
		    UIEventListener.Get(buttonUp).onClick = OnClick;
		    UIEventListener.Get(buttonDown).onClick = OnClick;
	    }
    }

    void OnClick(GameObject go)
    {
        if (go == buttonUp)
        {
            Defines.AngelHeight= Defines.AngelHeight + 10;
        }
        else
        if (go == buttonDown)
        {
            Defines.AngelHeight=Defines.AngelHeight - 10;
        }
        UpdateView();

        if (ChangeFunction != null)
        {
            ChangeFunction();
        }
    }

    public void UpdateView()
    {
        label.text = Defines.AngelHeight.ToString();
    }

    void Update()
    {
        label.text = Defines.AngelHeight.ToString();
    }
}
