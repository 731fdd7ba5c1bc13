/*
 * Holds localized status strings for LINE login and game-server steps. ServerStateMsg's static
 * fields stay null until SetLocalization.SetLanguage copies one language table into them. Japanese
 * is chosen for a Japanese system language and English for every other. MsgString separately holds
 * two Korean message templates with {from} and {to} tokens.
 */
using UnityEngine;

namespace lormevex {
	public class SetLocalization {

		public SetLocalization() {
		}	
		
		/// <summary>
		/// Must run before any ServerStateMsg field is read. Every call overwrites all seven copied
		/// fields, so calling it again after a language change switches tables.
		/// </summary>
		public static void SetLanguage() {	
			if(UnityEngine.Application.systemLanguage == SystemLanguage.Japanese ) {
				
				ServerStateMsg.LINE_LOGIN_CHECK = ServerStateMsg_jp.LINE_LOGIN_CHECK;
				ServerStateMsg.LINE_LOGIN = ServerStateMsg_jp.LINE_LOGIN;
				ServerStateMsg.LINE_GET_MYINFO = ServerStateMsg_jp.LINE_GET_MYINFO;
				ServerStateMsg.LINE_GET_FREINDS_LIST = ServerStateMsg_jp.LINE_GET_FREINDS_LIST;
				ServerStateMsg.LINE_LOGOUT = ServerStateMsg_jp.LINE_LOGOUT;
				ServerStateMsg.GAME_SEVER_AUTH = ServerStateMsg_jp.GAME_SEVER_AUTH;
				ServerStateMsg.GAME_SEVER_INIT = ServerStateMsg_jp.GAME_SEVER_INIT;	
			} else {
				ServerStateMsg.LINE_LOGIN_CHECK = ServerStateMsg_en.LINE_LOGIN_CHECK;
				ServerStateMsg.LINE_LOGIN = ServerStateMsg_en.LINE_LOGIN;
				ServerStateMsg.LINE_GET_MYINFO = ServerStateMsg_en.LINE_GET_MYINFO;
				ServerStateMsg.LINE_GET_FREINDS_LIST = ServerStateMsg_en.LINE_GET_FREINDS_LIST;
				ServerStateMsg.LINE_LOGOUT = ServerStateMsg_en.LINE_LOGOUT;
				ServerStateMsg.GAME_SEVER_AUTH = ServerStateMsg_en.GAME_SEVER_AUTH;
				ServerStateMsg.GAME_SEVER_INIT = ServerStateMsg_en.GAME_SEVER_INIT;
			}
		}
	}
	

	/// <summary>
	/// Shared slots filled by SetLanguage; EAST_EGG has no entry in the language tables and is not
	/// assigned there.
	/// </summary>
	public class ServerStateMsg {
		public static string LINE_LOGIN_CHECK;
		public static string LINE_LOGIN;
		public static string LINE_GET_MYINFO ;
		public static string LINE_GET_FREINDS_LIST;
		public static string LINE_LOGOUT;
		public static string GAME_SEVER_AUTH;
		public static string GAME_SEVER_INIT;
		public static string EAST_EGG;
	}

	/// <summary>
	/// A \n in these strings breaks the status text over two lines; the Korean and Japanese tables
	/// follow the same pattern.
	/// </summary>
	public class ServerStateMsg_en {
		
		public ServerStateMsg_en(){
		}
		public static string LINE_LOGIN_CHECK = "Checking\nLINE Login";
		public static string LINE_LOGIN = "Logging into\nLINE";
		public static string LINE_GET_MYINFO  = "Retrieving information\nfrom LINE";
		public static string LINE_GET_FREINDS_LIST = "Checking friend's list\nfrom LINE";
		public static string LINE_LOGOUT = "Please log into LINE";
		public static string GAME_SEVER_AUTH = "Authenticating game server";
		public static string GAME_SEVER_INIT = "Preparing game server";
		
	}

	public class ServerStateMsg_kr {
		
		public ServerStateMsg_kr(){
		}
		public static string LINE_LOGIN_CHECK = "라인\n로그인 체크중" ;
		public static string LINE_LOGIN = "라인\n 로그인 중" ;
		public static string LINE_GET_MYINFO  = "라인에서\n내 정보 가져오는중";
		public static string LINE_GET_FREINDS_LIST = "라인에서\n친구목록 조회중";
		public static string LINE_LOGOUT = "라인에 로그인 해주세요";
		public static string GAME_SEVER_AUTH = "게임서버에 인증중";
		public static string GAME_SEVER_INIT = "게임서버 준비중";
	}	
	
	public class ServerStateMsg_jp {
		
		public ServerStateMsg_jp(){
		}
		public static string LINE_LOGIN_CHECK = "LINEログイン\nチェック中";
		public static string LINE_LOGIN = "LINEに\nログイン中";
		public static string LINE_GET_MYINFO  = "LINEからの情報\n読み込み中";
		public static string LINE_GET_FREINDS_LIST = "LINEから\n友だちリスト索引中";
		public static string LINE_LOGOUT = "LINEにログインして下さい";
		public static string GAME_SEVER_AUTH = "ゲームサーバー認証中";
		public static string GAME_SEVER_INIT = "ゲームサーバ準備中";
	}
	
	

	/// <summary>
	/// Text with {from} and {to} tokens for a friend invite and for sending a heart.
	/// </summary>
	public class MsgString {
		public static string INVITE_DEFAULT = "{from}님이 {to}님을 IceQpick으로 초대합니다.";
		public static string SENDLIFE_DEFAULT = "{from}님이 {to}님께 하트를 보냈습니다.";
	}
}
