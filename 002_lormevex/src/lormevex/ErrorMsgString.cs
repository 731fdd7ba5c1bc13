/*
 * Maps integer error codes to display text and an integer level, kept in three static per-language
 * tables, and getErrStr picks one entry at call time. Each call reads Unity's system language:
 * Japanese looks up msgDic_jp, any other language looks up msgDic_en, and a code absent from the
 * chosen table yields the shared DEFAULT_ERR. The tables and their entries are built once, when
 * the class is first used, and lookups hand back those stored ErrMsg objects. Codes run from -1 up
 * to 1001000 with large gaps, so a code's position in a table says nothing about its neighbours.
 */
using System.Collections.Generic;

namespace lormevex
{
    /// <summary>
    /// All members are static, and the dictionaries are filled by their field initializers during
    /// type initialization, before the first getErrStr call can read them. Each initializer uses
    /// collection-initializer syntax, so every entry goes through Dictionary.Add. Adding a code
    /// that already appears in the same table would therefore throw ArgumentException during
    /// initialization, which surfaces as TypeInitializationException on first use of
    /// ErrorMsgString. Keys are compared as ints, so the order of entries in the source, such as 99
    /// after 152 or 10001 before 10000, has no effect on lookup.
    /// </summary>
    public class ErrorMsgString
	{
		/// <summary>
		/// getErrStr returns this for any code missing from the selected table; its text is UNKNOWN
		/// and its level is 0. It is a single shared instance and ErrMsg has public fields, so
		/// writing to msg or errlevel on a returned fallback changes what every later unknown-code
		/// lookup returns. The field itself is public and not readonly: assigning another ErrMsg
		/// here changes the fallback for all callers, and assigning null makes getErrStr return
		/// null for unlisted codes.
		/// </summary>
		public static ErrMsg DEFAULT_ERR = new ErrMsg("UNKNOWN", 0);
		/// <summary>
		/// English table, which getErrStr uses for every system language other than Japanese. Each
		/// value pairs the text with a level; levels here run from 0 to 6, and 6 appears only at
		/// code 6006. A \n inside a message marks where the text breaks onto a second line when
		/// shown. Several codes share identical text, for example 720 and 722, and 1000008 through
		/// 1000014, so the text alone cannot identify the code. Codes 1000040 to 1000042 have an
		/// empty message but still exist, so looking them up returns these entries rather than
		/// DEFAULT_ERR.
		/// </summary>
		public static Dictionary<int, ErrMsg> msgDic_en = new Dictionary<int, ErrMsg>
        {
                {
                    -1,
                    new ErrMsg("An error occurred.\nTrying to reconnect. ", 4)
                },
                {
                    100,
                    new ErrMsg("Authentication error. \nTrying to reconnect. ", 4)
                },
                {
                    101,
                    new ErrMsg("Wrong request.\nTrying to reconnect.", 4)
                },
                {
                    102,
                    new ErrMsg("Authentication check error.\nTrying to reconnect. ", 4)
                },
                {
                    103,
                    new ErrMsg("Server has been updated.\nTrying to reconnect. ", 4)
                },
                {
                    104,
                    new ErrMsg("There is a new version out.^^\nWould you like to update?", 3)
                },
                {
                    105,
                    new ErrMsg("Connection failed.\nTrying to reconnect.", 4)
                },
                {
                    106,
                    new ErrMsg("Wrong user ID.\nTrying to reconnect.", 4)
                },
                {
                    107,
                    new ErrMsg("Wrong request.\nTrying to reconnect.", 4)
                },
                {
                    108,
                    new ErrMsg("Internal calculation error.\nTrying to reconnect.", 4)
                },
                {
                    109,
                    new ErrMsg("Game initialization error.\nTrying to reconnect.", 4)
                },
                {
                    151,
                    new ErrMsg("Payment error.\nPlease contact the customer service.", 5)
                },
                {
                    152,
                    new ErrMsg("Payment information update failure.\nPlease contact the customer service.", 5)
                },
                {
                    99,
                    new ErrMsg("We are making modifications. Please reconnect in moment.", 4)
                },
                {
                    110,
                    new ErrMsg("Log in not working properly. Reーauthenticating.", 2)
                },
                {
                    111,
                    new ErrMsg("Internet is no stable. Reーauthenticating.", 2)
                },
                {
                    140,
                    new ErrMsg("An error has occurred.\nReconnecting.", 4)
                },
                {
                    160, 
                    new ErrMsg("An error has occurred.\nReconnecting.", 4)
                },
                {
                    170, 
                    new ErrMsg("You may not reーregister yet.", 4)
                },
                {
                    600,
                    new ErrMsg("Data correction error.", 4)
                },
                {
                    700,
                    new ErrMsg("An error has occurred while the game.\nPlease retry.", 1)
                },
                {
                    720,
                    new ErrMsg("You don't have enough Heart.", 1)
                },
                {
                    721,
                    new ErrMsg("Item information is wrong.", 1)
                },
                {
                    722,
                    new ErrMsg("You don't have enough Heart.", 1)
                },
                {
                    723,
                    new ErrMsg("You don't have enough Coin.", 1)
                },
                {
                    725,
                    new ErrMsg("You can't use this item.", 1)
                },
                {
                    731,
                    new ErrMsg("You don't' have enough Qube.", 1)
                },
                {
                    732,
                    new ErrMsg("You don't have enough Gold.", 1)
                },
                {
                    750,
                    new ErrMsg("Please reーsend in a moment.", 1)
                },
                {
                    751,
                    new ErrMsg("lifeMsgCode", 1)
                },
                {
                    780,
                    new ErrMsg("Invitation failed.\nRetrying.", 1)
                },
                {
                    790,
                    new ErrMsg("Event processing failed.", 0)
                },
                {
                    5001,
                    new ErrMsg("Wrong game type.\nPlease contact the customer service.", 5)
                },
                {
                    5002,
                    new ErrMsg("Wrong payment info.\nPlease contact the customer service.", 0)
                },
                {
                    5003,
                    new ErrMsg("Wrong payment item.\nPlease contact the customer service.", 5)
                },
                {
                    5004,
                    new ErrMsg("Wrong order info.\nPlease contact the customer service.", 5)
                },
                {
                    5005,
                    new ErrMsg("Log recording error.\nPlease contact the customer service.", 5)
                },
                {
                    5006,
                    new ErrMsg("Gold renewal error.\nPlease contact the customer service.", 5)
                },
                {
                    5007,
                    new ErrMsg("Payment completion error.\nPlease contact the customer service.", 5)
                },
                {
                    752, new ErrMsg("Failed sending Heart.", 1)
                },
                {
                    760, new ErrMsg("Wrong present.", 1)
                },
                {
                    112, new ErrMsg("This account is restricted.\nPlease contact the customer service.", 5)
                },
                {
                    6001, new ErrMsg("ERRLEVEL_1", 1)
                },
                {
                    6002, new ErrMsg("ERRLEVEL_2", 2)
                },
                {
                    6003, new ErrMsg("ERRLEVEL_3", 3)
                },
                {
                    6004, new ErrMsg("ERRLEVEL_4", 4)
                },
                {
                    6005, new ErrMsg("ERRLEVEL_5", 5)
                },
                {
                    6006, new ErrMsg("ERRLEVEL_6", 6)
                },
                {
                    10001,
                    new ErrMsg("Internet environment unstable.\nReconnecting.", 4)
                },
                {
                    10000,
                    new ErrMsg("Communication error. Data not received.\nReconnecting.", 4)
                },
                {
                    10002,
                    new ErrMsg("An security error occurred.\nPlease retry in a moment.", 4)
                },
                {
                    10003,
                    new ErrMsg("There are too many requests.\nPlease retry in a moment.", 4)
                },
                {
                    10005,
                    new ErrMsg("Trying to reconnect.", 2)
                },
                {
                    10004,
                    new ErrMsg("Network is not connected.", 4)
                },
                {
                    1000001, 
                    new ErrMsg("Network error.\nReーinitializing the game.", 4)
                },
                {
                    1000002, 
                    new ErrMsg("Exceeded respond stand by time.\nReーinitializing the game.", 4)
                },
                {
                    1000003, 
                    new ErrMsg("Restoring network.\nReーinitializing the game.", 4)
                },
                {
                    1000004, 
                    new ErrMsg("Error while initializing the game.\nPlease restart the game.", 4)
                },
                {
                    1000005, 
                    new ErrMsg("Not enough memory.\nPlease restart the game.", 4)
                },
                {
                    1000006, 
                    new ErrMsg("Initializing failed.\nPlease restart the game.", 4)
                },
                {
                    1000007, 
                    new ErrMsg("Data passing failed.\nPlease restart the game.", 4)
                },
                {
                    1000008, 
                    new ErrMsg("An unknown error occurred.\nPlease restart the game.", 4)
                },
                {
                    1000009,
                    new ErrMsg("An unknown error occurred.\nPlease restart the game.", 4)
                },
                {
                    1000010,
                    new ErrMsg("An unknown error occurred.\nPlease restart the game.", 4)
                },
                {
                    1000011,
                    new ErrMsg("An unknown error occurred.\nPlease restart the game.", 4)
                },
                {
                    1000012,
                    new ErrMsg("An unknown error occurred.\nPlease restart the game.", 4)
                },
                {
                    1000013,
                    new ErrMsg("An unknown error occurred.\nPlease restart the game.", 4)
                },
                {
                    1000014,
                    new ErrMsg("An unknown error occurred.\nPlease restart the game.", 4)
                },
                {
                    1000015, new ErrMsg("Unregistered game.", 0)
                },
                {
                    1000016,
                    new ErrMsg("Newer version isready. Please reconnect after updating.", 0)
                },
                {
                    1000017, 
                    new ErrMsg("Newer version is ready. Please reconnect after updating.", 0)
                },
                {
                    1000018, 
                    new ErrMsg("LINE server maintenance in process.", 0)
                },
                {
                    1000019, 
                    new ErrMsg("Game maintenance in process.", 0)
                },
                {
                    1000020, 
                    new ErrMsg("Platform maintenance in process.", 0)
                },
                {
                    1000021, 
                    new ErrMsg("Resource update failure.\nPlease restart the game.", 5)
                },
                {
                    1000022, 
                    new ErrMsg("This device is restricted.", 0)
                },
                {
                    1000023, 
                    new ErrMsg("You can't use this device.", 0)
                },
                {
                    1000024, 
                    new ErrMsg("Service has expired.", 0)
                },
                {
                    1000025, 
                    new ErrMsg("Internal error.", 0)
                },
                {
                    1000026,
                    new ErrMsg("Server connection failure.", 0)
                },
                {
                    1000039,
                    new ErrMsg("Game will be closed due to an unauthorized application.  Please refer to our support team for details.", 0)
                },
                {
                    1000040,
                    new ErrMsg(string.Empty, 0)
                },
                {
                    1000041,
                    new ErrMsg(string.Empty, 0)
                },
                {
                    1000042,
                    new ErrMsg(string.Empty, 0)
                },
                {
                    1000100, 
                    new ErrMsg("There is no respond from the store or the item is not registered.", 1)
                },
                {
                    1000101, 
                    new ErrMsg("Product id you are attempting to purchase is not registered in the store.", 1)
                },
                {
                    1000102, 
                    new ErrMsg("Internal login failed.", 4)
                },
                {
                    1000103, 
                    new ErrMsg("The previous purchase attempt is not completed. ", 1)
                },
                {
                    1000104, 
                    new ErrMsg("An unknown error occurred.", 4)
                },
                {
                    1000105, 
                    new ErrMsg("Client action not permitted.", 4)
                },
                {
                    1000106, 
                    new ErrMsg("User canceled the purchase attempt.", 1)
                },
                {
                    1000107, 
                    new ErrMsg("Can't recognize the requested value in store.", 1)
                },
                {
                    1000108, 
                    new ErrMsg("The in app purchase function on this device is deactivated.", 1)
                },
                {
                    1000109, 
                    new ErrMsg("No response from the store gateway.", 1)
                },
                {
                    1000110, 
                    new ErrMsg("The receipt delivered failed validation.", 1)
                },
                {
                    1000111, 
                    new ErrMsg("Exceeded respond standby time.", 1)
                },
                {
                    1000112, 
                    new ErrMsg("Purchase function is deactivated.", 1)
                },
                {
                    1000113, 
                    new ErrMsg("Purchase request failed.", 1)
                },
                {
                    1000114, 
                    new ErrMsg("Store is under inspection.", 1)
                },
                {
                    1001000, 
                    new ErrMsg("Internal login failed.", 4)
                },
                {
                    1000115, 
                    new ErrMsg("An unknown error occurred.", 4)
                }
        };

		/// <summary>
		/// Japanese table, which getErrStr uses only when Application.systemLanguage is Japanese.
		/// It holds the same set of codes as msgDic_en, but some levels differ for the same code,
		/// so the level a caller gets depends on the device language. For example, 1000020 has
		/// level 5 here and 0 in msgDic_en, while 1000021 has level 0 here and 5 there. When adding
		/// a code, it has to be added here as well as in msgDic_en; getErrStr does not fall back
		/// from this table to the English one.
		/// </summary>
		public static Dictionary<int, ErrMsg> msgDic_jp = new Dictionary<int, ErrMsg>
        {
            {
                -1, new ErrMsg("エラーが発生しました\n再起動させて下さい", 4)
            },
                {
                    100,
                    new ErrMsg("認証エラーが発生しました\n再接続します", 4)
                },
                {
                    101,
                    new ErrMsg("間違った要請エラーです\n再接続します", 4)
                },
                {
                    102,
                    new ErrMsg("認証チェックは間違っています\n再接続します", 4)
                },
                {
                    103,
                    new ErrMsg("サーバーアップデートされました\n再接続します", 4)
                },
                {
                    104,
                    new ErrMsg("新しいバージョンが出たよ^^\nアップデートしますか?", 3)
                },
                {
                    105,
                    new ErrMsg("接続に失敗しました\n再接続します", 4)
                },
                {
                    106,
                    new ErrMsg("間違ったユーザーＩＤです\n再接続します", 4)
                },
                {
                    107,
                    new ErrMsg("間違った要請です\n再接続します", 4)
                },
                {
                    108,
                    new ErrMsg("内部演算エラーが発生しました\n再接続します", 4)
                },
                {
                    109,
                    new ErrMsg("ゲーム初期化中にエラーが発生しました\n再接続します", 4)
                },
                {
                    151,
                    new ErrMsg("決済にエラーが発生しました\n再接続します", 5)
                },
                {
                    152,
                    new ErrMsg("決済情報アップデートに失敗しました\n顧客センターにお問い合わせ下さい", 5)
                },
                {
                    99,
                    new ErrMsg("しばらくの間修正中です少し後に再接続して下さい", 4)
                },
                {
                    110,
                    new ErrMsg("ログインが上手く行きません最認証します", 2)
                },
                {
                    111,
                    new ErrMsg("インターネットが不安定です最認証します", 2)
                },
                {
                    140,
                    new ErrMsg("エラーが発生しました\n再接続します", 4)
                },
                {
                    160, 
                    new ErrMsg("エラーが発生しました\n再接続します", 4)
                },
                {
                    170, 
                    new ErrMsg("まだ再加入出来ません", 4)
                },
                {
                    600,
                    new ErrMsg("データー修正エラー", 4)
                },
                {
                    700,
                    new ErrMsg("ゲーム進行中エラーが発生しました\nもう一度試して下さい", 1)
                },
                {
                    720,
                    new ErrMsg("ハートが足りません", 1)
                },
                {
                    721,
                    new ErrMsg("アイテム情報が間違っています", 1)
                },
                {
                    722,
                    new ErrMsg("ハートが足りません", 1)
                },
                {
                    723,
                    new ErrMsg("コインが足りません", 1)
                },
                {
                    725,
                    new ErrMsg("使用できないアイテムです", 1)
                },
                {
                    731,
                    new ErrMsg("キューブが足りません", 1)
                },
                {
                    732,
                    new ErrMsg("金貨が足りません", 1)
                },
                {
                    750,
                    new ErrMsg("少し後に送りなおして下さい", 1)
                },
                {
                    751,
                    new ErrMsg("lifeMsgCode", 1)
                },
                {
                    780,
                    new ErrMsg("招待に失敗しました\nもう一度試して下さい", 1)
                },
                {
                    790,
                    new ErrMsg("イベント処理に失敗", 0)
                },
                {
                    5001,
                    new ErrMsg("ゲーム種類が間違っています\n顧客センターにお問い合わせ下さい", 5)
                },
                {
                    5002,
                    new ErrMsg("間違った決済情報です\n顧客センターにお問い合わせ下さい", 0)
                },
                {
                    5003,
                    new ErrMsg("間違った決済アイテムです\n顧客センターにお問い合わせ下さい", 5)
                },
                {
                    5004,
                    new ErrMsg("注文情報が間違っています\n顧客センターにお問い合わせ下さい", 5)
                },
                {
                    5005,
                    new ErrMsg("ログ記録に問題があります\n顧客センターにお問い合わせ下さい", 5)
                },
                {
                    5006,
                    new ErrMsg("金貨更新に問題があります\n顧客センターにお問い合わせ下さい", 5)
                },
                {
                    5007,
                    new ErrMsg("決済完了が出来ません\n顧客センターにお問い合わせ下さい", 5)
                },
                {
                    752, new ErrMsg("ハート送りに失敗しました", 1)
                },
                {
                    760, new ErrMsg("間違ったプレゼントです", 1)
                },
                {
                    112, new ErrMsg("利用が制限されたアカウントです\n顧客センターにお問い合わせ下さい", 5)
                },
                {
                    6001, new ErrMsg("ERRLEVEL_1", 1)
                },
                {
                    6002, new ErrMsg("ERRLEVEL_2", 2)
                },
                {
                    6003, new ErrMsg("ERRLEVEL_3", 3)
                },
                {
                    6004, new ErrMsg("ERRLEVEL_4", 4)
                },
                {
                    6005, new ErrMsg("ERRLEVEL_5", 5)
                },
                {
                    6006, new ErrMsg("ERRLEVEL_6", 6)
                },
                {
                    10001,
                    new ErrMsg("インターネットが不安定です\n再接続します", 4)
                },
                {
                    10000,
                    new ErrMsg("通信エラーでデーターを貰えませんでした\n接続を再実行します", 4)
                },
                {
                    10002,
                    new ErrMsg("保安上の問題が発生しました\n接続を再試行します", 4)
                },
                {
                    10003,
                    new ErrMsg("リクエストが多過ぎます\n少し後にもう一度試して下さい", 4)
                },
                {
                    10005,
                    new ErrMsg("再接続を試しています", 2)
                },
                {
                    10004,
                    new ErrMsg("ネットワークの接続が切れています", 4)
                },
                {
                    1000001, 
                    new ErrMsg("ネットワークにエラーが有ります\nゲーム初期化を実行します", 4)
                },
                {
                    1000002, 
                    new ErrMsg("応答待機時間が過ぎました\nゲーム初期化を再実行します", 4)
                },
                {
                    1000003, 
                    new ErrMsg("ネットワーク復旧中ゲーム初期化を再実行します", 4)
                },
                {
                    1000004, 
                    new ErrMsg("初期化中にエラーが発生しました\nゲームを再実行して下さい", 4)
                },
                {
                    1000005, 
                    new ErrMsg("メモリーが足りません\nゲームを再実行して下さい", 4)
                },
                {
                    1000006, 
                    new ErrMsg("初期化に失敗しました\nゲームを再実行して下さい", 4)
                },
                {
                    1000007, 
                    new ErrMsg("データーパッシングに失敗しました\nゲームを再実行して下さい", 4)
                },
                {
                    1000008, 
                    new ErrMsg("分からないエラーが起きました\nゲームを再実行して下さい", 4)
                },
                {
                    1000009, 
                    new ErrMsg("分からないエラーが起きました\nゲームを再実行して下さい", 4)
                },
                {
                    1000010, 
                    new ErrMsg("分からないエラーが起きました\nゲームを再実行して下さい", 4)
                },
                {
                    1000011, 
                    new ErrMsg("分からないエラーが起きました\nゲームを再実行して下さい", 4)
                },
                {
                    1000012, 
                    new ErrMsg("分からないエラーが起きました\nゲームを再実行して下さい", 4)
                },
                {
                    1000013, 
                    new ErrMsg("分からないエラーが起きました\nゲームを再実行して下さい", 4)
                },
                {
                    1000014, 
                    new ErrMsg("分からないエラーが起きました\nゲームを再実行して下さい", 4)
                },
                {
                    1000015, 
                    new ErrMsg("登録されてないゲームです", 0)
                },
                {
                    1000016,
                    new ErrMsg("新しいバージョンが出ましたアップデート後再接続して下さい", 0)
                },
                {
                    1000017, 
                    new ErrMsg("新しいバージョンが出ましたアップデート後再接続して下さい", 0)
                },
                {
                    1000018, 
                    new ErrMsg("LINEサーバーが点検中です", 0)
                },
                {
                    1000019, 
                    new ErrMsg("ゲーム点検中です", 0)
                },
                {
                    1000020, 
                    new ErrMsg("プラットフォーム点検中です", 5)
                },
                {
                    1000021, 
                    new ErrMsg("リソースアップデートに失敗しました\nゲームを再実行して下さい", 0)
                },
                {
                    1000022, 
                    new ErrMsg("遮断された機器です", 0)
                },
                {
                    1000023, 
                    new ErrMsg("使えない機器です", 0)
                },
                {
                    1000024, 
                    new ErrMsg("サービスが終了しました", 0)
                },
                {
                    1000025, 
                    new ErrMsg("内部エラーです", 0)
                },
                {
                    1000026,
                    new ErrMsg("サーバとの接続に失敗しました", 0)
                },
                {
                    1000039,
                    new ErrMsg("不適切なアプリと判断されたため、ゲームを終了します詳細は運営会社にお問い合わせください", 0)
                },
                {
                    1000040,
                    new ErrMsg(string.Empty, 0)
                },
                {
                    1000041,
                    new ErrMsg(string.Empty, 0)
                },
                {
                    1000042,
                    new ErrMsg(string.Empty, 0)
                },
                {
                    1000100, 
                    new ErrMsg("ストアからの応答が無い、または当アイテムが登録されてません", 1)
                },
                {
                    1000101, 
                    new ErrMsg("購入しようとしているproduct idがストアに登録されていません", 1)
                },
                {
                    1000102, 
                    new ErrMsg("内部ログインに失敗しました", 4)
                },
                {
                    1000103, 
                    new ErrMsg("以前の購入試が完了されていません", 1)
                },
                {
                    1000104, 
                    new ErrMsg("分からないエラーが発生しました", 4)
                },
                {
                    1000105, 
                    new ErrMsg("許容されてないクライアントアクションです", 4)
                },
                {
                    1000106, 
                    new ErrMsg("利用者が購入をキャンセルしました", 1)
                },
                {
                    1000107, 
                    new ErrMsg("ストアで要請された値を印式出来ません", 1)
                },
                {
                    1000108, 
                    new ErrMsg("当デヴァイスのアップ内購買機能が非活性されています", 1)
                },
                {
                    1000109, 
                    new ErrMsg("ストアゲートウェイの応答がありません", 1)
                },
                {
                    1000110, 
                    new ErrMsg("伝達された領収証がvalidationに失敗しました", 1)
                },
                {
                    1000111, 
                    new ErrMsg("要請時間が超過しました", 1)
                },
                {
                    1000112, 
                    new ErrMsg("購買機能が非活性されています", 1)
                },
                {
                    1000113, 
                    new ErrMsg("購入要請に失敗しました", 1)
                },
                {
                    1000114, 
                    new ErrMsg("現在ストアの点検中です", 1)
                },
                {
                    1001000, 
                    new ErrMsg("内部ログインに失敗しました", 4)
                },
                {
                    1000115, 
                    new ErrMsg("分からないエラーが発生しました", 4)
                }
        };

		/// <summary>
		/// Korean table, with the same ErrMsg layout as the other two. Its key set differs from
		/// both: it has no entries for 1000040 to 1000042, so a lookup in this table for those
		/// codes finds nothing. Several levels also differ from the English table for the same
		/// code. For example, 1000015 has level 5 here and 0 in msgDic_en, and 1000016 and 1000017
		/// have level 3 here against 0 there. Here 1000115 comes before 1001000, which, as in the
		/// other tables, has no effect on keyed lookup.
		/// </summary>
		public static Dictionary<int, ErrMsg> msgDic_kr = new Dictionary<int, ErrMsg>
        {
           {
                -1,
                new ErrMsg("에러가 생겼습니다.\n접속을 다시 시도합니다.", 4)
           },
                {
                    100,
                    new ErrMsg("인증 에러가 발생했어요 ㅠㅠ\n접속을 다시 시도합니다.", 4)
                },
                {
                    101,
                    new ErrMsg("잘못된 요청 오류입니다 ㅠㅠ\n접속을 다시 시도합니다.", 4)
                },
                {
                    102,
                    new ErrMsg("인증 체크가 잘못되었습니다.\n접속을 다시 시도합니다.", 4)
                },
                {
                    103,
                    new ErrMsg("서버가 업데이트 되었습니다.\n접속을 다시 시도합니다.", 4)
                },
                {
                    104,
                    new ErrMsg("새버전이 나왔어요.\n업데이트 하러 가시겠습니까?", 3)
                },
                {
                    105,
                    new ErrMsg("연결에 실패했어요.\n접속을 다시 시도합니다.", 4)
                },
                {
                    106,
                    new ErrMsg("잘못된 사용자 아이디 입니다.\n접속을 다시 시도합니다.", 4)
                },
                {
                    107,
                    new ErrMsg("잘못된 요청입니다.\n접속을 다시 시도합니다.", 4)
                },
                {
                    108,
                    new ErrMsg("내부 연산 에러가 발생하였습니다.\n접속을 다시 시도합니다.", 4)
                },
                {
                    109,
                    new ErrMsg("게임 초기화중 에러가 발생하였습니다.\n접속을 다시 시도합니다.", 4)
                },
                {
                    151,
                    new ErrMsg("결제에 문제가 생겼어요.\n고객센터로 문의 부탁드립니다.", 5)
                },
                {
                    152,
                    new ErrMsg("결제 정보 업데이트에 실패했어요.\n고객센터로 문의 부탁드립니다.", 5)
                },
                {
                    99,
                    new ErrMsg("잠시 수정작업 중입니다.\n잠시 후 다시 접속해 주세요.", 4)
                },
                {
                    110,
                    new ErrMsg("로그인이 잘 안되고 있어요\n재인증을 시도합니다.", 2)
                },
                {
                    111,
                    new ErrMsg("인터넷이 불안해요\n재인증을 시도합니다.", 2)
                },
                {
                    140,
                    new ErrMsg("문제가 발생하여\n접속을 다시 시도합니다.", 4)
                },
                {
                    160, 
                    new ErrMsg("문제가 발생하여\n접속을 다시 시도합니다.", 4)
                },
                {
                    170, 
                    new ErrMsg("아직 재가입 하실수 없습니다.", 4)
                },
                {
                    600,
                    new ErrMsg("데이터 수정 에러.", 4)
                },
                {
                    700,
                    new ErrMsg("게임 진행중 에러가 발생했습니다.\n다시 시도해 주세요.", 1)
                },
                {
                    720,
                    new ErrMsg("하트가 부족해요", 1)
                },
                {
                    721,
                    new ErrMsg("아이템 정보가 잘못되었어요.", 1)
                },
                {
                    722,
                    new ErrMsg("하트가 부족해요", 1)
                },
                {
                    723,
                    new ErrMsg("코인이 부족해요", 1)
                },
                {
                    725,
                    new ErrMsg("사용할수 없는 아이템입니다.", 1)
                },
                {
                    731,
                    new ErrMsg("큐브가 부족해요", 1)
                },
                {
                    732,
                    new ErrMsg("금화가 부족해요", 1)
                },
                {
                    750,
                    new ErrMsg("잠시후 다시 보내세요.", 1)
                },
                {
                    751,
                    new ErrMsg("lifeMsgCode", 1)
                },
                {
                    780,
                    new ErrMsg("초대에 실패했습니다.\n다시 시도 하겠습니다.", 1)
                },
                {
                    790,
                    new ErrMsg("이벤트 처리에 실패.", 0)
                },
                {
                    5001,
                    new ErrMsg("게임종류가 잘못되었어요.\n고객센터로 문의주세요.", 5)
                },
                {
                    5002,
                    new ErrMsg("잘못된 결제 정보입니다.\n고객센터로 문의주세요.", 0)
                },
                {
                    5003,
                    new ErrMsg("잘못된 결제 아이템입니다.\n고객센터로 문의주세요.", 5)
                },
                {
                    5004,
                    new ErrMsg("주문정보가 잘못되었습니다.\n고객센터로 문의주세요.", 5)
                },
                {
                    5005,
                    new ErrMsg("로그 기록에 문제가 있습니다.\n고객센터로 문의주세요.", 5)
                },
                {
                    5006,
                    new ErrMsg("금화 갱신에 문제가 있습니다.\n고객센터로 문의주세요.", 5)
                },
                {
                    5007,
                    new ErrMsg("결제 완료가 되지 않았습니다.\n고객센터로 문의주세요.", 5)
                },
                {
                    752, new ErrMsg("하트보내기에 실패하였습니다.", 1)
                },
                {
                    760, new ErrMsg("잘못된 선물입니다.", 1)
                },
                {
                    112, new ErrMsg("사용이 제한된 계정입니다.\n고객센터로 문의바랍니다.", 5)
                },
                {
                    6001, new ErrMsg("ERRLEVEL_1", 1)
                },
                {
                    6002, new ErrMsg("ERRLEVEL_2", 2)
                },
                {
                    6003, new ErrMsg("ERRLEVEL_3", 3)
                },
                {
                    6004, new ErrMsg("ERRLEVEL_4", 4)
                },
                {
                    6005, new ErrMsg("ERRLEVEL_5", 5)
                },
                {
                    6006, new ErrMsg("ERRLEVEL_6", 6)
                },
                {
                    10001,
                    new ErrMsg("인터넷환경이 불안정합니다\n접속을 다시 시도합니다.", 4)
                },
                {
                    10000,
                    new ErrMsg("통신 문제로 데이터가 오지 않아\n접속을 다시 시도합니다.", 4)
                },
                {
                    10002,
                    new ErrMsg("보안상 문제가 발생하여\n접속을 다시 시도합니다.", 4)
                },
                {
                    10003,
                    new ErrMsg("너무 많은 요청이 있습니다.\n잠시후 다시 시도해주세요.", 4)
                },
                {
                    10005,
                    new ErrMsg("다시 접속을 시도합니다.", 2)
                },
                {
                    10004,
                    new ErrMsg("네트워크 연결이 끊겨있습니다.", 4)
                },
                {
                    1000001, 
                    new ErrMsg("네트워크에 오류가 있습니다.\n 게임초기화를 재시도합니다.", 4)
                },
                {
                    1000002, 
                    new ErrMsg("응답 대기 시간 초과\n 게임초기화를 재시도합니다.", 4)
                },
                {
                    1000003, 
                    new ErrMsg("네트워크 복구 중\n 게임초기화를 재시도합니다.", 4)
                },
                {
                    1000004, 
                    new ErrMsg("초기화중 오류가 발생했습니다.\n게임을 재실행해주세요.", 4)
                },
                {
                    1000005, 
                    new ErrMsg("메모리가 부족합니다.\n게임을 재실행해주세요.", 4)
                },
                {
                    1000006, 
                    new ErrMsg("초기화를 실패했습니다.\n게임을 재실행해주세요.", 4)
                },
                {
                    1000007, 
                    new ErrMsg("데이터를 파싱하는데 실패했습니다.\n게임을 재실행해주세요.", 4)
                },
                {
                    1000008, 
                    new ErrMsg("알 수 없는 오류가 발생했습니다.\n게임을 재실행해주세요.", 4)
                },
                {
                    1000009,
                    new ErrMsg("알 수 없는 오류가 발생했습니다.\n게임을 재실행해주세요.", 4)
                },
                {
                    1000010,
                    new ErrMsg("알 수 없는 오류가 발생했습니다.\n게임을 재실행해주세요.", 4)
                },
                {
                    1000011,
                    new ErrMsg("알 수 없는 오류가 발생했습니다.\n게임을 재실행해주세요.", 4)
                },
                {
                    1000012,
                    new ErrMsg("알 수 없는 오류가 발생했습니다.\n게임을 재실행해주세요.", 4)
                },
                {
                    1000013,
                    new ErrMsg("알 수 없는 오류가 발생했습니다.\n게임을 재실행해주세요.", 4)
                },
                {
                    1000014,
                    new ErrMsg("알 수 없는 오류가 발생했습니다.\n게임을 재실행해주세요.", 4)
                },
                {
                    1000015, 
                    new ErrMsg("등록되지 않은 게임입니다.", 5)
                },
                {
                    1000016,
                    new ErrMsg("새 버전이 나왔습니다.\n업데이트 후 재접속 해주세요.", 3)
                },
                {
                    1000017, 
                    new ErrMsg("새 버전이 나왔어요.\n업데이트를 후 재접속 해주세요.", 3)
                },
                {
                    1000018, 
                    new ErrMsg("라인서버가 점검 중입니다.", 5)
                },
                {
                    1000019, 
                    new ErrMsg("게임 점검 중입니다.", 5)
                },
                {
                    1000020, 
                    new ErrMsg("플랫폼 점검중입니다.", 5)
                },
                {
                    1000021, 
                    new ErrMsg("리소스 업데이트에 실패했습니다.\n게임을 재실행해주세요.", 4)
                },
                {
                    1000022, 
                    new ErrMsg("차단된 기기입니다.", 5)
                },
                {
                    1000023, 
                    new ErrMsg("사용할 수 없는 기기입니다.", 5)
                },
                {
                    1000024, 
                    new ErrMsg("서비스가 종료되었습니다.", 5)
                },
                {
                    1000025, 
                    new ErrMsg("내부 오류 입니다.", 4)
                },
                {
                    1000026,
                    new ErrMsg("서버와의 연결에 실패했습니다.", 4)
                },
                {
                    1000039,
                    new ErrMsg("비인가 어플이 발견이 되어\n게임을 종료합니다.\n운영자에게 문의해 주세요.", 5)
                },
                {
                    1000100, 
                    new ErrMsg("스토어에서 응답이 없거나\n해당 아이템이 등록되어있지 않습니다.", 1)
                },
                {
                    1000101, 
                    new ErrMsg("구입하려는 product id가\n스토어에 등록되어 있지 않습니다.", 1)
                },
                {
                    1000102, 
                    new ErrMsg("내부 로그인에 실패했습니다.", 4)
                },
                {
                    1000103, 
                    new ErrMsg("이전 구입시도가\n완료되지 않았습니다.", 1)
                },
                {
                    1000104, 
                    new ErrMsg("알 수 없는 오류가 발생했습니다.", 4)
                },
                {
                    1000105, 
                    new ErrMsg("허용되지 않은\n클라이언트 액션입니다.", 4)
                },
                {
                    1000106, 
                    new ErrMsg("구입을 취소하였습니다.", 1)
                },
                {
                    1000107, 
                    new ErrMsg("스토어에 요청된 값을 인식할 수 없습니다.", 1)
                },
                {
                    1000108, 
                    new ErrMsg("해당 디바이스는 앱 내\n구매기능이 비활성화 되어있습니다.", 1)
                },
                {
                    1000109, 
                    new ErrMsg("스토어게이트웨이에서\n응답이 없습니다.", 1)
                },
                {
                    1000110, 
                    new ErrMsg("전달받은 영수증이\nvalidation에 실패했습니다.", 1)
                },
                {
                    1000111, 
                    new ErrMsg("요청 시간이 초과되었습니다.", 1)
                },
                {
                    1000112, 
                    new ErrMsg("구매 기능이 비활성화되어있습니다.", 1)
                },
                {
                    1000113, 
                    new ErrMsg("구입 요청이 실패했습니다.", 1)
                },
                {
                    1000114, 
                    new ErrMsg("스토어가 현재 점검중입니다.", 1)
                },
                {
                    1000115, 
                    new ErrMsg("알 수 없는 오류가 발생했습니다.", 4)
                },
                {
                    1001000, 
                    new ErrMsg("내부 로그인에 실패했습니다.", 4)
                }
        };

        /// <summary>
        /// Returns the ErrMsg stored for ErrCode in the table that matches the device language, or
        /// DEFAULT_ERR when the code is not listed there. For example, getErrStr(723) returns the
        /// msgDic_jp entry with level 1 on a Japanese device. On any other device it returns the
        /// msgDic_en entry "You don't have enough Coin." with level 1. getErrStr(4242) returns
        /// DEFAULT_ERR, with UNKNOWN and level 0, on either. ErrMsg is a class, so the result is
        /// the stored instance itself; a caller that modifies it alters the table for all later
        /// lookups.
        /// </summary>
        public static ErrMsg getErrStr(int ErrCode)
		{
			// Application.systemLanguage is read on every call rather than cached, so each lookup
			// uses whatever value Unity reports at that moment. Only SystemLanguage.Japanese gets
			// its own branch. Every other value, including SystemLanguage.Unknown, falls through
			// to the English lookup below.
			if (UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.Japanese)
			{
                // ContainsKey guards the indexer, which would throw KeyNotFoundException for a
                // missing code; the check and the read are two separate hash lookups on the same
                // key.
                if (msgDic_jp.ContainsKey(ErrCode))
                    return msgDic_jp[ErrCode];
                // A code missing from msgDic_jp returns the fallback here without trying
                // msgDic_en. A code added only to the English table would therefore still give
                // UNKNOWN on a Japanese device. With the tables as they stand, both hold the same
                // keys, so this matters only when one of them is edited on its own.
                return DEFAULT_ERR;
			}
            // Reached for every language except Japanese, using the same guarded lookup against
            // the English table. Negative codes are valid keys, so getErrStr(-1) returns the
            // English "An error occurred" entry with level 4 rather than the fallback.
            if (msgDic_en.ContainsKey(ErrCode))
                return msgDic_en[ErrCode];
            // Unlisted codes end here with the shared DEFAULT_ERR, so this path returns null only
            // if DEFAULT_ERR has been reassigned to null. These include 0, and any value in a gap
            // between listed codes, such as 1000027.
            return DEFAULT_ERR;
		}
	}
}
