using UnityEngine;

#if !UNITY_IPHONE
#endif

public class HSPUtil {
    /// <summary>
    /// HSP バージョン取得.
    /// </summary>
    /// <returns>HSPのバージョン情報が返ってきます。</returns>  
    public static string GetHSPVersion()
    {
        HSPUnityPlugin.Log("[HSPUtil] GetHSPVersion");
        return HSPUnityPluginController.hsp_util_getHSPVersion();
    }

    /// <summary>
    /// CheckCrackedDevice.
    /// </summary>
    /// <param name="callback">Callback.</param>  
    public static void CheckCrackedDevice(HSPCheckCrackedDeviceCB callback)
    {
        HSPUnityPlugin.Log("[HSPUtil] CheckCrackedDevice");

        int handlerNum = HSPUnityPluginController.getHandlerNum();
        if (callback != null)
        {
            HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
        }
        
        HSPUnityPluginController.hsp_util_checkCrackedDevice(handlerNum);
    }

    /// <summary>
    /// HSPCheckCrackedDevice callback.
    /// </summary>
    public interface HSPCheckCrackedDeviceCB
    {
        /// <summary>
        /// Raises the cracked device check event.
        /// </summary>
        /// <param name="isCracked">If set to <c>true</c> is cracked.</param>
        /// <param name="result">Result.<param> 
        void OnCrackedDeviceCheck(bool isCracked, HSPResult result);
    }
    
    /// <summary>
    /// CheckCheating.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public static void CheckCheating(HSPCheckCheatingCB callback)
    {
        HSPUnityPlugin.Log("[HSPUtil] CheckCheating");
        
        int handlerNum = HSPUnityPluginController.getHandlerNum();
        if (callback != null)
        {
            HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
        }
        
        HSPUnityPluginController.hsp_util_checkCheating(handlerNum);
    }

    /// <summary>
    /// HSPCheckCheating callback.
    /// </summary>
    public interface HSPCheckCheatingCB
    {
        /// <summary>
        /// Raises the cheating check event.
        /// </summary>
        /// <param name="isCheated">If set to <c>true</c> is cheated.</param>
        /// <param name="result">Result.<param>  
        void OnCheatingCheck(bool isCheated, HSPResult result);
    }

    /// <summary>
    /// 付属的なユニークなデバイスIDを取得.
    /// </summary>
    /// <returns>デバイスIDを返却</returns>
    public static string GetUniqueDeviceID()
    {
        HSPUnityPlugin.Log("[HSPUtil] GetUniqueDeviceID");

        return HSPUnityPluginController.hsp_util_getUniqueDeviceID();
    }

    /// <summary>
    /// 国コードを取得.
    /// </summary>
    /// <returns>国コードを返却</returns>
    public static string GetCountryCode()
    {
        HSPUnityPlugin.Log("[HSPUtil] GetCountryCode");

        return HSPUnityPluginController.hsp_util_getCountryCode();
    }

    /// <summary>
    /// キャリア名を取得.
    /// </summary>
    /// <returns>キャリア名を返却</returns>
    public static string GetCarrierName()
    {
        HSPUnityPlugin.Log("[HSPUtil] GetCarrierName");
        
        return HSPUnityPluginController.hsp_util_getCarrierName();
    }

    /// <summary>
    /// キャリアIDを取得.
    /// </summary>
    /// <returns>キャリアIDを返却</returns>
    public static string GetCarrierCode()
    {
        HSPUnityPlugin.Log("[HSPUtil] GetCarrierCode");
        
        return HSPUnityPluginController.hsp_util_getCarrierCode();
    }
    
    /// <summary>
    /// Age requirement.
    /// </summary>
    public enum HSPAgeRequirement
    {
        /// <summary>
        /// The 子供不許可.
        /// </summary>
        HSP_KID_NOT_PERMITTED_BY_PARENTS = 0,

        /// <summary>
        /// The 子供許可.
        /// </summary>
        HSP_KID_PERMITTED_BY_PARENTS = 1,

        /// <summary>
        /// The 成人.
        /// </summary>
        HSP_ADULT = 2,

        /// <summary>
        /// The 成人自動認証済済.
        /// </summary>
        HSP_ALREADY_AUTHENTICATED_AS_ADULT = 3,
    }

    /// <summary>
    /// Alert view with age requirement.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public static void AlertViewWithAgeRequirement(HSPAlertViewWithAgeRequirementCB callback)
    { 
        HSPUnityPlugin.Log("[HSPUtil] AlertViewWithAgeRequirement()");

        int handlerNum = HSPUnityPluginController.getHandlerNum();
        if (callback != null)
        {
            HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
        }

        HSPUnityPluginController.hsp_util_alertViewWithAgeRequirement(handlerNum);
    }

    /// <summary>
    /// Alert view with age requirement.
    /// </summary>
    public interface HSPAlertViewWithAgeRequirementCB
    {
        /// <summary>
        /// Raises the check result event.
        /// </summary>
        /// <param name="ageRequirement">Age requirement.</param>
        void OnCheckResult(HSPAgeRequirement ageRequirement);
    }
}
