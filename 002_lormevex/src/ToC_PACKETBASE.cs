/// <summary>
/// Base for requests sent after login. accessToken is the token that ToC_AUTH returns.
/// </summary>
public class ToS_PACKETBASE {
	//패킷 명령어 : 게임시스템과 동일.
	public string cmd; 
	public string lang;
	//서버에서 준 유저 아이디
	public string userId;	
	//서버에서 준 접속 토큰.
	public string accessToken;	
}

//게임 기초 데이타 요청
public class ToS_INIT : ToS_PACKETBASE{
	
}

//생명은 계속서버로부터 받아가 요.
public class ToS_LIFETICK : ToS_PACKETBASE{
	
}

//게임 시작 결과와 이후 게임진행을 위한 임시 데이터 Seed값등 생성
public class ToS_START : ToS_PACKETBASE{
		
	/// <summary>
	/// Item chosen for the round, sent as a string.
	/// </summary>
	public string playItem; 
	
}


//게임 종료 결과 서버로.
public class ToS_FINISH : ToS_PACKETBASE
{
	public int playScore;
	public int playMoney;
	/// <summary>
	/// Score and money go as plain ints, with sCode alongside them.
	/// </summary>
	public string playData;	
	public string sCode; 
}

//friendlist load
public class ToS_INVITEDLIST : ToS_PACKETBASE
{
}

//send others invite by kakao
public class ToS_INVITEFRIEND : ToS_PACKETBASE
{
	public string friendId;
}

//send other life
public class ToS_SENDLIFE : ToS_PACKETBASE
{
	public string friendId;	
	public string winning;
}

//load SendLifeMessage
public class ToS_LIFEMSGLIST : ToS_PACKETBASE
{
	
}

//Accept SendLifeMessage
public class ToS_ACCEPTLIFE : ToS_PACKETBASE
{
	public string msgCode;	
}

//BuyLife
public class ToS_BUYLIFE : ToS_PACKETBASE
{
	public int lifeCount;
}

//BuyMoney
public class ToS_BUYMONEY : ToS_PACKETBASE
{
	public int moneyCount;
}

// Refresh GoldMoney
public class ToS_REFRESHGOLD : ToS_PACKETBASE
{
}

//GAME EVENT
public class ToS_EVENT : ToS_PACKETBASE
{
	public string eventCode;
	public int eventValue;
}

//시스템 선물
public class ToS_SYSTEMGIFT : ToS_PACKETBASE
{
	public string systemGiftCode;
}

public class ToS_REMOVEDATA : ToS_PACKETBASE
{	
}

//Gift gold to a friend
public class ToS_GIFTGOLDTO : ToS_PACKETBASE
{
	public string friendId;
	public string giftItem;
}

public class ToS_BUYITEMS : ToS_PACKETBASE
{
	//customInvenID.customItemID.Price|......
	public string buyItems;
}

public class ToS_ASSETDETAILS : ToS_PACKETBASE
{
}


//주변친구 데이타들
public class P_FriendData
{
	public int LV;
	public int HS;
	public int RS;
	public int NM;
	public int LWRS;
}

public class P_PriceData
{
	public string[] item;
	public string[] life;	
	public string[] money;
	public string[] gold;
}
