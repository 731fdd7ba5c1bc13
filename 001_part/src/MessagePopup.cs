/*
 * Shows a modal message with a Yes/No, OK-only or button-less layout, sizes the window to the
 * text, and freezes game time while open. OpenPopup resets the three callbacks, so callers assign
 * YesFunction, NoFunction or CloseFunction after opening it. A click runs ClickButton, which
 * closes the popup first and then calls the callback it kept. ClosePopup restores time; if
 * lormevex.GAME_DATA.notifyMsgList has entries, ViewNotifyMsg reopens the popup as Confirm with
 * the oldest one, but only while LobbyManager reports no stacked popups.
 */
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Modal message box that pauses the game while open and, on close, hides itself and shows the
/// next queued notice.
/// </summary>
public class MessagePopup : MonoBehaviour
{
    public delegate void YesDelegate();
    public delegate void NoDelegate();
    public delegate void CloseDelegate();
    public enum PopupType
    {
        YesOrNo,
        Confirm,
        Message,
    }
    
    public YesDelegate YesFunction = null;
    public NoDelegate NoFunction = null;
    public CloseDelegate CloseFunction = null;

    public GameObject board;
    public GameObject buttons;
	public UISprite window;
	public UISprite windowbg;

    public GameObject buttonYes;
    public GameObject buttonNo;
    public GameObject buttonOk;
	public GameObject buttonClose;

    public UILabel label_message;

    private bool _onActive = false;

    public bool onActive {
        get{
            return _onActive;
        }
    }

    public void SetButton(){
        // Only buttonYes is checked, so once it has a listener, no second onClick handler is added
        // to any of the four buttons.
        if(buttonYes.GetComponent<UIEventListener>() == null){
            UIEventListener listener = UIEventListener.Get(buttonYes);
            listener.onClick += ClickButton;

            listener = UIEventListener.Get(buttonNo);
            listener.onClick += ClickButton;

            listener = UIEventListener.Get(buttonOk);
            listener.onClick += ClickButton;

			listener = UIEventListener.Get(buttonClose);
			listener.onClick += ClickButton;
        }
    }

    /// <summary>
    /// Closes first so that a callback which opens another popup is not undone by this close
    /// afterwards; the callbacks are kept beforehand, since a queued notice opened by the close
    /// clears them.
    /// </summary>
    private void ClickButton(GameObject go){
        YesDelegate yesFunction = YesFunction;
        NoDelegate noFunction = NoFunction;
        CloseDelegate closeFunction = CloseFunction;

		ClosePopup();

        if(go == buttonYes){
            if (yesFunction != null){
                yesFunction();
			}

        }else if(go == buttonNo){
            if (noFunction != null){
                noFunction();
			}

        }else if(go == buttonOk){
            // OK shares the Yes callback, since the Confirm layout has no Yes button.
            if (yesFunction != null){
                yesFunction();
			}
		}else if(go == buttonClose){
            if (closeFunction != null) {
                closeFunction();
            }            
        }
    }

	void SetWindowSize(float line){
		line--;
        if (line <= 0f) line = 0f;

		float adjy = label_message.transform.localScale.x;

		VectorUtil.localy(buttons.transform, -line * adjy);
		VectorUtil.localscaleY(windowbg.transform, 150f + line * adjy);
		VectorUtil.localscaleY(window.transform, 250f + line * adjy);

		VectorUtil.localy(board.transform, -100 + (line * adjy) / 2 );
	}

	public void OpenPopup(PopupType type, string msg){

		_onActive = true;

		// pause game
		Time.timeScale = 0f;

		// reset function
        YesFunction = null;
        NoFunction = null;
        CloseFunction = null;
        
        // initialize button function
        SetButton();
        
        // message setting
        msg = msg.Replace("{nscnt}", lormevex.GAME_DATA.leftSendLifeCount.ToString())
                .Replace("{ivcnt}", lormevex.GAME_DATA.leftSendInviteCount.ToString());

        
        // The added newlines put a blank line above and below the text, and these count toward the
        // relativeSize.y used for sizing below.
        msg = "\n"+msg;
        msg += "\n";
		
		label_message.text = msg;

		// set window size
		SetWindowSize(label_message.relativeSize.y);

        // set button visible
        gameObject.SetActiveRecursively(true);
        
        switch (type){
        case PopupType.YesOrNo:
                buttonOk.active = false;
				buttonClose.active = false;
                break;
        case PopupType.Confirm:
                buttonYes.active = false;
                buttonNo.active = false;
				buttonClose.active = false;
                break;
        case PopupType.Message:
                buttonYes.active = false;
                buttonNo.active = false;
                buttonOk.active = false;
				buttonClose.active = false;
                break;
        }
    }

    public void ClosePopup(){

		_onActive = false;

		// resume game
		Time.timeScale = 1f;

		gameObject.SetActiveRecursively(false);

		// notify popup check
		if (lormevex.GAME_DATA.notifyMsgList.Count > 0) {
			ViewNotifyMsg ();
		}
	}

	public void ViewNotifyMsg(){
		// Notices wait in notifyMsgList while any lobby popup is stacked, then are taken first in,
		// first out, one per close.
		if (LobbyManager.Instance.CountPopupStack() == 0) {
			if(lormevex.GAME_DATA.notifyMsgList.Count > 0){
				string nmsg = lormevex.GAME_DATA.notifyMsgList[0];
				lormevex.GAME_DATA.notifyMsgList.RemoveAt(0);
				OpenPopup(PopupType.Confirm, nmsg);
			}
		}
	}
}
