/*
 * Holds the callback objects handed to the HSP SDK, each reacting to one asynchronous result by
 * updating the shared LineManager.instance and starting the next step. They form chains: the
 * cheating check leads to the rooted-device check, then a first login, then the game server
 * address lookup. A normal login leads to profile loading and then paged friend queries, ending in
 * OUR_SERVER_AUTH. Failures become application error codes, reported through LineManager.onError
 * or mapped by onLoginResult. Most of these callbacks rely on LineManager.instance having been set
 * in its Awake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HSPCallback
{
    /// <summary>
    /// Used by keepLogin after the app resumes. A successful, playable login is reported as
    /// LOGIN_CHECK through doWork; anything else goes through onLoginResult's code table.
    /// </summary>
    public class HSPKeepLogin : HSPCore.HSPLoginCB
    {
        public void OnLogin(HSPResult result, bool isPlayable)
        {
            LineManager.log("HSPKeepLogin : " + isPlayable + " \n " + result.GetDetail() + "\n");

            // Both conditions are required, so a successful result with isPlayable false still
            // takes the error path and its code is mapped like any other.
            if (result.IsSuccess() && isPlayable)
            {
                LineManager.instance.doWork(LineManager.LineRequest.LOGIN_CHECK);
            }
            else
            {
                var code = result.GetCode();
                var detail = result.GetDetail();
                LineManager.instance.onLoginResult(code);
            }
        }
    }

    /// <summary>
    /// Login step of the two-stage purchase. LineManager.purchase stores buyingProductId and logs
    /// in with this callback. On success the stored product is bought with login set to false, so
    /// the call goes straight to HSPPayment.Purchase instead of looping back here.
    /// </summary>
    public class HSPPurchaseLogin : HSPCore.HSPLoginCB
    {
        public void OnLogin(HSPResult result, bool isPlayable)
        {
            LineManager.log("HSPPurchaseLogin : " + isPlayable + " \n " + result.GetDetail() + "\n");

            if (result.IsSuccess() && isPlayable)
            {
                LineManager.instance.purchase(LineManager.instance.buyingProductId, false);
            }
            else
            {
                var code = result.GetCode();
                var detail = result.GetDetail();
                LineManager.instance.onLoginResult(code);
            }
        }
    }

    /// <summary>
    /// Reports a finished purchase. Success requires both IsSuccess and a code of 0 and is passed
    /// to onLineReqComplete as PURCHASE. Every other outcome becomes an application error code sent
    /// to onError, tagged with PURCHASE.
    /// </summary>
    public class HSPPurchase : HSPPayment.HSPPurchaseCB
    {
        public void OnPurchase(HSPResult result)
        {
            if (result.IsSuccess() && result.GetCode() == 0)
            {
                LineManager.log("구매성공!");
                if (LineManager.instance.onLineReqComplete != null)
                    LineManager.instance.onLineReqComplete(LineManager.LineRequest.PURCHASE);
            }
            else
            {
                // Starts at the fallback value, so the explicit unknown case and any code not
                // listed end up as 1000113. For example 0x8000E becomes 1000112, while an unlisted
                // 0x80003 becomes 1000113.
                int errorCode = 1000113;
                switch (result.GetCode())
                {
                    case 0x80002: // PromotionCode Error
                        errorCode = 1000101;
                        break;
                    case 0x80004: // Server Error
                        errorCode = 1000103;
                        break;
                    case 0x80005: // Invalid IAP Request
                        errorCode = 1000104;
                        break;
                    case 0x80006: // Not Supported Billing
                        errorCode = 1000115;
                        break;
                    case 0x80007: // IAP Failed
                        errorCode = 1000105;
                        break;
                    case 0x80008: // OCB Failure
                        errorCode = 1000106;
                        break;
                    case 0x80009: // Unrecognized Error
                        errorCode = 1000107;
                        break;
                    case 0x8000A: // Market Error
                        errorCode = 1000108;
                        break;
                    case 0x8000C: // Item Not Exist
                        errorCode = 1000110;
                        break;
                    case 0x8000D: // HTLError
                        errorCode = 1000111;
                        break;
                    case 0x8000E: // Duplicate Purchase Error
                        errorCode = 1000112;
                        break;
                    case 0x8000F: // UnknownError
                        errorCode = 1000113;
                        break;
                    case 0x80010: // E_DNS_RETRY
                        errorCode = 1000114;
                        break;
                    default:
                        errorCode = 1000113;
                        break;
                }
                LineManager.instance.onError(errorCode, LineManager.LineRequest.PURCHASE);
            }
        }
    }

    #region Login
    /// <summary>
    /// Last link of the device-check chain started by getGameServerUrl. HSPCheckRooting logs in
    /// with this callback, and success moves on to the game server address lookup.
    /// </summary>
    public class HSPVeryFirstLogin : HSPCore.HSPLoginCB
    {
        public void OnLogin(HSPResult result, bool isPlayable)
        {
            LineManager.log("onLogin : " + isPlayable + " \n " + result.GetDetail() + "\n");

            if (result.IsSuccess() && isPlayable)
            {
                // The counter is raised before the call, and getGameServerUrl stores the passed
                // value back and rejects anything above 4, so each pass through here uses one
                // attempt. Starting from 0 the lookup runs with 1, which also skips the device
                // checks that only run at 0.
                LineManager.instance.serverCheckCount++;
                LineManager.instance.getGameServerUrl(LineManager.instance.serverCheckCount);
            }
            else
            {
                var code = result.GetCode();
                LineManager.instance.onLoginResult(code);
            }
        }
    }

    /// <summary>
    /// Callback for LineManager.login. On success it caches the service properties and calls
    /// doWork(GET_MY_INFO), which the listener receives as LOGIN.
    /// </summary>
    public class HSPLogin : HSPCore.HSPLoginCB
    {
        public void OnLogin(HSPResult result, bool isPlayable)
        {
            LineManager.log("onLogin : " + result.IsSuccess() + "   " + isPlayable + " \n " + result.GetDetail() + "\n");

            if (result.IsSuccess() && isPlayable)
            {
                // A failure to read the properties is swallowed so the login chain still
                // continues; properties then keeps whatever value it had before.
                try
                {
                    LineManager.instance.properties = HSPCore.GetInstance().GetServiceProperties();
                }
                catch (Exception)
                {
                }

                LineManager.instance.doWork(LineManager.LineRequest.GET_MY_INFO);
            }
            else
            {
                var code = result.GetCode();
                LineManager.instance.onLoginResult(code);
            }
        }
    }

    /// <summary>
    /// Unlike onLoginResult, only three login codes get their own error code here; any other
    /// failure code is reported as 1000037.
    /// </summary>
    public class HSPAutoLogin : HSPCore.HSPLoginCB
    {
        public void OnLogin(HSPResult result, bool isPlayable)
        {
            LineManager.log("onAutoLogin : " + isPlayable + " \n " + result.GetDetail() + "\n");

            if (result.IsSuccess() && isPlayable)
            {
                LineManager.instance.doWork(LineManager.LineRequest.GET_MY_INFO);
            }
            else
            {
                var code = result.GetCode();
                var detail = result.GetDetail();

                switch (code)
                {
                    case 0x1001: // 로그인 토큰이 비정상적인 경우
                        LineManager.instance.onError(1000001);
                        break;
                    case 0x1002: // 이미 인증된 계정
                        LineManager.instance.onError(1000002);
                        break;
                    case 0x100C: // 널 파라미터가 유입
                        LineManager.instance.onError(1000003);
                        break;
                    default:
                        LineManager.instance.onError(1000037);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Used by getGameServerUrl when the core is not online, so the service properties are loaded
    /// before the address is read. A blank or whitespace address gives error 1000038 and a failed
    /// load gives 10004. Both clear serverAddress, whose setter also clears
    /// LormevexServer.gameServerURL.
    /// </summary>
    public class HSPLoadGameServerAddress : HSPServiceProperties.HSPLoadServicePropertiesCB
    {
        public void OnServicePropertiesLoad(HSPResult result)
        {
            LineManager.log("HSPLoadGameServerAddress OnServicePropertiesLoad : " + result.IsSuccess());
            if (result.IsSuccess())
            {
                var url = HSPCore.GetInstance().GetServiceProperties().GetServerAddress(HSPServiceProperties.HSPServerName.HSP_SERVERNAME_GAMESVR);
                LineManager.log("gameServer : " + url);
                if (url == null || url.Trim().Length == 0)
                {
                    LineManager.instance.serverAddress = null;
                    LineManager.instance.onError(1000038);
                }
                else
                {
                    // Stored before the completion delegate runs, so the listener can read
                    // serverAddress immediately.
                    LineManager.instance.serverAddress = url;
                    if (LineManager.instance.onCompleteGetGameServerAddress != null)
                    {
                        LineManager.instance.onCompleteGetGameServerAddress();
                    }
                }
            }
            else
            {
                LineManager.instance.serverAddress = null;
                LineManager.instance.onError(10004);
            }
        }
    }
    #endregion

    /// <summary>
    /// Passed to Suspend by OnApplicationPause when the app is paused; the outcome is only logged.
    /// </summary>
    public class HSPSuspend : HSPCore.HSPSuspendCB
    {
        public void OnSuspend(HSPResult result)
        {
            LineManager.log("OnSuspend : " + result.IsSuccess());
            LineManager.log("OnSuspend code: " + result.GetCode());

            if (result.IsSuccess())
            {
            }
        }
    }

    #region HSPUtil
    /// <summary>
    /// First link of the device-check chain started by getGameServerUrl. It marks cheating as
    /// checked and goes on to checkRooting in every case, logging only the result's success flag.
    /// </summary>
    public class HSPCheckCheating : HSPUtil.HSPCheckCheatingCB
    {
        public void OnCheatingCheck(bool isCheated, HSPResult result)
        {
            LineManager.log(" OnCheatingCheck: " + result.IsSuccess());
            // Once this flag is set, a later getGameServerUrl call with count 0 no longer restarts
            // the checks, because that branch needs both flags false.
            LineManager.instance.isCheckedCheating = true;
            LineManager.instance.checkRooting();
        }
    }

    /// <summary>
    /// Second link of the chain: it marks rooting as checked and starts the first login with
    /// HSPVeryFirstLogin, whatever isCracked or the result report.
    /// </summary>
    public class HSPCheckRooting : HSPUtil.HSPCheckCrackedDeviceCB
    {
        public void OnCrackedDeviceCheck(bool isCracked, HSPResult result)
        {
            LineManager.log(" OnRootingDeviceCheck: " + result.IsSuccess());
            LineManager.instance.isCheckedRooting = true;
            HSPCore.GetInstance().Login(true, new HSPVeryFirstLogin());
        }
    }
    #endregion

    #region HSPMyProfile
    /// <summary>
    /// Callback for getMyInfo. On success it fills LineManager.myInfo and calls
    /// doWork(GET_FRIENDS_INFO), which the listener receives as GET_MY_INFO; on failure it reports
    /// 1000004.
    /// </summary>
    public class HSPLoadMyProfile : HSPMyProfile.HSPLoadMyProfileCB
    {
        public void OnMyProfileLoad(HSPMyProfile myProfile, HSPResult result)
        {
            LineManager.log("# OnMyProfileLoad : " + result.IsSuccess() + "   code: " + result.GetCode());

            if (result.IsSuccess())
            {
                // The member number is stored as text; getFriends later compares it against "-1"
                // before querying friends.
                LineManager.instance.myInfo.memberNo = myProfile.GetMemberNo().ToString();
                LineManager.instance.myInfo.photo = myProfile.GetProfileImageURL(true);
                LineManager.instance.myInfo.nickName = myProfile.GetNickname();

                // Null, empty and whitespace-only nicknames all fall back to "player"; for example
                // "  " passes the first test and is then caught by the Trim check.
                if (String.IsNullOrEmpty(LineManager.instance.myInfo.nickName))
                    LineManager.instance.myInfo.nickName = "player";
                else
                if (LineManager.instance.myInfo.nickName.Trim().Length == 0)
                    LineManager.instance.myInfo.nickName = "player";

                LineManager.instance.doWork(LineManager.LineRequest.GET_FRIENDS_INFO);
            }
            else
            {
                LineManager.instance.onError(1000004);
            }
        }
    }
    #endregion

    /// <summary>
    /// Callback for requestMapping. Only success continues, into onCompleteRequestMapping; a
    /// failure is logged and no listener is notified.
    /// </summary>
    public class HSPRequestMappingToAccount : HSPCore.HSPRequestMappingToAccountCB
    {
        public void OnIdpIDMap(HSPResult result)
        {
            LineManager.log("HSPRequestMappingToAccount: " + result.GetCode() + " isSuccess: " + result.IsSuccess());
            if (result.IsSuccess())
            {
                LineManager.instance.onCompleteRequestMapping();
            }
        }
    }

    #region HSPLogout
    /// <summary>
    /// Logs the logout result detail and changes no state.
    /// </summary>
    public class HSPLogout : HSPCore.HSPLogoutCB
    {
        public void OnLogout(HSPResult result)
        {
            LineManager.log("OnLogout" + result.GetDetail());
        }
    }
    #endregion

    #region HSPSendAppLink
    /// <summary>
    /// Callback for both app-link message sends in LineManager. Only the success flag is logged,
    /// and no listener hears the outcome.
    /// </summary>
    public class HSPSendAppLink : HSPLine.HSPSendAppLinkMessageCB
    {
        public void OnMessageSend(HSPResult result)
        {
            LineManager.log("초대 메시지 발송 결과: " + result.IsSuccess());
        }
    }
    #endregion

    #region HSPGetLineFriends
    /// <summary>
    /// Receives one page of friends from HSPLine.QueryLineFriends and files each friend into
    /// appFriends or nonAppFriends. It then either asks for the next page or, when all pages are
    /// read, moves on to OUR_SERVER_AUTH.
    /// </summary>
    public class HSPGetLineFriends : HSPLine.HSPQueryLineFriendsCB
    {
        public void OnFriendsReceive(List<HSPLine.HSPLineProfile> lineFriends, int totalLineFriendCount, HSPResult result)
        {
            LineManager.log("OnFriendsReceive : " + lineFriends + " totalLineFriendCount : " + totalLineFriendCount + " result.IsSuccess(): " + result.IsSuccess());

            // A null list or a totalLineFriendCount of -1 is handled like an empty answer. If the
            // call still succeeded, the chain moves on to server auth without friends; otherwise
            // it reports 1000004.
            if (lineFriends != null && totalLineFriendCount != -1 && result.IsSuccess())
            {
                LineManager.log("OnFriendsReceive totalLineFriendCount : " + totalLineFriendCount);

                // i only numbers the log lines relative to getFriendStartIndex.
                int i = 0;

                foreach (HSPLine.HSPLineProfile item in lineFriends)
                {
                    LineUserData ld = new LineUserData();

                    ld.nickName = item.GetDisplayName();

                    if (String.IsNullOrEmpty(ld.nickName))
                        ld.nickName = "player";
                    else
                    if (ld.nickName.Trim().Length == 0)
                        ld.nickName = "player";
                    ld.mid = item.GetMid();
                    ld.photo = item.GetPhotoUrl(true);

                    LineManager.log("#### NO: " + (LineManager.instance.getFriendStartIndex + i));
                    LineManager.log("ld.nickName: " + ld.nickName);
                    LineManager.log("ld.nickNamelength: " + ld.nickName.Length);
                    LineManager.log("ld.mid: " + ld.mid);
                    LineManager.log("ld.photo: " + ld.photo);

                    // A member number of -1 marks a friend with no member number. Such a friend is
                    // keyed by mid in nonAppFriends; any other friend is keyed by the member
                    // number's text in appFriends.
                    if (item.GetMemberNo() == -1)
                    {
                        ld.memberNo = item.GetMid();
                        // An existing key is overwritten, so a friend returned on more than one
                        // page keeps the latest data and is counted once.
                        if (LineManager.instance.nonAppFriends.ContainsKey(ld.memberNo))
                        {
                            LineManager.instance.nonAppFriends[ld.memberNo] = ld;
                        }
                        else
                        {
                            LineManager.instance.nonAppFriends.Add(ld.memberNo, ld);
                        }
                    }
                    else
                    {
                        ld.memberNo = item.GetMemberNo().ToString();
                        if (LineManager.instance.appFriends.ContainsKey(ld.memberNo))
                        {
                            LineManager.instance.appFriends[ld.memberNo] = ld;
                        }
                        else
                        {
                            LineManager.instance.appFriends.Add(ld.memberNo, ld);
                        }
                    }

                    i++;
                }

                // The index moves by the full page size, not by the number of friends received.
                // With 450 friends the queries start at 0, 200 and 400; after the third page the
                // index is 600, which is not below 450, so the chain ends.
                LineManager.instance.getFriendStartIndex += LineManager.FRIENDS_INFO_COUNT_LIMIT_AT_ONCE;

                if (LineManager.instance.getFriendStartIndex < totalLineFriendCount)
                {
                    // Called without isStart so the advanced index is kept; getFriends rechecks
                    // authorization before querying again.
                    LineManager.instance.getFriends();
                }
                else
                {
                    LineManager.log("LineManager.instance.nonAppFriends.Count :  " + LineManager.instance.nonAppFriends.Count);
                    LineManager.log("LineManager.instance.appFriends.Count :  " + LineManager.instance.appFriends.Count);
                    LineManager.instance.doWork(LineManager.LineRequest.OUR_SERVER_AUTH);
                }
            }
            else
            {
                if (result.IsSuccess())
                {
                    LineManager.instance.doWork(LineManager.LineRequest.OUR_SERVER_AUTH);
                }
                else
                {
                    LineManager.instance.onError(1000004);
                }
            }
        }
    }
    #endregion
}
