/*
 * Declares the data shapes the client receives from the server; the types hold public fields only,
 * with no behaviour. Most replies derive from ToC_PACKETBASE, which carries the command name plus
 * optional refreshed data, options, prices, system gifts and notices next to each reply's own
 * fields. ToC_SYSTEMSTART, ToC_AUTH and ToC_ERROR stand alone and declare cmd themselves.
 */
using System.Collections.Generic;

public class P_Message
{	
	public string text;
	public string type;	
	public Dictionary<string,int> reward;	
}


//From Server Common
public class ToC_PACKETBASE
{
	public string cmd;
		
	public Dictionary<string,string> updatedDatas;	
	public Dictionary<string,string> updatedGameOption;
	/// <summary>
	/// P_PriceData keeps each price category as a plain string array.
	/// </summary>
	public P_PriceData updatedPriceData;
	/// <summary>
	/// System gifts keyed by string, each a P_Message with text, type and integer reward amounts.
	/// </summary>
	public Dictionary<string,P_Message> updatedSystemGiftList;
	public string[] updatedNotifyMsgList;	
	public string arg;
}

//From Server System
public class ToC_SYSTEMSTART
{
	public string cmd;
	public string noticeMode; // IsNotice:YES , NO
	public string noticeMsg;
	public string tip ;
	public string authUrl;
}

public class ToC_AUTH
{
	public string cmd;
	
	public string gameServerUrl;
	/** 접속 토큰 String. 인증이 필요한 명령은 packet의 accessToken 파라미터에 토큰값을 입력하여야 합니다 */
	public string accessToken;
}



public class ToC_INIT :ToC_PACKETBASE
{	
	public int highScore;
	public int recentScore;
	public Dictionary <string,P_FriendData> friendDatas;
	public int resetLeftTime;
	public Dictionary <string,int> eventDatas;	
	public int messageCount;
	public int kakaoMsgCount;
	public int premiumLifeCount;
	public string resetRecordMsg;
	public int lastWeekScore;
	/// <summary>
	/// Held as a float, unlike the string clientVersion the client sends in ToS_AUTH.
	/// </summary>
	public float rcmClientVer;
	public string rcmClientMsg;
	public string eventId;
	public int eventMode;
	public string eventPopup;
	public string noticeMsg;
	public string couponUrl;
	public int leftSendLifeCount;
	public int leftSendInviteCount;
	public string sendLifeMessage;
	public string sendLifeMessage_NoScore;
}

public class ToC_LIFETICK :ToC_PACKETBASE
{
	
}


public class ToC_START :ToC_PACKETBASE
{
	public string playItem; 	
	public int checkPlay;
	public string random;
	public string sKey;
	public string gameNotice;

	public float levelBonus;
}


public class ToC_FINISH :ToC_PACKETBASE
{
	public string playResult;
	public int highScore;
	public int recentScore;	
	public Dictionary <string,P_FriendData> friendDatas;
	public int messageCount;	
	public string resetRecordMsg;
	public int lastWeekScore;	
}


public class ToC_INVITEDLIST :ToC_PACKETBASE
{
	public string[] invitedList;
	public string invitePopupText;
	public string inviteFriendText;
	public string inviteNoticeText;	
}

public class ToC_INVITEFREIND :ToC_PACKETBASE
{ 	
	public string msgText;
	public string msgUrl;
	public int invitedCount;
	public string inviteReward;
	
	public int leftSendInviteCount;
}

public class ToC_SENDLIFE :ToC_PACKETBASE
{
	public string msgCode;	
	public string winning;
	public string msgText;
	public string msgUrl;
	public int nextSendLifeTime;
	public int kakaoMsgCount;
	public int premiumLifeCount;
	public int leftSendLifeCount;
}

public class ToC_LIFEMSGLIST :ToC_PACKETBASE
{
	/// <summary>
	/// Keyed by string and using the same P_Message shape as the system gift list.
	/// </summary>
	public Dictionary <string,P_Message> messages;
}

public class ToC_ACCEPTLIFE :ToC_PACKETBASE
{
}

public class ToC_BUYLIFE :ToC_PACKETBASE
{
}

public class ToC_BUYMONEY :ToC_PACKETBASE
{
}

public class ToC_REFRESHGOLD :ToC_PACKETBASE
{		
}

public class ToC_EVENT : ToC_PACKETBASE
{
	public string evtCode;
	public string evtValue;
	public string evtResult;
	public string evtReward;
}

public class ToC_GIFTGOLDTO : ToC_PACKETBASE
{
}

//시스템 선물
public class ToC_SYSTEMGIFT :ToC_PACKETBASE
{
	public string systemGiftCode;
}

public class ToC_ASSETDETAILS :ToC_PACKETBASE
{
	/// <summary>
	/// Life, money and gold are each split into paid and free counts.
	/// </summary>
	public int paidLife;
	public int freeLife;
	public int paidMoney;
	public int freeMoney;
	public int paidGold;
	public int freeGold;
}

public class ToC_REMOVEDATA :ToC_PACKETBASE
{
}

public class ToC_BUYITEMS :ToC_PACKETBASE
{
	/// <summary>
	/// The only bool field among these types; other outcomes, such as playResult and evtResult, are
	/// strings.
	/// </summary>
	public bool result;
}

/// <summary>
/// Does not derive from ToC_PACKETBASE, so an error reply carries none of the updated data fields.
/// </summary>
public class ToC_ERROR
{
	public string errCode;
	public string errMsg;
	public string cmd;
}
