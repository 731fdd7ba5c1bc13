/*
 * Title and login screen. Begin subscribes its handlers to DevServer and LineManager events and
 * End removes them, so the two must be called in pairs. Initialize resets the screen, then either
 * starts a server check after one second or shows the login button. A successful check leads to
 * AutoLogin; the server's "INIT" result reaches LoginComplete, which either goes to the lobby or
 * asks a returning guest to map their account. isLogin marks a finished login, so the next button
 * press goes to the lobby.
 */
using UnityEngine;
using System;
using lormevex;

public class SceneTitle : MonoBehaviour, IScene {
	public UILabel labelStatus;


	public GameObject buttonLogin;
	public TodayTip todayTip;
	public BgObject[] bgobjs; //0grass 1cloud 2 castle
	private int tryAutoLoginCount = 0; 
	private bool isLogin = false;
	
	void Start () {
		if(!DevServer.HaveSceneManager())
		{
			Begin();	
		}
	}
	
	public void End()
	{
		SoundControl.instance.StopAll();
		
		for(int i=0; i<bgobjs.Length;i++ ){
			// Background objects are reset when the scene ends and restarted in Initialize.
			bgobjs[i].Reset();
		}
		
		DevServer.onServerReqComplete -= OnServerComplete;
		DevServer.onServerReqError -= OnServerError;
		DevServer.onServerState -= OnServerState;
		DevServer.onServerCheck -= OnServerCheck;
		// A newly created delegate for the same method compares equal to the one added in Begin,
		// so this removal works.
		LineManager.instance.onCompleteGetGameServerAddress -= new LineManager.CompleteGetGameServerAddress(DevServer.serverCheck);
		LineManager.instance.onLineReqComplete -= OnLineComplete;
		LineManager.instance.onLineReqError -= OnLineError;


	}
	public void Begin()
	{
		SoundControl.instance.StopAll();

		labelStatus.text = String.Empty;
		DevServer.onServerReqComplete += OnServerComplete;
		DevServer.onServerReqError += OnServerError;
		DevServer.onServerState += OnServerState;
		DevServer.onServerCheck += OnServerCheck;
		// When LineManager reports the game server address, DevServer.serverCheck runs, and its
		// result comes back through onServerCheck.
		LineManager.instance.onCompleteGetGameServerAddress += new LineManager.CompleteGetGameServerAddress(DevServer.serverCheck);
		LineManager.instance.onLineReqComplete += OnLineComplete;
		LineManager.instance.onLineReqError += OnLineError;
		Initialize();
	}
	
	public void Initialize()
	{
		isLogin = false;
		tryAutoLoginCount = 0;
		Defines.itemList.Clear();
		SetTodayTip();
		
		
		
		for(int i=0; i<bgobjs.Length;i++ ){
			bgobjs[i].SelectType();
			bgobjs[i].isPlay = true;
		}
		SoundControl.instance.PlayVoice("SugarPang");
		OptionConfig.LoadData();
		
		if (Defines.Langauge == SystemLanguage.Japanese) {
			labelStatus.text = "アイスキューピック";
		} else {
			labelStatus.text = "IceQpick";
		}

		// The click handler is attached only once, even if Begin runs again.
		if(buttonLogin.GetComponent<UIEventListener>()==null)
		{
			UIEventListener listener = UIEventListener.Get(buttonLogin);
			listener.onClick += OnClick;
		}	
		
		if (DevServer.isAutoLogin)
		{
			SetEnableButton(false);
			// During auto-login, the button stays hidden and the server check starts one second
			// later, by method name.
			Invoke("HSPServerCheck", 1f);
		} else
		{
			SetEnableButton(true);
		}
	}
	
	public void FadeComplete()
	{
	}

	void SetEnableButton(bool b)
	{
		buttonLogin.SetActiveRecursively(b);
	}
	
	public void HSPServerCheck()
	{
		// Outside dev mode, the check goes through LineManager's server-URL request, which
		// triggers serverCheck via the Begin subscription. Dev mode calls serverCheck directly.
		if (!DevServer.isDev)
		{
			DevServer.SetReceiveDelegate();
			LormevexServer.instance.addCallbackListener();
			
			LineManager.instance.getGameServerUrl(0);
		}
		else
		{
			DevServer.serverCheck();
		}
	}
	
	void OnClick(GameObject go)
	{
		if (go == buttonLogin)
		{
			// The first press starts login. After LoginComplete has set isLogin, a press goes to
			// the lobby.
			if (!isLogin)
			{
				
				AutoLogin();
			} else
			{
				GoLobby();
			}
		}
	}
	

	
	void SetTodayTip()
	{
		// An empty tip hides the tip panel.
		if (GAME_DATA.todayTip != string.Empty)
		{
			todayTip.SetVisible(true);
			todayTip.SetTip(GAME_DATA.todayTip);
		} else
		{
			
			todayTip.SetVisible(false);
		}
	}

	
	
	void OnLineError(LineManager.LineRequest request, int errorcode, string msg)
	{
		// Only the listed error codes get a reaction; any other code is ignored.
		switch (errorcode)
		{
		case 1000018:
		case 1000019:
		case 1000020:
			labelStatus.text = msg;
			break;
		case 1000039:
			if(DevServer.HaveSceneManager())
				SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Message,msg);
			break;
		case 1000038:
			if(DevServer.HaveSceneManager())
				SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm,msg);
			break;
		}
	}

	void OnLineComplete(LineManager.LineRequest request)
	{
		switch (request)
		{
		// Both the login check and a completed remapping retry AutoLogin. Remapping also hides the
		// button.
		case LineManager.LineRequest.LOGIN_CHECK:
			AutoLogin();
			break;
		
		case LineManager.LineRequest.REMAPPING:
			SetEnableButton(false);
			AutoLogin();
			break;
		}
	}
	

	
	
	void OnServerComplete(string cmd)
	{
		switch (cmd)
		{
		case "kakao_login":
			SetEnableButton(false);
			break;
		case "INIT":
			SetEnableButton(false);
			LoginComplete();
			break;
		case "REMOVEDATA":
			SetEnableButton(true);
			break;
		}
	}

	void OnServerState(string msg)
	{
		labelStatus.text = msg;
	}
	
	void OnServerError(string cmd, string msg, int errorcode, int errorlevel) 
	{ 
		// Without a SceneManager, no error is handled, and the button is not re-enabled either.
		if(DevServer.HaveSceneManager())
		{
			if (cmd == "kakao_loginCekck")
			{
				SetEnableButton(true);
			}
			
			// An error level of 0 gets no popup; only the button check above applies.
			if (errorlevel == 0)
				return;
			
			switch (errorcode)
			{
			case 104:
				SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
				SceneManager.Instance.messagePopup.YesFunction = DevServer.goMarket;
				break;
			case 170:
				SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
				SceneManager.Instance.messagePopup.YesFunction = RestrictAccount;
				break;
			case 109:
				SetEnableButton(true);
				break;
			case 10005:
				break;
			case 10004:
				SetEnableButton(true);
				SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
				break;
			case 102:
				break;
			default:
				{
					SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
					// Level 4 errors make the popup's Yes retry AutoLogin.
					if (errorlevel == 4)
						SceneManager.Instance.messagePopup.YesFunction = AutoLogin;
				} 
				break;
			}
				
				
			
		}
		
	}

	void RestrictAccount()
	{
		// Unregisters the account and shows the login button again.
		DevServer.unregister();
		SetEnableButton(true);
	}
	
	void OnServerCheck(int kind, string msg)
	{
		SetTodayTip();
		// Kind 0 proceeds straight to login. Kind 1 retries login on Yes, kind 3 opens the market
		// on Yes, and kind 2 and any other kind only show the message.
		switch (kind)
		{
		case 0:
			AutoLogin();
			break;
		case 1:
			if(DevServer.HaveSceneManager())
			{	
				SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
				SceneManager.Instance.messagePopup.YesFunction = AutoLogin;
			}
			break;
		case 2:
			if(DevServer.HaveSceneManager())
			{
				SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
			}
			break;
		case 3:
			if(DevServer.HaveSceneManager())
			{
				SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
				SceneManager.Instance.messagePopup.YesFunction = DevServer.goMarket;
			}
			break;
		default:
			if(DevServer.HaveSceneManager())
			{
				SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.Confirm, msg);
			}
			break;
		}
	}
		
	void AutoLogin()
	{	
		DevServer.AutoLogin();
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{	
			OnQuitPopup();
		}
	}
	
	void OnQuitPopup()
	{
		if(DevServer.HaveSceneManager())
		{
			// The quit prompt is not shown during a scene fade, during server loading, or while a
			// popup is already open.
			if(SceneManager.Instance.isFadeScene)
				return;
			if(DevServer.onLoading)
				return;
			if (!SceneManager.Instance.messagePopup.onActive)
			{
				SceneManager.Instance.messagePopup.OpenPopup(MessagePopup.PopupType.YesOrNo, Defines.SystemMessage(Defines.SystemEnum.QUIT));
				SceneManager.Instance.messagePopup.YesFunction = Quit;
			}
		}
	}
	
	void Quit()
	{
		SceneManager.Instance.loadingUI.Open(true);
		// The loading UI opens first, and the quit happens 0.1 s later through Invoke.
		Invoke("ApplicationQuit", 0.1f);
	}
	
	void ApplicationQuit()
	{
		Application.Quit();
	}
	
	void LoginComplete()
	{
		if (LineManager.instance.isGuest())
		{
			// A guest who has reached the lobby before (GoLobby stores FirstLogin) and has not
			// logged in during this session is asked to map an account and gets the button back.
			// New guests and non-guests go straight to the lobby.
			if (PlayerPrefs.HasKey("FirstLogin") && !isLogin)
			{
				LineManager.instance.requestMapping();
				SetEnableButton(true);
			} else
			{
				GoLobby();
			}
		} else
		{
			GoLobby();
		}
		// This is set in every branch, so a later button press goes to the lobby.
		isLogin = true;
	}
	
	void GoLobby()
	{
		DevServer.onLogin = true;
		
		// Stores the key that LoginComplete checks for returning guests.
		PlayerPrefs.SetInt("FirstLogin", 1);
		Defines.LOBBY_START_VIEW = Defines.LOBBY_POPUP.RANK;
		DevServer.memberNo = LineManager.instance.currentMemberNo().ToString();
		// Go starts the fade; this scene's End then removes its event handlers.
		SceneManager.Instance.Go(Defines.Scenes.SceneLobby);
	}

}
