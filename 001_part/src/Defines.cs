/*
 * Holds the game's shared settings in one static class: screen sizes for two portrait layouts,
 * tuning numbers for play, shop bundle sizes, and per-language text tables. SetLocalization reads
 * the device language. It then copies one language's atlas, text arrays and news/help links into
 * the public fields that other code reads. ChangeLocalization swaps the sprites under an object
 * onto that chosen atlas, so SetLocalization must run first. SystemMessage picks popup text using
 * the same language field and a message kind, and because every field is public and static, any
 * caller can change this state at any time.
 */
using UnityEngine;
using System.Collections.Generic;

//*********************************************************************
// 디파인을 한곳에 모아 놓은곳이에요!
// 문자열들도 다국가 지원이라 여기에두요
//**********************************************************************

public class Defines
{
	/// <summary>
	/// Design sizes are in pixels. The aspect is width over height, 640/960 ≈ 0.667, and the
	/// orthographic size is half the height, 480, because a camera's orthographic size is half its
	/// vertical view.
	/// </summary>
	public const float iPhone4Width = 640f;
	public const float iPhone4Height = 960f;
	public const float iPhone4Aspect = iPhone4Width/iPhone4Height;
	public const float iPhone4tOrthographicSize = iPhone4Height * 0.5f;
	
	
	/// <summary>
	/// The taller layout keeps the width of 640 and grows only the height, giving an aspect of
	/// 640/1136 ≈ 0.563 and an orthographic size of 568.
	/// </summary>
	public const float iPhone5Width = 640f;
	public const float iPhone5Height = 1136f;
	public const float iPhone5Aspect = iPhone5Width/iPhone5Height;	
	public const float iPhone5tOrthographicSize = iPhone5Height * 0.5f;		

	/// <summary>
	/// Starts as Japanese and keeps that value until SetLocalization overwrites it. SystemMessage
	/// branches on it on every call, even when SetLocalization skipped its other assignments.
	/// </summary>
	public static SystemLanguage Langauge = SystemLanguage.Japanese;	
	public static string URL_NEWS_JPN = "http://support.game.example/notice/index?m=read&bbsid=1806&docid=3438090";
	public static string URL_NEWS_KOR = "http://support.game.example/notice/index?m=read&bbsid=1806&docid=3438091";
	/// <summary>
	/// The English news and help links hold the same text as the Korean ones.
	/// </summary>
	public static string URL_NEWS_ENG = "http://support.game.example/notice/index?m=read&bbsid=1806&docid=3438091";
	
	public static string URL_HELP_JPN = "http://support.game.example/notice/index?m=read&bbsid=1806&docid=3438082";
	public static string URL_HELP_KOR = "http://support.game.example/notice/index?m=read&bbsid=1806&docid=3438084";
	public static string URL_HELP_ENG = "http://support.game.example/notice/index?m=read&bbsid=1806&docid=3438084";	
	
	public static string URL_GOLD1 = "http://support.game.example/notice/index?m=read&bbsid=1806&docid=3538214";
	public static string URL_GOLD2 = "http://line.naver.jp/ebiz_rules/ja/";
	
	/// <summary>
	/// Both stay null until SetLocalization copies one language's links into them, which it does
	/// only when a scene manager is present.
	/// </summary>
	public static string URL_NEWS;
	public static string URL_HELP;
	
	/// <summary>
	/// These design values default to the first layout set, and nothing in this class switches them
	/// to the taller set or changes iPhone5ShiftSize from zero.
	/// </summary>
	public static float designAspect = Defines.iPhone4Aspect;	// 디자인한 해상도의 비율
	public static float designOrthographicSize = Defines.iPhone4tOrthographicSize;							// 디자인한 해상도의 카메라사이즈
	public static float designWidth = Defines.iPhone4Width;
	public static float designHeight = Defines.iPhone4Height;
	public static float iPhone5ShiftSize = 0;

	public static bool testResolutionInEditor = false;
	public static Vector3 iPhone5Scale = new Vector3(1.7f, 2.0116665f, 1f);
	public static Vector2 iPhone5Resolution = new Vector2(1080.0f, 1920.0f);	
	
	public static Vector3 PositionToShow = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// Two named positions: the origin, and a point 1000 units away on x and z.
	/// </summary>
	public static Vector3 PositionToHide = new Vector3(1000f, 0f, 1000f);
	
	/// <summary>
	/// The lobby start view starts on RANK.
	/// </summary>
	public static LOBBY_POPUP LOBBY_START_VIEW = LOBBY_POPUP.RANK;	
	
	public static bool ToS_CheckHeart = false;

	public enum LINE_URL
	{
		NEWS,
		HELP,
		GOLD1,
		GOLD2
	}

	public enum LOBBY_POPUP
	{
		RANK,
		ITEM,
		OPTION,
		INVITE,
		MAIL,
		MONEY,
		GOLD,
		HEART,
		HEARTMSG,
		RESULT,	
		LEVELUP,
		RANKUP,
		EVENT,
		LASTWEEK,
		GIFT,
		NOTICE,
		ITEM_DISCOUNT,
		NOT
	}
	
	public enum POPUP_STACK
	{
		FIRST,
		VERSION,
		NOTICE,
		GIFT,
		EVENT,
		NEWWEEK,
		LASTWEEK,
		NOTIFY
	}
	
	/// <summary>
	/// Message kinds for SystemMessage. SERVERCHECK_ALERT, SERVERCHECK_DOWN, USERINFO and PROVISION
	/// have no text in any language there, so SystemMessage returns null for them.
	/// </summary>
	public enum SystemEnum
	{
		QUIT,
		LOGOUT,
		NOMESSAGE,
		SENDHEART,
		SENDHEART_NOSNS,
		PREMIUM_SENDHEART,
		NOGOLD,
		NOMONEY,
		BUYGOLD,
		BUYMONEY,
		BUYHEART,
		RANKUP_SENDHEART,
		NOGOLD_TO_BUYMONEY,
		NOGOLD_TO_BUYHEART,
		BUYMONEY_COMPLETE,
		BUYHEART_COMPLETE,
		BUYGOLD_COMPLETE,
		VERSION_ALERT,
		INVITE_FRIEND,
		INVITE_MESSAGE,
		EVENT_REVIEW,
		EVENT_INVITE,
		SERVERCHECK_ALERT,
		SERVERCHECK_DOWN,
		SIGNOUT,
		SIGNOUT_REAL,
		LASTWEEAK_RANK,
		NEWWEEK,
		SEND_GIFT,
		GET_GIFT,
		NOGOLD_TO_GIFT,
		GIFT_COMPLETE,
		GIFT_TEXT,
		USERINFO,
		GUESTLOGIN,
		GUESTFAIL,
		PROVISION,
		FIRSTNOTIFY,
		NOTIFYERROR,
	    NOSCORE_SENDHEART,
	}
	
	// Scenes
	public enum Scenes
	{
		none,
		SceneManager,
		SceneTitle,
		SceneLobby,
		SceneGame
	}
	
	/// <summary>
	/// From lowest to highest, the heights are failHeight -380, boxTargetY -340, scrollStartY -320,
	/// AngelStartY -150 and floorHeight 75. Each value is stored as Sint or Sfloat through an
	/// explicit cast from a plain number.
	/// </summary>
	public static Sint floorHeight = (Sint)75; // 어느 높이 이상이면 스테이지 클리어가 되는지
	public static Sint failHeight = (Sint)(-380); // 어느 높이 이상이면 스테이지 실패 되는지
	public static Sfloat boxTargetY = (Sfloat)(-340f);
	public static Sint scrollStartY = (Sint)(-320); // 스크롤 시작 되는 높이
	public static Sint lifeFloor = (Sint)10; // 기본 라이프 추가 높이
	public static Sint SpeedUpFloor = (Sint)20;
	
	/// <summary>
	/// PlayTime and FullTime both start at 60.
	/// </summary>
	public static Sfloat PlayTime = (Sfloat)60f; // 인게임 타임
	public static Sfloat FullTime = (Sfloat)60f; // 인게임 타임
	/// <summary>
	/// BoxSuccessZoneStart (50) is larger than BoxSuccessZoneEnd (20).
	/// </summary>
	public static Sint BoxSuccessZoneEnd = (Sint)20; // 박스 상단의 몇픽셀이 sweet 상태인가
	public static Sint BoxSuccessZoneStart = (Sint)50;
	public static Sfloat BoxSuccessZoneAdd = (Sfloat)0.4f;
	public static Sint BoxGoodZone = (Sint)5; // 박스의 중심으로 부터 몇픽셀까지 Good_Zone인가 그리고 콤보카운트가 증가한다
	public static Sint BoxSeedCount = (Sint)40; // 박스의 씨앗 수
	public static Sint BoxSeedCountItem = (Sint)30; // 박스의 씨앗 수
	public static Sfloat TouchDelay = (Sfloat)0.2f;
	public static Sint BeforeMark = (Sint)50; // 떨어지는 박스 마크 표시 층수

	public static Sint MagnetCount = (Sint)3;
	public static Sint FeverCount = (Sint)5;	
	public static Sint DoubleSet = (Sint)3;
	public static Sint StarSet = (Sint)1;
	public static Sint MagnetSet = (Sint)2;
	public static Sfloat RebirthItemTime = (Sfloat)5f;
	public static Sint RebirthItemGold = (Sint)3;	// 리바이스 아이템에 소요되는 금액
		
	public static Sint AngelStartY = (Sint)(-150);
	public static Sint AngelHeight = (Sint)0;		// 달성해야하는 비주얼 높이(결국 화면절반의 높이)
	public static Sint AngelMaxUp = (Sint)75;	// 아이템 먹을시 올라가는 높이
	public static Sfloat AngelSpeedStart = (Sfloat)0.012f;
	public static Sfloat AngelSpeedAdd = (Sfloat)0.002f;
	public static Sint AngelDistance = (Sint)140;
	public static Sint TimeBonusDistance = (Sint)100;	// 타임 보너스 받기저의 거리
	public static Sfloat TimeBonus = (Sfloat)0.7f;
	
	/// <summary>
	/// Each of these five integer arrays has five entries, so paired arrays such as HeartBags and
	/// HeartPrices, or MoneyBags and MoneyPrices, share the index range 0 to 4. ListItemPrices has
	/// six entries and holds text rather than numbers.
	/// </summary>
	public static int[] GoldBags = new int[]{17,55,230,375,730};
	public static int[] HeartBags = new int[]{5,12,25,55,150};
	public static int[] HeartPrices = new int[]{5,10,20,40,100};
	public static int[] MoneyBags = new int[]{200,1100,2400,8000,16000};
	public static int[] MoneyPrices = new int[]{5,10,20,40,100};
	public static string[] ListItemPrices = new string[]{"10","20","30","40","100","200"};
	//하트, 금, 구매금액
	
	public static List<ItemPopup.ItemType> itemList = new List<ItemPopup.ItemType>();

	/// <summary>
	/// Shortens a nickname for display, returning an empty string for the exact text "noname".
	/// </summary>
	public static string CutNickname(string name)
	{
		// 프로필 닉네임은 노네임으로 잡히는게 그냥 사랑스럽기도 해서 스트링은 무시하지만 소스는 일단 남겨두었습니다.
		if(name == "noname")
			return string.Empty;
			
		// A name longer than 10 characters keeps its first 9 and gains "...". An 11-character name
		// becomes 9 characters plus "...", 12 in all, while a name of exactly 10 comes back
		// unchanged.
		if(name.Length > 10)
			return name.Substring(0, 9) + "...";
		else
			return name;
	}
	
	/// <summary>
	/// Sets the current language from the device, then fills the atlas, text arrays and links from
	/// that language. Call it before reading NPC, HeartWant, ListItems, RemainTime, GameInfo,
	/// URL_NEWS or URL_HELP.
	/// </summary>
	public static void SetLocalization()
	{
		Langauge = Application.systemLanguage;
		// A Korean device language is remapped to English here, so this method never selects the
		// Korean branches below. Every language other than Japanese therefore ends up with the
		// English atlas, text and links.
		if(Langauge == SystemLanguage.Korean)
			Langauge = SystemLanguage.English;		
		// Without a scene manager, nothing below is assigned: the atlas keeps its old value, and
		// the arrays and links keep theirs, which are null before the first assignment. Langauge
		// is still set above, so SystemMessage follows the device language either way.
		if( DevServer.HaveSceneManager() )
		{
			switch(Langauge)
			{
			case SystemLanguage.Japanese:
				SceneManager.Instance.LocalizationAltas = SceneManager.Instance.JapaneseAltas;
				break;
			case SystemLanguage.Korean:
				SceneManager.Instance.LocalizationAltas = SceneManager.Instance.KoreanAltas;
				break;
			default:
				SceneManager.Instance.LocalizationAltas = SceneManager.Instance.EnglishAltas;
				break;
			}
			// Each branch assigns all five arrays and both links together. Any reader of these
			// fields gets whatever language was assigned last.
			switch(Langauge)
			{
			case SystemLanguage.Japanese:
				NPC = Defines.NPC_JPN;
				HeartWant = Defines.HeartWant_JPN;
				ListItems = Defines.ListItems_JPN;
				RemainTime = Defines.RemainTime_JPN;
				GameInfo = Defines.GameInfo_JPN;
				Defines.URL_NEWS = Defines.URL_NEWS_JPN;
				Defines.URL_HELP = Defines.URL_HELP_JPN;
				break;
			case SystemLanguage.Korean:
				NPC = Defines.NPC_KOR;
				HeartWant = Defines.HeartWant_KOR;
				ListItems = Defines.ListItems_KOR;
				RemainTime = Defines.RemainTime_KOR;
				GameInfo = Defines.GameInfo_KOR;
				Defines.URL_NEWS = Defines.URL_NEWS_KOR;
				Defines.URL_HELP = Defines.URL_HELP_KOR;
				break;
			default:
				NPC = Defines.NPC_ENG;
				HeartWant = Defines.HeartWant_ENG;
				ListItems = Defines.ListItems_ENG;
				RemainTime = Defines.RemainTime_ENG;
				GameInfo = Defines.GameInfo_ENG;
				Defines.URL_NEWS = Defines.URL_NEWS_ENG;
				Defines.URL_HELP = Defines.URL_HELP_ENG;
				break;
			}
		}
	}

	/// <summary>
	/// Moves every active language-specific sprite under go onto the atlas chosen by
	/// SetLocalization, and does nothing without a scene manager.
	/// </summary>
	public static void ChangeLocalization(GameObject go)
	{
		if( DevServer.HaveSceneManager() )
		{
			// GetComponentsInChildren with no extra argument includes go itself but skips inactive
			// children. Sprites under objects that are disabled at this moment keep their old
			// atlas.
			UISprite[] children = go.GetComponentsInChildren<UISprite> ();
			for (int i=0; i<children.Length; i++)
			{
				// Only sprites on one of the three language atlases are swapped, and sprites on
				// any other atlas are left alone. A sprite already on the chosen atlas simply gets
				// the same atlas again.
				if(children[i].atlas == SceneManager.Instance.KoreanAltas ||
					children[i].atlas == SceneManager.Instance.JapaneseAltas ||
					children[i].atlas == SceneManager.Instance.EnglishAltas )
				{
						children[i].atlas = SceneManager.Instance.LocalizationAltas;
						// Resizes the sprite to its native size in the newly set atlas instead of
						// keeping the size it had under the old atlas.
						children[i].MakePixelPerfect();
				}
			}
		}	
	}
	
	#region 텍스트 모음
	
		// NPC 이름
	public static string[] NPC;
	/// <summary>
	/// The lists differ in length: 31 Korean, 24 Japanese and 24 English names. Bound any index by
	/// NPC.Length after selection, not by a fixed count.
	/// </summary>
	public static string[] NPC_KOR = 
	{
		"메롱이","돌고래","올빼미","곰돌이","다람쥐","펭귄","물개","새우","가재","까치",
		"바다표범","하프물범","맹꽁이","부엉이","파랑새","병아리","너구리","북극곰","두더지",
		"산타","고군","박대리","멘탈왕","련쓰야","야옹이","캔디팡","메뚜기","백만점","초고수","왕초보","개발자",
	};
	public static string[] NPC_JPN = 	
	{
		"イルカ","クジラ","キツネ","シャチ","ラッコ","カバ","ペンギン","アシカ","リス","アザラシ",
		"フクロウ","ツバメ","エビ","ザリガニ","カモメ","トナカイ","アヒル","イノシシ","ゴリラ","シロクマ",
		"ペリカン","ウサギ","オッター","タイガー",
	};
	public static string[] NPC_ENG = 
	{
		"Dolphy",
		"Wally",
		"Foxy",
		"Wane",
		"Rod",
		"Thomas",
		"Penny",
		"Celine",
		"Sequin",
		"Sean",
		"Owen",
		"Sway",
		"Bubba",
		"Cray",
		"Gull",
		"Ruddy",
		"Doug",
		"Bora",
		"Golli",
		"Whitey",
		"Pellis",
		"Hairy",
		"Ottos",
		"Tigga"
	};
	
	// 하트 받기 안내
	public static string[] HeartWant;
	/// <summary>
	/// Each language has five lines: a heading, then four numbered ways to get hearts.
	/// </summary>
	public static string[] HeartWant_JPN =
	{
		"ハートが足りない時は?",
		"1. ハートは8分に1個ずつ貰えます",
		"2. 金貨でハートを買って下さい",
		"3. 友だちを招待するとハートが貰えます",
		"4. 友だちから送られて来たハートを貰います",
	};
	
	public static string[] HeartWant_KOR = 
	{
		"하트가 부족할때는?",
		"1. 8분마다 하트가 1개씩 생겨요",
		"2. 금화로 하트를 구입하세요",
		"3. 친구 초대시 하트가 1개씩 생겨요",
		"4. 친구가 보내준 하트를 받으세요",
	};
	
	public static string[] HeartWant_ENG = 
	{
		"How to get more hearts?",
		"1. You get 1 heart every 8 minuites.",
		"2. Use the Gold to buy heart.",
		"3. Invite a friend to receive 1 free heart.",
		"4. Get the hearts your friends sent you.",
	};
	
	// 아이템 설명 텍스트
	public static string[] ListItems;
	/// <summary>
	/// Each language has eight entries. Text such as [000000]...[-] or [ff425c] uses NGUI color
	/// tags, where [-] restores the previous color and \n starts a new label line.
	/// </summary>
	public static string[] ListItems_JPN = 
	{
		"70階までの間、キューブをピッタリ\n落とすタイミングを[000000]点線[-]でガイドします。",
		"[000000]ライフ[-]がーつ増えます。",
		"[000000]特殊キューブ[-](スター,磁石,ダブル)が\n出やすくなります。",
		"ゲーム後半に、プレイ時間が\n[000000]追加で5秒[-]増えます。",
		"コンボ時の[000000]ボーナス点数[-]が倍に増えます。",
		"始まりと共に６０階まで[000000]パワースパート[-]。",
		"ゲーム中に使用する[000000]アイテム[-]を選んで下さい\nアイテムは[000000]3[-]つまで選択可能です。",
		"[ff425c]割引購買したアイテムは次のプレイで使用されます。",
	};
	
	public static string[] ListItems_KOR = 
	{
		"[000000]힌트[-]가 70층까지 표시됩니다.\n(정확하게! 안전제일!)",
		"[000000]라이프[-]가 1개 더 늘어납니다.\n(역전의 기회!)",
		"[000000]특수블럭[-]이 더 많이 쏟아집니다.\n(고득점의 필수 아이템!)",
		"[000000]무적의 5초[-]가 주어집니다.\n(무적의 놀라운 효과!)",
		"콤보시[000000] 보너스점수[-]가 2배 증가합니다.\n(보너스로 우주끝까지!)",
		"시작과 동시에 60층까지 [000000]파워 스퍼트[-].\n(고수들의 파이널아이템!)",
		"게임 중 사용할 [000000]아이템[-]을 선택해 주세요.\n아이템은 [000000]3[-]개까지 선택 가능합니다.",
		"[ff425c]할인가에 구매한 아이템은 변경하실수 없습니다.",
	};

	public static string[] ListItems_ENG = 
	{
		"Show the last [000000]Drop point[-] up to 70th floor.",
		"You will have 1 more [000000]Life[-].",
		"More [000000]Special Qube[-] will be dropped.",
		"[000000]Extra 5 seconds[-] is given at the end.",
		"[000000]Bonus scores[-] will be doubled during a combo.",
		"Start the game with a 60 floor [000000]Power spurt[-].",
		"Select [000000]items[-] to use in game.\nYou may select up to [000000]3[-] items.",
		"[ff425c]Items bought at sale prices can be used from the next play.",
	};
	
	// 남은 시간 표
	public static string[] RemainTime;
	/// <summary>
	/// Five composite format strings per language. D2 pads an integer to two digits (7 becomes
	/// "07"), and D1 prints at least one digit (7 stays "7"). The D specifier accepts only integer
	/// arguments, so a float or double argument throws FormatException. Entry 1 takes three
	/// arguments and the others take two.
	/// </summary>
	public static string[] RemainTime_JPN = 
	{
		"残り時間: {0:D2}日 {1:D2}時間",
		"{0:D2}時間  {1:D2}分  {2:D2}秒",
		"{0:D2}:{1:D2}",
		"{0:D1}時間{1:D1}分",
		"{0:D1}分{1:D1}秒"
	};
	
	public static string[] RemainTime_KOR = 
	{
		"남은시간: {0:D2}일 {1:D2}시간",
		"{0:D2}시간  {1:D2}분  {2:D2}초",
		"{0:D2}:{1:D2}",
		"{0:D1}시간{1:D1}분",
		"{0:D1}분{1:D1}초"
	};

	public static string[] RemainTime_ENG = 
	{
		"Time left: {0:D2}D {1:D2}H",
		"{0:D2}H  {1:D2}M  {2:D2}S",
		"{0:D2}:{1:D2}",
		"{0:D1}H{1:D1}M",
		"{0:D1}M{1:D1}S"
	};
	
	// 게임 정보 표시
	public static string[] GameInfo;
	/// <summary>
	/// Four entries per language, where the first three are labels ending in ": " and a value is
	/// written after each label.
	/// </summary>
	public static string[] GameInfo_JPN = 
	{
		"アップセンターID  : ",
		"現バージョン  : ",
		"最新バージョン : ",
		""
	};
	
	public static string[] GameInfo_KOR = 
	{
		"앱센터ID  : ",
		"현재버젼 : ",
		"권장버젼 : ",
		""
	};

	
	public static string[] GameInfo_ENG = 
	{
		"App center ID : ",
		"Current Version : ",
		"Newest Version : ",
		""
	};	
	
	/// <summary>
	/// These four strings are Japanese only, and SetLocalization does not replace them. paidfreeStr
	/// takes two values, {0} and {1}.
	/// </summary>
	public static string goldStr = "金貨 ";
	public static string moneyStr = "シュガ ";
	public static string lifeStr = "ハート ";	
	public static string paidfreeStr = "有償 : {0}   無償 : {1}";
	
	/// <summary>
	/// Chooses the language branch from Langauge first, then the text by type. If the chosen
	/// language has no case for type, the inner switch falls through to break and the method
	/// returns null. For example, INVITE_FRIEND has text only under Korean, so Japanese or English
	/// yields null, and callers must check for null before formatting or showing the result.
	/// </summary>
	public static string SystemMessage(SystemEnum type)
	{
		switch(Langauge)
		{
		case SystemLanguage.Japanese:
			switch(type)
			{
			case SystemEnum.FIRSTNOTIFY:
				return "[LINE友だちの名前について]\nLINE友だちの名前は,\nLINEアプリのプロフィールで\n設定した名前で表示されます";
			case SystemEnum.QUIT:
				return "ゲームを終了しますか?";
			case SystemEnum.LOGOUT:
				return "ログアウトしますか?";
			case SystemEnum.NOMESSAGE:
				return "受け取ったメッセージが有りません";
			case SystemEnum.SENDHEART:
				// Placeholders such as {0} and {1} are filled by the caller with string.Format.
				// Quoted names stay wrapped in single quotes.
				return "'{0}'様に\n[FF0000]ハート[-]と共にLINEメッセージを\n送りますか?";
			case SystemEnum.SENDHEART_NOSNS:
				return "'{0}'様に\n[FF0000]ハート[-]を\n送りますか?";
			case SystemEnum.NOTIFYERROR:
				return "予想外の問題で\nゲームを終了します";
			case SystemEnum.PREMIUM_SENDHEART:
				return "特別な人にだけ送る\n[FF0000]プレミアムハート[-]を \nメッセージと共に送りますか?\n\n今日残りのハート: [FF0000]{0}[-]回";
			case SystemEnum.NOMONEY:
				return "キューブが足りない為\nアイテムを使う事が出来ません\n\nキューブを購入しますか?";
			case SystemEnum.NOGOLD:
				return "金貨が足りない為\nアイテムを使う事が出来ません\n\n金貨を購入しますか?";
			case SystemEnum.NOGOLD_TO_BUYMONEY:
				return "金貨が足りない為\nキューブを購入する事が出来ません\n\n金貨を購入しますか?";
			case SystemEnum.NOGOLD_TO_BUYHEART:
				return "金貨が足りない為\nハートを購入する事が出来ません\n\n金貨を購入しますか?";
			case SystemEnum.BUYHEART:
				// The custom format ###,### groups digits, so 16000 becomes "16,000" with the
				// current culture's group separator.
				return "ハート{0:###,###}個を購入します";
			case SystemEnum.BUYMONEY:
				return "キューブ{0:###,###}個を購入します";
			case SystemEnum.BUYGOLD:
				return "金貨{0:###,###}枚を購入します";
			case SystemEnum.BUYMONEY_COMPLETE:
				return "キューブを購入しました";
			case SystemEnum.BUYHEART_COMPLETE:
				return "ハートを購入しました";
			case SystemEnum.BUYGOLD_COMPLETE:
				return "金貨を購入しました";
			case SystemEnum.RANKUP_SENDHEART:
				return "{0}様に\n[FF0000]ハート[-]を送りました";
			case SystemEnum.VERSION_ALERT:
				return "新しいバージョンがリリースされました.\n最新のバージョンにアップデートしますか?";
			case SystemEnum.EVENT_REVIEW:
				return "レビューを残してくれると[FF0000]ハート[-]を5つ差し上げます";
			case SystemEnum.EVENT_INVITE:
				return "[キューブイベント]\n{0}人の友だちを招待されました\n招待特典キューブ{1}個獲得!";
			case SystemEnum.INVITE_MESSAGE:
				return "LINE友だちを招待して,\n無料で[FF0000]ハート[-]を\nゲットしよう!";						
			case SystemEnum.SIGNOUT:
				return "脱退すると[FF0000]ゴールド、キューブ、レベル等\n全ての情報が削除[-]され\nー週間再加入する事が出来ません";
			case SystemEnum.SIGNOUT_REAL:
				return "[FF0000]本当に脱退されますか?[-]";
			case SystemEnum.LASTWEEAK_RANK:
				return "先週のランキングをみる";
			case SystemEnum.NEWWEEK:
				return "新しい週の始まり!";
			case SystemEnum.SEND_GIFT:
				return "'{0}'様に\nメッセージと共に\n金貨50枚をプレゼントします";
			case SystemEnum.GET_GIFT:
				return "'{0}'様から\n愛の気持ちの込んだ\n金貨50枚をプレゼントされました\nメッセージで\n感謝の気持ちを伝えましょう";
			case SystemEnum.GIFT_COMPLETE:
				return "'{0}'様に\n愛の気持ちを込めて\n金貨50枚をプレゼントしました";
			case SystemEnum.NOGOLD_TO_GIFT:
				return "金貨が足りない為\nプレゼントする事が出来ません\n\n金貨を購入しますか?";
			case SystemEnum.GIFT_TEXT:
				return "金貨50枚プレゼント";
			case SystemEnum.GUESTLOGIN:
				return "ゲストログインは\nー日5回だけプレーすることが出来ます\n今日は残り{0}回プレー出来ます\n\nゲームを始めますか?";
			case SystemEnum.GUESTFAIL:
				return "今日はゲストログインで\n5回遊びました\n\n有難うございます";
			case SystemEnum.NOSCORE_SENDHEART:
				return "スコア登録のない友だちを誘って\n一緒にプレイしよう！\n今だけ送ってくれたあなたにも\n30[FF0000]キューブ[-]をプレゼント！\n（今日の残り回数：{nscnt}回)";
			}
			// Runs when the Japanese switch has no case for type, sending control to the final
			// return null.
			break;
		
		// SetLocalization remaps Korean to English, so this branch runs only when other code
		// assigns Korean to Langauge directly.
		case SystemLanguage.Korean:
			switch(type)
			{
			case SystemEnum.FIRSTNOTIFY:
				return "LINE친구의 이름은 LINE앱의 프로필에서 설정된 이름으로 표시됩니다";
			case SystemEnum.QUIT:
				return "게임을 종료 하시겠습니까?";
			case SystemEnum.LOGOUT:
				return "로그아웃 하시겠습니까?";
			case SystemEnum.NOMESSAGE:
				return "받은 메세지가 없습니다.";
			case SystemEnum.SENDHEART:
				return "'{0}'님께\n[FF0000]하트[-]를 라인 메세지와 함께\n보내시겠습니까?";
			case SystemEnum.SENDHEART_NOSNS:
				return "'{0}'님께\n[FF0000]하트[-]를\n보내시겠습니까?";
			case SystemEnum.NOTIFYERROR:
				return "예상치 못한 문제로\n게임을 종료합니다.";
			case SystemEnum.PREMIUM_SENDHEART:
				return "특별한 분에게만 보내는\n[FF0000]프리미엄 하트[-]를 \n메시지와 함께 보내시겠습니까?\n\n오늘 남은 프리미엄 하트: [FF0000]{0}[-]회";			
			case SystemEnum.NOMONEY:
				return "큐브가 부족해서\n아이템을 사용 할 수 없습니다.\n\n큐브를 구매하시겠습니까?";
			case SystemEnum.NOGOLD:
				return "골드가 부족해서\n아이템을 사용 할 수 없습니다.\n\n골드를 구매하시겠습니까?";
			case SystemEnum.NOGOLD_TO_BUYMONEY:
				return "금화가 부족해서\n큐브를 구매할 수 없습니다.\n\n금화를 구매하시겠습니까?";
			case SystemEnum.NOGOLD_TO_BUYHEART:
				return "금화가 부족해서\n하트를 구매할 수 없습니다.\n\n금화를 구매하시겠습니까?";
			case SystemEnum.BUYHEART:
				return "하트 {0:###,###}개를 구매하시겠습니까?";
			case SystemEnum.BUYMONEY:
				return "큐브 {0:###,###}개를 구매하시겠습니까?";
			case SystemEnum.BUYGOLD:
				return "금화 {0:###,###}개를 구매하시겠습니까?";
			case SystemEnum.BUYMONEY_COMPLETE:
				return "큐브 구매가 완료되었습니다";
			case SystemEnum.BUYHEART_COMPLETE:
				return "하트 구매가 완료되었습니다";
			case SystemEnum.BUYGOLD_COMPLETE:
				return "금화 구매가 완료되었습니다";
			case SystemEnum.RANKUP_SENDHEART:
				return "'{0}'님께\n라인 메세지를 통해\n응원의 [FF0000]하트[-] 보냈습니다.";
			case SystemEnum.VERSION_ALERT:
				return "새로운 버전이 출시 되었습니다.\n최신버전으로 업데이트 하시겠습니까?";
			case SystemEnum.EVENT_REVIEW:
				return "리뷰를 남겨주시면 [FF0000]하트[-] 5개를 드립니다.";
			case SystemEnum.EVENT_INVITE:
				return "[응답하라 아이스큐픽 이벤트]\n{0}명의 친구를 초대하셨습니다.\n초대보상 큐브{1}개 획득!";
			case SystemEnum.INVITE_FRIEND:
				return "라인 메세지로 '{0}'님을\n 초대하고 무료[FF0000]하트[-]를 받습니다.";			
			case SystemEnum.INVITE_MESSAGE:
				return "친구를 초대하고\n무료[FF0000]하트[-]를 받으세요.";						
			case SystemEnum.SIGNOUT:
				return "탈퇴하시면 [FF0000]골드, 큐브, 레벨 등\n모든 정보가 삭제[-]되며\n1주일간 재가입이 되지 않습니다.";
			case SystemEnum.SIGNOUT_REAL:
				return "[FF0000]정말 탈퇴하시겠습니까?[-]";
			case SystemEnum.LASTWEEAK_RANK:
				return "지난주 순위 보기";
			case SystemEnum.NEWWEEK:
				return "지난 주 순위가 종료되고\n새로운 순위가 시작되었습니다.\n\n아이스큐픽과 함께 행복한 한주 되세요~!!!";
			case SystemEnum.SEND_GIFT:
				return "'{0}'님께\n라인 메세지와 함께\n금화 50개를 선물합니다.";
			case SystemEnum.GET_GIFT:
				return "'{0}'님께\n사랑의 마음을 담아\n금화 50개를 선물하셨습니다.\n라인 메세지로\n감사의 인사를 전합니다.";
			case SystemEnum.GIFT_COMPLETE:
				return "'{0}'님께\n사랑의 마음을 담아\n금화 50개를 선물하셨습니다.";
			case SystemEnum.NOGOLD_TO_GIFT:
				return "금화가 부족해서\n선물을 할 수 없습니다.\n\n금화를 구매하시겠습니까?";
			case SystemEnum.GIFT_TEXT:
				return "금화 50개 선물하기";
			case SystemEnum.GUESTLOGIN:
				return "게스트 로그인은\n하루 5판만 가능합니다.\n오늘{0}판 남았습니다.\n\n게임을 시작 하시겠습니까?";
			case SystemEnum.GUESTFAIL:
				return "오늘 게스트 로그인으로\n5판 모두 즐기셨습니다.\n\n감사합니다.";			
			case SystemEnum.NOSCORE_SENDHEART:
				return "No Score\u00A0친구에게 하트를 보내면, 30[FF0000]슈가[-]를 드려요.\n친구에게 [FF0000]하트[-]를 보내시겠습니까?\n(오늘 남은 횟수: {nscnt}회)";
			}
			break;
		// Every language other than Japanese and Korean gets the English text.
		default:
			switch(type)
			{
			case SystemEnum.FIRSTNOTIFY:
				return "Friend's LINE nickname\nmay be different\nfrom the registered\nlibrary-name by yourself.";
			case SystemEnum.QUIT:
				return "Quit the game?";
			case SystemEnum.LOGOUT:
				return "Log out from the game?";
			case SystemEnum.NOMESSAGE:
				return "There is no message.";
			case SystemEnum.SENDHEART:
				return "Send '{0}'\na [FF0000]heart[-] and a message to LINE?";
			case SystemEnum.SENDHEART_NOSNS:
				return "Send '{0}'\na [FF0000]heart[-] present?";
			case SystemEnum.NOTIFYERROR:
				return "Unknown error.\nShutting down the game.";
			case SystemEnum.PREMIUM_SENDHEART:
				return "Would you like to send the\n[FF0000]premium heart[-]\nwith a message?\n\nPremium hearts left today: [FF0000]{0}[-]";
			case SystemEnum.NOGOLD:
				return "You need more Gold\nto use the item.\n\nPurchase more Gold?";
			case SystemEnum.NOMONEY:
				return "You need more Qube\nto use the item.\n\nPurchase more Qube?";
			case SystemEnum.NOGOLD_TO_BUYMONEY:
				return "You need more Gold\nto purchase more Qube.\n\nPurchase more Gold?";
			case SystemEnum.NOGOLD_TO_BUYHEART:
				return "You need more Gold\nto purchase heart.\n\nPurchase more Gold?";
			case SystemEnum.BUYHEART:
				return "Purchase {0:###,###} Hearts.";
			case SystemEnum.BUYMONEY:
				return "Purchase {0:###,###} Qubes.";
			case SystemEnum.BUYGOLD:
				return "Purchase {0:###,###} Golds.";
			case SystemEnum.BUYMONEY_COMPLETE:
				return "Qube purchase completed.";
			case SystemEnum.BUYHEART_COMPLETE:
				return "Heart purchase completed.";
			case SystemEnum.BUYGOLD_COMPLETE:
				return "Gold purchase completed.";
			case SystemEnum.RANKUP_SENDHEART:
				return "completed sending [FF0000]heart[-]\nto '{0}'.";
			case SystemEnum.VERSION_ALERT:
				return "There is a newer version of the game.\nUpdate to the newest version?";
			case SystemEnum.EVENT_REVIEW:
				return "Leave a review of the game and get 5 [FF0000]Hearts[-].";
			case SystemEnum.EVENT_INVITE:
				return "[Qube event]\nYou've invited '{0}' friends.\nReceive {1} Qube as a reward!";
			case SystemEnum.INVITE_MESSAGE:
				return "Invite a friend and\nreceive [FF0000]hearts[-]!";
			case SystemEnum.SIGNOUT:
				return " Deleting your profile will\n[FF0000]clear all your Gold, Qube, Lv, etc information[-]\nand you will not be able to reーregister for a week.";
			case SystemEnum.SIGNOUT_REAL:
				return "[FF0000]Delete your profile?[-]";
			case SystemEnum.LASTWEEAK_RANK:
				return "Last week's ranking.";
			case SystemEnum.NEWWEEK:
				return "Begining of a new week!";
			case SystemEnum.SEND_GIFT:
				return "Send '{0}'\na 50 Golds present\nalong with a LINE message.";
			case SystemEnum.GET_GIFT:
				return "'{0}' sent you\na present of 50 Golds \nwith a loving heart.\nSend a thank you message with \nLINE.";
			case SystemEnum.GIFT_COMPLETE:
				return "You've sent '{0}'\na present of 50 Golds\nwith loving heart.";
			case SystemEnum.NOGOLD_TO_GIFT:
				return "You don't have enough\nGolds for the present.\n\nPurchase more Gold?";
			case SystemEnum.GIFT_TEXT:
				return "Gift of 50 Golds";
			case SystemEnum.GUESTLOGIN:
				return "Guest logins may only play \n5 games per day.\nYou have '{0}' times left today.\n\nStart playing the game?";
			case SystemEnum.GUESTFAIL:
				return "You have played all \n5 times of the guest login plays.\n\nThank you very much.";			
			case SystemEnum.NOSCORE_SENDHEART:
				return "Invite friends without a \nregistered score and play together! \nSend a message now to receive \n30 [FF0000]Cubes[-] as a reward!\n(Number of times left : {nscnt})";
			}
			break;
		}
		// This is the result for any message kind that the selected language has no case for.
		return null;
	}

	#endregion
}
