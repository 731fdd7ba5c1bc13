/*
 * Shared client-side game state and constants for a networked game: string key names, integer
 * error codes, event codes, and static stores for player, friend, shop, cooperative-game and
 * play-result data. State lives in static fields, so every caller reads and changes the same
 * copies. Countdown values are stored as a number of seconds plus the DateTime at which they were
 * taken, and the getters subtract the whole seconds elapsed since then. Friend lookups go through
 * appFriendDic and then friendDic, and the sorted friend views are built once and cached.
 * CoGameData and MsgData split delimited strings into fields, and MsgData resolves its sender
 * through GAME_DATA.getUser.
 */
using System;
using System.Collections.Generic;
using JsonFx;
using JsonFx.Json;
using UnityEngine;
using System.Linq;

namespace lormevex
{
	/// <summary>
	/// Key names as string constants; nothing in this class reads or validates them, and the coded
	/// values are kept exactly as given.
	/// </summary>
	public class CKEY
	{
		public const string USERID = "userid";
		public const string KAKAOTOKEN = "kakaotoken";
		public const string CLIENTVERSION = "clientversion";
		public const string FRIENDS = "friends";
		public const string DEVICENAME = "devicename";
		public const string OSINFO = "osinfo";
		public const string MACADDR = "macaddr";
		public const string APPID = "appid";
		public const string DEVICETOKEN = "devicetoken";
		public const string ACCESSTOKEN = "accesstoken";
		public const string GAMESERVERURL = "gameserverurl";
		
		public const string NOTICEMSG = "K001";
		public const string PRICEDATA = "K002";
		public const string GAMEOPTION = "K003";
		public const string GAMENOTICE = "K004";
		public const string EXECARGS = "K007";
		
		public const string HIGHSCORE = "K011";
		public const string LIFE	= "K012";
		public const string NEXTLIFETIME	= "K013";
		public const string EXP		= "K014";
		public const string LEVEL	= "K015";
		public const string MONEY	= "K016";
		public const string GOLD	= "K017";
		public const string RECENTSCORE = "K019";
		
		public const string BUYITEM	= "K020";
		public const string PLAYITEM	= "K021";
		public const string S_KEY	= "K022";
		public const string S_CODE	= "K023";
		public const string PLAYSCORE	= "K024";
		public const string PLAYMONEY	= "K025";
		public const string RANDOM	= "K026";
		public const string LEVELBONUS	= "K027";
		
		public const string LIFECOUNT	= "K031";
		public const string COINCOUNT	= "K032";
		public const string IDLIST	= "K034";
		public const string COUPONURL	= "K035";
		/// <summary>
		/// Shares the value "K035" with COUPONURL, so both names select the same key, and one
		/// switch statement cannot use both as case labels.
		/// </summary>
		public const string GIFTGOLD	= "K035";
		public const string GOLDGIFTLIST	= "K036";
		public const string GOLDGIFTCODE	= "K037";
		public const string SYSTEMGIFTLIST	= "K038";
		public const string SYSTEMGIFTCODE	= "K039";
		
		public const string FRIENDID	= "K042";
		public const string MSGCODE		= "K043";
		
		public const string NEXTSENDLIFETIME	= "K045";
		
		public const string PLAYRESULT = "K046";
		public const string RESETLEFTTIME	= "K047";
		public const string EVENTDATAS = "K048";
		public const string FRDATAS = "K050";

		public const string MESSAGECOUNT	= "K060";
		public const string MESSAGES = "K061";
		public const string MSGTEXT = "K062";
		
		public const string INVITEDCOUNT = "K063";
		public const string INVITEREWARD = "K064";
		public const string WINNING = "K065";
		public const string INVITEPOPUPTEXT = "K066";
		
		public const string RCMCLIENTVER = "K070";
		public const string RCMCLIENTMSG = "K071";

		public const string RESETRECORDMSG = "K072";
		public const string LASTWEEKSCORE = "K073";
		public const string CHECKPLAY = "K084";
		public const string BADPLAY = "K085";
		
		public const string KAKAOMSGCNT = "K099";
		public const string PREMIUMLIFECNT = "K100";
		
		public const string NOTIFY_MSGLIST = "K200";
		public const string CHANGED_LIFE = "K201";
		public const string CHANGED_EXP = "K202";
		public const string CHANGED_MONEY = "K203";
		public const string CHANGED_GOLD = "K204";
		
		public const string SIGNEDDATA = "K501";
		public const string SIGNATURE = "K502";
		public const string OK_ORDERIDLIST = "K503";
		public const string FAILED_PAYMENTDATA = "K504";
		public const string TRANSACTIONDATA = "K505";
		public const string TRANSACTIONID = "K506";
		public const string TRANSACTIONRESULT = "K507";
		
		public const string AGREED = "K510";
		public const string COACC 	= "K511";
		
		public const string COGAMETODAYINFO	= "K530";
		public const string COGAMEDATALIST = "K531";
		public const string COGAMEID = "K532";
		public const string COGAMEDATA = "K533";
		public const string COGAMEREQCOUNT = "K535";
		
		public const string EVTCODE = "K901";
		public const string EVTVALUE = "K902";
		public const string EVTRESULT = "K903";
		public const string EVTREWARD = "K904";
		
		public const string EVENTMODE = "K910";
		public const string EVENTPOPUP = "K911";
		public const string EVENTID = "K912";
	}

	/// <summary>
	/// Integer codes in numeric bands: small values for server and game errors, 5001 onward for
	/// payment, 6001 onward for levels, 6600 for BADPLAY, 10000 onward for transport conditions and
	/// 1000001 onward for the HSP group.
	/// </summary>
	public class ERR
	{
		/// <summary>
		/// At -1, below every band, so it cannot equal any of the positive codes.
		/// </summary>
		public const int UNKNOWN           = -1;
		public const int MESSAGE = 9000;
		public const int ERR_MAINTENANCE = 99; //서버 점검 중입니다.
		public const int AUTH_ERROR        = 100; //인증에러
		public const int WRONG_REQUEST     = 101; //요청한 작업이 실패했습니다.다시 시도해주세요.
		public const int AUTHCHECK_ERROR   = 102; //인증에러
		public const int SERVER_UPDATED    = 103; //게임서버가 업데이트되었습니다.로비를 재시작 해주세요.
		public const int LOW_CLIENTVERSION = 104; //클라이언트 버젼이 낮습니다.
		public const int CONNECT_ERROR     = 105; //인증서버로 연결하지 못했습니다. 다시 시도(네트워크 연결확인)
		public const int WRONG_UID         = 106; //사용자 유무체크 실패
		public const int WRONG_COMMAND     = 107; //잘못된 커맨드입니다.
		public const int INTERNAL_ERROR      = 108; //카카오 인증서버 오류
		public const int INIT_ERROR        = 109; //초기화 실패.. 오류, 네트워크 등
		public const int KAKAOAUTH_ERROR   = 110; //카카오톡 인증 실패
		public const int WEMADEAUTH_ERROR  = 111; //인증 실패
		public const int VALVOTO_BLOCKEDUSER = 112; // 해외IP 차단 사용자
		public const int GAMELOCK_ERROR = 140; // 진행중인게임 StartPlay오류
		
		public const int PAYMENT_VERIFY_ERROR = 151; //구글 서버 통신 에러
		public const int PAYMENT_UPDATE_ERROR = 152; //재화 증가 실패.
		
		public const int SIGNATURE_ERROR = 160; // 서명 데이터 검증 실패
		
		public const int RESTRICT_ACCOUNT = 170; //제재된 계정입니다.
		
		public const int UPDATE_ERROR = 600;
		public const int UPDATE_ERROR_SENDGOLDGIFT = 601;

		public const int GAME_ERROR   = 700; //게임 에러
		public const int LIFE_ERROR   = 720;
		public const int ITEMID_ERROR   = 721;
		public const int LIFECOUNT_ERROR   = 722;
		public const int COINCOUNT_ERROR   = 723;
		public const int ITEMLEVEL_ERROR   = 725;
		public const int NOT_ENOUGH_MONEY_ERROR   = 731;
		public const int NOT_ENOUGH_GOLD_ERROR   = 732;
		
		public const int LIFESENDTIME_ERROR   = 750;
		public const int LIFEMSGCODE_ERROR   = 751;
		public const int WINSENDLIFEMSG_ERROR = 752;
		public const int GOLDGIFTCODE_ERROR = 760;
		public const int SENDGOLDGIFT_ERROR = 761;
		
		public const int INVITE_ERROR = 780;
		public const int EVENT_ERROR	= 790;
		
		public const int COGAME_ERROR = 795;
		public const int COGAMETIME_ERROR = 796;
		
		public const int PAYMENTERR_WRONGPACKAGENAME  = 5001;
		public const int PAYMENTERR_WRONGPURCHASESTATE= 5002;
		public const int PAYMENTERR_WRONGPRODUCTID       = 5003;
		public const int PAYMENTERR_ORDERIDDUPLICATED = 5004;
		public const int PAYMENTERR_ADDLOG            = 5005;         //에러코드 5005 : 에러 발생시 ErrCode
		public const int PAYMENTERR_UPDATEGOLD        = 5006;
		public const int PAYMENTERR_COMPLETE          = 5007;
		public const int PAYMENTERR_WRONGPURCHASETIME = 5008;
		public const int PAYMENTERR_GIFTGOLD          = 5009;
		public const int PAYMENTERR_CANCELEDPURCHASESTATE = 5010;
		public const int PAYMENTERR_REFUNDEDPURCHASESTATE	= 5011;
		public const int PAYMENTERR_DOUBLECANCELED = 5012;
		public const int PAYMENTERR_SUSPICIOUSBADUSER = 5013;

		
		public const int ERRLEVEL_1   = 6001; //강제수정
		public const int ERRLEVEL_2   = 6002; //강제수정              
		public const int ERRLEVEL_3   = 6003; //강제수정
		public const int ERRLEVEL_4   = 6004; //강제수정
		public const int ERRLEVEL_5   = 6005; //강제수정

		public const int ERRLEVEL_6   = 6006;	//메시지안에 에러코드/설명문구 제공
		/// <summary>
		/// Same value as ERRLEVEL_6, so a comparison against either name matches both, and a switch
		/// cannot list both as case labels.
		/// </summary>
		public const int ERRLEVEL_NOTICE = 6006;	//알림창 출력. 강제수정 X
		
		public const int BADPLAY = 6600; //부정행위 의심되는 플레이
		
		public const int EMPTY_DATA        = 10000; //응답없음
		public const int REQUEST_TIMEOUT   = 10001; //인증에러
		public const int MISSMATCH_SECURYTY= 10002; //연결상태 이상
		public const int TOO_MANY_REQUEST  = 10003; //짧은 시간 동안 너무 많은 요청입니다.
		public const int DISCONNECT        = 10004;
		public const int KAKAO_INIT_ERR = 10005; //카카오 게임 서버 연결 실패
		
				#region HSP에러

		//네트워크 관련 오류
		public const int  HSP_RESULT_CODE_CONNECTION_FAIL	= 1000001;			//	연결 실패
		public const int  HSP_RESULT_CODE_TIMEOUT	= 1000002;	//  timeout
		public const int  HSP_RESULT_CODE_NETWORK_RESTORING = 1000003;			// 네트워크 재연결 중
		
		//일반 오류
		public const int  HSP_RESULT_CODE_INVALID_PARAMETER = 1000004;			// 잘못된 파라미터
		public const int  HSP_RESULT_CODE_NOT_ENOUGH_MEMORY = 1000005;			// 부족한 리소스
		public const int  HSP_RESULT_CODE_NOT_INITIALIZED = 1000006;				// 초기화되지 않음
		public const int  HSP_RESULT_CODE_JSON_PARSING = 1000007;					// JSON 파싱 오류
		public const int  HSP_RESULT_CODE_UNKNOWN_ERROR = 1000008;				// 해당 오류 코드에 매핑된 에러가 없는 경우
		public const int  HSP_RESULT_CODE_INVALID_INTERNAL_STATE = 1000009;	// 잘못된 내부 상태
		public const int  HSP_RESULT_CODE_INVALID_USING_API = 1000010;			// 잘못된 API 호출(게임 혹은 서버에서 제공하지 않는 비지원 API)
		public const int  HSP_RESULT_CODE_INVALID_USING_LOGIN_API = 1000011;			// 잘못된 API 호출(로그인 전 불가한 API)
		
		public const int  HSP_RESULT_CODE_INVALID_ARGUMENT =1000012;				// 잘못된 세팅 값
		public const int  HSP_RESULT_CODE_TIME_OUT= 1000013;						//타임아웃
		
		public const int  HSP_RESULT_CODE_INVALID_SYSTEM_INFO = 1000014;			// 옘바르지 않은 System 정보로 API 호출한 경우
		
		//LaunchingServer에서 내려온 오류 코드
		
		//  ---------------------------------------------------------------
		//  LaunchingState가 PARSING일때
		//  ---------------------------------------------------------------
		
		public const int  HSP_RESULT_CODE_GAME_INFO_FAIL	= 1000015;											// game info 정보 획득 실패
		public const int  HSP_RESULT_CODE_CLIENT_VERSION_FAIL = 1000016;												// 클라이언트 버전 정보 획득 실패
		public const int  HSP_RESULT_CODE_CLIENT_LATESET_VERSION_EXIST= 1000017;												// 클라이언트 최신 버전이 존재함
		
		//  ---------------------------------------------------------------
		//  LaunchingState가 CHECKING일때
		//  ---------------------------------------------------------------
		
		public const int  HSP_RESULT_CODE_HANGAME_INSPECTION = 1000018;											// (이하 모든 코드는 상황이 해소될 때까지의 일시적 불가 처리) hangame 휴점처리 여부
		public const int  HSP_RESULT_CODE_GAME_INSPECTION= 1000019;												// game 휴점처리 여부
		public const int  HSP_RESULT_CODE_PLATFORM_INSPECTION = 1000020;												// platform 처리 여부
		public const int  HSP_RESULT_CODE_RESOURCE_UPDATE_FAIL =1000021;												//  리소스 업데이트 취득 실패 여부
		public const int  HSP_RESULT_CODE_BLOCKED_DEVICE =1000022;												// 해당 단말기 차단
		public const int  HSP_RESULT_CODE_NOT_USABLE_DEVICE =1000023;												// 사용 불가능 단말기
		public const int  HSP_RESULT_CODE_SERVICE_CLOSED = 1000024;												// 서비스 종료
		public const int  HSP_RESULT_CODE_INTERNAL_ERROR = 1000025;												// 서버내부오류 발생


		//ACCESS_DENIED Code
		public const int  HSP_RESULT_CODE_ACCESS_DENIED = 1000026;												// 해당 게임에 대한 권한이 없는 경우
		
		//서버 정보 요청  시 400(Bad Request)에 대한 처리
		public const int  HSP_LAUNCHINGSTATE_GAME_INFO_FAIL	= 1000027;											// game info 정보 획득 실패
		public const int  HSP_LAUNCHINGSTATE_CLIENT_VERSION_FAIL = 1000028;												// 클라이언트 버전 정보 획득 실패
		public const int  HSP_LAUNCHINGSTATE_CLIENT_LATESET_VERSION_EXIST= 1000029;												// 클라이언트 버전 정보 획득 실패
		public const int  HSP_LAUNCHINGSTATE_HANGAME_INSPECTION = 1000030;											// (이하 모든 코드는 상황이 해소될 때까지의 일시적 불가 처리) hangame 휴점처리 여부
		public const int  HSP_LAUNCHINGSTATE_GAME_INSPECTION= 1000031;												// game 휴점처리 여부
		public const int  HSP_LAUNCHINGSTATE_PLATFORM_INSPECTION = 1000032;												// platform 처리 여부
		public const int  HSP_LAUNCHINGSTATE_RESOURCE_UPDATE_FAIL =1000033;												// 리소스 업데이트 취득 실패 여부
		public const int  HSP_LAUNCHINGSTATE_BLOCKED_DEVICE =1000034;												// 해당 단말기 차단
		public const int HSP_LAUNCHINGSTATE_NOT_USABLE_DEVICE =1000035;											// 사용 불가능 단말기
		public const int  HSP_LAUNCHINGSTATE_SERVICE_CLOSED = 1000036;												// 서비스 종료
		public const int  HSP_LAUNCHINGSTATE_INTERNAL_ERROR = 1000037;												// 서버내부오류 발생
		public const int HSP_LAUNCHINGSTATE_ACCESS_DENIED = 1000038;												// 해당 게임에 대한 권한이 없음
		public const int HSP_RESULT_CODE_DETECTED_CRACKING = 1000039;												// 위변조가 탐지된 상황
		public const int HSP_RESULT_CODE_ADMIN_NOT_LOGINABLE = 1000040;												// 어드민을 통해 로그인 처리가 가능하지 않은 계정으로 호출한 경우
		public const int  HSP_RESULT_CODE_ADMIN_NOT_PLAYABLE = 1000041;												// 사용 정지를 시킨 계정으로 플레이를 시도하는 경우(게임 진입 제한)
		public const int HSP_RESULT_CODE_USER_CANCELED = 1000042;
		//Payment 관련 오류
		public const int  HSP_RESULT_CODE_PAYMENT_SHOPSERVER_UNAVAILABLE = 1000100;				//	게임 종료 상태에서 호출하거나 샵서버 연동에 문제가 있는 경우
		public const int  HSP_RESULT_CODE_PAYMENT_PRODUCT_REQUEST_INVALID_IDENTIFIER=1000101;		//	ProductIdentifier을 HSP Admin에 미등록하거나  스토어의 제공 목록에서 찾지 못한 경우
		public const int  HSP_RESULT_CODE_PAYMENT_INITIALIZE_NOT_PROPERLY=1000102;					//	HSP 초기화가  정상적이지 않은 경우
		public const int  HSP_RESULT_CODE_PAYMENT_NOT_LOGGED_IN=1000103;							//	게임에 로그인 되지 않은 상태에서 결제 요청할 경우
		
		

		public const int  HSP_RESULT_CODE_PAYMENT_TRANSACTION_IS_NOT_FINISHED_YET=1000104;
		
		public const int  HSP_RESULT_CODE_PAYMENT_SK_CLIENT_INVALID=1000105;						// 결제클라이언트 연동 문제
		public const int  HSP_RESULT_CODE_PAYMENT_SK_PAYMENT_CANCELLED=1000106;						// 문제가 있는 경우
		public const int  HSP_RESULT_CODE_PAYMENT_SK_INVALID=1000107;								// 결제 전송 데이터가 오류인 경우
		public const int  HSP_RESULT_CODE_PAYMENT_SK_DEVICE_NOT_ALLOWED=1000108;					// 결제 불가능한 단말기 확인
		public const int  HSP_RESULT_CODE_PAYMENT_STOREGATEWAY_UNAVAILABLE=1000109;				// 결제 과정에서 StoreGateway 연동 문제가 발생하는 경우
		public const int  HSP_RESULT_CODE_PAYMENT_CONFIRM_ORDER_FAIL=1000110;						// 결제 confirm에 실패한 경우
		public const int  HSP_RESULT_CODE_PAYMENT_SK_TIMEOUT=1000111;								// 결제 관련 팝업 timeout(60초)
		public const int  HSP_RESULT_CODE_PAYMENT_USER_NOT_ALLOW_TO_PURCHASE=1000112;				// 타임아웃 등의 문제로 결제가 불가능한 경우
		public const int  HSP_RESULT_CODE_PAYMENT_APPSTORE_PAYMENT_FAILED=1000113;					// 애플 앱스토어에 문제가 있는 상황인 경우
		public const int  HSP_RESULT_CODE_PAYMENT_APPSTORE_UNDER_MAINTENANCE=1000114;				// 애플 앱스토어가 점검중인 경우
		public const int  HSP_RESULT_CODE_PAYMENT_SK_UNKNOWN=1000115;								// 인터넷 연결 상태 확인
		
				//에러코드중 유니크하게 플랫폼에서 설정한 코드
		//above : 다른 오류코드에 포함되지 않은 게임에서 처리할 별도의 코드 처리
		//혹은 launching server로부터 온 게임으로 런칭하지 못한 오류 코드
		public const int HSP_FAILED_LOGIN = 1001000;
		
		#endregion
	}

	/// <summary>
	/// Holds the two event identifiers that checkEventStr accepts.
	/// </summary>
	public class EVENTCODE
	{
		public const string EVT_REVIEW = "EVT_REVIEW";
		public const string EVT_INVITE = "EVT_INVITE";

		/// <summary>
		/// Exact, case-sensitive match against the two constants; null and any other text return
		/// false. Example: "EVT_INVITE" gives true, "evt_invite" gives false.
		/// </summary>
		public static bool checkEventStr(string str)
		{
			return str == EVT_INVITE || str == EVT_REVIEW;
		}
	}

	/// <summary>
	/// Every field here is static, so the data stays alive for the life of the app domain and is
	/// shared by all readers. Time-based values come in pairs: a seconds count and the DateTime at
	/// which that count was stored.
	/// </summary>
	public class GAME_DATA
	{
		public static List<string> notifyMsgList = new List<string>();

		public static bool isAgreed = false;
		public static string eventId = string.Empty;
		public static int eventMode = 0;
		public static string couponURL = string.Empty;
		public static string eventMsg = string.Empty;
		public static string playcheck = string.Empty;
		public static string todayTip = string.Empty;
		public static string noticeMsg = string.Empty;
		public static int premiumHeartN = 0;
		public static int kakaoMsgN = 0;
		public static string resetRecordMsg = string.Empty;
		
		public static string invitePopupText = string.Empty;
		public static string inviteNoticeText = string.Empty;
		public static string inviteFriendText = string.Empty;
			
		public static string sendLifeMsg = string.Empty;
		
		//추천 캠페인 이벤트중 알림 하트 보내기를 못한 경우 보낼 메시지
		public static string sendLifeMsg_noscore = string.Empty;
		

		public static int life = 0;
		public static int lifeTime = 0;
		/// <summary>
		/// Reference instant for lifeTime. Whenever lifeTime is set, this must be set to
		/// DateTime.Now as well, or getLifeTick also subtracts time that passed before the value
		/// arrived.
		/// </summary>
		public static DateTime lifeTimeRefreshDate = DateTime.Now;
		
		public static int startExp = 0;
		public static int exp = 0;
		public static int endExp = 0;
		public static int money = 0;
		public static int gold = 0;

		public static int levelBonus = 0;
		
		/// <summary>
		/// Appended to the lists that getFriendRanking and getFriendLastRanking build, so it must
		/// not be null when they run, or the score comparer throws.
		/// </summary>
		public static GameUser localUser = new GameUser();
		/// <summary>
		/// Searched before friendDic in getUser, so an ID present in both dictionaries resolves to
		/// this dictionary's entry.
		/// </summary>
		public static Dictionary<string, GameUser> appFriendDic = new Dictionary<string, GameUser>();
		public static Dictionary<string, GameUser> friendDic = new Dictionary<string, GameUser>();
		public static Dictionary<string, string> gameOptions = new Dictionary<string, string>();
		
		/// <summary>
		/// Returns 0 unless eventMode is non-zero and eventId is one of the two known event codes.
		/// Example: eventMode 2 with eventId "EVT_REVIEW" gives 2; the same mode with an empty
		/// eventId gives 0.
		/// </summary>
		public static int getEventMode()
		{
			if(eventMode == 0 || !EVENTCODE.checkEventStr(eventId))
				return 0;
			else return eventMode;
		}
		
		public static Dictionary<string,int> EventDatas = new Dictionary<string, int>();

		//--- free life를 보낼 수 있는 횟수
		public static int leftSendLifeCount = 0;
		public static int leftSendInviteCount = 0;

		public static int changed_Life = 0;
		public static int changed_Exp = 0;
		public static int changed_Money = 0;
		public static int changed_Gold = 0;
		
		public static int paidLife = 0;
		public static int freeLife = 0;
		public static int paidMoney = 0;
		public static int freeMoney = 0;
		public static int paidGold = 0;
		public static int freeGold = 0;

		public static string itemData = string.Empty;
		public static int msgCount = 0;

		public static string rcmClientVer = string.Empty;
		public static string rcmClientMsg = string.Empty;

		public static string usingItems = string.Empty;
		public static bool buyItemsResult = false;

		public static List<MsgData> messageList = new List<MsgData>();
		public static List<MsgData> goldGiftMsgList = new List<MsgData>();

		public static string GAME_NOTICE = string.Empty;

		public static bool blockMsg = false;

		public static int resetLiftTime = 0;
		/// <summary>
		/// Instant at which resetLiftTime was stored; getResetLiftTime counts down from here.
		/// </summary>
		public static DateTime resetLiftDate = DateTime.Now;

		/// <summary>
		/// Zeroes only the four changed_* deltas; running totals such as life, exp, money and gold
		/// are left as they are.
		/// </summary>
		public static void initChangedData()
		{
			changed_Exp = 0;
			changed_Life = 0;
			changed_Gold = 0;
			changed_Money = 0;
		}

		public static int invitedCount = 0;
		public static Dictionary<string,int> invitedReward = new Dictionary<string, int>();


		/// <summary>
		/// Checks appFriendDic first, then friendDic. An unknown ID logs an error and returns null,
		/// so callers such as MsgData must handle a null user. A null uid makes ContainsKey throw
		/// ArgumentNullException.
		/// </summary>
		public static GameUser getUser(string uid)
		{
			if(appFriendDic.ContainsKey(uid)) return appFriendDic[uid];
			if(friendDic.ContainsKey(uid)) return friendDic[uid];
			Debug.LogError(uid + " is not your friend");
			return null;
		}
		
		/// <summary>
		/// Seconds left on the life timer. A negative lifeTime returns 99999 at once; otherwise the
		/// whole seconds since lifeTimeRefreshDate are subtracted. Example: lifeTime 300 stored
		/// 120.7 s ago gives 300 - 120 = 180, since the cast truncates. The result is not clamped,
		/// so 400 s after storing it is -100.
		/// </summary>
		public static int getLifeTick()
		{
			if(lifeTime < 0) return 99999;
			
			TimeSpan span = DateTime.Now - lifeTimeRefreshDate;
			return lifeTime - (int)span.TotalSeconds;
		}

		/// <summary>
		/// Looks only in appFriendDic: an ID missing there logs an error and returns -1, even if
		/// friendDic holds it. A nextMessage of zero or less returns 0. Otherwise it returns
		/// nextMessage minus the whole seconds since nextMessageDate, which can fall below zero.
		/// </summary>
		public static int getLifeTick(string userID)
		{
			if(!appFriendDic.ContainsKey(userID))
			{
				Debug.LogError("Unkown userID " + userID);
				return -1;
			}
			
			GameUser friendData = appFriendDic[userID];
			if(friendData.nextMessage <= 0) return 0;
			
			TimeSpan span = DateTime.Now - friendData.nextMessageDate;
			return friendData.nextMessage - (int)span.TotalSeconds;
		}

		/// <summary>
		/// Same countdown as getLifeTick but with no sentinel value, so the result keeps falling
		/// below zero once resetLiftTime seconds have passed.
		/// </summary>
		public static int getResetLiftTime()
		{
			TimeSpan span = DateTime.Now - resetLiftDate;
			return resetLiftTime - (int)span.TotalSeconds;
		}
		
		/// <summary>
		/// Cache for getSortedFriendList; null means the list has not been built yet.
		/// </summary>
		static List<GameUser> sortedFriendList;

		/// <summary>
		/// Builds the list once and returns that same instance afterwards, so later changes to
		/// appFriendDic show up only after sortedAppFriendList is set back to null. Each f_Nick
		/// must be non-null and non-empty, because its first character is read.
		/// </summary>
		public static List<GameUser> getSortedAppFriendList()
		{
			if(sortedAppFriendList != null) return sortedAppFriendList;
			// An empty dictionary still caches an empty list, so friends added afterwards stay
			// hidden until the cache is cleared.
			if(appFriendDic.Count <= 0)
			{
				sortedAppFriendList = new List<GameUser>();
				return sortedAppFriendList;
			}
			
			List<GameUser> friends = appFriendDic.Values.ToList<GameUser>();
			List<GameUser> engList = new List<GameUser>();
			List<GameUser> korList = new List<GameUser>();
			foreach(GameUser f in friends)
			{
				// Splits on the first character's code. Example: a code of 65 is below 12336 and
				// goes to korList, while a code of 44032 goes to engList.
				if(f.f_Nick[0] < 12336)
				{
					korList.Add(f);
				}
				else
				{
					engList.Add(f);
				}
			}
			
			// string.CompareTo compares using the current culture, so the order within each part
			// can differ between device locales.
			engList.Sort(delegate(GameUser g0, GameUser g1) {
				return g0.f_Nick.CompareTo(g1.f_Nick);
			});
			korList.Sort(delegate(GameUser g0, GameUser g1) {
				return g0.f_Nick.CompareTo(g1.f_Nick);
			});
			
			// engList is added first, so names whose first character code is 12336 or higher come
			// before the rest.
			sortedAppFriendList = new List<GameUser>();
			sortedAppFriendList.AddRange(engList);
			sortedAppFriendList.AddRange(korList);
			return sortedAppFriendList;
		}
		
		/// <summary>
		/// Cache for getSortedAppFriendList; null means not built yet. Static fields are visible to
		/// the whole class, so declaring this one after its use is valid.
		/// </summary>
		static List<GameUser> sortedAppFriendList;
		/// <summary>
		/// Same split, sort and caching as getSortedAppFriendList, applied to friendDic and stored
		/// in sortedFriendList. It also logs the dictionary size each time it rebuilds.
		/// </summary>
		public static List<GameUser> getSortedFriendList()
		{
			if(sortedFriendList != null) return sortedFriendList;
			if(friendDic.Count <= 0)
			{
				sortedFriendList = new List<GameUser>();
				return sortedFriendList;
			}
			
			LineManager.log("=== friendDic count : " + friendDic.Count);
			List<GameUser> friends = friendDic.Values.ToList<GameUser>();
			List<GameUser> engList = new List<GameUser>();
			List<GameUser> korList = new List<GameUser>();
			foreach(GameUser f in friends)
			{
				if(f.f_Nick[0] < 12336)
				{
					korList.Add(f);
				}
				else
				{
					engList.Add(f);
				}
			}
			
			engList.Sort(delegate(GameUser g0, GameUser g1) {
				return g0.f_Nick.CompareTo(g1.f_Nick);
			});
			korList.Sort(delegate(GameUser g0, GameUser g1) {
				return g0.f_Nick.CompareTo(g1.f_Nick);
			});
			
			sortedFriendList = new List<GameUser>();
			sortedFriendList.AddRange(engList);
			sortedFriendList.AddRange(korList);
			return sortedFriendList;
		}
		
		/// <summary>
		/// Returns the users in appFriendDic plus localUser, ordered from the highest recentScore
		/// down; the comparer passes g1 before g0 to reverse the order. Example: friend scores 50
		/// and 80 with localUser at 60 give 80, 60, 50. With no app friends the list holds
		/// localUser alone. List.Sort is not stable, so equal scores may come out in any order.
		/// </summary>
		public static List<GameUser> getFriendRanking()
		{
			if(appFriendDic.Count <= 0)
			{
				List<GameUser> users = new List<GameUser>();
				users.Add(localUser);
				return users;
			}
			
			// ToList copies the values into a new list, so adding localUser leaves appFriendDic
			// unchanged.
			List<GameUser> userList = appFriendDic.Values.ToList<GameUser>();
			userList.Add(localUser);
			
			userList.Sort(delegate(GameUser g0, GameUser g1) {
				return g1.recentScore.CompareTo(g0.recentScore);
			});
			
			return userList;
		}

		/// <summary>
		/// Same as getFriendRanking, but ordered by lastWeekScore from highest to lowest.
		/// </summary>
		public static List<GameUser> getFriendLastRanking()
		{
			if(appFriendDic.Count <= 0)
			{
				List<GameUser> users = new List<GameUser>();
				users.Add(localUser);
				return users;
			}
			
			List<GameUser> userList = appFriendDic.Values.ToList<GameUser>();
			userList.Add(localUser);
			
			userList.Sort(delegate (GameUser g0, GameUser g1) {
				return g1.lastWeekScore.CompareTo(g0.lastWeekScore);
			});
			
			return userList;
		}
	}
	
	/// <summary>
	/// Static store for cooperative-game counters, request IDs and game entries, plus the most
	/// recently used game in lastCoGameData.
	/// </summary>
	public class CoopData
	{
		public static int leftCount = 0;
		public static int reqCount = 0;
		public static List<string> reqIDs = new List<string>();
		public static Dictionary<string, CoGameData> coGameDataList = new Dictionary<string, CoGameData>();

		public static CoGameData lastCoGameData;
	
		/// <summary>
		/// Returns a new list on each call, sorted by status from highest to lowest. Example:
		/// statuses 0, 2, 1 come back as 2, 1, 0. Changing the returned list does not affect
		/// coGameDataList.
		/// </summary>
		public static List<CoGameData> getCoopGameList()
		{
			if(coGameDataList.Count <= 0)
			{
				List<CoGameData> emptyList = new List<CoGameData>();
				return emptyList;
			}
			
			List<CoGameData> cList = coGameDataList.Values.ToList<CoGameData>();
			cList.Sort(delegate(CoGameData d0, CoGameData d1) {
				return d1.status.CompareTo(d0.status);
			});
			
			return cList;
		}
	}

	/// <summary>
	/// One cooperative game: the constructor splits its ID into the two participant IDs, and
	/// setData fills in scores, status and timers.
	/// </summary>
	public class CoGameData
	{
		public string gameID;
		public string reqId;			//request.geitIdx()
		public int reqScore;		//response.score1
		public string fr_ID;			//response.data.idx()
		public int fr_Score;		//response.score2
		public int status;			//response.status
		public int expTime;			//reponse
		public DateTime expTimeDate;
		public int reqTime;			//request.restTime
		public DateTime reqTimeDate;
		
		public int goalScore;
		public int rewardMoney;
		
		/// <summary>
		/// cogameID must contain at least one ':'. The text before it becomes reqId, and the text
		/// between it and any second ':' becomes fr_ID. Example: "u1:u2" gives reqId "u1" and fr_ID
		/// "u2"; "u1" alone throws IndexOutOfRangeException.
		/// </summary>
		public CoGameData(string cogameID)
		{
			gameID = cogameID;
			string[] d = gameID.Split(':');
			reqId = d[0];
			fr_ID = d[1];
		}
		
		/// <summary>
		/// Parses comma-separated NAME:value pairs, for example
		/// "SCORE1:120,SCORE2:90,STATUS:1,GOAL:300,REWARD:50,EXPTIME:3600,REQTM:600". Each of the
		/// seven names must be present and hold an integer, or KeyNotFoundException or
		/// FormatException is thrown. A repeated name makes Dictionary.Add throw, and a pair
		/// without ':' throws IndexOutOfRangeException. Fields assigned before a failing parse keep
		/// their new values.
		/// </summary>
		public void setData(string dataStr)
		{
			Dictionary<string, string> dataD = new Dictionary<string, string>();
			string[] tmp = dataStr.Split(",".ToCharArray());
			string[] tmp2;
			foreach(string t in tmp)
			{
				tmp2 = t.Split(":".ToCharArray());
				dataD.Add(tmp2[0], tmp2[1]);
			}
			
			reqScore = int.Parse(dataD["SCORE1"]);
			fr_Score = int.Parse(dataD["SCORE2"]);
			status = int.Parse(dataD["STATUS"]);
			goalScore = int.Parse(dataD["GOAL"]);
			rewardMoney = int.Parse(dataD["REWARD"]);
			expTime = int.Parse(dataD["EXPTIME"]);
			// expTime and reqTime count seconds from this call, so each reference date is set to
			// now next to its value.
			expTimeDate = DateTime.Now;
			reqTime = int.Parse(dataD["REQTM"]);
			reqTimeDate = DateTime.Now;
		}
		
		/// <summary>
		/// Returns 0 when expTime is zero or negative. Otherwise it returns the seconds remaining:
		/// expTime 3600 parsed 100 s ago gives 3500, and the value can go below zero later.
		/// </summary>
		public int getExpTime()
		{
			if(expTime <= 0) return 0;
			TimeSpan span = DateTime.Now - expTimeDate;
			return expTime - (int)span.TotalSeconds;
		}
		/// <summary>
		/// Unlike getExpTime, a negative reqTime returns 99999, and a reqTime of zero counts down
		/// below zero.
		/// </summary>
		public int getReqTime()
		{
			if(reqTime < 0) return 99999;
			TimeSpan span = DateTime.Now - reqTimeDate;
			return reqTime - (int)span.TotalSeconds;
		}
	}

	/// <summary>
	/// Wraps a message whose sender is the text before the first ':' in its key.
	/// </summary>
	public class MsgData
	{
		public GameUser userData;
		public string orgMsg = string.Empty;
		public string textMsg = string.Empty;
		public string type = string.Empty;

		/// <summary>
		/// A key starting "SYSTEM:" leaves userData null. Any other sender is looked up through
		/// GAME_DATA.getUser, which also returns null for unknown IDs. msg must be non-null, since
		/// its type and text are read.
		/// </summary>
		public MsgData(string key, P_Message msg)
		{
			string senderID = key.Split(':')[0];
			if(senderID == "SYSTEM")
			{
				userData = null;
			}
			else
			{
				userData = GAME_DATA.getUser(senderID);
			}
			orgMsg = key;
			type = msg.type;
			textMsg = msg.text;
		}
	}

	/// <summary>
	/// Process-wide price lists; being static, every reader shares the same four lists.
	/// </summary>
	public class Shop
	{
		public static List<ItemPrice> lifePriceList = new List<ItemPrice>();
		public static List<ItemPrice> itemPriceList = new List<ItemPrice>();
		public static List<ItemPrice> moneyPriceList = new List<ItemPrice>();
		public static List<ItemPrice> goldPriceList = new List<ItemPrice>();
	}

	public class ItemPrice
	{
		public string name = string.Empty;
		public string dc = string.Empty;
		public string slot = string.Empty;
		public string cash = string.Empty;
		public string icon = string.Empty;

		public int amount;
		public int gold;
		public int money;
	}

	/// <summary>
	/// f_Nick is the field that the sorted friend lists index and compare. recentScore and
	/// lastWeekScore set the order of the two ranking lists.
	/// </summary>
	public class GameUser
	{
		public string userID;
		public string image_url;
		public string nickname;
		public string f_Nick;
		
		public int level;
		public int highScore;
		public int recentScore;
		public int lastWeekScore;
		public bool isBlockMessage;
		
		public bool isKakaoBlock;
		public bool isInvited;
		
		//최근 선물 보낸 시간
		public int nextMessage;
		/// <summary>
		/// Instant at which nextMessage was stored; it must be reset whenever nextMessage is set,
		/// or getLifeTick(userID) counts from the wrong time.
		/// </summary>
		public DateTime nextMessageDate = DateTime.Now;
	}

	/// <summary>
	/// Static holder for the latest play outcome, shared by every reader.
	/// </summary>
	public class PlayResult
	{
		public static int NEXTLVBONUS  = 0;
		public static int LEVELBONUS   = 0;
		public static int BONUSSCORE   = 0;
		public static int COMBOBONUS   = 0;
		public static int FINALSCORE   = 0;
		public static int ADDEXP       = 0;
		public static bool LEVELUP     = false;
		public static int LVUPGOLD     = 0;
		public static int LVUPMONEY    = 0;
		public static int NEWHIGHSCORE = 0;
		public static int NEWRECENTSCORE = 0;
		public static bool REFRESHWEEKRECORD = false;

		/// <summary>
		/// Sets each field it lists back to 0 or false, ready for the next result.
		/// </summary>
		public static void clearData()
		{
			NEXTLVBONUS  = 0;
			LEVELBONUS   = 0;
			BONUSSCORE   = 0;
			FINALSCORE   = 0;
			ADDEXP       = 0;
			LEVELUP      = false;
			LVUPGOLD     = 0;
			LVUPMONEY    = 0;
			NEWHIGHSCORE = 0;
			NEWRECENTSCORE = 0;
			REFRESHWEEKRECORD = false;
		}
	}

	class GUIDebug : MonoBehaviour
	{
		public static string msg = "===log===\n";
		public static void Log(object obj)
		{
		}

		public static void LogError(object obj)
		{
		}

		public static void LogWarning(object obj)
		{
		}
	}
	
}
