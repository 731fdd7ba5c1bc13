/*
 * Receives result strings that the native plugin sends back into Unity and turns each one into a
 * call on the callback object that started the request. Each method reads a handler number from
 * the front of res and looks it up in the shared sHandlerMap. The request side (for example
 * HSPUtil.CheckCheating) filled that map with getHandlerNum() and Add before calling native code.
 * Only if the stored object has the expected callback interface does a method go on to read the
 * remaining fields. Fields come out of res through repeated GetIntValue, GetStringValue,
 * GetLongValue or GetBoolValue calls on the same ref string, so each method's read order has to
 * match the payload's field order: the handler number is always first and, where present, the
 * result code is always last.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class HSPUnityPluginController : MonoBehaviour
{
    #region Twitter

    /// <summary>
    /// Handles a payload of handler number then result code, and reports the login outcome to the
    /// HSPTwitterLoginCB registered under that number. The eight Twitter handlers below it that
    /// carry only a result code have exactly this shape; they differ only in the interface they
    /// test for and the method they call.
    /// </summary>
    public void hsp_twitter_login_onLogin(string res)
    {
        // The raw payload is logged before any parsing, so it shows up in the log even when no
        // callback matches.
        HSPUnityPlugin.Log("hsp_twitter_login_onLogin : " + res);
        int handlerNum = -1;
        // The same ref string is handed to every read, and successive reads yield successive
        // fields, so this read must come first. For example, a payload holding 5 then 0 gives
        // handlerNum 5 and, on the second read, resultCode 0.
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);
        
        // The handler number is the key under which the request side stored the callback; when the
        // caller passed a null callback, nothing was stored under it.
        object obj =  sHandlerMap[handlerNum];
        // The type test keeps a result from reaching an object registered for a different kind of
        // request; when the test fails, the rest of res is left unread and no callback runs.
        if (obj != null && obj is HSPTwitter.HSPTwitterLoginCB)
        {
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);

            (obj as HSPTwitter.HSPTwitterLoginCB).OnLogin(result);
        }
    }

    public void hsp_twitter_logout_onLogout(string res)
    {
        HSPUnityPlugin.Log("hsp_twitter_logout_onLogout : " + res);
        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);
        
        object obj =  sHandlerMap[handlerNum];
        if (obj != null && obj is HSPTwitter.HSPTwitterLogoutCB)
        {
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);
            
            (obj as HSPTwitter.HSPTwitterLogoutCB).OnLogout(result);
        }
    }

    public void hsp_twitter_verifyAuthentication_onAuthenticationVerify(string res)
    {
        HSPUnityPlugin.Log("hsp_twitter_verifyAuthentication_onAuthenticationVerify : " + res);
        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);
        
        object obj =  sHandlerMap[handlerNum];
        if (obj != null && obj is HSPTwitter.HSPTwitterVerifyAuthenticationCB)
        {
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);

            (obj as HSPTwitter.HSPTwitterVerifyAuthenticationCB).OnAuthenticationVerify(result);
        }
    }

    public void hsp_twitter_feed_onFeed(string res)
    {
        HSPUnityPlugin.Log("hsp_twitter_feed_onFeed : " + res);
        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);
        
        object obj =  sHandlerMap[handlerNum];
        if (obj != null && obj is HSPTwitter.HSPTwitterFeedCB)
        {
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);

            (obj as HSPTwitter.HSPTwitterFeedCB).OnFeed(result);
        }
    }
 
    public void hsp_twitter_feedScreenShot_onFeed(string res)
    {
        HSPUnityPlugin.Log("hsp_twitter_feedScreenShot_onFeed : " + res);
        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);
        
        object obj =  sHandlerMap[handlerNum];
        if (obj != null && obj is HSPTwitter.HSPTwitterFeedScreenShotCB)
        {
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);
            
            (obj as HSPTwitter.HSPTwitterFeedScreenShotCB).OnFeed(result);
        }
    }

    public void hsp_twitter_feedImagePath_onFeed(string res)
    {
        HSPUnityPlugin.Log("hsp_twitter_feedImagePath_onFeed : " + res);
        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);
        
        object obj =  sHandlerMap[handlerNum];
        if (obj != null && obj is HSPTwitter.HSPTwitterFeedImageCB)
        {
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);
            
            (obj as HSPTwitter.HSPTwitterFeedImageCB).OnFeed(result);
        }
    }
    
    public void hsp_twitter_feedByUI_onFeed(string res)
    {
        HSPUnityPlugin.Log("hsp_twitter_feedByUI_onFeed : " + res);
        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);
        
        object obj =  sHandlerMap[handlerNum];
        if (obj != null && obj is HSPTwitter.HSPTwitterFeedByUICB)
        {
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);

            (obj as HSPTwitter.HSPTwitterFeedByUICB).OnFeed(result);
        }
    }
    
    public void hsp_twitter_feedScreenShotByUI_onFeed(string res)
    {
        HSPUnityPlugin.Log("hsp_twitter_feedScreenShotByUI_onFeed : " + res);
        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);
        
        object obj =  sHandlerMap[handlerNum];
        if (obj != null && obj is HSPTwitter.HSPTwitterFeedScreenShotByUICB)
        {
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);
            
            (obj as HSPTwitter.HSPTwitterFeedScreenShotByUICB).OnFeed(result);
        }
    }
    
    public void hsp_twitter_feedImagePathByUI_onFeed(string res)
    {
        HSPUnityPlugin.Log("hsp_twitter_feedImagePathByUI_onFeed : " + res);
        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);
        
        object obj =  sHandlerMap[handlerNum];
        if (obj != null && obj is HSPTwitter.HSPTwitterFeedImageByUICB)
        {
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);
            
            (obj as HSPTwitter.HSPTwitterFeedImageByUICB).OnFeed(result);
        }
    }
    
    /// <summary>
    /// Payload order is handler number, user name, result code; the name must be read before the
    /// code or the two fields would be taken in the wrong order.
    /// </summary>
    public void hsp_twitter_requestUserName_onUserNameReceive(string res)
    {
        HSPUnityPlugin.Log("hsp_twitter_requestUserName_onUserNameReceive : " + res);
        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);
        
        object obj =  sHandlerMap[handlerNum];
        if (obj != null && obj is HSPTwitter.HSPTwitterRequestUserNameCB)
        {
            string userName = string.Empty;
            HSPUnityPlugin.GetStringValue(ref res, ref userName);
            
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);
            
            (obj as HSPTwitter.HSPTwitterRequestUserNameCB).OnUserNameReceive(userName, result);
        }
    }
    
    /// <summary>
    /// Payload order is handler number, a count n, n long IDs, then the result code. For example,
    /// 3, 2, 101, 202, 0 yields handler 3, friendIdList [101, 202] and result code 0; with a count
    /// of 0 the list stays empty and the very next field is read as the result code.
    /// </summary>
    public void hsp_twitter_requestFriendList_onFriendListReceive(string res)
    {
        HSPUnityPlugin.Log("hsp_twitter_requestFriendList_onFriendListReceive : " + res);
        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);
        
        object obj =  sHandlerMap[handlerNum];
        if (obj != null && obj is HSPTwitter.HSPTwitterRequestFriendListCB)
        {
            List<long> friendIdList = new List<long>();
            int count = 0;
            // The count decides how many long reads follow; if it does not match the number of IDs
            // sent, every later field, including the result code, is read from the wrong place.
            HSPUnityPlugin.GetIntValue(ref res, ref count);
            for(int i = 0; i < count; i++)
            {
                long friendId = 0;
                HSPUnityPlugin.GetLongValue(ref res, ref friendId);
                friendIdList.Add(friendId);
            }
            
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);
            
            (obj as HSPTwitter.HSPTwitterRequestFriendListCB).OnFriendListReceive(friendIdList, result);
        }
    }
    
    /// <summary>
    /// Payload order is handler number, then three count-prefixed lists (IDs as longs, screen
    /// names, profile image URLs), then the result code. Each list is read with its own count, and
    /// the lengths of the three lists are not compared with each other.
    /// </summary>
    public void  hsp_twitter_requestFriendInfos_onFriendInfosReceive(string res)
    {
        HSPUnityPlugin.Log("hsp_twitter_requestFriendInfos_onFriendInfosReceive : " + res);
        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);
        
        object obj =  sHandlerMap[handlerNum];
        if (obj != null && obj is HSPTwitter.HSPTwitterRequestFriendInfosCB)
        {
            List<long> idList = new List<long>();
            int idListCount = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref idListCount);
            for(int i = 0; i < idListCount; i++)
            {
                long id = 0;
                HSPUnityPlugin.GetLongValue(ref res, ref id);
                idList.Add(id);
            }
            
            List<string> screenNameList = new List<string>();
            int screenNameListCount = 0;
            // This count is read only after all IDs have been taken, which is why the lists must
            // arrive in this order.
            HSPUnityPlugin.GetIntValue(ref res, ref screenNameListCount);
            for(int i = 0; i < screenNameListCount; i++)
            {
                string screenName = null;
                HSPUnityPlugin.GetStringValue(ref res, ref screenName);
                screenNameList.Add(screenName);
            }
            
            List<string> profileImageUrlList = new List<string>();
            int profileImageUrlListCount = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref profileImageUrlListCount);
            for(int i = 0; i < profileImageUrlListCount; i++)
            {
                string profileImageUrl = null;
                HSPUnityPlugin.GetStringValue(ref res, ref profileImageUrl);
                profileImageUrlList.Add(profileImageUrl);
            }

            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);
            
            (obj as HSPTwitter.HSPTwitterRequestFriendInfosCB).OnFriendInfosReceive(idList, screenNameList, profileImageUrlList, result);
        }
    }
    
    #endregion Twitter

    #region Util

    /// <summary>
    /// Raises the check cheating callback event.
    /// </summary>
    /// <param name='res'>
    /// Res.
    /// </param>
    public void hsp_util_checkCheating_onCheatingCheck(string res)
    {
        HSPUnityPlugin.Log("hsp_util_checkCheating_onCheatingCheck : " + res);
        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);
        
        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPUtil.HSPCheckCheatingCB)
        {
            bool isCheated = false;
            // The flag sits between the handler number and the result code, in the same order as
            // the OnCheatingCheck parameters; the cracked-device handler below reads its payload
            // the same way.
            HSPUnityPlugin.GetBoolValue(ref res, ref isCheated);
            
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);
            
            (obj as HSPUtil.HSPCheckCheatingCB).OnCheatingCheck(isCheated, result);
        }
    }
    
    /// <summary>
    /// Raises the check cracked device callback event.
    /// </summary>
    /// <param name='res'>
    /// Res.
    /// </param>
    public void hsp_util_checkCrackedDevice_onCrackedDeviceCheck(string res)
    {
        HSPUnityPlugin.Log("hsp_util_checkCrackedDevice_onCrackedDeviceCheck : " + res);
        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);
        
        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPUtil.HSPCheckCrackedDeviceCB)
        {
            bool isCracked = false;
            HSPUnityPlugin.GetBoolValue(ref res, ref isCracked);
            
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);
            
            (obj as HSPUtil.HSPCheckCrackedDeviceCB).OnCrackedDeviceCheck(isCracked, result);
        }
    }

    /// <summary>
    /// Unlike the other handlers, this payload has no result code, only the handler number and one
    /// integer. That integer is cast to HSPUtil.HSPAgeRequirement, whose named values are 0 to 3.
    /// The cast does no range check, so any other integer reaches OnCheckResult as an enum value
    /// with no name.
    /// </summary>
    public void hsp_util_alertViewWithAgeRequirement_onCheckResult(string res)
    {
        HSPUnityPlugin.Log("hsp_util_alertViewWithAgeRequirement_onCheckResult : " + res);
        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);
        
        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPUtil.HSPAlertViewWithAgeRequirementCB)
        {
            int ageRequirement = -1;
            HSPUnityPlugin.GetIntValue(ref res, ref ageRequirement);

            (obj as HSPUtil.HSPAlertViewWithAgeRequirementCB).OnCheckResult((HSPUtil.HSPAgeRequirement)ageRequirement);
        }
    }
    
    #endregion Util
    
    #region WebClient

    /// <summary>
    /// Payload order is handler number, a string passed on to OnResult as javaScript, then the
    /// result code.
    /// </summary>
    public void hsp_webClient_process_onResult(string res)
    {
        HSPUnityPlugin.Log("hsp_webClient_process_onResult : " + res);
        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);

        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPWebClient.HSPWebClientCB)
        {
            string javaScript = string.Empty;
            HSPUnityPlugin.GetStringValue(ref res, ref javaScript);

            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);

            (obj as HSPWebClient.HSPWebClientCB).OnResult(javaScript, result);
        }
    }
    
    #endregion

    #region member data
    /// <summary>
    /// Payload order is handler number, a pair count n, n key/value strings read key first then
    /// value, then the result code. For example, 2, 1, "a", "x", 0 gives handler 2, dic {a: x} and
    /// result code 0.
    /// </summary>
    public void hsp_memberDataStorage_loadMemberData_onMemberDataLoad(string res)
    {
        HSPUnityPlugin.Log("hsp_memberDataStorage_loadMemberData_onMemberDataLoad : " + res);
        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);
        
        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPMemberDataStorage.HSPLoadMemberDataCB)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            int count = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref count);
            for(int i = 0; i < count; i++)
            {
                string key = string.Empty;
                string value = string.Empty;
                HSPUnityPlugin.GetStringValue(ref res, ref key);
                HSPUnityPlugin.GetStringValue(ref res, ref value);
                // Dictionary.Add throws ArgumentException when a key arrives a second time, so
                // keys in the payload have to be unique.
                dic.Add(key, value);
            }
            
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);
            
            (obj as HSPMemberDataStorage.HSPLoadMemberDataCB).OnMemberDataLoad(dic, result);
        }
    }
    
    /// <summary>
    /// Save and remove both carry only handler number and result code, the same shape as the
    /// Twitter login handler.
    /// </summary>
    public void hsp_memberDataStorage_saveMemberData_onMemberDataSave(string res)
    {
        HSPUnityPlugin.Log("hsp_memberDataStorage_saveMemberData_onMemberDataSave : " + res);
        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);
        
        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPMemberDataStorage.HSPSaveMemberDataCB)
        {
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);

            (obj as HSPMemberDataStorage.HSPSaveMemberDataCB).OnMemberDataSave(result);
        }
    }
    
    public void hsp_memberDataStorage_removeMemberData_onMemberDataRemove(string res)
    {
        HSPUnityPlugin.Log("hsp_memberDataStorage_removeMemberData_onMemberDataRemove : " + res);
        int handlerNum = -1;
        HSPUnityPlugin.GetIntValue(ref res, ref handlerNum);
        
        object obj = sHandlerMap[handlerNum];
        if (obj != null && obj is HSPMemberDataStorage.HSPRemoveMemberDataCB)
        {
            int resultCode = 0;
            HSPUnityPlugin.GetIntValue(ref res, ref resultCode);
            HSPResult result = new HSPResult(resultCode);

            (obj as HSPMemberDataStorage.HSPRemoveMemberDataCB).OnMemberDataRemove(result);
        }
    }
    #endregion
}
