// Stand-in for the LINE platform SDK: its settings, the signed-in account read from the data file, and replies delivered on the main loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class HSPStandIn
{
    // Settings: the account data file, the game-server address the SDK hands out, and whether a purchase is paid.
    public static string DataPath = Path.Combine(AppContext.BaseDirectory, "HSP", "line_account.json");
    public static string GameServerUrl = "http://127.0.0.1:8088/";
    public static bool Paid;

    // Result codes the stand-in answers with.
    public const int OK = 0, LineAuthFailed = 0x1004, BadParameter = 0x1007, AuthRequired = 0x200B, NoSuchAccount = 0x4005, IapFailed = 0x80007;

    public class Friend
    {
        public long memberNo = -1;
        public string mid = "", name = "", photoUrl = "";
    }

    public class Account
    {
        public long memberNo = -1;
        public string mid = "", nickname = "", photoUrl = "";
        public bool guest;
        public int ageRequirement = -1;
        // The result code the login answers (0 success; e.g. 0x2004-0x2006, the platform's maintenance).
        public int loginResult;
        public List<Friend> friends = new List<Friend>();
    }

    // The signed-in account (null until a login succeeds).
    public static Account SignedIn;

    public static Account Load()
    {
        try { return JsonConvert.DeserializeObject<Account>(File.ReadAllText(DataPath)); }
        catch (Exception e) { Debug.LogWarning("HSP stand-in: cannot read " + DataPath + ": " + e.Message); return null; }
    }

    // Account mapping: the guest account becomes a LINE account, kept in the data file.
    public static void MapAccount()
    {
        JObject o = JObject.Parse(File.ReadAllText(DataPath));
        o["guest"] = false;
        File.WriteAllText(DataPath, o.ToString());
        SignedIn.guest = false;
    }

    static readonly Queue<Action> pending = new Queue<Action>();

    // The SDK answers later: replies are delivered on the main loop, when the host next raises Host.Updating.
    public static void Reply(Action reply)
    {
        pending.Enqueue(reply);
        Host.Updating -= Deliver;
        Host.Updating += Deliver;
    }

    static void Deliver()
    {
        for (int n = pending.Count; n > 0 && pending.Count > 0; n--)
            pending.Dequeue()();
    }

    public static void Reset()
    {
        pending.Clear();
        Paid = false;
        SignedIn = null;
        HSPCore.sInstance = null;
        HSPUnityPluginController.sHandlerMap.Clear();
    }

    // Native reply payload: each field written as "<length>:<text>" (read back by HSPUnityPlugin.Get*Value).
    public static string Fields(params object[] values)
    {
        StringBuilder sb = new StringBuilder();
        foreach (object v in values)
        {
            string s = v is bool ? ((bool)v ? "1" : "0") : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
            sb.Append(s.Length).Append(':').Append(s);
        }
        return sb.ToString();
    }
}
