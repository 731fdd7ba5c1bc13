/*
 * A Unity MonoBehaviour that owns the HSP SDK session and gives the game one entry point for
 * login, profile and friend loading, purchases, messaging and the game server address lookup. It
 * publishes itself in the static instance, which the HSPCallback classes use to write results back
 * and to trigger the next step. Steps finish asynchronously: callbacks call doWork, which forwards
 * progress to the onLineReqComplete delegate. Failures go through onError, which looks up a
 * message by system language and calls onLineReqError. The hspCoreInit check guards most SDK calls
 * and re-creates the core when needed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System;

public class LineManager : MonoBehaviour
{
    //== Line HSP SDK Value ===================================
    [HideInInspector]
    public const int FRIENDS_INFO_COUNT_LIMIT_AT_ONCE = 200;  //l ine 플러그인은 200개까지만 friend를 지원함 
    /// <summary>
    /// Set once CreateInstance succeeds, either in init or later in hspCoreInit.
    /// </summary>
    private HSPCore _hspCore;
    private HSPUnityPlugin _hspPlugin;
    //== Line HSP SDK Value ===================================

    public static LineManager instance;

    /// <summary>
    /// Result of HSPCore.CreateInstance; hspCoreInit retries creation while this is false.
    /// </summary>
    private bool isAuth;

    /// <summary>
    /// Keyed by member number as text, while nonAppFriends is keyed by mid for friends with no
    /// member number. Both maps are filled page by page by HSPGetLineFriends and emptied by
    /// clearFriendsList.
    /// </summary>
    public Dictionary<string, LineUserData> appFriends = new Dictionary<string, LineUserData>();
    public Dictionary<string, LineUserData> nonAppFriends = new Dictionary<string, LineUserData>();
    /// <summary>
    /// Every message passed to log is appended here with a newline; the field is static, so the
    /// text builds up across the whole run.
    /// </summary>
    private static string logStr = string.Empty;
    public LineUserData myInfo = new LineUserData();

    [HideInInspector]
    public int getFriendStartIndex = 0; //친구 요청 받을 인덱스 

    /// <summary>
    /// Progress listener. It receives the step that just finished, which is not always the value
    /// passed to doWork.
    /// </summary>
    public LineManager.LineRequestComplete onLineReqComplete;
    /// <summary>
    /// Error listener. It receives the request, the application error code (-1 from the string
    /// overload) and a localized message, which is empty when the table has no entry.
    /// </summary>
    public LineManager.LineRequestError onLineReqError;


    /// <summary>
    /// Filled after a successful HSPLogin and on each getGameServerUrl pass that gets past the
    /// device checks.
    /// </summary>
    public HSPServiceProperties properties;

    /// <summary>
    /// Product remembered between the login stage and the payment stage of purchase.
    /// </summary>
    public string buyingProductId;

    //== option value unityi script 초기화시 사용됨
    public int gameNo = 10201;
    public string gameID = "YOUR_HSP_GAME_ID";
    public string gameVersion = "1.0.0";
    /// <summary>
    /// When false, getGameServerUrl skips every HSP lookup and the serverAddress getter builds the
    /// address from LormevexServer.
    /// </summary>
    public bool useServerAddressFromHSP = true;
    //== option value

    //서버 주소는 기본적으로 Hsp 제공 주소 사용하고 사용하지 않을 때는 고정값 사용
    private string _serverAddress = string.Empty;
    /// <summary>
    /// When useServerAddressFromHSP is true this returns whatever the last HSP lookup stored, which
    /// may be empty or null. Otherwise it builds the address from LormevexServer.
    /// </summary>
    public string serverAddress
    {
        get
        {
            if (useServerAddressFromHSP)
            {
                return _serverAddress;
            }
            else
            {
                return LormevexServer.instance.serverDomain + "/" + LormevexServer.instance.gameCode + "/start.php";
            }
        }
        // Setting this also copies the value to LormevexServer.gameServerURL, so clearing it to
        // null clears the game server URL as well.
        set
        {
            _serverAddress = value;
            LormevexServer.instance.gameServerURL = _serverAddress;
        }
    }

    /// <summary>
    /// Both flags gate the device checks in getGameServerUrl. The HSPCheckCheating and
    /// HSPCheckRooting callbacks set them, and this class does not reset them.
    /// </summary>
    [HideInInspector]
    public bool isCheckedCheating = false;
    [HideInInspector]
    public bool isCheckedRooting = false;

    /// <summary>
    /// Invoked once a game server address is available, or immediately when HSP addresses are not
    /// used.
    /// </summary>
    public delegate void CompleteGetGameServerAddress();
    public CompleteGetGameServerAddress onCompleteGetGameServerAddress;

    /// <summary>
    /// Attempt counter for the server address lookup, raised in HSPVeryFirstLogin; values above 4
    /// stop the lookup with error 1001000.
    /// </summary>
    [HideInInspector]
    public int serverCheckCount = 0;

    /// <summary>
    /// Static, so the callback classes can log without going through the instance.
    /// </summary>
    public static void log(string str)
    {
        Debug.Log("# LineManager Log: " + str);
        logStr += (str + "\n");
    }

    private void Awake()
    {
        init();
    }

    /// <summary>
    /// Captured once in init from Application.systemLanguage. onError uses the Japanese table only
    /// for Japanese and the English table for every other language.
    /// </summary>
    SystemLanguage lang = SystemLanguage.Japanese;
    private Vector2 scrollPosition = Vector2.zero;

    /// <summary>
    /// Runs from Awake, so instance is set as the component wakes. If CreateInstance fails,
    /// _hspCore stays null and later guarded calls retry through hspCoreInit.
    /// </summary>
    private void init()
    {
        instance = this; //내 인스턴스 등록 

        lang = Application.systemLanguage;

        _hspPlugin = HSPUnityPlugin.instance;

        isAuth = HSPCore.CreateInstance(gameNo, gameID, gameVersion);

        if (isAuth)
        {
            _hspCore = HSPCore.GetInstance();

            clearFriendsList();

            log(" HSPCore 생성 성공!");
        }
        else
            log(" HSPCore 생성에 실패");
    }

    /// <summary>
    /// Clears the local friend maps together with the game's appFriendDic and friendDic, so both
    /// sets of friend data start empty before a new login.
    /// </summary>
    public void clearFriendsList()
    {
        appFriends.Clear();
        nonAppFriends.Clear();
        lormevex.GAME_DATA.appFriendDic.Clear();
        lormevex.GAME_DATA.friendDic.Clear();

        log("====== clearFriendsList =====");
    }
    //==========================

    #region Login
    public string ticket
    {
        get
        {
            return _hspCore.GetTicket();
        }
    }

    /// <summary>
    /// Maps an HSP login result code to an application error code and reports it with the default
    /// HSPERROR request. For example 0x1004 gives 1000005, and any code not listed, including a
    /// success code of 0, gives 1000025.
    /// </summary>
    public void onLoginResult(int resultCode)
    {
        log("# onLoginResult : " + resultCode);

        switch (resultCode)
        {
            case 0x1001: // 로그인 토큰이 비정상적인 경우
                instance.onError(1000001);
                break;
            case 0x1002: // 이미 인증된 계정
                instance.onError(1000002);
                break;
            case 0x100C: // 널 파라미터가 유입
                instance.onError(1000003);
                break;
            case 0x1003: // 헤더 서명인증 실패
                instance.onError(1000004);
                break;
            case 0x1004: // 라인ID 인증 실패
                instance.onError(1000005);
                break;
            case 0x1005: // 로그인 서버 데이터베이스 처리 실패
                instance.onError(1000006);
                break;
            case 0x1007: // 파라미터 처리 실패
                instance.onError(1000007);
                break;
            case 0xF000: // 알 수 없는 서버 오류 발생
                instance.onError(1000008);
                break;
            case 0x2001: // 실명이 인증되지 않은 상태
                instance.onError(1000015);
                break;
            case 0x2002: // 게임에 대한 실명인증이 완료되지 않은 상태
                instance.onError(1000016);
                break;
            case 0x2003: // 라인 실명인증 서버에서 알 수 없는 오류
                instance.onError(1000017);
                break;
            case 0x2004: // 서명인증 실패
                instance.onError(1000018);
                break;
            case 0x2005: // IP 실명인증 실패
                instance.onError(1000019);
                break;
            case 0x2006: // 사용자 식별값이 존재하지 않음
                instance.onError(1000020);
                break;
            case 0x2007: // 사용자 식별값에 의한 운영자 서버 인증 실패
                instance.onError(1000022);
                break;
            case 0x2008: // 운영자 서버 호출 실패
                instance.onError(1000023);
                break;
            case 0x2009: // 요청한 운영자 서버 URL이 등록되지 않음
                instance.onError(1000021);
                break;
            case 0x200A: // 비인가 어플리케이션 탐지
                instance.onError(1000040);
                break;
            case 0x200B: // 인증이 필요함
                instance.onError(1000041);
                break;
            case 0x4005: // 존재하지 않는 계정
                instance.onError(1000042);
                break;
            case 0x100B: // 게임 서버 채번 실패
                instance.onError(1000039);
                break;
            default:
                instance.onError(1000025);
                break;
        }
    }
    #endregion
    //==========================

    #region Line Life Cycle
    private void OnApplicationPause(bool isPaused)
    {
        // On resume the session is refreshed with keepLogin unless the core reports offline; on
        // pause the core is suspended. Both paths need hspCoreInit, which reports error 1000004
        // itself if the core can't be created.
        log("isPaused : " + isPaused);
        if (this.hspCoreInit)
        {
            if (!isPaused)
            {
                if (this._hspCore.GetState() != HSPCore.HSPState.HSP_STATE_OFFLINE)
                {
                    this.keepLogin();
                    return;
                }
            }
            else
            {
                this._hspCore.Suspend(new HSPCallback.HSPSuspend());
            }
        }
    }
    #endregion
    //==========================

    public void login()
    {
        // Friend data and the page index are reset before logging in, so a repeated login starts
        // from the first page with empty maps.
        clearFriendsList();

        getFriendStartIndex = 0;

        if (hspCoreInit)
        {
            // HSPLogin continues the chain: it caches the properties and then reports LOGIN to the
            // listener.
            _hspCore.Login(true, new HSPCallback.HSPLogin());
        }
    }

    public void autoLogin()
    {
        //it's reuqired just only iOS platform
        this.login();
    }

    /// <summary>
    /// Unlike login, this neither clears friends nor checks hspCoreInit, so _hspCore must already
    /// exist.
    /// </summary>
    public void keepLogin()
    {
        _hspCore.Login(true, new HSPCallback.HSPKeepLogin());
    }
    //==========================

    public void purchase(string productId, bool login = true)
    {
        // A null product id is ignored without any callback.
        if (productId == null)
            return;

        log("purchase => " + login);

        // With login true, the id is stored and a login runs first; HSPPurchaseLogin then calls
        // back here with false, which goes straight to payment.
        if (login)
        {
            buyingProductId = productId;
            _hspCore.Login(true, new HSPCallback.HSPPurchaseLogin());
        }
        else
            HSPPayment.Purchase(productId, new HSPCallback.HSPPurchase());
    }

    /// <summary>
    /// Only a true flag has an effect: error 1000039 is reported with the default request.
    /// </summary>
    public void onDeviceErrorCheck(bool hasError)
    {
        if (hasError)
        {
            log("비인가 어플이 발견이 되어, 게임을 종료합니다. 운영자에게 문의해 주세요.");
            onError(1000039);
        }
    }

    /// <summary>
    /// Looks up the message for errorCode in the table for the captured language and passes the
    /// code, the message and the request to onLineReqError. A missing entry leaves the message
    /// empty, and with no listener the error is only logged.
    /// </summary>
    public void onError(int errorCode, LineRequest request = LineRequest.HSPERROR)
    {
        log("onError : " + errorCode);

        string s = string.Empty;

        switch (lang)
        {
            case SystemLanguage.Japanese:
                {
                    if (LineErrorMsg.me.jpn.ContainsKey(errorCode))
                    {
                        log("LineErrorMsg.me.jpn.ContainsKey(errorCode) 있음");
                        s = LineErrorMsg.me.jpn[errorCode];
                    }
                    else
                        log("LineErrorMsg.me.jpn.ContainsKey(errorCode) 없음");
                }
                break;
            default:
                if (LineErrorMsg.me.eng.ContainsKey(errorCode))
                {
                    log("LineErrorMsg.me.eng.ContainsKey(errorCode) 있음!! ");
                    s = LineErrorMsg.me.eng[errorCode];
                }
                else
                    log("LineErrorMsg.me.eng.ContainsKey(errorCode) 없음");
                break;
        }

        if (onLineReqError != null)
        {
            log("onError : " + errorCode + "   msg : " + s);
            onLineReqError(request, errorCode, s);
        }
        else
        {
            log("onError : onLineReqError가 없어!!! " + s);
        }
    }

    /// <summary>
    /// Overload for errors without a code. The caller supplies the message, no table lookup
    /// happens, and the listener gets -1 as the code. Calls with a single int argument bind to the
    /// other overload.
    /// </summary>
    public void onError(LineRequest lr, string msg = "")
    {
        if (onLineReqError != null)
        {
            onLineReqError(lr, -1, msg);
        }
    }

    /// <summary>
    /// Checked before most SDK calls. It re-fetches the plugin, retries CreateInstance while isAuth
    /// is false and fetches the core if it is missing. If any of the three is still unavailable, it
    /// reports 1000004 and returns false, so the caller skips its work; that error fires on every
    /// failed read.
    /// </summary>
    private bool hspCoreInit
    {
        get
        {
            if (_hspCore == null)
                _hspPlugin = HSPUnityPlugin.instance;

            if (!isAuth)
                isAuth = HSPCore.CreateInstance(gameNo, gameID, gameVersion);

            if (_hspCore == null)
                _hspCore = HSPCore.GetInstance();

            if (_hspPlugin == null || !isAuth || _hspCore == null)
            {
                onError(1000004);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Starts the device-check chain that ends in a first login and a new getGameServerUrl call.
    /// </summary>
    public void checkCheating()
    {
        HSPUtil.CheckCheating(new HSPCallback.HSPCheckCheating());
    }

    public void checkRooting()
    {
        HSPUtil.CheckCrackedDevice(new HSPCallback.HSPCheckRooting());
    }
    //==========================

    public void showWebview(string url)
    {
        if (hspCoreInit)
        {
            // Opens the SDK's webview screen with url passed as the weburl parameter.
            HSPUiUri uri = HSPUiFactory.GetUiUri("webview");
            uri.SetParameter("weburl", url);
            HSPUiLauncher.GetInstance().Launch(uri);
        }
    }

    public void requestMapping()
    {
        if (hspCoreInit)
        {
            // On success, HSPRequestMappingToAccount calls onCompleteRequestMapping.
            HSPCore.GetInstance().RequestMappingToAccount(new HSPCallback.HSPRequestMappingToAccount());
        }
    }
    //==========================

    public void getGameServerUrl(int checkCount = 0)
    {
        // Without HSP addresses the listener is told at once and nothing else runs, including the
        // device checks.
        if (!useServerAddressFromHSP)
        {
            log("hsp 서버 주소 사용 안함! ");
            if (onCompleteGetGameServerAddress != null)
            {
                onCompleteGetGameServerAddress();
            }
            return;
        }
        // Cleared first so a failed lookup leaves no stale address; the setter also clears
        // LormevexServer.gameServerURL.
        serverAddress = null;
        if (hspCoreInit)
        {
            serverCheckCount = checkCount;
            // Stops the lookup once the count passes 4; HSPVeryFirstLogin raises the count on each
            // successful first login.
            if (serverCheckCount > 4)
            {
                onError(1001000);
                return;
            }

            //===============================
            // 비인가 어플, 루팅 체크 

            if (serverCheckCount == 0 && !isCheckedCheating && !isCheckedRooting)
            {
                checkCheating();
                return;
            }
            //===============================

            properties = HSPCore.GetInstance().GetServiceProperties();

            string url = null;

            log("_hspCore.GetState(): " + this._hspCore.GetState());
            // When online, the address is read directly. Otherwise the properties are loaded
            // first, and HSPLoadGameServerAddress applies the same empty-address rule
            // asynchronously.
            if (this._hspCore.GetState() == HSPCore.HSPState.HSP_STATE_ONLINE)
            {
                try
                {
                    url = HSPCore.GetInstance().GetServiceProperties().GetServerAddress(HSPServiceProperties.HSPServerName.HSP_SERVERNAME_GAMESVR);
                }
                catch (Exception er)
                {
                    log(er.Message);
                }

                // Null, empty and whitespace-only addresses all give 1000038.
                if (url == null || url.Trim().Length == 0)
                {
                    instance.serverAddress = null;
                    instance.onError(1000038);
                    return;
                }
                else
                {
                    serverAddress = url;
                    log("가져온 gameServer : " + url);
                    if (onCompleteGetGameServerAddress != null)
                    {
                        onCompleteGetGameServerAddress();
                    }
                }
            }
            else
            {
                log("getGameServerUrl : online 상태가 아니기에 따로 호출 : _hspCore.GetServiceProperties().LoadServiceProperties(new HSPCallback.HSPLoadGameServerAddress())");
                _hspCore.GetServiceProperties().LoadServiceProperties(new HSPCallback.HSPLoadGameServerAddress());
            }
        }
    }
    //==========================

    public bool IsAccountAuthorized
    {
        get { return HSPLine.IsAccountAuthorized(); }
    }

    //==========================
    private List<long> _sendTextList = new List<long>();
    /// <summary>
    /// Sends an app-link message to one member. userId must be numeric text, because
    /// Convert.ToInt64 throws a FormatException otherwise. The shared list is cleared first, so
    /// this call has exactly one recipient. Without authorization nothing is sent, and account
    /// mapping is requested instead.
    /// </summary>
    public void sendTextMessage(string userId, string msg, string url, string state = "")
    {
        if (hspCoreInit)
        {
            if (HSPLine.IsAccountAuthorized())
            {
                _sendTextList.Clear();
                _sendTextList.Add(Convert.ToInt64(userId));

                string altText = msg + "\n" + url;
                Debug.Log("alttext : " + msg + "\n" + url);

                HSPLine.SendAppLinkMessageWithMemberNo(_sendTextList, msg, string.Empty, string.Empty,
                                                       altText, string.Empty, string.Empty, string.Empty, new HSPCallback.HSPSendAppLink());
            }
            else
            {
                log("라인 인증이 필요");
                requestMapping();
            }
        }
    }
    //======================================

    private List<string> _inviteList = new List<string>();
    /// <summary>
    /// Same flow as sendTextMessage, but the recipient is given by mid, so no number conversion is
    /// needed.
    /// </summary>
    public void inviteFriend(string userMID, string msg, string url)
    {
        if (hspCoreInit)
        {
            if (HSPLine.IsAccountAuthorized())
            {
                _inviteList.Clear();
                _inviteList.Add(userMID);

                string altText = msg + "\n" + url;
                Debug.Log("alttext : " + msg + "\n" + url);

                HSPLine.SendAppLinkMessageWithMid(_inviteList, msg, string.Empty, string.Empty, altText, string.Empty, string.Empty, string.Empty, new HSPCallback.HSPSendAppLink());
            }
            else
            {
                log("라인 인증이 필요");
                requestMapping();
            }
        }
    }

    /// <summary>
    /// Waits half a second and retries as a fresh start, so getFriendStartIndex resets to 0 once
    /// authorization succeeds.
    /// </summary>
    IEnumerator retryGetFriends(int tryCount)
    {
        yield return new WaitForSeconds(0.5f);
        getFriends(true, tryCount + 1);

    }

    /// <summary>
    /// Queries one page of up to FRIENDS_INFO_COUNT_LIMIT_AT_ONCE friends starting at
    /// getFriendStartIndex; HSPGetLineFriends calls back here for each further page.
    /// </summary>
    public void getFriends(bool isStart = false, int tryCount = 0)
    {
        log("myInfo.memberNo : " + myInfo.memberNo + "  , my no: " + myInfo.memberNo + " HSPLine.IsAccountAuthorized() : " + HSPLine.IsAccountAuthorized());
        // Querying needs an authorized account and a memberNo other than "-1"; otherwise
        // retryGetFriends retries. Tries 1 to 4 follow at half-second gaps, and the call with
        // tryCount 4 gives up and moves on to OUR_SERVER_AUTH without friends, about two seconds
        // after the first attempt.
        if (!HSPLine.IsAccountAuthorized() || myInfo.memberNo == "-1")
        {
            log("tryCount: " + tryCount);
            if (tryCount > 3)
            {
                instance.doWork(LineRequest.OUR_SERVER_AUTH);
            }
            else
                StartCoroutine(retryGetFriends(tryCount));
            return;
        }

        log(" 친구목록 가져와라! : " + getFriendStartIndex);

        // Only a fresh start resets the page index; follow-up pages keep the value advanced by the
        // callback.
        if (isStart)
        {
            getFriendStartIndex = 0;
        }

        HSPLine.QueryLineFriends(getFriendStartIndex, LineManager.FRIENDS_INFO_COUNT_LIMIT_AT_ONCE, new HSPCallback.HSPGetLineFriends());
    }

    public bool isGuest()
    {
        return !HSPLine.IsAccountAuthorized();
    }

    public void getMyInfo()
    {
        log(" 프로필 가져와라!");
        HSPMyProfile.LoadMyProfile(new HSPCallback.HSPLoadMyProfile());
    }

    /// <summary>
    /// Returns -1 when no HSPCore instance exists.
    /// </summary>
    public long currentMemberNo()
    {
        if (HSPCore.GetInstance() != null)
            return HSPCore.GetInstance().GetMemberNo();
        else
            return -1;
    }

    /// <summary>
    /// Tells the listener WAITFORSECOND at once, then REMAPPING one second later through
    /// waitAndStartLogin; the coroutine needs this component to stay active.
    /// </summary>
    public void onCompleteRequestMapping()
    {
        if (instance.onLineReqComplete != null)
        {
            instance.onLineReqComplete(LineRequest.WAITFORSECOND);
        }
        StartCoroutine(waitAndStartLogin());
    }

    IEnumerator waitAndStartLogin()
    {
        yield return new WaitForSeconds(1.0f);
        if (instance.onLineReqComplete != null)
        {
            instance.onLineReqComplete(LineRequest.REMAPPING);
        }
    }

    /// <summary>
    /// Turns a callback's next step into the notification for the listener. GET_MY_INFO is reported
    /// as LOGIN and GET_FRIENDS_INFO as GET_MY_INFO, so the listener hears which step just
    /// finished. LOGIN_CHECK and OUR_SERVER_AUTH pass through unchanged, and any other value does
    /// nothing.
    /// </summary>
    public void doWork(LineRequest state)
    {
        log("do Work onLineReqComplete is Null? : " + (onLineReqComplete == null));

        switch (state)
        {
            case LineRequest.LOGIN_CHECK:
                log("doWork : LOGIN_CHECK");
                if (onLineReqComplete != null)
                    onLineReqComplete(LineRequest.LOGIN_CHECK);
                break;
            case LineRequest.GET_MY_INFO:
                log("doWork : GET_MY_INFO");
                if (onLineReqComplete != null)
                    onLineReqComplete(LineRequest.LOGIN);
                break;
            case LineRequest.GET_FRIENDS_INFO:
                log("doWork : GET_FRIENDS_INFO");
                if (onLineReqComplete != null)
                    onLineReqComplete(LineRequest.GET_MY_INFO);
                break;
            case LineRequest.OUR_SERVER_AUTH:
                log("doWork :  OUR_SERVER_AUTH~!");
                if (onLineReqComplete != null)
                {
                    log(" 우리 서버 인증 콜백");
                    onLineReqComplete(LineRequest.OUR_SERVER_AUTH);
                }

                break;
        }
    }
    //==========================

    public enum LineRequest
    {
        /// <summary>
        /// These values serve both as doWork inputs and as listener notifications; HSPERROR is the
        /// default request for coded errors.
        /// </summary>
        HSPERROR,
        LOGIN,
        LOGOUT,
        GET_MY_INFO,
        GET_FRIENDS_INFO,
        OUR_SERVER_AUTH,
        PURCHASE,
        REMAPPING,
        LOGIN_CHECK,
        WAITFORSECOND
    }

    public delegate void LineRequestComplete(LineRequest request);
    public delegate void LineRequestError(LineRequest request, int errorcode, string msg);
}
