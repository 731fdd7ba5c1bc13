/*
 * Bridges the game client to its HTTP game server and to the LineManager login layer, keeping the
 * shared lormevex.GAME_DATA, Shop and PlayResult state in sync with server replies. Each public
 * request method fills a ToS_ packet with userID, localLang and accesstoken, sends it through the
 * connecter and names a private completion handler; that handler casts the reply to its ToC_ type,
 * runs checkChangedData for the shared balance, price, option and gift updates, stores its own
 * fields and ends with serverComplete. Login runs as a chain: LineManager login, my-info and
 * friend lookups, then getAuth for accesstoken and gameServerURL, then sendInit. Update watches
 * the two lookups for timeouts, and START must succeed before FINISH because its sKey becomes the
 * FINISH signing key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One instance is expected in the scene; Awake publishes it through the static instance property
/// so other code can reach it.
/// </summary>
public class LormevexServer : MonoBehaviour {

	public enum LORMEVEX_STATE
	{
		READY,
		AUTH,
		INIT,
		START,
		FINISH,
		BUYITEM,
		ETC
	}

	public enum SERVER
	{
		REAL,
		ALPHA,
		DEV
	}

	/// <summary>
	/// Callback signatures handed to listeners. Request methods report success with the command
	/// name through ServerRequsetComplete, and failure with a message, code and level through
	/// ServerRequestError.
	/// </summary>
	public delegate void ServerCheck(int kind, string msg);
	public delegate void ServerRequestError (string cmd, string msg, int errCode, int errLv);
	public delegate void ServerRequsetComplete (string cmd);
	public delegate void ServerState(string msg);
	public delegate void EventComplete(string evtcode, string evtdata, string evtresult, string evtReward);

	/// <summary>
	/// Start copies URL, gameCode and version from this object, so it must be assigned in the
	/// Inspector before the component starts.
	/// </summary>
	public ServerInfo _currentServerInfo;

	public SERVER _targetServer = SERVER.ALPHA;

	public ServerInfo[] serverList = new ServerInfo[]{new ServerInfo(SERVER.ALPHA), new ServerInfo(SERVER.DEV), new ServerInfo(SERVER.REAL)};

	/// <summary>
	/// Separator wrapped around every value that getShaStr hashes; Start resets it to "@" whatever
	/// the Inspector holds.
	/// </summary>
	public string secuChar = "@";

	private LORMEVEX_STATE lormevexState = LORMEVEX_STATE.READY;

	/// <summary>
	/// Set in Start from the device language ("JP" for Japanese, "EN" otherwise) and sent as lang
	/// in every request packet.
	/// </summary>
	private string localLang = "JP";
	/// <summary>
	/// Filled by serverCheck_Complete and used by getAuth as the address of the AUTH request, so
	/// serverCheck has to finish before login reaches getAuth.
	/// </summary>
	public string authURL = string.Empty;
	[HideInInspector]
	public string serverDomain = "http://gameserver.example";

	[HideInInspector]
	public string gameCode = "psp";
	[HideInInspector]
	public string clientVer = "1.0";

	/// <summary>
	/// Target of every request after AUTH; it stays empty until getAuthComplete stores
	/// gameServerUrl from the AUTH reply.
	/// </summary>
	public string gameServerURL = string.Empty;

	public float severTimeOutDelay = 10;

	[HideInInspector]
	public string userID = string.Empty;
	/// <summary>
	/// Session token from the AUTH reply, sent with every later request and mixed into the START
	/// hash check.
	/// </summary>
	private string accesstoken = string.Empty;
	/// <summary>
	/// sKey from the last START reply; sendFinish derives the encryption IV and the sCode hash from
	/// it.
	/// </summary>
	private string game_skey = string.Empty;

	/// <summary>
	/// Listeners attached here receive the command name of each finished request; AutoLogin and
	/// kakaoLogin add serverAutoInit to drive the AUTH to INIT step.
	/// </summary>
	public ServerRequsetComplete onServerReqComplete;
	public ServerRequestError onServerReqError;
	public ServerState onServerState;
	public EventComplete onEvent;
	public ServerCheck onServerCheck;

	/// <summary>
	/// Incremented by kakaoLogin and set back to 0 in sendStartComplete once it reaches 4.
	/// </summary>
	private int loginCount = 0;

	private string getShaStr(params string[] args)
	{
		string[] group = new string[args.Length];
		for(int i = 0; i < args.Length; i++)
		{
			group[i] = secuChar+args[i]+secuChar;
		}
		return SecurityData.SHAstring(string.Join("_",group));
	}

	private LormevexServerConnecter _connecter;
	/// <summary>
	/// Fetches the connecter singleton on first use and hooks its error delegate to the ServerError
	/// overload matching that delegate's signature, so transport errors reach onServerReqError the
	/// same way as local ones.
	/// </summary>
	private LormevexServerConnecter connecter
	{
		get 
		{
			if(this._connecter == null)
			{
				this._connecter = LormevexServerConnecter.instance;
				this._connecter.onServerReqError = ServerError;
			}
			return this._connecter;
		}
	}


	private static LormevexServer _instance = null;
	/// <summary>
	/// Returns the instance set in Awake; before that it logs an error and still returns null, so
	/// callers must not run before Awake.
	/// </summary>
	public static LormevexServer instance
	{
		get
		{
			if(LormevexServer._instance == null)
			{
				lormevex.GUIDebug.LogError("NULL Instace..LormevexServer");
			}
			return LormevexServer._instance;
		}
	}

	private void Awake()
	{
		LormevexServer._instance = this;
	}
	
	/// <summary>
	/// Copies the connection settings from _currentServerInfo into the string fields and picks the
	/// request language; after the null check logs its error, execution continues and reads
	/// _currentServerInfo.
	/// </summary>
	private void Start () {
		if( _currentServerInfo == null)
		{
			lormevex.GUIDebug.LogError("please set serverInfo");
		}
		this.serverDomain = _currentServerInfo.URL;
		this.gameCode = _currentServerInfo.gameCode;
		this.clientVer = _currentServerInfo.version;

		this.secuChar = "@";
		// Only Japanese maps to "JP"; every other system language sends "EN".
		if(Application.systemLanguage == SystemLanguage.Japanese)
		{
			this.localLang = "JP";
		}
		else
		{
			this.localLang = "EN";
		}
		lormevex.SetLocalization.SetLanguage();
	}

	public void buyItem(string itemName)
	{

	}

	/// <summary>
	/// Sends GIFTGOLDTO with the item name and the target uid; target_uid is also passed as the
	/// connecter's extra argument.
	/// </summary>
	public void giftItem(string itemName, string target_uid)
	{
		string url = "GIFTGOLDTO";

		ToS_GIFTGOLDTO sendData = new ToS_GIFTGOLDTO();
		// Every packet's cmd is its own class name, so the ToS_ type chosen fixes the command the
		// server receives.
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = this.userID;
		sendData.lang = this.localLang;
		sendData.accessToken = this.accesstoken;
		sendData.friendId = target_uid;
		sendData.giftItem = itemName;

		this.connecter.request(url, gameServerURL, sendData, giftItemComplete, target_uid);
	}

	/// <summary>
	/// Applies the shared updates in the reply and reports the command as complete; gift-specific
	/// fields are not read.
	/// </summary>
	private void giftItemComplete(string cmd, object data)
	{
		ToC_GIFTGOLDTO v = (ToC_GIFTGOLDTO)data;
		checkChangedData(cmd, v);
		serverComplete(cmd);
	}

	/// <summary>
	/// First call of the session: sends SYSTEMSTART to LineManager's server address with the client
	/// version prefixed by "A", so clientVer "1.0" goes out as "A1.0".
	/// </summary>
	public void serverCheck()
	{
		LineManager.log("LormevexServer.serverCheck");
		string cv = string.Empty;

		cv = "A";
		cv += clientVer;

		ToS_SYSTEMSTART sendData = new ToS_SYSTEMSTART();
		sendData.clientVersion = cv;
		sendData.cmd = sendData.GetType().Name;

		// The empty first argument is used as the command name here, unlike the other requests,
		// which pass a word such as "INIT".
		this.connecter.request(string.Empty, LineManager.instance.serverAddress, sendData, serverCheck_Complete, 20);
	}
	
	/// <summary>
	/// Stores the daily tip and the auth address, then hands noticeMode and noticeMsg to
	/// onServerCheck.
	/// </summary>
	private void serverCheck_Complete(string cmd, object data)
	{
		LineManager.log("LormevexServer.serverCheck_Complete");
		ToC_SYSTEMSTART v = (ToC_SYSTEMSTART)data;
		lormevex.GAME_DATA.todayTip = v.tip;
		this.authURL = v.authUrl;

		if(onServerCheck != null)
		{
			// noticeMode arrives as a string; Int32.Parse throws if it is not a whole number,
			// before the listener runs.
			onServerCheck(Int32.Parse(v.noticeMode),v.noticeMsg);
		}
	}

	/// <summary>
	/// Returns the text after the first occurrence of c; when c is absent IndexOf gives -1, so the
	/// whole string comes back.
	/// </summary>
	private string getScData(string str, char c)
	{
		return str.Substring(str.IndexOf(c)+1);
	}

	/// <summary>
	/// Sends AUTH to authURL with the user id, the kakaoToken, this client's version and device
	/// details, and the list of friend ids; it records _userID as userID before sending.
	/// </summary>
	public void getAuth(string _userID, string kakaoToken, string[] friendIDs)
	{
		LineManager.log("LormevexServer.getAuth");
		// An empty id or token only logs and returns, so no completion or error callback fires and
		// a login chain waiting on AUTH stalls.
		if(_userID == string.Empty || kakaoToken == string.Empty)
		{
			lormevex.GUIDebug.LogError("Empty info userID : "+_userID +"  kakaoToken : "+ kakaoToken);
			return;
		}
		string cv = string.Empty;

		cv = "A";
		cv += clientVer;
		this.userID = _userID;
		ToS_AUTH sendData = new ToS_AUTH();
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = this.userID;
		sendData.lang = this.localLang;
		sendData.kakaoToken = kakaoToken;
		sendData.clientVersion = cv;
		// Copies friendIDs element by element into a new array of the same length, so the packet
		// holds its own array.
		string[] f = new string[friendIDs.Length];
		int fCount = 0;
		foreach(string fid in friendIDs)
		{
			f[fCount] = fid;
			fCount++;
		}
		sendData.friends = f;
		
		sendData.deviceName = PandoraManager.instance.DEVICENAME;
		sendData.osInfo = PandoraManager.instance.OSversion;
		sendData.macAddress = PandoraManager.instance.MACAddress;
		sendData.appId = PandoraManager.instance.appID;
		// 20 is passed as the connecter's extra argument, as serverCheck does.
		this.connecter.request("AUTH", authURL, sendData, getAuthComplete, 20);
	}

	/// <summary>
	/// Stores the session token and the game server address from the AUTH reply; every later
	/// request depends on both, and the "AUTH" completion lets serverAutoInit start INIT.
	/// </summary>
	private void getAuthComplete(string cmd, object data)
	{
		LineManager.log("LormevexServer.getAuthComplete");
		ToC_AUTH v = (ToC_AUTH)data;
		this.accesstoken = v.accessToken;
		this.gameServerURL = v.gameServerUrl;
		serverComplete("AUTH");
	}
	
	/// <summary>
	/// Tells listeners the game-server INIT step has begun, then sends INIT with the stored session
	/// credentials.
	/// </summary>
	public void sendInit()
	{
		LineManager.log("LormevexServer.sendInit");
		if(onServerState != null)
			onServerState(lormevex.ServerStateMsg.GAME_SEVER_INIT);
		
		string url = "INIT";
		
		ToS_INIT sendData = new ToS_INIT();
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = this.userID;
		sendData.lang = this.localLang;
		sendData.accessToken = this.accesstoken;
		
		this.connecter.request(url, gameServerURL, sendData, sendInitComplete);
	}
	
	/// <summary>
	/// Copies the INIT reply into GAME_DATA: notices, event settings, scores, send counts, life
	/// reset timing, premium counts, friends, events and the coupon address, then runs the shared
	/// updates and reports "INIT".
	/// </summary>
	private void sendInitComplete(string cmd, object data)
	{
		LineManager.log("LormevexServer.sendInitComplet");
		lormevex.GAME_DATA.noticeMsg = string.Empty;
		
		ToC_INIT v = (ToC_INIT)data;
		lormevex.GAME_DATA.noticeMsg = v.noticeMsg;
		
		// Records in PlayerPrefs that a push registration id exists, once INIT succeeds with a
		// non-empty push_RegID.
		if(PandoraManager.instance.push_RegID != string.Empty)
			PlayerPrefs.SetString("isSendPushRegID", "TRUE");
		
		
		lormevex.GAME_DATA.eventMode = v.eventMode;
		lormevex.GAME_DATA.eventId = v.eventId;
		
		// eventMsg is only replaced when eventMode is above 0, so with eventMode 0 the previous
		// popup text stays.
		if(lormevex.GAME_DATA.eventMode > 0)
		{
			lormevex.GAME_DATA.eventMsg = v.eventPopup;
		}
		lormevex.GAME_DATA.resetRecordMsg = v.resetRecordMsg;


		lormevex.GAME_DATA.localUser.highScore = v.highScore;
		lormevex.GAME_DATA.localUser.recentScore = v.recentScore;
		lormevex.GAME_DATA.localUser.lastWeekScore = v.lastWeekScore;
		
		lormevex.GAME_DATA.leftSendLifeCount = v.leftSendLifeCount;
		lormevex.GAME_DATA.leftSendInviteCount = v.leftSendInviteCount;
		
		lormevex.GAME_DATA.sendLifeMsg = v.sendLifeMessage;
		lormevex.GAME_DATA.sendLifeMsg_noscore = v.sendLifeMessage_NoScore;

		LineUserData localUserData = LineManager.instance.myInfo;
		lormevex.GAME_DATA.localUser.image_url = localUserData.photo;
		lormevex.GAME_DATA.localUser.nickname = localUserData.nickName;
		lormevex.GAME_DATA.localUser.f_Nick = localUserData.nickName;
		lormevex.GAME_DATA.localUser.userID = localUserData.memberNo;
		lormevex.GAME_DATA.localUser.isKakaoBlock = false;
		
		lormevex.GAME_DATA.msgCount = v.messageCount;

		lormevex.GAME_DATA.rcmClientVer = v.rcmClientVer.ToString();
		lormevex.GAME_DATA.rcmClientMsg = v.rcmClientMsg;

		// The remaining time is stored with the moment it arrived, so elapsed time can be measured
		// against DateTime.Now.
		lormevex.GAME_DATA.resetLiftTime = v.resetLeftTime;
		lormevex.GAME_DATA.resetLiftDate = DateTime.Now;

		lormevex.GAME_DATA.premiumHeartN = v.premiumLifeCount;
		lormevex.GAME_DATA.kakaoMsgN = v.kakaoMsgCount;

		Dictionary<string, P_FriendData >friendData = v.friendDatas;
		// INIT replaces the whole friend set; FINISH calls updateFriendList without clearing, so
		// it only adds or overwrites entries.
		lormevex.GAME_DATA.appFriendDic.Clear();
		updateFriendList(friendData);



		if(v.eventDatas != null)
		{
			lormevex.GAME_DATA.EventDatas = v.eventDatas;

		}

		lormevex.GAME_DATA.couponURL = v.couponUrl;
		
		
		// Shared updates run after the fields above, so a balance or price change in this reply
		// overrides nothing set here.
		checkChangedData(cmd, v);
		
		serverComplete("INIT");
	}

	/// <summary>
	/// Requests the list of friends already invited.
	/// </summary>
	public void getInvitedList()
	{
		LineManager.log("LormevexServer.getInvitedList");

		string url = "INVITEDLIST";
		
		ToS_INVITEDLIST sendData = new ToS_INVITEDLIST();
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = this.userID;
		sendData.lang = this.localLang;
		sendData.accessToken = this.accesstoken;

		this.connecter.request(url, gameServerURL, sendData, getInvitedListComplete);
	}

	/// <summary>
	/// The shared updates run first, then invited flags and counts are set on friendDic, then the
	/// three invite texts are stored.
	/// </summary>
	private void getInvitedListComplete(string cmd, object data)
	{
		LineManager.log("LormevexServer.getInvitedListComplete");
		ToC_INVITEDLIST v = (ToC_INVITEDLIST)data;

		checkChangedData(cmd, v);

		string[] invitedList = v.invitedList;
		updateInvitedFriendList(invitedList);
		lormevex.GAME_DATA.invitePopupText = v.invitePopupText;
		lormevex.GAME_DATA.inviteFriendText = v.inviteFriendText;
		lormevex.GAME_DATA.inviteNoticeText = v.inviteNoticeText;
		serverComplete(cmd);
	}

	/// <summary>
	/// Requests the paid and free life, money and gold balances.
	/// </summary>
	public void reqDetails()
	{
		LineManager.log("LormevexServer.reqDetails");
		string url = "details";
		
		ToS_ASSETDETAILS sendData = new ToS_ASSETDETAILS();
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = this.userID;
		sendData.lang = this.localLang;
		sendData.accessToken = this.accesstoken;

		this.connecter.request(url, gameServerURL, sendData, reqDetails_comeplete);
	}

	/// <summary>
	/// Replaces the six paid and free balances in GAME_DATA with the reply values; no shared
	/// updates are run for this command.
	/// </summary>
	private void reqDetails_comeplete(string cmd, object data)
	{
		LineManager.log("LormevexServer.reqDetails_comeplete");
		ToC_ASSETDETAILS v = (ToC_ASSETDETAILS)data;
		lormevex.GAME_DATA.paidLife = v.paidLife;
		lormevex.GAME_DATA.freeLife = v.freeLife;
		lormevex.GAME_DATA.paidMoney = v.paidMoney;
		lormevex.GAME_DATA.freeMoney = v.freeMoney;
		lormevex.GAME_DATA.paidGold = v.paidGold;
		lormevex.GAME_DATA.freeGold = v.freeGold;
		LineManager.log(lormevex.GAME_DATA.paidGold +""+lormevex.GAME_DATA.freeGold);
		serverComplete(cmd);
	}
	
	/// <summary>
	/// Starts a play without items by delegating with null.
	/// </summary>
	public void sendStart()
	{
		sendStart(null);
	}
	
	/// <summary>
	/// Clears the previous play result, then sends START; items are joined with commas, so
	/// {"a","b"} goes out as "a,b" and null sends no playItem.
	/// </summary>
	public void sendStart(string[] items)
	{
		LineManager.log("LormevexServer.sendStart");
		lormevex.PlayResult.clearData();
		
		string url = "START";
		
		ToS_START sendData = new ToS_START();
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = this.userID;
		sendData.lang = this.localLang;
		sendData.accessToken = this.accesstoken;
		
		if(items != null)
			sendData.playItem = string.Join(",",items);

		this.connecter.request(url, gameServerURL, sendData, sendStartComplete);
	}
	
	/// <summary>
	/// Accepts the START reply only when a locally computed hash of userID, accesstoken, playItem,
	/// random and checkPlay equals the returned sKey; on a match the play settings are stored and
	/// success reported, otherwise error 10002 goes to ServerError.
	/// </summary>
	private void sendStartComplete(string cmd, object data)
	{
		LineManager.log("LormevexServer.sendStartComplete");

		ToC_START v = (ToC_START)data;
		checkChangedData(cmd, v);
		// sKey is stored before the check, so even a rejected reply replaces the key sendFinish
		// will use.
		game_skey = v.sKey;
		
		if(getShaStr(userID, accesstoken, v.playItem, v.random, v.checkPlay.ToString()) == game_skey)
		{
			lormevex.GAME_DATA.usingItems = v.playItem;
			lormevex.GAME_DATA.GAME_NOTICE = v.gameNotice;
			lormevex.GAME_DATA.levelBonus = (int)v.levelBonus;

			if(loginCount == 4)
				loginCount = 0;
			lormevex.GAME_DATA.playcheck = v.checkPlay.ToString();
			serverComplete(cmd);
		}else{
			ServerError(cmd, 10002);
		}
	}
	
	public void sendFinish(int score)
	{
		sendFinish(score, 0, string.Empty);
	}
	public void sendFinish(int score, int getMoney)
	{
		sendFinish(score, getMoney, string.Empty);
	}
	/// <summary>
	/// Sends the score, money earned and the encrypted badPlay text, signed with a hash that ties
	/// them to the current START key.
	/// </summary>
	public void sendFinish(int score, int getMoney, string badPlay)
	{
		LineManager.log("LormevexServer.sendFinish");
		string url = "FINISH";
		
		ToS_FINISH sendData = new ToS_FINISH();
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = userID;
		sendData.lang = this.localLang;
		sendData.accessToken = accesstoken;
		sendData.playScore = score;
		sendData.playMoney = getMoney;
		
		// The IV is "PWIV" plus characters 16 to 19 of game_skey, so the key must have at least 20
		// characters; with the initial empty key Substring throws, so START must have succeeded
		// first.
		string epcdata = SecurityData.EncryptData(badPlay, "YOUR_ENCRYPTION_KEY_HERE", "PWIV"+game_skey.Substring(16,4));
		sendData.playData = epcdata;
		// The signature hashes userID, score, money, the encrypted data and a hash of game_skey,
		// so every field has to match what the server recomputes.
		sendData.sCode = getShaStr(userID, score.ToString(), getMoney.ToString(), epcdata, SecurityData.SHAstring(game_skey));
		
		this.connecter.request(url, gameServerURL, sendData, sendFinishComplete);
	}
	
	/// <summary>
	/// Stores the new scores, message count, merged friend entries, per-play result fields and
	/// reset-record message, after the shared updates.
	/// </summary>
	private void sendFinishComplete(string cmd, object data)
	{
		LineManager.log("LormevexServer.sendFinishComplete");

		ToC_FINISH v = (ToC_FINISH)data;
		
		checkChangedData(cmd, v);		
		lormevex.GAME_DATA.localUser.highScore = v.highScore;
		lormevex.GAME_DATA.localUser.recentScore = v.recentScore;
		lormevex.GAME_DATA.localUser.lastWeekScore = v.lastWeekScore;

		lormevex.GAME_DATA.msgCount = v.messageCount;

		updateFriendList(v.friendDatas);
		// playResult is a comma list of KEY:VALUE pairs that setPlayerResult parses into
		// lormevex.PlayResult.
		setPlayerResult(v.playResult);
		lormevex.GAME_DATA.resetRecordMsg = v.resetRecordMsg;
		serverComplete(cmd);
	}

	/// <summary>
	/// Asks for the current life state; the life values come back through checkChangedData in
	/// lifeTickComplete.
	/// </summary>
	public void checkLifeTick()
	{
		LineManager.log("LormevexServer.checkLifeTick");
		string url = "LIFETICK";
		
		ToS_LIFETICK sendData = new ToS_LIFETICK();
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = this.userID;
		sendData.lang = this.localLang;
		sendData.accessToken = this.accesstoken;

		this.connecter.request(url, gameServerURL, sendData, lifeTickComplete);
	}
	private void lifeTickComplete(string cmd, object data)
	{
		LineManager.log("LormevexServer.lifeTickComplete");

		ToC_LIFETICK v = (ToC_LIFETICK)data;
		checkChangedData(cmd, v);
		serverComplete(cmd);
	}

	/// <summary>
	/// Invites the friend uid, which is also passed as the connecter's extra argument.
	/// </summary>
	public void inviteFriend(string uid)
	{
		LineManager.log("LormevexServer.inviteFriend");
		string url = "INVITEFRIEND";
		
		ToS_INVITEFRIEND sendData = new ToS_INVITEFRIEND();
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = this.userID;
		sendData.lang = this.localLang;
		sendData.accessToken = this.accesstoken;
		sendData.friendId = uid;			//Invite 한 Friend Key

		this.connecter.request(url, gameServerURL, sendData, inviteFriendComplete, uid);
	}
	
	/// <summary>
	/// Rebuilds invitedReward from the reward string, updates invite counts, then passes the
	/// filled-in invite message to LineManager for sending.
	/// </summary>
	private void inviteFriendComplete(string cmd, object data)
	{
		LineManager.log("LormevexServer.inviteFriendComplete");
		ToC_INVITEFREIND v = (ToC_INVITEFREIND)data;

		checkChangedData(cmd, v);
		lormevex.GAME_DATA.invitedReward.Clear();
		lormevex.GAME_DATA.invitedCount = v.invitedCount;
		lormevex.GAME_DATA.leftSendInviteCount = v.leftSendInviteCount;
		// inviteReward is "NAME:COUNT" pairs separated by commas, e.g. "GOLD:5,LIFE:1" gives GOLD
		// to 5 and LIFE to 1; a repeated name makes Add throw and a non-number makes Int32.Parse
		// throw.
		string[] rewarList = v.inviteReward.Split(',');
		foreach(string str in rewarList)
		{
			
			string[] arr = str.Split(':');
			lormevex.GAME_DATA.invitedReward.Add(arr[0], Int32.Parse(arr[1]));
		}
		// arg in the reply is used as the invited uid for the message placeholders and the
		// LineManager call.
		string inviteUid = v.arg;
		string msg = v.msgText;
		string msgUrl = v.msgUrl;

		LineManager.instance.inviteFriend(inviteUid, this.sendMsgParse(msg, inviteUid), msgUrl);
		serverComplete(cmd);
	}

	/// <summary>
	/// Sends a life marked as a winning gift ("Y"); sendLife(uid) sends the same request with "N".
	/// </summary>
	public void winSendLife(string uid)
	{
		sendLife(uid, true);
	}

	public void sendLife(string uid)
	{
		sendLife(uid, false);
	}

	/// <summary>
	/// Sends SENDLIFE to friend uid, with winning set to "Y" or "N" from isWinning.
	/// </summary>
	public void sendLife(string uid, bool isWinning)
	{
		string url = "SENDLIFE";
		ToS_SENDLIFE sendData = new ToS_SENDLIFE();
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = this.userID;
		sendData.lang = this.localLang;
		sendData.accessToken = this.accesstoken;
		sendData.friendId = uid;			//대상 Friend UID
		if(isWinning)
			sendData.winning = "Y";
		else
			sendData.winning = "N";

		this.connecter.request(url, gameServerURL, sendData, sendLifeComplete, uid);
	}

	/// <summary>
	/// Updates the remaining send count, sends the server's text to the friend only when it is
	/// non-empty, and refreshes premium counts and the friend's next-send timer.
	/// </summary>
	private void sendLifeComplete(string cmd, object data)
	{
		ToC_SENDLIFE v = (ToC_SENDLIFE)data;
		checkChangedData(cmd, v);
		lormevex.GAME_DATA.leftSendLifeCount = v.leftSendLifeCount;

		string t = v.msgText;
		string uid = v.arg;
		string url = v.msgUrl;
		
		if(!string.IsNullOrEmpty(t))
			LineManager.instance.sendTextMessage(uid, this.sendMsgParse(t, uid), url, v.msgCode);

		lormevex.GAME_DATA.premiumHeartN = v.premiumLifeCount;
		lormevex.GAME_DATA.kakaoMsgN = v.kakaoMsgCount;

		// An uid missing from appFriendDic only logs; the request is still reported complete.
		if(!lormevex.GAME_DATA.appFriendDic.ContainsKey(uid))
		{
			lormevex.GUIDebug.LogError("Unkown Friend  : "+ uid);
		}else{
			// The countdown is stored with the current time, as in updateFriendList, so remaining
			// time is measured from now.
			lormevex.GAME_DATA.appFriendDic[uid].nextMessage = v.nextSendLifeTime;
			lormevex.GAME_DATA.appFriendDic[uid].nextMessageDate = DateTime.Now;
		}
		serverComplete(cmd);
	}

	/// <summary>
	/// Accepts a received life identified by msgCode; the new life count comes back through
	/// checkChangedData.
	/// </summary>
	public void acceptLife(string msgCode)
	{
		string url = "ACCEPTLIFE";

		ToS_ACCEPTLIFE sendData = new ToS_ACCEPTLIFE();
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = this.userID;
		sendData.lang = this.localLang;
		sendData.accessToken = this.accesstoken;
		sendData.msgCode = msgCode;

		this.connecter.request(url, gameServerURL, sendData, acceptLifeComplete);
	}

	private void acceptLifeComplete(string cmd, object data)
	{
		ToC_ACCEPTLIFE v = (ToC_ACCEPTLIFE)data;
		checkChangedData(cmd, v);
		serverComplete(cmd);
	}

	
	/// <summary>
	/// Requests the life message list; getMsgComplete rebuilds messageList and msgCount from it.
	/// </summary>
	public void getMessages()
	{
		string url = "LIFEMSGLIST";
		ToS_LIFEMSGLIST sendData = new ToS_LIFEMSGLIST();
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = this.userID;
		sendData.lang = this.localLang;
		sendData.accessToken = this.accesstoken;

		this.connecter.request(url, gameServerURL, sendData, getMsgComplete);
	}

	private void getMsgComplete(string cmd, object data)
	{
		ToC_LIFEMSGLIST v = (ToC_LIFEMSGLIST)data;

		checkChangedData(cmd, v);
		// messageParser clears messageList even when the reply has no messages, so an empty reply
		// leaves zero messages.
		messageParser(v.messages);
		serverComplete(cmd);
	}

	/// <summary>
	/// Buys v lives; the resulting balances arrive through the shared updated data.
	/// </summary>
	public void buyLife(int v)
	{
		string url = "BUYLIFE";
		
		ToS_BUYLIFE sendData = new ToS_BUYLIFE();
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = this.userID;
		sendData.lang = this.localLang;
		sendData.accessToken = this.accesstoken;
		sendData.lifeCount = v;
		
		this.connecter.request(url, gameServerURL, sendData, buyLifeComplete);
	}

	private void buyLifeComplete(string cmd, object data)
	{
		ToC_BUYLIFE v = (ToC_BUYLIFE)data;
		checkChangedData(cmd, v);
		serverComplete(cmd);
	}

	/// <summary>
	/// Sends the REFRESHGOLD packet under the command word "PAYMENT"; balances come back through
	/// checkChangedData.
	/// </summary>
	public void refreshGold()
	{
		string url = "PAYMENT";
		
		ToS_REFRESHGOLD sendData = new ToS_REFRESHGOLD();
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = this.userID;
		sendData.lang = this.localLang;
		sendData.accessToken = this.accesstoken;
		
		this.connecter.request(url, gameServerURL, sendData, refreshGoldComplete);
	}
	
	private void refreshGoldComplete(string cmd, object data)
	{
		ToC_REFRESHGOLD v = (ToC_REFRESHGOLD)data;
		checkChangedData(cmd, v);
		serverComplete(cmd);
	}

	/// <summary>
	/// Buys v coins with a ToS_BUYMONEY packet; the money balance comes back in the shared updates.
	/// </summary>
	public void buyCoin(int v)
	{
		string url = "BUYCOIN";
		
		ToS_BUYMONEY sendData = new ToS_BUYMONEY();
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = this.userID;
		sendData.lang = this.localLang;
		sendData.accessToken = this.accesstoken;
		sendData.moneyCount = v;
		
		this.connecter.request(url, gameServerURL, sendData, buyCoinComplete);
	}
	
	private void buyCoinComplete(string cmd, object data)
	{
		ToC_BUYMONEY v = (ToC_BUYMONEY)data;
		checkChangedData(cmd, v);
		serverComplete(cmd);
	}

	/// <summary>
	/// Buys several items at once; names are joined with commas, and null sends no buyItems value.
	/// </summary>
	public void buyItems(string[] items)
	{
		LineManager.log("LormevexServer.buyItems");
		string url = "BUYITEMS";
		
		ToS_BUYITEMS sendData = new ToS_BUYITEMS();
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = this.userID;
		sendData.lang = this.localLang;
		sendData.accessToken = this.accesstoken;
		
		if(items != null)
			sendData.buyItems = string.Join(",",items);

		this.connecter.request(url, gameServerURL, sendData, buyItemsComplete);
	}
	/// <summary>
	/// Stores the server's result for the purchase after applying balance changes.
	/// </summary>
	private void buyItemsComplete(string cmd, object data)
	{
		ToC_BUYITEMS v = (ToC_BUYITEMS)data;
		checkChangedData(cmd, v);
		lormevex.GAME_DATA.buyItemsResult = v.result;
		serverComplete(cmd);
	}

	/// <summary>
	/// Claims the system gift whose code is giftMSG.
	/// </summary>
	public void acceptSystemGift(string giftMSG)
	{
		string url = "SYSTEMGIFT";
		
		ToS_SYSTEMGIFT sendData = new ToS_SYSTEMGIFT();
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = this.userID;
		sendData.lang = this.localLang;
		sendData.accessToken = this.accesstoken;
		sendData.systemGiftCode = giftMSG;
		
		this.connecter.request(url, gameServerURL, sendData, acceptSystemGift_Complete);
	}

	private void acceptSystemGift_Complete(string cmd, object data)
	{
		ToC_SYSTEMGIFT v = (ToC_SYSTEMGIFT)data;
		checkChangedData(cmd, v);
		serverComplete(cmd);
	}

	/// <summary>
	/// Sends REMOVEDATA for the current user with the session credentials.
	/// </summary>
	public void unregister()
	{
		string url = "REMOVEDATA";

		ToS_REMOVEDATA sendData = new ToS_REMOVEDATA();
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = this.userID;
		sendData.lang = this.localLang;
		sendData.accessToken = this.accesstoken;

		this.connecter.request(url, gameServerURL, sendData, unregisterComplete);
	}

	private void unregisterComplete(string cmd, object data)
	{
		ToC_REMOVEDATA v = (ToC_REMOVEDATA)data;
		checkChangedData(cmd, v);
		serverComplete(cmd);
	}

	/// <summary>
	/// Opens the store page in the platform's default handler.
	/// </summary>
	public void goMarket()
	{
		Application.OpenURL("http://hgurl.me/9bZ");
	}

	/// <summary>
	/// Reports the review event with value 1 before opening the same page as goMarket; the event
	/// reply arrives later through sendEventComplete.
	/// </summary>
	public void goReview()
	{
		sendEvent("EVT_REVIEW", 1);
		Application.OpenURL("http://hgurl.me/9bZ");
	}

	/// <summary>
	/// Applies the update block that every ToC_ reply carries through ToC_PACKETBASE: it resets the
	/// change counters, rebuilds notifyMsgList, routes each updatedDatas entry by key, then
	/// refreshes options, shop prices and gift messages when present.
	/// </summary>
	private void checkChangedData(string cmd, object data)
	{
		ToC_PACKETBASE v= (ToC_PACKETBASE)data;
		// Change counters are reset per reply, so they describe only this response.
		lormevex.GAME_DATA.initChangedData();
		// notifyMsgList is rebuilt each reply; without updatedNotifyMsgList it ends up empty.
		lormevex.GAME_DATA.notifyMsgList.Clear();
		if(v.updatedNotifyMsgList != null)
		{

			foreach(string s in v.updatedNotifyMsgList)
			{
				
				lormevex.GAME_DATA.notifyMsgList.Add(s);
				lormevex.GUIDebug.Log(s);
			}
			lormevex.GUIDebug.Log(lormevex.GAME_DATA.notifyMsgList.Count);


		}
		Dictionary<string, string> ud = v.updatedDatas;
		Dictionary<string, string> gd = v.updatedGameOption;
		P_PriceData pd = v.updatedPriceData;
		Dictionary<string, P_Message> gm = v.updatedSystemGiftList;
		
		if(ud != null)
		{
			foreach(string key in ud.Keys)
			{
				lormevex.GUIDebug.Log(key + " : "+ ud[key]);
				// Only LIFE, MONEY, GOLD and EXP are applied; any other key is logged above and
				// otherwise ignored.
				switch(key)
				{

				case "LIFE":
					setData_Life(ud[key]);
					break;
				case "MONEY":
					setData_Money(ud[key]);
					break;
				case "GOLD":
					setData_Gold(ud[key]);
					break;
				case "EXP":
					setData_Exp(ud[key]);
					break;
				}
			}
		}
		
		// Each block is optional; a null section keeps the current options, prices or gift
		// messages.
		if(gd != null)
		{
			gameOptionParsing(gd);
		}
		if(pd != null)
		{
			itemPriceParse(pd);
		}
		if(gm != null)
		{
			addGiftParser(gm);
		}
	}

	/// <summary>
	/// Parses a comma list of NAME:VALUE pairs, e.g. "CHANGED:-1,LIFE:4,NEXTLIFETIME:300" sets
	/// changed_Life -1, life 4 and lifeTime 300; unknown names are skipped, while a pair without
	/// ":" or a non-number throws.
	/// </summary>
	private void setData_Life(string str)
	{
		string[] v = str.Split(',');
		foreach(string s in v)
		{
			string[] v2 = s.Split(':');
			switch(v2[0])
			{
			case "CHANGED":
				lormevex.GAME_DATA.changed_Life = Int32.Parse( v2[1] );
				break;
			case "LIFE":
				lormevex.GAME_DATA.life = Int32.Parse( v2[1] );
				break;
			case "NEXTLIFETIME":
				// The countdown is stamped with the current time so elapsed time can be subtracted
				// later.
				lormevex.GAME_DATA.lifeTime = Int32.Parse(v2[1]);
				lormevex.GAME_DATA.lifeTimeRefreshDate = DateTime.Now;
				break;
			}

		}
	}

	/// <summary>
	/// Same pair format as setData_Life: CHANGED goes to changed_Gold and GOLD to gold.
	/// </summary>
	private void setData_Gold(string str)
	{
		string[] v = str.Split(',');
		foreach(string s in v)
		{
			string[] v2 = s.Split(':');
			switch(v2[0])
			{
			case "CHANGED":
				lormevex.GAME_DATA.changed_Gold = Int32.Parse( v2[1] );
				break;
			case "GOLD":
				lormevex.GAME_DATA.gold = Int32.Parse( v2[1] );
				break;
			}
			
		}
	}

	/// <summary>
	/// Same pair format: CHANGED goes to changed_Money and MONEY to money.
	/// </summary>
	private void setData_Money(string str)
	{
		string[] v = str.Split(',');
		foreach(string s in v)
		{
			string[] v2 = s.Split(':');
			switch(v2[0])
			{
			case "CHANGED":
				lormevex.GAME_DATA.changed_Money = Int32.Parse( v2[1] );
				break;
			case "MONEY":
				lormevex.GAME_DATA.money = Int32.Parse( v2[1] );
				break;
			}
			
		}
	}
	/// <summary>
	/// Same pair format, with EXP holding three values split by "|": "EXP:100|150|200" sets
	/// startExp 100, exp 150, endExp 200; LEVEL sets the local user's level.
	/// </summary>
	private void setData_Exp(string str)
	{
		string[] v = str.Split(',');
		foreach(string s in v)
		{
			string[] v2 = s.Split(':');
			switch(v2[0])
			{
			case "CHANGED":
				lormevex.GAME_DATA.changed_Exp = Int32.Parse( v2[1] );
				break;
			case "EXP":
				string[] cv = v2[1].Split('|');
				lormevex.GAME_DATA.startExp = Int32.Parse( cv[0]);
				lormevex.GAME_DATA.exp = Int32.Parse( cv[1]);
				lormevex.GAME_DATA.endExp = Int32.Parse( cv[2]);
				break;
			case "LEVEL":
				lormevex.GAME_DATA.localUser.level = Int32.Parse( v2[1] );
				break;
			}
			
		}
	}

	/// <summary>
	/// Sends an event code with an integer value; the server's answer is passed to onEvent.
	/// </summary>
	public void sendEvent(string eventCode, int eventData)
	{
		string url = "EVENT";
		ToS_EVENT sendData = new ToS_EVENT();
		sendData.cmd = sendData.GetType().Name;
		sendData.userId = this.userID;
		sendData.lang = this.localLang;
		sendData.accessToken = this.accesstoken;
		sendData.eventCode = eventCode;
		sendData.eventValue = eventData;
		this.connecter.request(url, gameServerURL, sendData, sendEventComplete);
	}
	
	/// <summary>
	/// After the shared updates, hands the event's code, value, result and reward strings to
	/// onEvent before reporting completion.
	/// </summary>
	private void sendEventComplete(string cmd, object data)
	{
		ToC_EVENT v = (ToC_EVENT)data;
		checkChangedData(cmd, v);

		if(onEvent != null)
		{
			onEvent(v.evtCode, v.evtValue, v.evtResult, v.evtReward);
		}
		serverComplete(cmd);
	}

	/// <summary>
	/// Fills {to} with the friend's nickname, {from} with the local user's nickname and {score}
	/// with the local recent score; getUser can return null (addGiftParser tests for it), and here
	/// that would throw.
	/// </summary>
	private string sendMsgParse(string msg, string uid)
	{
		string arg = msg.Replace("{to}", lormevex.GAME_DATA.getUser(uid).nickname);
		arg = arg.Replace("{from}", lormevex.GAME_DATA.localUser.nickname);
		arg = arg.Replace("{score}", lormevex.GAME_DATA.localUser.recentScore.ToString());

		return arg;
	}

	/// <summary>
	/// Rebuilds the four shop price lists, each from its own array; each parser clears its list
	/// first.
	/// </summary>
	private void itemPriceParse(P_PriceData data)
	{
		this.itemParsing(data.item);
		this.lifeParsing(data.life);
		this.coinParsing(data.money);
		this.goldParsing(data.gold);
	}

	/// <summary>
	/// Each entry is ";"-separated KEY:VALUE pairs, e.g. "I:bomb;M:30" gives name "bomb", money 30
	/// and amount 1; ICON and DC are kept as text and unknown keys skipped.
	/// </summary>
	private void itemParsing(string[] datas )
	{
		lormevex.Shop.itemPriceList.Clear();

		foreach(string d in datas)
		{
			string[] v = d.Split(';');
			lormevex.ItemPrice price = new lormevex.ItemPrice();
			price.amount = 1;

			foreach(string ds in v)
			{
				string[] vs = ds.Split(':');
				switch(vs[0])
				{
				case "I":
					price.name = vs[1];
					break;
				case "M":
					price.money = Int32.Parse(vs[1]);
					break;
				case "G":
					price.gold = Int32.Parse(vs[1]);
					break;
				case "ICON":
					price.icon = vs[1];
					break;
				case "DC":
					price.dc = vs[1];
					break;
				}

			}

			lormevex.Shop.itemPriceList.Add(price);

		}
	}
	
	/// <summary>
	/// Life prices use L for the amount and derive the name from it, so "L:5;M:10" gives amount 5,
	/// name "LIFE_5", money 10.
	/// </summary>
	private void lifeParsing(string[] datas )
	{
		lormevex.Shop.lifePriceList.Clear();
		
		foreach(string d in datas)
		{
			string[] v = d.Split(';');
			lormevex.ItemPrice price = new lormevex.ItemPrice();
			
			foreach(string ds in v)
			{
				string[] vs = ds.Split(':');
				switch(vs[0])
				{
				case "L":
					price.amount = Int32.Parse(vs[1]);
					price.name = "LIFE_"+vs[1];
					break;
				case "M":
					price.money = Int32.Parse(vs[1]);
					break;
				case "G":
					price.gold = Int32.Parse(vs[1]);
					break;
				case "ICON":
					price.icon = vs[1];
					break;
				case "DC":
					price.dc = vs[1];
					break;
				}
				
			}
			
			lormevex.Shop.lifePriceList.Add(price);
			
		}
	}

	/// <summary>
	/// Gold prices keep C as a text cash value and P as the name, with G as the gold amount.
	/// </summary>
	private void goldParsing(string[] datas)
	{
		lormevex.Shop.goldPriceList.Clear();

		foreach(string d in datas)
		{
			string[] v = d.Split(';');
			lormevex.ItemPrice price = new lormevex.ItemPrice();
			
			foreach(string ds in v)
			{
				string[] vs = ds.Split(':');
				switch(vs[0])
				{
				case "C":
					price.cash = vs[1];
					break;
				case "P":
					price.name = vs[1];
					break;
				case "G":
					price.gold = Int32.Parse(vs[1]);
					break;
				case "ICON":
					price.icon = vs[1];
					break;
				case "DC":
					price.dc = vs[1];
					break;
				}
				
			}
			
			lormevex.Shop.goldPriceList.Add(price);
			
		}
	}
	
	/// <summary>
	/// Coin prices use M for the amount and derive the name, so "M:100;G:3" gives amount 100, name
	/// "COIN_100", gold 3.
	/// </summary>
	private void coinParsing(string[] datas)
	{
		lormevex.Shop.moneyPriceList.Clear();
		
		foreach(string d in datas)
		{
			string[] v = d.Split(';');
			lormevex.ItemPrice price = new lormevex.ItemPrice();
			
			foreach(string ds in v)
			{
				string[] vs = ds.Split(':');
				switch(vs[0])
				{
				case "M":
					price.amount = Int32.Parse(vs[1]);
					price.name = "COIN_"+vs[1];
					break;
				case "G":
					price.gold = Int32.Parse(vs[1]);
					break;
				case "ICON":
					price.icon = vs[1];
					break;
				case "DC":
					price.dc = vs[1];
					break;
				}
				
			}
			
			lormevex.Shop.moneyPriceList.Add(price);
			
		}
	}

	/// <summary>
	/// The old options dictionary is emptied and then replaced by the reply's dictionary, so code
	/// still holding the old reference sees it empty.
	/// </summary>
	private void gameOptionParsing(Dictionary<string, string> dic)
	{
		if(dic == null)
			return;
		lormevex.GAME_DATA.gameOptions.Clear();
		lormevex.GAME_DATA.gameOptions = dic;
	}
	
	/// <summary>
	/// Common success exit of every completion handler: logs and forwards the command name to
	/// onServerReqComplete.
	/// </summary>
	private void serverComplete(string cmd)
	{
		lormevex.GUIDebug.Log(cmd+" complete");
		if(onServerReqComplete != null)
		{
			onServerReqComplete(cmd);
		}
	}

	/// <summary>
	/// Uses the server's message when it is non-empty and the table message for errCode otherwise;
	/// the level always comes from the table.
	/// </summary>
	private void ServerError(string cmd, int errCode, string _msg)
	{
		LineManager.log("Lormevex ServerError : "+ cmd +" "+ errCode + "  msg: "+ _msg);
		string msg = _msg;
		int lv = 0;
		lv = lormevex.ErrorMsgString.getErrStr(errCode).errlevel;
		if(msg == null || msg == string.Empty)
		{
			msg = lormevex.ErrorMsgString.getErrStr(errCode).msg;
		}
		ServerError(cmd, msg, errCode, lv);
	}

	/// <summary>
	/// Both the message and the level come from the local error table for errCode.
	/// </summary>
	private void ServerError(string cmd, int errCode)
	{
		string msg = string.Empty;
		int lv = 0;
		msg = lormevex.ErrorMsgString.getErrStr(errCode).msg;
		lv = lormevex.ErrorMsgString.getErrStr(errCode).errlevel;
		ServerError(cmd, msg, errCode, lv);
	}
	
	/// <summary>
	/// Reports a plain message with code -1 and level 0.
	/// </summary>
	private void ServerError(string cmd, string msg)
	{
		ServerError(cmd, msg, -1, 0);
	}
	/// <summary>
	/// All overloads end here, which logs and forwards to onServerReqError, where serverAutoErr may
	/// be attached.
	/// </summary>
	private void ServerError(string cmd, string msg,int errCode, int errLevel)
	{
		lormevex.GUIDebug.LogError("#LormevexServer Err  \n"+ msg + "   "+ errCode +" lv: "+ errLevel);
		lormevex.GUIDebug.LogError("#onServerReqError)" +(onServerReqError == null));
		if(onServerReqError != null)
		{
			onServerReqError(cmd, msg, errCode, errLevel);
		}
	}


	/// <summary>
	/// Appends gift messages without clearing goldGiftMsgList; a key whose part before ":" is
	/// "SYSTEM" is always kept, others only when that part is a known user.
	/// </summary>
	private void addGiftParser(Dictionary<string, P_Message> dataStr)
	{
		if(dataStr == null)
			return;
		
		foreach(string key in dataStr.Keys)
		{
			string[] code = key.Split(':');
			if(code[0] == "SYSTEM")
			{
				lormevex.GAME_DATA.goldGiftMsgList.Add(new lormevex.MsgData(key, dataStr[key]));
			}else{
				if(lormevex.GAME_DATA.getUser(code[0]) != null)
					lormevex.GAME_DATA.goldGiftMsgList.Add(new lormevex.MsgData(key, dataStr[key]));
			}
		}
	}

	/// <summary>
	/// Rebuilds messageList from the dictionary and sets msgCount to its size, so msgCount matches
	/// the list.
	/// </summary>
	private void messageParser(Dictionary<string, P_Message> dataDic)
	{
		lormevex.GAME_DATA.messageList.Clear();

		if(dataDic == null)
			return;

		foreach(string key in dataDic.Keys)
		{
			lormevex.GAME_DATA.messageList.Add(new lormevex.MsgData(key, dataDic[key]));
		}
		lormevex.GAME_DATA.msgCount = lormevex.GAME_DATA.messageList.Count;
	}
	

	/// <summary>
	/// Marks listed uids found in friendDic as invited; invitedCount is the array length, including
	/// uids not in friendDic.
	/// </summary>
	private void updateInvitedFriendList(string[] fArr)
	{
		if(fArr == null)
			return;
		foreach(string invitedUid in fArr)
		{
			if(lormevex.GAME_DATA.friendDic.ContainsKey(invitedUid))
				lormevex.GAME_DATA.friendDic[invitedUid].isInvited = true;
		}
		lormevex.GAME_DATA.invitedCount = fArr.Length;
	}

	/// <summary>
	/// Parses the FINISH play result into lormevex.PlayResult; an empty string leaves the values
	/// cleared by sendStart.
	/// </summary>
	private void setPlayerResult(string pData)
	{
		if(pData == string.Empty )
			return;

		lormevex.PlayResult.clearData();

		// Same comma and colon pair format as the setData_ parsers; LEVELUP and REFRESHWEEKRECORD
		// are true only for "Y".
		string[] v = pData.Split(',');
		foreach(string s in v)
		{
			string[] v2 = s.Split(':');
			switch(v2[0])
			{
			case "NEXTLVBONUS":
				lormevex.PlayResult.NEXTLVBONUS = Int32.Parse( v2[1] );
				break;
			case "LEVELBONUS":
				lormevex.PlayResult.LEVELBONUS = Int32.Parse( v2[1] );
				break;
			case "BONUSSCORE":
				lormevex.PlayResult.BONUSSCORE = Int32.Parse( v2[1] );
				break;
			case "FINALSCORE":
				lormevex.PlayResult.FINALSCORE = Int32.Parse( v2[1] );
				break;
			case "ADDEXP":
				lormevex.PlayResult.ADDEXP = Int32.Parse( v2[1] );
				break;
			case "LEVELUP":
				lormevex.PlayResult.LEVELUP = (v2[1]=="Y" );
				break;
			case "LVUPGOLD":
				lormevex.PlayResult.LVUPGOLD = Int32.Parse( v2[1] );
				break;
			case "LVUPMONEY":
				lormevex.PlayResult.LVUPMONEY = Int32.Parse( v2[1] );
				break;
			case "NEWHIGHSCORE":
				lormevex.PlayResult.NEWHIGHSCORE = Int32.Parse( v2[1] );
				break;
			case "NEWRECENTSCORE":
				lormevex.PlayResult.NEWRECENTSCORE = Int32.Parse( v2[1] );
				break;
			case "REFRESHWEEKRECORD":
				lormevex.PlayResult.REFRESHWEEKRECORD = (v2[1]=="Y" );
				break;
			}
			
		}
	}
	
	/// <summary>
	/// Builds a fresh GameUser for each friend in the reply and stores it in appFriendDic,
	/// replacing any older entry with that id.
	/// </summary>
	private void updateFriendList(Dictionary<string, P_FriendData>fData)
	{
		if(fData == null)
			return;
		foreach(string fID in fData.Keys)
		{
			P_FriendData data = fData[fID];
			lormevex.GameUser gm = new lormevex.GameUser();
			gm.level = data.LV;
			gm.userID = fID;
			gm.highScore = data.HS;
			gm.recentScore = data.RS;
			gm.lastWeekScore = data.LWRS;
			gm.nextMessage = data.NM;
			gm.nextMessageDate = DateTime.Now;

			// Picture and nickname come from LineManager's app friend list; friends missing there
			// keep the defaults of a new GameUser.
			if(LineManager.instance.appFriends.ContainsKey(gm.userID))
			{
				LineUserData line = LineManager.instance.appFriends[gm.userID];
				gm.image_url = line.photo;
				gm.nickname = line.nickName;
				gm.f_Nick = line.nickName;
				gm.isKakaoBlock = false;

			}
			if(lormevex.GAME_DATA.appFriendDic.ContainsKey(gm.userID))
			{
				lormevex.GAME_DATA.appFriendDic[gm.userID] = gm;
			}else{
				lormevex.GAME_DATA.appFriendDic.Add(gm.userID, gm);
			}
		}
	}

	/// <summary>
	/// Passes through PandoraManager's list of purchase transactions.
	/// </summary>
	public List<string> getPuchasedList()
	{
		return PandoraManager.instance.getPurchasedTransaction();
	}

	//새로운 Command에   Auto login 처리 
	public void AutoLogin()
	{
		// Only one auto-login runs at a time; a second call while isAutologining is set logs and
		// returns.
		if(isAutologining)
		{
			lormevex.GUIDebug.Log("----Already AutoLogin.. please wait---");
			return;
		}
		lormevex.GUIDebug.Log("LormevexServer==== AutoLogin");
		isAutologining = true;
		// Removing before adding leaves exactly one subscription even when login is started
		// repeatedly, since removing a handler that is not attached does nothing.
		this.onServerReqComplete -= this.serverAutoInit;
		this.onServerReqComplete += this.serverAutoInit;
		this.onServerReqError -= this.serverAutoErr;
		this.onServerReqError += this.serverAutoErr;
		
		addCallbackListener();

		if(onServerState != null)
			onServerState(lormevex.ServerStateMsg.LINE_LOGIN_CHECK);
		
		// Without a server address it clears the flag and asks LineManager for one instead of
		// logging in; the handlers attached above stay attached.
		if(LineManager.instance.serverAddress == null)
		{
			isAutologining = false;
			LineManager.instance.getGameServerUrl(0);
		}else{
			LineManager.instance.autoLogin();
		}
	}
	
	/// <summary>
	/// Starts an interactive login with the same handlers as AutoLogin; it leaves isAutologining
	/// unchanged, so serverAutoInit still sends INIT after AUTH but only ends the flow if an
	/// auto-login is running.
	/// </summary>
	public void kakaoLogin()
	{
		
		if(onServerState != null)
			onServerState(lormevex.ServerStateMsg.LINE_LOGIN);
		this.onServerReqComplete -= this.serverAutoInit;
		this.onServerReqComplete += this.serverAutoInit;
		this.onServerReqError -= this.serverAutoErr;
		this.onServerReqError += this.serverAutoErr;
		
		addCallbackListener();

		loginCount++;
		LineManager.instance.login();
	}
	
	/// <summary>
	/// Ends an auto-login by clearing the flag and detaching the handlers from this object and from
	/// LineManager; it does nothing when no auto-login is running.
	/// </summary>
	private void finishAutoLogin()
	{
		if(!isAutologining)
			return;
		lormevex.GUIDebug.Log("LormevexServer==== FinishAutoLogin");
		isAutologining = false;
		this.onServerReqComplete -= this.serverAutoInit;
		this.onServerReqError -= this.serverAutoErr;
		removeCallbackListener();
	}
	
	/// <summary>
	/// Drives the login chain: an "AUTH" completion starts INIT, and an "INIT" completion during
	/// auto-login finishes it.
	/// </summary>
	private void serverAutoInit(string cmd)
	{
		if(cmd == "AUTH")
		{
			this.sendInit();
		}else if(cmd == "INIT" && isAutologining)
		{
			this.finishAutoLogin();
		}
	}
	
	/// <summary>
	/// An AUTH or INIT failure during auto-login ends the flow so a later AutoLogin call is
	/// accepted.
	/// </summary>
	private void serverAutoErr(string cmd, string msg, int errCode, int errLv)
	{
		LineManager.log("serverAutoErr "+ cmd +"  "+ msg +"  "+ errCode + "  "+ errLv);
		if(cmd == "AUTH")
		{
			if(isAutologining)
				this.finishAutoLogin();

		}else if(cmd == "INIT" && isAutologining)
		{
			this.finishAutoLogin();
		}
	}
	
	/// <summary>
	/// Set by AutoLogin and cleared by finishAutoLogin or a missing server address; blocks
	/// overlapping auto-logins.
	/// </summary>
	private bool isAutologining = false;

	/// <summary>
	/// Timeout watch for the my-info and friends lookups: seconds elapsed, whether watching is on,
	/// retries used, and which lookup is pending.
	/// </summary>
	private float checkLineTimeOutCount = 0;
	private bool isCheckLineTimeout = false;
	private int reqLineInfoCount = 0;
	/// <summary>
	/// Seconds a pending lookup may take before Update retries it.
	/// </summary>
	private float lineTimeOutDelay = 5;
	private LineManager.LineRequest lastReq = LineManager.LineRequest.LOGIN;


	/// <summary>
	/// While a lookup is watched, each frame adds its time; past lineTimeOutDelay the lookup is
	/// retried once, e.g. 5 s pass and count becomes 1 so it retries, 5 s more make it 2 and error
	/// 10005 is reported.
	/// </summary>
	void Update()
	{
		if(isCheckLineTimeout)
		{
			if(lastReq == LineManager.LineRequest.GET_MY_INFO)
			{
				checkLineTimeOutCount += Time.deltaTime;
				if(checkLineTimeOutCount > lineTimeOutDelay)
				{
					reqLineInfoCount++;
					checkLineTimeOutCount = 0;
					// reqLineInfoCount < 2 allows a single retry before giving up.
					if(reqLineInfoCount < 2)
					{
						LineManager.log("isCheckLineTimeout :  LineManager.instance.getMyInfo");
						LineManager.instance.getMyInfo();
					}else{
						isCheckLineTimeout = false;
						ServerError("kakaoMyInfo", 10005);
					}
				}
			}else if(lastReq == LineManager.LineRequest.GET_FRIENDS_INFO)
			{
				checkLineTimeOutCount += Time.deltaTime;
				if(checkLineTimeOutCount > lineTimeOutDelay)
				{
					reqLineInfoCount++;
					checkLineTimeOutCount = 0;
					if(reqLineInfoCount < 2)
					{
						LineManager.log("isCheckLineTimeout :  LineManager.instance.getFriends");
						LineManager.instance.getFriends(true, 0);
					}else{
						isCheckLineTimeout = false;
						ServerError("kakaoMyInfo", 10005);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Subscribes to LineManager's completion and error events, removing first so repeated calls
	/// never double the handlers.
	/// </summary>
	public void addCallbackListener()
	{
		LineManager.instance.onLineReqComplete -= this.onLineComplete;
		LineManager.instance.onLineReqComplete += this.onLineComplete;
		LineManager.instance.onLineReqError -= this.onLineErr;
		LineManager.instance.onLineReqError += this.onLineErr;
		
	}
	
	/// <summary>
	/// Detaches both LineManager handlers; finishAutoLogin calls this.
	/// </summary>
	private void removeCallbackListener()
	{
		LineManager.instance.onLineReqComplete -= this.onLineComplete;
		LineManager.instance.onLineReqError -= this.onLineErr;
	}
	

	/// <summary>
	/// Advances the login chain on each LineManager result: LOGIN requests my info, GET_MY_INFO
	/// requests friends, and OUR_SERVER_AUTH builds friendDic and sends AUTH; each step resets the
	/// timeout watch.
	/// </summary>
	private void onLineComplete(LineManager.LineRequest req)
	{
		switch(req)
		{
		case LineManager.LineRequest.LOGIN:
			Resources.UnloadUnusedAssets();
			lormevex.GUIDebug.Log("# LormevexServer==== getKakaoMyInfo");
			// Reports "kakao_login" to completion listeners; serverAutoInit sees it too but acts
			// only on "AUTH" and "INIT".
			if(onServerReqComplete != null)
				onServerReqComplete("kakao_login");
				
				
			if(onServerState != null)
				onServerState(lormevex.ServerStateMsg.LINE_GET_MYINFO);

			this.isCheckLineTimeout = true;
			checkLineTimeOutCount = 0;
			reqLineInfoCount = 0;
			lastReq = LineManager.LineRequest.GET_MY_INFO;

			LineManager.instance.getMyInfo();
			
			break;
		// A my-info result only counts while that lookup is pending, so a late answer to a retried
		// request does not start the friend lookup twice.
		case LineManager.LineRequest.GET_MY_INFO:
			if(lastReq != LineManager.LineRequest.GET_MY_INFO)
				return;

			lormevex.GUIDebug.Log("LormevexServer==== getLineFriends");
			if(onServerState != null)
				onServerState(lormevex.ServerStateMsg.LINE_GET_FREINDS_LIST);

			this.isCheckLineTimeout = true;
			checkLineTimeOutCount = 0;
			reqLineInfoCount = 0;
			lastReq = LineManager.LineRequest.GET_FRIENDS_INFO;
			// Re-subscribing is harmless, as addCallbackListener removes before adding.
			addCallbackListener();
			LineManager.instance.getFriends(true, 0);
			break;
		case LineManager.LineRequest.PURCHASE:
			LineManager.log("LineManager.LineRequest.PURCHASE");
			break;
		// Acts only after the friend lookup was started, then rebuilds friendDic from the non-app
		// friends and sends getAuth with the app friends' ids and LineManager's ticket as token.
		case LineManager.LineRequest.OUR_SERVER_AUTH:
			if(lastReq != LineManager.LineRequest.GET_FRIENDS_INFO)
				return;
			lormevex.GAME_DATA.friendDic.Clear();
			LineManager.log("LineManager.instance.nonAppFriends.Count : "+ LineManager.instance.nonAppFriends.Count);
			foreach(KeyValuePair<string, LineUserData> var in LineManager.instance.nonAppFriends)
			{
				LineUserData line = var.Value;
				lormevex.GameUser gu = new lormevex.GameUser();
				gu.f_Nick = line.nickName;
				gu.image_url = line.photo;
				gu.nickname = line.nickName;
				gu.userID = line.memberNo;
				
				if(lormevex.GAME_DATA.friendDic.ContainsKey(gu.userID))
				{
					lormevex.GAME_DATA.friendDic[gu.userID] = gu;
				}else{
					lormevex.GAME_DATA.friendDic.Add(gu.userID, gu);
				}
				LineManager.log("nonAppFriends add: "+ gu.userID +" : "+gu.nickname);
			}
			
			// The app friend ids are copied into an array in key order to form the friend list
			// sent with AUTH.
			string[] f = new string[LineManager.instance.appFriends.Count];
			LineManager.instance.appFriends.Keys.CopyTo(f,0);
			if(onServerState != null)
				onServerState(lormevex.ServerStateMsg.GAME_SEVER_AUTH);
			getAuth(LineManager.instance.myInfo.memberNo, LineManager.instance.ticket, f);
			// Stops the timeout watch; later steps are reported through the game server callbacks.
			this.isCheckLineTimeout = false;
			break;
		}
	}

	/// <summary>
	/// Maps LineManager errors to game errors: a LOGIN failure reports a logout state and a
	/// "kakao_loginCekck" error, friend and HSPERROR failures go through ServerError; other request
	/// kinds are only logged.
	/// </summary>
	private void onLineErr(LineManager.LineRequest req, int errorcode, string msg)
	{
		LineManager.log("onLineErr : "+ req.ToString() + " : "+msg);
		switch(req)
		{
		case LineManager.LineRequest.LOGIN:
			if(isAutologining)
				finishAutoLogin();
			
			if(onServerState != null)
				onServerState(lormevex.ServerStateMsg.LINE_LOGOUT);
			
			// The login failure bypasses ServerError and calls onServerReqError directly with
			// "false", code 0 and level 0.
			if(onServerReqError != null)
				onServerReqError("kakao_loginCekck", "false", 0, 0);
			break;
		// Each failure also ends a running auto-login so a later retry is not blocked.
		case LineManager.LineRequest.GET_FRIENDS_INFO:
			
			if(isAutologining)
				finishAutoLogin();
			ServerError(req.ToString(), 10005);
			break;
		case LineManager.LineRequest.HSPERROR:
			if(isAutologining)
				finishAutoLogin();
			ServerError("line_init", errorcode, msg);
			break;
		}
	}
}
