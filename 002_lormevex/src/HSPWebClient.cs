using UnityEngine;

#if !UNITY_IPHONE
#endif

public class HSPWebClient {
    /// <summary>
    /// Is supported URI.
    /// </summary>
    /// <returns><c>true</c>, if supported URI was ised, <c>false</c> otherwise.</returns>
    /// <param name="url">URL.</param>
    public static bool IsSupportedURI(string url)
    {
        HSPUnityPlugin.Log("[HSPWebClient] IsSupportedURI");

        return HSPUnityPluginController.hsp_webClient_isSupportedURI(url);
    }

    /// <summary>
    /// Process the specified url and callback.
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="callback">Callback.</param>
    public static void Process(string url, HSPWebClientCB callback)
    {
        HSPUnityPlugin.Log("[HSPWebClient] Process");

        int handlerNum = HSPUnityPluginController.getHandlerNum();
        if (callback != null)
        {
            HSPUnityPluginController.sHandlerMap.Add(handlerNum, callback);
        }

        HSPUnityPluginController.hsp_webClient_process(url, handlerNum);
    }

    /// <summary>
    /// HSPWebClientCB.
    /// </summary>
    public interface HSPWebClientCB
    {
        /// <summary>
        /// Raises the result event.
        /// </summary>
        /// <param name="javaScript">Java script.</param>
        /// <param name="result">Result.</param>
        void OnResult(string javaScript, HSPResult result);
    }
}
