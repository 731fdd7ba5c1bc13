/*
 * Holds user-facing error messages in Korean, Japanese and English, keyed by integer error code,
 * in one shared instance created on first use. The first read of me runs the private constructor,
 * which fills all three dictionaries; every later read returns that same object, and callers look
 * a message up by code in kor, jpn or eng. The three tables do not hold the same codes. jpn and
 * eng share one key set, while kor lacks 1000015 to 1000026 and 1000040 to 1000042, so a code
 * found in one language can be missing in another.
 */
using System.Collections.Generic;

public class LineErrorMsg
{
	#region シングルトン

	/// <summary>
	/// Stays null until me is first read; because the constructor is private, me is the only way to
	/// obtain an instance.
	/// </summary>
	private static LineErrorMsg	_instance;

	/// <summary>
	/// The field initializers for jpn, eng and kor run before this body, so the dictionaries
	/// already exist when the Add calls start, even though they are declared at the end of the
	/// class. Each Add throws ArgumentException on a repeated key, and such an exception would
	/// surface from the first read of me.
	/// </summary>
	private LineErrorMsg()
	{
		//韓国語メッセージ
		kor.Add(10004, "네트워크 연결이 끊겨있습니다.");
		kor.Add(1000001, "네트워크에 오류가 있습니다.\n 게임초기화를 재시도합니다.");
		kor.Add(1000002, "응답 대기 시간 초과\n 게임초기화를 재시도합니다.");
		kor.Add(1000003, "네트워크 복구 중\n 게임초기화를 재시도합니다.");
		kor.Add(1000004, "초기화중 오류가 발생했습니다.\n게임을 재실행해주세요.");
		kor.Add(1000005, "메모리가 부족합니다.\n게임을 재실행해주세요.");
		kor.Add(1000006, "초기화를 실패했습니다.\n게임을 재실행해주세요.");
		kor.Add(1000007, "데이터를 파싱하는데 실패했습니다.\n게임을 재실행해주세요.");
		// Codes 1000008 to 1000014 share one text, but each code still needs its own entry to be
		// found.
		kor.Add(1000008, "알 수 없는 오류가 발생했습니다.\n게임을 재실행해주세요.");
		kor.Add(1000009, "알 수 없는 오류가 발생했습니다.\n게임을 재실행해주세요.");
		kor.Add(1000010, "알 수 없는 오류가 발생했습니다.\n게임을 재실행해주세요.");
		kor.Add(1000011, "알 수 없는 오류가 발생했습니다.\n게임을 재실행해주세요.");
		kor.Add(1000012, "알 수 없는 오류가 발생했습니다.\n게임을 재실행해주세요.");
		kor.Add(1000013, "알 수 없는 오류가 발생했습니다.\n게임을 재실행해주세요.");
		kor.Add(1000014, "알 수 없는 오류가 발생했습니다.\n게임을 재실행해주세요.");
		// The Korean table jumps from 1000014 to 1000027. Looking up 1000015 to 1000026 in kor
		// finds nothing: the dictionary indexer throws KeyNotFoundException for a missing key,
		// while TryGetValue returns false.
		kor.Add(1000027, "등록되지 않은 게임입니다.");
		kor.Add(1000028, "새 버전이 나왔습니다. 업데이트 후 재접속 해주세요.");
		kor.Add(1000029, "새 버전이 나왔어요. 업데이트를 후 재접속 해주세요.");
		kor.Add(1000030, "라인서버가 점검 중입니다.");
		kor.Add(1000031, "게임 점검 중입니다.");
		kor.Add(1000032, "플랫폼 점검중입니다.");
		kor.Add(1000033, "리소스 업데이트에 실패했습니다.\n게임을 재실행해주세요.");
		kor.Add(1000034, "차단된 기기입니다.");
		kor.Add(1000035, "사용할 수 없는 기기입니다.");
		kor.Add(1000036, "서비스가 종료되었습니다.");
		kor.Add(1000037, "내부 오류 입니다.");
		kor.Add(1000038, "서버와의 연결에 실패했습니다.");
		kor.Add(1000039, "비인가 어플이 발견이 되어, 게임을 종료합니다. 운영자에게 문의해 주세요.");
		kor.Add(1000100, "스토어에서 응답이 없거나 해당 아이템이 등록되어있지 않습니다.");
		kor.Add(1000101, "구입하려는 product id가 스토어에 등록되어있지 않습니다.");
		kor.Add(1000102, "내부 로그인에 실패했습니다.");
		kor.Add(1000103, "이전 구입시도가 완료되지 않았습니다.");
		kor.Add(1000104, "알 수 없는 오류가 발생했습니다.");
		kor.Add(1000105, "허용되지 않은 클라이언트 액션입니다.");
		kor.Add(1000106, "이용자가 구입을 취소하였습니다.");
		kor.Add(1000107, "스토에엇 요청된 값을 인식할 수 없습니다.");
		kor.Add(1000108, "해당 디바이스는 앱 내 구매기능이 비활성화 되어있습니다.");
		kor.Add(1000109, "스토어게이트웨이에서 응답이 없습니다.");
		kor.Add(1000110, "전달받은 영수증이 validation에 실패했습니다.");
		kor.Add(1000111, "요청 시간이 초과되었습니다.");
		kor.Add(1000112, "구매 기능이 비활성화되어있습니다.");
		kor.Add(1000113, "구입 요청이 실패했습니다.");
		kor.Add(1000114, "스토어가 현재 점검중입니다.");
		// Insertion order does not affect lookup; 1001000 is added between 1000114 and 1000115 and
		// is found by key like any other entry.
		kor.Add(1001000, "내부 로그인에 실패했습니다.");
		kor.Add(1000115, "알 수 없는 오류가 발생했습니다.");

		//日本語メッセージ
		jpn.Add(10004, "ネットワークの接続が不安定です。\nネットワークの接続を確認して,再度ゲームを起動してください。");
		jpn.Add(1000001, "ネットワークにエラーが有ります。\nゲーム初期化を実行します。");
		jpn.Add(1000002, "応答待機時間が過ぎました。\nゲーム初期化を再実行します。");
		jpn.Add(1000003, "ネットワーク復旧中ゲーム初期化を再実行します。");
		jpn.Add(1000004, "初期化中にエラーが発生しました。\nゲームを再実行して下さい。");
		jpn.Add(1000005, "メモリーが足りません。\nゲームを再実行して下さい。");
		jpn.Add(1000006, "初期化に失敗しました。\nゲームを再実行して下さい。");
		jpn.Add(1000007, "データーパッシングに失敗しました。\nゲームを再実行して下さい。");
		jpn.Add(1000008, "原因不明のエラーが発生しました。\nゲームを再実行して下さい。");
		jpn.Add(1000009, "原因不明のエラーが発生しました。\nゲームを再実行して下さい。");
		jpn.Add(1000010, "原因不明のエラーが発生しました。\nゲームを再実行して下さい。");
		jpn.Add(1000011, "原因不明のエラーが発生しました。\nゲームを再実行して下さい。");
		jpn.Add(1000012, "原因不明のエラーが発生しました。\nゲームを再実行して下さい。");
		jpn.Add(1000013, "原因不明のエラーが発生しました。\nゲームを再実行して下さい。");
		jpn.Add(1000014, "原因不明のエラーが発生しました。\nゲームを再実行して下さい。");
		// Unlike Korean, the Japanese table carries 1000015 to 1000026, with texts that largely
		// repeat those for 1000027 to 1000038.
		jpn.Add(1000015, "登録されてないゲームです");
		jpn.Add(1000016, "新しいバージョンが出ましたアップデート後再接続して下さい");
		jpn.Add(1000017, "新しいバージョンが出ましたアップデート後再接続して下さい");
		jpn.Add(1000018, "LINEサーバーが点検中です");
		jpn.Add(1000019, "ゲーム点検中です");
		jpn.Add(1000020, "プラットフォーム点検中です");
		jpn.Add(1000021, "リソースアップデートに失敗しました\nゲームを再実行して下さい");
		jpn.Add(1000022, "遮断された機器です");
		jpn.Add(1000023, "使えない機器です");
		jpn.Add(1000024, "サービスが終了しました");
		jpn.Add(1000025, "内部エラーです");
		jpn.Add(1000026, "サーバとの接続に失敗しました");
		jpn.Add(1000039, "不適切なアプリと判断されたため、\nゲームを終了します\n詳細は運営会社に\nお問い合わせください");
		// Codes 1000040 to 1000042 are present with string.Empty as their text, so ContainsKey and
		// TryGetValue succeed for them even though there is no wording to show.
		jpn.Add(1000040, string.Empty);
		jpn.Add(1000041, string.Empty);
		jpn.Add(1000042, string.Empty);
		jpn.Add(1000027, "登録されてないゲームです。");
		jpn.Add(1000028, "新しいバージョンが出ました。アップデート後再接続して下さい。");
		jpn.Add(1000029, "新しいバージョンが出ました。アップデート後再接続して下さい。");
		jpn.Add(1000030, "LINEサーバーが\n点検中です。");
		jpn.Add(1000031, "ゲームが点検中です。");
		jpn.Add(1000032, "プラットフォームが\n点検中です。");
		jpn.Add(1000033, "リソースアップデートに失敗しました。\nゲームを再実行して下さい。");
		jpn.Add(1000034, "遮断された機器です");
		jpn.Add(1000035, "使えない機器です。");
		jpn.Add(1000036, "サービスが終了しました。");
		jpn.Add(1000037, "内部エラーです。");
		jpn.Add(1000038, "サーバとの接続に失敗しました。\n再実行します。");
		jpn.Add(1000100, "ストアからの応答が無い、または当アイテムが登録されてません。");
		jpn.Add(1000101, "購入しようとしているproduct idがストアに登録されていません。");
		jpn.Add(1000102, "内部ログインに失敗しました。");
		jpn.Add(1000103, "以前の購入試が完了されていません。");
		jpn.Add(1000104, "分からないエラーが発生しました。");
		jpn.Add(1000105, "許容されてないクライアントアクションです。");
		jpn.Add(1000106, "利用者が購入をキャンセルしました。");
		jpn.Add(1000107, "ストアで要請された値を印式出来ません。");
		jpn.Add(1000108, "当デヴァイスのアップ内購買機能が非活性されています。");
		jpn.Add(1000109, "ストアゲートウェイの応答がありません。");
		jpn.Add(1000110, "伝達された領収証がvalidationに失敗しました。");
		jpn.Add(1000111, "要請時間が超過しました。");
		jpn.Add(1000112, "購買機能が非活性されています。");
		jpn.Add(1000113, "購入要請に失敗しました。");
		jpn.Add(1000114, "現在ストアの点検中です。");
		jpn.Add(1001000, "内部ログインに失敗しました。");
		jpn.Add(1000115, "分からないエラーが発生しました。");

		//英語メッセージ
		eng.Add(10004, "Network is not connected.");
		// The English table is filled with the same codes as the Japanese one, in the same order.
		eng.Add(1000001, "Network error.\nRe-initializing the game.");
		eng.Add(1000002, "Exceeded respond stand by time.\nRe-initializing the game.");
		eng.Add(1000003, "Restoring network.\nRe-initializing the game.");
		eng.Add(1000004, "Error while initializing the game.\nPlease restart the game.");
		eng.Add(1000005, "Not enough memory.\nPlease restart the game.");
		eng.Add(1000006, "Initializing failed.\nPlease restart the game.");
		eng.Add(1000007, "Data passing failed.\nPlease restart the game.");
		eng.Add(1000008, "An unknown error occurred.\nPlease restart the game.");
		eng.Add(1000009, "An unknown error occurred.\nPlease restart the game.");
		eng.Add(1000010, "An unknown error occurred.\nPlease restart the game.");
		eng.Add(1000011, "An unknown error occurred.\nPlease restart the game.");
		eng.Add(1000012, "An unknown error occurred.\nPlease restart the game.");
		eng.Add(1000013, "An unknown error occurred.\nPlease restart the game.");
		eng.Add(1000014, "An unknown error occurred.\nPlease restart the game.");
		eng.Add(1000015, "Unregistered game.");
		eng.Add(1000016, "Newer version isready. Please reconnect\nafter updating.");
		eng.Add(1000017, "Newer version is ready. Please reconnect\nafter updating.");
		eng.Add(1000018, "LINE server maintenance\nin process.");
		eng.Add(1000019, "Game maintenance\nin process.");
		eng.Add(1000020, "Platform maintenance\nin process.");
		eng.Add(1000021, "Resource update failure.\nPlease restart the game.");
		eng.Add(1000022, "This device is restricted.");
		eng.Add(1000023, "You can't use this device.");
		eng.Add(1000024, "Service has expired.");
		eng.Add(1000025, "Internal error.");
		eng.Add(1000026, "Server connection failure.");
		eng.Add(1000039, "Game will be closed due\nto an unauthorized device.\nPlease refer to our support team\nfor details.");
		eng.Add(1000040, string.Empty);
		eng.Add(1000041, string.Empty);
		eng.Add(1000042, string.Empty);
		eng.Add(1000027, "Unregistered game.");
		eng.Add(1000028, "Newer version is ready. Please reconnect after updating.");
		eng.Add(1000029, "Newer version is ready. Please reconnect after updating.");
		eng.Add(1000030, "LINE server maintenance in process.");
		eng.Add(1000031, "Game maintenance in process.");
		eng.Add(1000032, "Platform maintenance in process.");
		eng.Add(1000033, "Resource update failure.\nPlease restart the game.");
		eng.Add(1000034, "This device is restricted.");
		eng.Add(1000035, "You can't use this device.");
		eng.Add(1000036, "Service has expired.");
		eng.Add(1000037, "Internal error.");
		eng.Add(1000038, "Server connection failure.\nRetry the connection to the server.");
		eng.Add(1000100, "There is no respond from the store or the item is not registered.");
		eng.Add(1000101, "Product id you are attempting to purchase is not registered in the store.");
		eng.Add(1000102, "Internal login failed.");
		eng.Add(1000103, "The previous purchase attempt is not completed. ");
		eng.Add(1000104, "An unknown error occurred.");
		eng.Add(1000105, "Client action not permitted.");
		eng.Add(1000106, "User canceled the purchase attempt.");
		eng.Add(1000107, "Can't recognize the requested value in store.");
		eng.Add(1000108, "The in app purchase function on this device is deactivated.");
		eng.Add(1000109, "No response from the store gateway.");
		eng.Add(1000110, "The receipt delivered failed validation.");
		eng.Add(1000111, "Exceeded respond standby time.");
		eng.Add(1000112, "Purchase function is deactivated.");
		eng.Add(1000113, "Purchase request failed.");
		eng.Add(1000114, "Store is under inspection.");
		eng.Add(1001000, "Internal login failed.");
		eng.Add(1000115, "An unknown error occurred.");
	}

	/// <summary>
	/// Creates the single instance on first access and returns that same instance on every later
	/// access; nothing in the class resets _instance.
	/// </summary>
	public static LineErrorMsg me
	{
		get
		{
			if( _instance == null ){
				_instance = new LineErrorMsg();
			}
			return _instance;
		}
	}
	#endregion

	//エラー文章集-----------------
	public Dictionary<int, string>	jpn = new Dictionary<int, string>();	//日本語
	/// <summary>
	/// Maps an error code to its English text; filled only by the constructor.
	/// </summary>
	public Dictionary<int, string>	eng = new Dictionary<int, string>();	//英語
	/// <summary>
	/// Maps an error code to its Korean text; it holds fewer codes than jpn and eng.
	/// </summary>
	public Dictionary<int, string>	kor = new Dictionary<int, string>();	//韓国語
}
