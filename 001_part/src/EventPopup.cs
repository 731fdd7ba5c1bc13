/*
 * Shows an event notice as either text or a downloaded image, decoded from one '@'-separated
 * message string. SetText clears the previous notice, undoes two URL escapes and fills the {nscnt}
 * and {ivcnt} counters. SetProperty then picks the layout from the first field, resizes the window
 * and chooses the buttons. Initialize must run before clicks do anything, and callbacks must be
 * assigned after SetText, because SetText sets them to null. ClickButton drops the image, opens
 * the stored link on Yes or OK, and then runs the matching callback.
 */
using System;
using UnityEngine;

public class EventPopup : MonoBehaviour, IPopup
{
	public enum PopupType {
		YesOrNo = 0,
		Confirm,
		Message
	}

	public delegate void YesDelegate();
	public delegate void NoDelegate();

	public YesDelegate YesFunction;
	public NoDelegate NoFunction;

	public GameObject buttons;

	public GameObject buttonYes;
	public GameObject buttonNo;
	public GameObject buttonOk;

	public UISprite window;
	public UISprite windowbg;
	public UILabel labelNotice;

	string link_url;
	string img_url;
	
	public EventImageDownLoader imageLoader;

	public void Initialize(){
		if( buttonYes.GetComponent<UIEventListener>() == null ){
			UIEventListener listener = UIEventListener.Get( buttonYes );
			listener.onClick += ClickButton;

			listener = UIEventListener.Get( buttonNo );
			listener.onClick += ClickButton;

			listener = UIEventListener.Get( buttonOk );
			listener.onClick += ClickButton;
		}
	}

	public void SetText(String msg){
		imageLoader.gameObject.active = false;
		link_url = string.Empty;
		img_url = string.Empty;
		labelNotice.text = string.Empty;
		YesFunction = null;
		NoFunction = null;


		// The escapes are undone before splitting, so the decoded '=' and '&' can sit inside any
		// field, such as a link's query string.
		msg = msg.Replace("%3D", "=").Replace("%26", "&");
		msg = msg.Replace("{nscnt}", lormevex.GAME_DATA.leftSendLifeCount.ToString()).Replace("{ivcnt}", lormevex.GAME_DATA.leftSendInviteCount.ToString() );

		SetProperty(msg);
	}

	/// <summary>
	/// A message with no '@' is plain text with an OK button. Otherwise field 0 picks the layout: 0
	/// and 1 are text with a link, and 2 to 4 show an image. Exactly four fields give Yes and No,
	/// so "3@img@link", which has three fields, gets OK only.
	/// </summary>
	void SetProperty(String msg){
		String[] split = msg.Split('@');
		if( split.Length == 1 ){
			labelNotice.text = "\n" + msg + "\n";
			SetWindowSize( true, labelNotice.relativeSize.y );
			SetType(PopupType.Confirm);
			return;
		}
		int imageheight = 530;
		switch( split[0] ){
		case "0":
			link_url = split[1];
			labelNotice.text = "\n" + split[2] + "\n";
			SetWindowSize( true, labelNotice.relativeSize.y );
			break;
		case "1":
			// The user ID is appended directly to the end of the link field.
			link_url = split[1] + lormevex.GAME_DATA.localUser.userID;
			labelNotice.text = "\n" + split[2] + "\n";
			SetWindowSize( true, labelNotice.relativeSize.y );
			break;
		case "2":
			img_url = split[1];
			LoadImage(imageheight);
			SetWindowSize( false, imageheight - 70 );
			break;
		case "3":
			img_url = split[1];
			link_url = split[2];
			LoadImage(imageheight);
			SetWindowSize( false, imageheight - 70 );

			break;
		case "4":
			img_url = split[1];
			link_url = split[2] + lormevex.GAME_DATA.localUser.userID;
			LoadImage(imageheight);
			SetWindowSize( false, imageheight - 70 );
			break;
		}

		if( split.Length == 4 ){
			SetType(PopupType.YesOrNo);
		}else{
			SetType(PopupType.Confirm);
		}
	}

	void GoLink(){
		Application.OpenURL(link_url);
	}

	void LoadImage(int height){
		imageLoader.gameObject.active = true;
		imageLoader.url = img_url;
		imageLoader.height = height;
		imageLoader.startDownload();
	}

	void SetType( PopupType type ){
		switch( type ){
		case PopupType.YesOrNo:
			buttonYes.active = true;
			buttonNo.active = true;
			buttonOk.active = false;
			break;
		case PopupType.Confirm:
			buttonYes.active = false;
			buttonNo.active = false;
			buttonOk.active = true;
			break;
		case PopupType.Message:
			buttonYes.active = false;
			buttonNo.active = false;
			buttonOk.active = false;
			break;
		}
	}
	
	/// <summary>
	/// For text, the size is relativeSize.y minus one line, floored at 0, times the label's x
	/// scale. For example, 3 lines at scale 20 give 40, so the buttons sit at y -40, the
	/// backgrounds scale to 140 and 260, and the popup moves to y -250.
	/// </summary>
	void SetWindowSize( bool isText, float size ){
		float resize = 0;
		if( isText ){
			size = size - 1;
			if( size <= 0 ){
				size = 0;
			}
			float temp = labelNotice.transform.localScale.x;
			resize = size * temp;
		}else{
			resize = size;
		}

		VectorUtil.localy( buttons.transform, -resize );
		VectorUtil.localscaleY( windowbg.transform, 100f + resize );
		VectorUtil.localscaleY( window.transform, 220f + resize );
		VectorUtil.localy( base.gameObject.transform, -270f + (resize/2f) );
	}

	public void SetVisible(bool b){
		if( b ){
			VectorUtil.localx( transform, 0f );
		}else{
			VectorUtil.localx( transform, 2500f );
		}
	}

	/// <summary>
	/// Any wired button removes the image. Yes and OK share a path, and the link opens before
	/// YesFunction runs.
	/// </summary>
	void ClickButton( GameObject go ){
		imageLoader.RemoveImage();
		if( go == buttonYes || go == buttonOk ){
			if( link_url != string.Empty ){
				GoLink();
			}

			if( YesFunction != null ){
				YesFunction();
			}
		}else if( go == buttonNo ){
			if( NoFunction != null ){
				NoFunction();
			}
		}
	}
}
