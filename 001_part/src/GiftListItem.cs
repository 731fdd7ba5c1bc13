/*
 * Draws one friend row with a name, a photo and a gift button, filled from a GameUser by setData.
 * Clicking the button opens a popup. Below 50 gold it shows a notice; otherwise it shows a yes/no
 * prompt whose yes handler sends gold to the stored user ID.
 */
using UnityEngine;

public class GiftListItem : MonoBehaviour
{
	public ClickDelegate ClickFunction;
	
	public GameObject buttonGift;
	public UISprite board;
	public UILabel label_text;
	public FaceDownLoadTexture photo;
	
	private string userID;
	private string nickname;
	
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
		// The shortened nickname is kept for the popup prompt, while the label at the next line
		// shows the full nickname.
		nickname = Defines.CutNickname(data.nickname);
		SetText(data.nickname);
		SetPhoto(data.image_url);		
		
		OnGiftButton();
	}
	
	public void SetText(string text)
	{
		label_text.text = text + "\n" + Defines.SystemMessage(Defines.SystemEnum.GIFT_TEXT);
	}
	
	private void SetPhoto(string url)
	{
		photo.url = url;
		photo.ready();
	}	
	
	
	public void OnGiftButton()
	{
		// The listener check stops a reused row from adding ClickButton to the same button again
		// on every setData call.
		if(buttonGift.GetComponent<UIEventListener>() == null){
			UIEventListener listener = UIEventListener.Get(buttonGift);
			listener.onClick += ClickButton;
		}
	}
	
	public delegate void ClickDelegate(GameObject go);
	private void ClickButton(GameObject go)
	{	
		if(go == buttonGift && DevServer.HaveSceneManager())
		{
			// A player with under 50 gold gets only a confirm notice, and no send is offered.
			if(lormevex.GAME_DATA.gold < 50){
				SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, Defines.SystemMessage(Defines.SystemEnum.NOGOLD_TO_GIFT));
			}else{
				string msg = string.Format(Defines.SystemMessage(Defines.SystemEnum.SEND_GIFT), nickname);
			
				SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.YesOrNo, msg);
				// Assigning with = replaces any earlier yes handler, so only the row clicked last
				// sends its gift.
				SceneManager.Instance.messagePopup.YesFunction = new MessagePopup.YesDelegate(SendGift);
			}
		}
	}
	
	private void SendGift()
	{
		DevServer.giftItem("GOLD", userID);
	}
}
