/*
 * Draws one invite-list row from a GameUser. The invitefriend placeholder becomes a yellow-tinted
 * notice row with no photo or button. Other users get a name, a photo and an invite button, and
 * the button is hidden once GAME_DATA marks the user invited. Confirming the popup shows loading,
 * hides the button, marks the user invited and sends the invite.
 */
using UnityEngine;
using System;

public class InviteListItem : MonoBehaviour
{
	public ClickDelegate ClickFunction;
	
	public GameObject buttonInvite;
	public UISprite board;
	public UILabel label_text;
	public FaceDownLoadTexture photo;
	
	public string userID;
	public string nickname;
	
	public void setIndex(int idx)
	{
	}
	
	public void setLoad()
	{
		photo.addStack();
	}

	public void setData(object Obj)
	{
		lormevex.GameUser data = (lormevex.GameUser)Obj;
		
		userID = data.userID;
		nickname = Defines.CutNickname(data.nickname);
		
		// This ID matches the placeholder user built by InviteGrid.GetInviteFriend.
		if(data.userID == "invitefriend")
		{
			SetText(string.Empty, lormevex.GAME_DATA.inviteNoticeText);
			photo.gameObject.active = false;
			buttonInvite.active = false;
			board.color = new Color(1.0f, 1.0f, 0.6f, 1.0f);
		}else{
			// The invited flag is read from GAME_DATA by user ID rather than from the passed
			// object.
			if(lormevex.GAME_DATA.getUser(userID).isInvited){
				buttonInvite.active = false;
			}else{
				buttonInvite.active = true;
			}
		
			SetText(nickname, lormevex.GAME_DATA.inviteFriendText);
			SetPhoto(data.image_url);		
		
			OnInviteButton();
		}
	}
	
	private void SetText(string name, string msg)
	{
		label_text.text = msgParse(name, msg);
	}
	
	private void SetPhoto(string url)
	{
		photo.url = url;
		photo.ready();
	}	
	
	public void OnInviteButton()
	{
		// The listener check keeps a reused row from adding ClickButton more than once.
		if(buttonInvite.GetComponent<UIEventListener>() == null){
			UIEventListener listener = UIEventListener.Get(buttonInvite);
			listener.onClick += ClickButton;
		}
	}
	
	public delegate void ClickDelegate(GameObject go);
	private void ClickButton(GameObject go)
	{	
		if(go == buttonInvite && DevServer.HaveSceneManager())
		{
			string msg = lormevex.GAME_DATA.invitePopupText;
			msg = msgParse(nickname, msg);
			
			SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.YesOrNo, msg);
			// Assigning with = replaces any earlier yes handler, so only the row clicked last
			// sends an invite.
			SceneManager.Instance.messagePopup.YesFunction = new MessagePopup.YesDelegate(InviteFriend);
		}
	}
	
	private void InviteFriend()
	{
		SceneManager.Instance.loadingUI.Open(false);
		buttonInvite.SetActiveRecursively(false);
		// The user is marked invited before the request, so the next InviteGrid.OnLoad leaves this
		// friend out.
		lormevex.GAME_DATA.getUser(userID).isInvited = true;
		DevServer.inviteFriend(userID);
	}
	
	private string msgParse(string name, string msg)
	{
		// Every {to} becomes the name, and text without it is returned unchanged.
		return msg.Replace("{to}", name);
	}
}
