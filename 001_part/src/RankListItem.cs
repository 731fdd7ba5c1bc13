/*
 * One row of a ranking list. setData fills the labels, board and photo from a GameUser, or turns a
 * row whose userID is "invitefriend" into an invite button. For other users, a send-heart button
 * follows a per-user cooldown that FixedUpdate polls while isCheck is true. Call setIndex before
 * setData, because setData passes the stored rank to SetUserData. Every row subscribes to the
 * static DevServer.onServerReqComplete event, so a "SENDLIFE" result reaches all rows.
 */
using UnityEngine;
using System;
using lormevex;

public class RankListItem : MonoBehaviour {
	public GameObject buttonSendHeart;
	public GameObject AddFriend;
	public GameObject buttonAddFriend;
	public UISprite board;
	public UILabel label_nickname;
	public UILabel label_msg;
	public UILabel label_score;
	public UILabel label_rank;
	public UILabel label_toprank;
	public UILabel label_time;
	public FaceDownLoadTexture photo;

	private int userScore;
	private string _userID;
	private string _nickname;
	private bool isLock;
	private int rank;
	/// <summary>
	/// Gates CheckLifeTick. It turns off once the cooldown reaches zero or the button is clicked,
	/// and turns on again from SetUserData for another user or from a SENDLIFE completion.
	/// </summary>
	private bool isCheck = true;
	/// <summary>
	/// Sprite names by index: 0 = sendable, 1 = cooling down, 2 = locked.
	/// </summary>
	private string[] buttontype = new string[] {
		"button_sendHeart","button_sendHeart2","button_lockHeart"		
	};
	
	public void setIndex(int idx)
	{
		// idx is zero-based and rank is one-based, so idx 0 gives rank 1.
		rank = idx + 1;
	}
	
	public void setLoad()
	{
		photo.addStack();
	}

	public void OnSendHeartButton()
	{
		EnableSendHeart();

		// UIEventListener.Get adds the component, so the handler is attached only the first time
		// and repeated calls do not stack OnClick.
		if(buttonSendHeart.GetComponent<UIEventListener>()==null)
		{
			UIEventListener listener = UIEventListener.Get(buttonSendHeart);
			listener.onClick += OnClick;
		}

		CheckLifeTick();
	}
	
	public void setData(object Obj)
	{
		// Removing before adding leaves exactly one subscription, however many times setData runs
		// on a reused row.
		DevServer.onServerReqComplete -= OnServerComplete;
		DevServer.onServerReqComplete += OnServerComplete;
		
		// A non-GameUser argument throws InvalidCastException here.
		GameUser gameUser = (GameUser)Obj;
		userID = gameUser.userID;

		if (userID == "invitefriend")
		{
			AddFriend.SetActiveRecursively(true);
			EnableUserInfo(false);
			AddFriendUI();
		}
		else
		{
			AddFriend.SetActiveRecursively(false);
			EnableUserInfo(true);
			bool me = lormevex.GAME_DATA.localUser.userID == userID;


			isLock = gameUser.isKakaoBlock;

			SetUserData(rank, Defines.CutNickname(gameUser.nickname), gameUser.recentScore, me, gameUser.image_url);
			// The button is wired only for other, unlocked users. Locked users get the disabled
			// locked sprite instead.
			if(!me && !isLock)
			{
				OnSendHeartButton();
			}
			if(isLock)
			{
				LockSendHeart();
			}
		}
	}
	
	public void EnableUserInfo(bool b)
	{
		label_nickname.enabled = b;
		label_score.enabled = b;
		label_toprank.enabled = b;
		label_rank.enabled = b;
		label_time.enabled = b;
		label_msg.text=string.Empty;	
		if (b){
			board.color = Color.white;
		}
		else {
			board.color = new Color(1f, 1f, 0.6f, 1f);
		}
		
		buttonSendHeart.active = b;
	}
	
	public void AddFriendUI()
	{
		if (Defines.Langauge == SystemLanguage.Japanese)
		{
			label_msg.transform.localScale = new Vector3(20f, 20f, 1f);
		}
		else
		{
			label_msg.transform.localScale = new Vector3(25f, 25f, 1f);
		}
		
		label_msg.text = Defines.SystemMessage(Defines.SystemEnum.INVITE_MESSAGE);
		board.color = new Color(1f, 1f, 0.6f, 1f);

		if(buttonAddFriend.GetComponent<UIEventListener>()==null)
		{
			UIEventListener listener = UIEventListener.Get(buttonAddFriend);
			listener.onClick += OnClick;
		}
	}
	
	private void OnServerComplete(string msg)
	{
		if (msg == "SENDLIFE")
		{
			// The own row and the invite row ignore the broadcast. Every other row re-enables
			// polling, so a newly started cooldown shows up.
			if (GAME_DATA.localUser.userID == userID)
				return;

			if (userID == "invitefriend")
				return;
			
			SendLife();
		}
	}
	
	void SendLife()
	{
		// In dev mode, only the row whose userID matches DevServer.sendLifeUserID updates its
		// friend entry locally: nextMessageDate becomes now and nextMessage becomes 30.
		if (DevServer.isDev)
		{
			if(DevServer.sendLifeUserID == userID)
			{
				GAME_DATA.appFriendDic[userID].nextMessageDate = DateTime.Now;
				GAME_DATA.appFriendDic[userID].nextMessage = 30;
			}
		}
		OnCheck(true);
	}
	
	void SendHeart()
	{
		if (DevServer.HaveSceneManager())
		{
			SceneManager.Instance.loadingUI.Open(false);
		}
		DevServer.sendLife(this.userID);
	}
	
	void OnClick(GameObject go)
	{
		if(go==buttonAddFriend)
		{
			LobbyManager.Instance.GoInvite();
		}
		
		else if (go==buttonSendHeart)
		{
			// Polling pauses while the confirm popup is open. SendHeart only issues the request,
			// and polling resumes from OnServerComplete.
			OnCheck(false);
			if (DevServer.HaveSceneManager())
			{
				string temp = GAME_DATA.sendLifeMsg.Replace("{to}", _nickname);
				SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.YesOrNo, temp);
				SceneManager.Instance.messagePopup.YesFunction = SendHeart;
			}
		}
	}

	public void OnCheck(bool b)
	{
		if(b)
			isCheck = true;
		else
			isCheck = false;
	}

	void FixedUpdate()
	{
		// Runs every physics step, but not for the invite row, a row without a userID yet, or a
		// locked user.
		if (userID!="invitefriend" && userID != null && !isLock)
		{
			CheckLifeTick();
		}
	}

	void CheckLifeTick()
	{
		if (isCheck)
		{
			int ticks = GAME_DATA.getLifeTick(userID);
			// A positive tick count means the cooldown is running, so the button is disabled and
			// the remaining time is shown. Zero or less stops polling and re-enables the button.
			if (ticks > 0)
			{
				DisableSendHeart();
				label_time.text = GetRemainTime(ticks);
			} 
			else
			{
				OnCheck(false);
				if(!isLock)
					EnableSendHeart();
			}
		}
	}

	string GetRemainTime(int second)
	{
		TimeSpan span = TimeSpan.FromSeconds(second);
		// Example: 3725 s is 1 h 2 min 5 s, so RemainTime[3] gets 1 and 2. 125 s has 0 hours, so
		// RemainTime[4] gets 2 and 5.
		if (span.Hours > 0)
		{
			return string.Format(Defines.RemainTime[3], span.Hours, span.Minutes);
		} else
		{
			return string.Format(Defines.RemainTime[4], span.Minutes, span.Seconds);
		}
	}

	void DisableSendHeart()
	{
		// Unlike LockSendHeart, both this method and EnableSendHeart do nothing for a locked user,
		// so the locked sprite stays in place.
		if(!isLock)
		{
			label_time.enabled = true;
			buttonSendHeart.GetComponent<UISprite>().spriteName = buttontype[1];
			buttonSendHeart.GetComponent<UISprite>().MakePixelPerfect();
			buttonSendHeart.GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	void LockSendHeart()
	{
			label_time.enabled = false;
			buttonSendHeart.GetComponent<UISprite>().spriteName = buttontype[2];
			buttonSendHeart.GetComponent<UISprite>().MakePixelPerfect();
			buttonSendHeart.GetComponent<BoxCollider>().enabled = false;
	}
	
	void EnableSendHeart()
	{
		if(!isLock)
		{
			label_time.enabled = false;
			buttonSendHeart.GetComponent<UISprite>().spriteName = buttontype[0];
			buttonSendHeart.GetComponent<UISprite>().MakePixelPerfect();
			buttonSendHeart.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	public string userID
	{
		get {return _userID;}
		set {_userID = value;}
	}
	
	public void SetUserData(int rank, string nickname, int score, bool me, string photourl)
	{	
		SetRank(rank);
		SetNickname(Defines.CutNickname(nickname));
		SetScore(score);
		SetBoard(me);
		// The local user's own row hides the heart button entirely and stops cooldown polling.
		if(me)
		{
			OnCheck(false);
			label_time.enabled = false;
			buttonSendHeart.GetComponent<UISprite>().enabled =false;
			buttonSendHeart.GetComponent<BoxCollider>().enabled =false;
		} 
		else
		{
			OnCheck(true);
			if(!isLock)
				label_time.enabled = true;
			buttonSendHeart.GetComponent<UISprite>().enabled =true;
			buttonSendHeart.GetComponent<BoxCollider>().enabled =true;
		}
		
		SetPhoto(photourl);
	}
	
	private void SetNickname(string nickname)
	{
		_nickname = nickname;
		label_nickname.text = nickname;
	}
	
	private void SetRank(int i)
	{
		// Ranks 1 to 3 use the separate top-rank label. For example, rank 3 goes to label_toprank
		// and rank 4 to label_rank.
		if (i <= 3)
		{
			label_rank.enabled = false;
			label_toprank.enabled = true;
			label_toprank.text = i.ToString();
		} else
		{
			label_toprank.enabled = false;
			label_rank.enabled = true;
			label_rank.text = i.ToString();
		}

	}
	
	private void SetScore(int score)
	{
		userScore = score;
		if (score == 0)
		{
			label_score.text = "No Score";
		} else
		{
			// Groups digits with the current culture's separator; in an en-US style culture,
			// 1234567 becomes "1,234,567".
			label_score.text =  string.Format("{0:#,###,###,###}",score);
		}
	}

	
	private void SetBoard(bool me)
	{
		if (me)
		{
			board.spriteName = "ranking bg2_1";
		} else
		{
			board.spriteName = "ranking bg1_1";
		}
	}
	private void SetPhoto(string url)
	{
		photo.url = url;
		// The url must be assigned before ready() is called.
		photo.ready();
	}

	public void OnRemove()
	{
		// DestroyImmediate(this) removes only this component; the GameObject and its children
		// remain.
		DestroyImmediate(this);
	}

}
