using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Routes each server call either to LormevexServer or, in dev mode, straight back to the local
/// listeners with a fake completion command, so scenes run without a backend.
/// </summary>
public class DevServer  {
	
	public delegate void SeverRequsetComplete(string cmd);
	public delegate void SeverRequestError(string cmd , string msg , int errorcode , int errorlevel);
	public delegate void SeverNotice(string msg);
	public delegate void SeverState(string msg);
	public delegate void SeverCheck(int kind ,string msg);
	
	/// <summary>
	/// Any entry point that checks Application.isEditor forces this on, so every editor session
	/// runs in dev mode whatever the inspector or startup value.
	/// </summary>
	public static bool isDev =	false;
	public static bool onLogin = false;
	public static bool isAutoLogin = true;
	public static bool onLoading = false;
	
	public static string memberNo;
	public static string sendLifeUserID;
	public static string winSendLifeUserID;
	public static string giftUserID;
	public static string inviteUserID;
	
	public static bool gamePause = false;
	
	public static SeverRequsetComplete onServerReqComplete = null;
	public static SeverRequestError onServerReqError = null;
	public static SeverNotice onNotice = null;
	public static SeverState onServerState = null;
	public static SeverCheck onServerCheck = null;
	
	static bool isManager = false;
	
	public static int MousePress;
	public static int MouseRelease;
	public static Vector3 MousePosPress;
	public static Vector3 MousePosRelease;
	public static float MousePosRatio;
	public static int MousePosRepeat;
	/// <summary>
	/// Grows by one entry per press until InitMouse clears it, and Contains scans it linearly, so
	/// each press costs more as a session goes on.
	/// </summary>
	public static List<Vector3> MousePosition = new List<Vector3>();
	public static float GameDeltaTime;
	public static float GameReverseCount;
	public static float MouseFastestTime;
	static float MousePrevTime;
	static float MouseNowTime;
	
	public static string MouseMsg;
	
	public static void InitMouse(){
		MousePress = 0;
		MouseRelease = 0;
		MousePosRatio = 0;
		MousePosRepeat = 0;
		GameDeltaTime = 0;
		GameReverseCount = 0;
		MouseFastestTime = 0;
		MousePosition.Clear();
	}
	
	/// <summary>
	/// Keeps tap statistics: how often a press lands on an exact earlier position, and how many
	/// presses come less than 5 ms after the previous one.
	/// </summary>
	public static void AddMousePress(Vector3 pos){
		MousePress++;
		MousePosPress = pos;
		// Vector3 equality in Unity is approximate, so near-identical positions also count as
		// repeats.
		if( MousePosition.Contains(pos) ){
			MousePosRepeat++;
		}
		MousePosition.Add(pos);
		// MousePress was just incremented, so the divisor is at least 1; for example 3 repeats in
		// 12 presses gives 0.25.
		MousePosRatio = (float)MousePosRepeat / (float)MousePress;
		
		MouseNowTime = Time.time;
		// Time.time should not go backwards within a run, so this counter only moves if the clock
		// was reset or altered.
		if( MouseNowTime < MousePrevTime ){
			GameReverseCount++;
		}
		// On the first press MousePrevTime is 0, so a press within 5 ms of startup also counts as
		// fast.
		if( MouseNowTime - MousePrevTime < 0.005f ){
			MouseFastestTime++;
		}
		MousePrevTime = Time.time;
		
		MouseMsg = string.Format("Pre:{0},Rel:{1},Rep:{2},Rat:{3:P1},Fas:{4},Tim:{5:F0},Rev:{6}",MousePress,MouseRelease,MousePosRepeat,MousePosRatio,MouseFastestTime,GameDeltaTime,GameReverseCount);
	}
	
	public static void AddMouseRelease(Vector3 pos){
		MouseRelease++;
		MousePosRelease = pos;
	}
	
	
	/// <summary>
	/// Caches only a positive result; after one successful find it keeps returning true even if the
	/// object is later destroyed.
	/// </summary>
	public static bool HaveSceneManager() {
		if( isManager == false ){
			if( GameObject.Find("SceneManager") != null ){
				isManager = true;
				return true;
			}
			else {
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Removing each handler before adding it keeps repeated calls from subscribing the same
	/// handler twice, which would fire every callback more than once.
	/// </summary>
	public static void SetReceiveDelegate(){

		LormevexServer.instance.onServerState -= SendState;
		LormevexServer.instance.onServerReqError -= SendServerReqError;
		LormevexServer.instance.onServerReqComplete -= SendReqComplete;
		LormevexServer.instance.onServerCheck -= ServerCheck;

		
		LormevexServer.instance.onServerState += SendState;
		LormevexServer.instance.onServerReqError += SendServerReqError;
		LormevexServer.instance.onServerReqComplete += SendReqComplete;
		LormevexServer.instance.onServerCheck += ServerCheck;
	}
    #region SendData
    /// <summary>
    /// In dev mode this reports "INIT" at once instead of logging in.
    /// </summary>
    public static void AutoLogin(){		
		if( Application.isEditor ){
			isDev = true;
		}
		
		if( isDev ){
			SendReqComplete("INIT");
		} else {
			
			LormevexServer.instance.AutoLogin();
		}
	}	
	
	public static void kakaoLogin(){
		if( isDev ){
			SendReqComplete("kakao_login");
		} else {
			LormevexServer.instance.kakaoLogin();
		}
	}	

	public static void sendStart(){
		if( isDev ){
			SendReqComplete("START");
		} else {
			LormevexServer.instance.sendStart();
		}
	}
	
	
	public static void sendStart(string[] items){
		if( isDev ){
			SendReqComplete("START");
		} else {
			LormevexServer.instance.sendStart( items );
		}
	}

	public static void sendFinish(int score){
		if( isDev ){
			SendReqComplete("FINISH");
		} else {
			LormevexServer.instance.sendFinish(score);
		}
	}

	public static void sendFinish(int score,int money){
		if( isDev ){
			SendReqComplete("FINISH");
		} else {			
			LormevexServer.instance.sendFinish(score,money);
		}
	}
		
	public static void buyCoin(int num){
		if( isDev ){
			SendReqComplete("BUYCOIN");
		} else {			
			LormevexServer.instance.buyCoin( num );
		}
	}	

	/// <summary>
	/// Unlike the other calls, the dev path fires no completion event and only closes the loading
	/// screen that the caller is expected to have opened.
	/// </summary>
	public static void buyItem(string itemname){
		if( isDev ){
			SceneManager.Instance.loadingUI.Close();
		} else {			
			LormevexServer.instance.buyItem( itemname );
		}
	}
	
	public static void giftItem(string itemname, string userid){
		giftUserID = userid;
		if( isDev ){
			SendReqComplete("GIFTGOLDTO");
		} else {
			LormevexServer.instance.giftItem( itemname, userid );
		}
	}
	
	public static void buyItems(string[] items){
		if( isDev ){
			// The dev path marks the purchase as successful before listeners see "BUYITEMS", so
			// they read a success result.
			lormevex.GAME_DATA.buyItemsResult = true;
			SendReqComplete("BUYITEMS");
		} else {
			LormevexServer.instance.buyItems(items);
		}
	}		
	
	
	public static void refreshGold(){
		if( isDev ){
			SendReqComplete("PAYMENT");
		} else {	
			LormevexServer.instance.refreshGold();
		}
	}
	
	public static void buyLife(int num){
		if( isDev ){
			SendReqComplete("BUYLIFE");
		} else {
			LormevexServer.instance.buyLife(num);
		}
	}
	
	/// <summary>
	/// The target ID is stored before the request in both modes, so completion handlers can read
	/// it.
	/// </summary>
	public static void inviteFriend(string userid){
		inviteUserID = userid;
		if( isDev ){
			SendReqComplete("INVITEFRIEND");
		} else {
			LormevexServer.instance.inviteFriend(userid);
		}
	}
	
	public static void sendLife(string userid){
		sendLifeUserID = userid;
		Debug.Log(userid);
		if( isDev ){
			SendReqComplete("SENDLIFE");
		} else {
			LormevexServer.instance.sendLife(userid);
		}
	}
	
	public static void getMessages(){
		if( isDev ){
			SendReqComplete("LIFEMSGLIST");
		} else {
			LormevexServer.instance.getMessages();
		}
	}
	
	public static void winSendLife(string userid){		
		winSendLifeUserID = userid;
		if( isDev ){
			// Reuses the "SENDLIFE" command, so listeners cannot tell this from sendLife in dev
			// mode.
			SendReqComplete("SENDLIFE");
		} else {
			LormevexServer.instance.winSendLife(userid);
		}
	}
	
	public static void acceptLife(string msg){
		if( isDev ){
			SendReqComplete("ACCEPTLIFE");
		} else {
			LormevexServer.instance.acceptLife(msg);
		}		
	}	
	
	public static void acceptSystemGift(string code){
		if( isDev ){
			SendReqComplete("SYSTEMGIFT");
		} else {
			LormevexServer.instance.acceptSystemGift(code);
		}		
	}	

	public static void getInvitedList(){
		if( isDev ){
			SendReqComplete("INVITEDLIST");
		} else {
			LormevexServer.instance.getInvitedList();
		}
	}
	
	public static void unregister(){
		if( isDev == false ){
			LormevexServer.instance.unregister();
		} else {
			SendReqComplete( "REMOVEDATA" );
		}
	}
	
	/// <summary>
	/// Delegates are wired only on the live path, just before the check is sent, so the reply has
	/// listeners.
	/// </summary>
	public static void serverCheck() {
		if( Application.isEditor ){
			isDev = true;
		}

			
		if( isDev ){
			// Kind 0 with "out" is the fixed dev reply; listeners decide what those values mean.
			ServerCheck(0,"out");
		} else {
			SetReceiveDelegate();
			LormevexServer.instance.serverCheck();
		}
	}
#endregion

	
	public static string clientVer { get{
			if( isDev ){
				return "1.0";
			}
			else {
				return LineManager.instance.gameVersion;
			}
		} }
	
	public static string gameCode { get{ 
			if( isDev ){
				return "gamecode";
			} else {
				return LormevexServer.instance.gameCode;
			}
	} }
	
	/// <summary>
	/// In dev mode an expired life timer refills lives to 3 with a 30 timer; on the live path
	/// nothing happens until login has completed.
	/// </summary>
	public static void checkLifeTick() {
		if( Application.isEditor ){
			isDev = true;
		}
		
		if( isDev ){
			if( lormevex.GAME_DATA.getLifeTick() <= 0 ) {
				lormevex.GAME_DATA.life = 3;
				lormevex.GAME_DATA.lifeTime = 30;
				lormevex.GAME_DATA.lifeTimeRefreshDate = System.DateTime.Now;
			}
		} else if( onLogin){
			LormevexServer.instance.checkLifeTick();
		}
	}

	public static void goMarket(){
		if( !isDev ){
			LormevexServer.instance.goMarket();
		}
	}
	
	public static void goReview(){
		if( !isDev ){
			LormevexServer.instance.goReview();
		}
	}
	
	/// <summary>
	/// Also reached from LormevexServer through SetReceiveDelegate, so this same method fans out
	/// both real and fake replies.
	/// </summary>
	public static void SendReqComplete(string cmd) { 		
		if( Application.isEditor ){
			isDev = true;
		}

		if( onServerReqComplete != null )
		onServerReqComplete(cmd);
	}
	
	private static void ServerCheck(int kind , string msg) {
		if( onServerCheck != null )
			onServerCheck(kind,msg);

	}
	
	public static void SendState(string msg) {
		
		if( Application.isEditor ){
			isDev = true;
		}
		
		if( onServerState != null )
			onServerState(msg);
	}
	
	public static void SendServerReqError(string cmd , string msg , int errorcode , int errorlevel) {
		if( Application.isEditor ){
			isDev = true;
		}
		if( onServerReqError != null )
			onServerReqError(cmd , msg , errorcode , errorlevel);
	}
	
	/// <summary>
	/// Fills GAME_DATA and the shop lists with sample values for offline play. The shop lists are
	/// appended without clearing, so each call adds another set of prices.
	/// </summary>
	public static void TestServerData(){
		lormevex.GAME_DATA.isAgreed = true;
		lormevex.GAME_DATA.localUser.userID = "myuser";
		lormevex.GAME_DATA.localUser.f_Nick = "0123456789";
		lormevex.GAME_DATA.localUser.highScore = 1231455;
		lormevex.GAME_DATA.localUser.level = 30;
		lormevex.GAME_DATA.gold = 1110;
		lormevex.GAME_DATA.money = 1110;
		lormevex.GAME_DATA.life = 55;
		lormevex.GAME_DATA.exp = 0;
		lormevex.GAME_DATA.startExp = 0;
		lormevex.GAME_DATA.endExp = 100;
		
		lormevex.GAME_DATA.localUser.recentScore = 200000;
		
		lormevex.GAME_DATA.localUser.nickname = "myuser";
		lormevex.GAME_DATA.localUser.image_url = "http://profile.example/images/sample_profile_a.jpg";
		lormevex.GAME_DATA.premiumHeartN = 10;
		
		lormevex.GAME_DATA.gameOptions["ITEMLV"] = "item1:4,item2:5,item3:6,item4:7,item5:8,item6:9";
		
		lormevex.ItemPrice price;
		int i = 0;
		// The same ItemPrice object goes into the gold, life and money lists, so changing an entry
		// in one list also changes it in the other two.
		for( i=0 ; i<5 ; i++ ){
			price = new lormevex.ItemPrice();
			price.gold = 10;
			price.money = 10;
			price.amount = i*100;
			price.name = "name" + i;
			price.cash = "100";
			
			lormevex.Shop.goldPriceList.Add(price);			
			lormevex.Shop.lifePriceList.Add(price);
			lormevex.Shop.moneyPriceList.Add(price);
		}
		
		for( i=0 ; i<6 ; i++ ){
			price = new lormevex.ItemPrice();
			price.gold = 0;
			price.money =10*(i+1);
			price.amount = i*100;
			price.name = "name" + i;
			
			lormevex.Shop.itemPriceList.Add(price);
		}
		
		// After the loop i is 6, so this entry gets amount 600 and name "name6", between entries
		// name0–name5 and name7–name12.
		price = new lormevex.ItemPrice();
		price.gold = 3;
		price.money =0;
		price.amount = i*100;
		price.name = "name" + i;
		
		lormevex.Shop.itemPriceList.Add(price);
		
		for( i=0 ; i<6 ; i++ ){
			price = new lormevex.ItemPrice();
			price.gold = 0;
			price.money = 7*(i+1);
			price.amount = i*100;
			price.name = "name" + (7+i);
			
			lormevex.Shop.itemPriceList.Add(price);
		}
		
		
		// Friends and messages are filled only when empty, so repeated calls don't throw on
		// duplicate dictionary keys.
		if( lormevex.GAME_DATA.appFriendDic.Count == 0 ){
			for( i=0 ; i<10 ; i ++ ){
				lormevex.GameUser user = new lormevex.GameUser();
				user.userID = "userid" + i;
				user.f_Nick = "1234567890" + i;
				user.image_url = "http://profile.example/images/sample_profile_a.jpg"; 
				user.nickname = user.userID;
				user.recentScore = 50000 + i*50000;
				
				lormevex.GAME_DATA.appFriendDic.Add(user.userID,user);
				lormevex.GAME_DATA.friendDic.Add(user.userID,user);
				lormevex.GAME_DATA.getFriendLastRanking().Add(user);
			}
		}
		
		if( lormevex.GAME_DATA.messageList.Count == 0 ){
			for( i = 0 ; i < 5 ; i++ ){
				P_Message msg = new P_Message();
				msg.text = "hi";
				msg.type = "SYSTEM";
				
				lormevex.MsgData msgdata = new lormevex.MsgData("SYSTEM" , msg);
				msgdata.userData = new lormevex.GameUser();
				msgdata.userData.userID = "user"+i;
				msgdata.userData.nickname = "user"+i;
				msgdata.userData.image_url = "http://profile.example/images/sample_profile_b.jpg";
				
				lormevex.GAME_DATA.messageList.Add(msgdata);
			}		
		}
	}
}
