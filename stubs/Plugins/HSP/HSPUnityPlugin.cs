// Stand-in for the LINE platform SDK: the plug-in object, its log and the readers of native reply fields.
using System.Globalization;
using UnityEngine;

public class HSPUnityPlugin
{
    public static HSPUnityPlugin instance = new HSPUnityPlugin();

    public static void Log(string msg)
    {
        Debug.Log("[HSP] " + msg);
    }

    // Takes the next "<length>:<text>" field off res; false (res unchanged) when there is none.
    static bool Next(ref string res, out string field)
    {
        field = null;
        int colon = res == null ? -1 : res.IndexOf(':');
        int len;
        if (colon < 0 || !int.TryParse(res.Substring(0, colon), NumberStyles.None, CultureInfo.InvariantCulture, out len) || colon + 1 + len > res.Length)
            return false;
        field = res.Substring(colon + 1, len);
        res = res.Substring(colon + 1 + len);
        return true;
    }

    public static bool GetIntValue(ref string res, ref int v)
    {
        string f; int x;
        if (!Next(ref res, out f) || !int.TryParse(f, NumberStyles.Integer, CultureInfo.InvariantCulture, out x)) return false;
        v = x;
        return true;
    }

    public static bool GetLongValue(ref string res, ref long v)
    {
        string f; long x;
        if (!Next(ref res, out f) || !long.TryParse(f, NumberStyles.Integer, CultureInfo.InvariantCulture, out x)) return false;
        v = x;
        return true;
    }

    public static bool GetStringValue(ref string res, ref string v)
    {
        string f;
        if (!Next(ref res, out f)) return false;
        v = f;
        return true;
    }

    public static bool GetBoolValue(ref string res, ref bool v)
    {
        string f;
        if (!Next(ref res, out f) || (f != "1" && f != "0")) return false;
        v = f == "1";
        return true;
    }
}
