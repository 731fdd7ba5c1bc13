/*
 * Fills one mail row and reports a claim. SetUserData wires the button once, re-enables its
 * collider and keeps the raw message. It picks the button sprite from the text before the first
 * ':' ("LIFE2" gets its own sprite), writes the display text with placeholders filled, and loads
 * the sender photo. A click hands the raw message back through ClickFunction.
 */
using System;
using UnityEngine;

public class MailListItem : MonoBehaviour
{
	public delegate void ClickDelegate( string msg );
	public ClickDelegate ClickFunction;

	public GameObject buttonGetMail;
	public UISprite board;
	public UILabel label_text;
	public FaceDownLoadTexture photo;
	public string orgMsg;

	public void SetUserData( string orgmsg, string msg, string name, string photourl ){
		Initialize();
		this.buttonGetMail.GetComponent<BoxCollider>().enabled = true;
		this.orgMsg = orgmsg;

		string command = orgMsg.Split( ':' )[0];
		if( command == "LIFE2" ) {
			this.buttonGetMail.GetComponent<UISprite>().spriteName = "button_receiveHeart2";
			this.buttonGetMail.GetComponent<UISprite>().MakePixelPerfect();
		} else {
			this.buttonGetMail.GetComponent<UISprite>().spriteName = "button_receiveHeart";
			this.buttonGetMail.GetComponent<UISprite>().MakePixelPerfect();
		}
		SetText( Defines.CutNickname( name ), msg );
		SetPhoto( photourl );
	}

	void SetText( string name, string msg ){
		label_text.text = msgParse( name, msg );
	}

	/// <summary>
	/// An empty, single-space or null URL hides the photo by setting alpha to zero instead of
	/// downloading.
	/// </summary>
	void SetPhoto( string url ){
		if( url == string.Empty || url == " " || url == null ){
			this.photo.GetComponent<UITexture>().alpha = 0f;
		} else {
			this.photo.GetComponent<UITexture>().alpha = 1f;
			this.photo.url = url;
			this.photo.stackDownload();
		}
	}

	
	void Initialize(){
		if( this.buttonGetMail.GetComponent<UIEventListener>() == null ){
			UIEventListener listener = UIEventListener.Get( buttonGetMail );
			listener.onClick += ClickButton;
		}
	}
	
	void ClickButton( GameObject go ){
		if( go == buttonGetMail ){
			// The collider is switched off before the callback so a second tap cannot claim the
			// same mail twice; SetUserData turns it back on for the next mail.
			this.buttonGetMail.GetComponent<BoxCollider>().enabled = false;
			if( ClickFunction != null ){
				ClickFunction( orgMsg );
			}
		}
	}

	/// <summary>
	/// {to} becomes the local user's shortened nickname, {from} the passed sender name, and {score}
	/// the local user's recent score.
	/// </summary>
	String msgParse( string fromName, string msg ){
		
		string msg_parse = msg.Replace( "{to}", Defines.CutNickname(lormevex.GAME_DATA.localUser.nickname) );
		msg_parse = msg_parse.Replace( "{from}", fromName );
		msg_parse = msg_parse.Replace( "{score}", lormevex.GAME_DATA.localUser.recentScore.ToString() );
		return msg_parse;
	}


}
