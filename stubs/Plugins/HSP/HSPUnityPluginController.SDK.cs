// Stand-in for the LINE platform SDK: its half of HSPUnityPluginController (handler map; native hsp_util_*/hsp_webClient_* calls answered through the project's reply handlers).
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public partial class HSPUnityPluginController
{
    // Hashtable: a handler number with no callback stored gives null.
    public static Hashtable sHandlerMap = new Hashtable();
    static int sHandlerNum;
    static HSPUnityPluginController sReceiver;

    void Awake()
    {
        sReceiver = this;
    }

    public static int getHandlerNum()
    {
        return ++sHandlerNum;
    }

    // Replies go to the receiving component on the next frame (made if the scene has none, as the SDK makes its own).
    static void Send(Action<HSPUnityPluginController, string> handler, params object[] fields)
    {
        string res = HSPStandIn.Fields(fields);
        HSPStandIn.Reply(() =>
        {
            if (sReceiver == null)
                new GameObject("HSPUnityPluginController").AddComponent<HSPUnityPluginController>();
            handler(sReceiver, res);
        });
    }

    public static string hsp_util_getHSPVersion() { return "stand-in"; }
    public static string hsp_util_getUniqueDeviceID() { return Environment.MachineName; }
    public static string hsp_util_getCountryCode() { return RegionInfo.CurrentRegion.TwoLetterISORegionName; }
    public static string hsp_util_getCarrierName() { return ""; }
    public static string hsp_util_getCarrierCode() { return ""; }

    // The device is clean: not cheated, not cracked.
    public static void hsp_util_checkCheating(int handlerNum)
    {
        Send((c, res) => c.hsp_util_checkCheating_onCheatingCheck(res), handlerNum, false, HSPStandIn.OK);
    }

    public static void hsp_util_checkCrackedDevice(int handlerNum)
    {
        Send((c, res) => c.hsp_util_checkCrackedDevice_onCrackedDeviceCheck(res), handlerNum, false, HSPStandIn.OK);
    }

    // The age group comes from the data file ("ageRequirement", 0..3).
    public static void hsp_util_alertViewWithAgeRequirement(int handlerNum)
    {
        HSPStandIn.Account a = HSPStandIn.Load();
        Send((c, res) => c.hsp_util_alertViewWithAgeRequirement_onCheckResult(res), handlerNum, a == null ? -1 : a.ageRequirement);
    }

    // The SDK's own "hsp:" links; it has no script to give back for them.
    public static bool hsp_webClient_isSupportedURI(string url)
    {
        return url != null && url.StartsWith("hsp:", StringComparison.OrdinalIgnoreCase);
    }

    public static void hsp_webClient_process(string url, int handlerNum)
    {
        Send((c, res) => c.hsp_webClient_process_onResult(res), handlerNum, "", hsp_webClient_isSupportedURI(url) ? HSPStandIn.OK : HSPStandIn.BadParameter);
    }
}
