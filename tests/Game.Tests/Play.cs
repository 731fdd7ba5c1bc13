// Drives the game as the start does: the start's scene builders and commands, the stand-in game
// server on a free loopback port, the LINE stand-in's account written by the test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public sealed class Play : IDisposable
{
    public readonly GameServer.Server Server;
    public readonly List<string> Printed = new List<string>();
    readonly string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    readonly TextWriter stdout = Console.Out;
    readonly StringWriter captured = new StringWriter();
    readonly bool shared;

    public const string Account = "{\"memberNo\":1001,\"mid\":\"u1001\",\"nickname\":\"Me\",\"photoUrl\":\"\",\"guest\":false," +
        "\"friends\":[{\"memberNo\":1002,\"mid\":\"u1002\",\"name\":\"Ann\",\"photoUrl\":\"\"},{\"memberNo\":-1,\"mid\":\"u2001\",\"name\":\"Bob\",\"photoUrl\":\"\"}]}";

    /// <param name="operatorData">edits to the server's operator data (null: as shipped); no server when noServer</param>
    public Play(string account = Account, Func<string, string> operatorData = null, bool editor = false, bool noServer = false,
        SystemLanguage language = SystemLanguage.English, Action<GameServer.Server> before = null, GameServer.Server server = null)
    {
        Directory.CreateDirectory(dir);
        Host.Reset();
        UnityEngine.Random.seed = 7; // the same boxes and swings on every run
        HSPStandIn.Reset();
        ResetGameStatics();
        File.WriteAllText(Path.Combine(dir, "line.json"), account);
        string url = "http://127.0.0.1:" + FreePort() + "/";
        if (server != null)
        {
            // Another player's login against a server an earlier Play started (and stops).
            Server = server;
            url = server.Url;
            shared = true;
        }
        else if (!noServer)
        {
            Server = new GameServer.Server();
            string data = null;
            if (operatorData != null)
            {
                data = Path.Combine(dir, "operator.json");
                File.WriteAllText(data, operatorData(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "operator.json"))));
            }
            Server.Start(0, data);
            url = Server.Url;
            if (before != null) before(Server);
        }
        Start.Settings s = Start.Settings.Parse(new[] { "--server", url, "--line", Path.Combine(dir, "line.json"),
            "--prefs", Path.Combine(dir, "prefs.txt"), "--language", language.ToString() });
        s.Editor = editor;
        Start.Commands.Print = Printed.Add;
        Console.SetOut(captured);
        Start.Scenes.RegisterAll(s);
        Application.LoadLevel("SceneLogo");
    }

    /// <summary>Runs typed commands; returns what they and the game printed.</summary>
    public string Run(params string[] commands)
    {
        int from = Printed.Count;
        captured.GetStringBuilder().Clear();
        foreach (string c in commands) if (!Start.Commands.Run(c)) break;
        return string.Join("\n", Printed.GetRange(from, Printed.Count - from)) + "\n" + captured;
    }

    /// <summary>Rewrites the LINE stand-in's account file: what the platform reports from now on.</summary>
    public void SetAccount(string json) { File.WriteAllText(Path.Combine(dir, "line.json"), json); }

    /// <summary>What the screen shows now.</summary>
    public string Screen() { return string.Join("\n", Start.Commands.ScreenLines()); }

    /// <summary>Logs in to the lobby (J1-J8) and waits for it to settle.</summary>
    public Play ToLobby()
    {
        Run("wait 12");
        return this;
    }

    /// <summary>Logs in and answers the start-up popups (first visit, notice, event, gifts, last week) until the ranking takes taps, or until the screen shows `until`.</summary>
    public Play ToRanking(string until = "SceneLobby/lobbyManager/rankPopup/buttonStart *")
    {
        ToLobby();
        const string lobby = "SceneLobby/lobbyManager/";
        string[] oks = { "SceneManager/messagePopup/buttonOk", lobby + "noticePopup/buttonOk", lobby + "eventPopup/buttonOk", lobby + "lastweekPopup/buttonClose" };
        for (int i = 0; i < 10 && !Screen().Contains(until); i++)
        {
            string s = Screen();
            string ok = Array.Find(oks, b => s.Contains(b + " *"));
            Run(ok == null ? "wait 1" : "click " + ok, "wait 1");
        }
        Assert.Contains(until, Screen());
        return this;
    }

    /// <summary>The text a label shows now, or null when it is not on screen.</summary>
    public string Label(string path)
    {
        Match m = Regex.Match(Screen(), "label  " + Regex.Escape(path) + "( \\*)?  \"([^\"]*)\"");
        return m.Success ? m.Groups[2].Value : null;
    }

    /// <summary>Runs game time until the screen shows `what` (at most `seconds`); returns the screens seen, a blank line between them.</summary>
    public string Until(string what, float seconds = 90f)
    {
        string seen = "";
        for (float t = 0; t < seconds && !seen.Contains(what); t += 0.25f) { Run("wait 0.25"); seen += Screen() + "\n\n"; }
        return seen;
    }

    /// <summary>An edit of the server's operator data, for the constructor's operatorData.</summary>
    public static Func<string, string> Op(Action<JObject> edit)
    {
        return s => { JObject o = JObject.Parse(s); edit(o); return o.ToString(); };
    }

    /// <summary>
    /// From the lobby: taps away the startup popups, opens the items from the ranking, equips the
    /// item popup's ListItems of the given indexes (0 HINT .. 5 SUPERSTAR), starts a game and waits
    /// for the fade into the game scene ("Ready" shows next).
    /// </summary>
    public Play ToGame(params int[] items)
    {
        ToRanking();
        const string lobby = "SceneLobby/lobbyManager/";
        Run("click " + lobby + "rankPopup/buttonStart", "wait 1");
        foreach (int i in items) Run("click " + lobby + "itemPopup/ListItems" + i + "/button", "wait 0.2");
        Run("click " + lobby + "itemPopup/buttonStart");
        for (int i = 0; i < 40 && !Screen().Contains("SceneGame/"); i++) Run("wait 0.25");
        return this;
    }

    /// <summary>
    /// Another LINE account (or the player, before the game logs in) plays one game on the stand-in
    /// server, speaking the client's protocol: AUTH with its friends, START, FINISH with the score.
    /// Returns the account's access token.
    /// </summary>
    public string Played(string userId, int score, params string[] friends)
    {
        string token = (string)Call("auth", new { cmd = "ToS_AUTH", userId, kakaoToken = "t", friends })["accessToken"];
        string skey = (string)Call("game", new { cmd = "ToS_START", userId, accessToken = token, playItem = "" })["sKey"];
        string pd = SecurityData.EncryptData("", Server.CryptKey, "PWIV" + skey.Substring(16, 4));
        string[] code = { userId, score.ToString(), "0", pd, SecurityData.SHAstring(skey) };
        Call("game", new { cmd = "ToS_FINISH", userId, accessToken = token, playScore = score, playMoney = 0, playData = pd,
            sCode = SecurityData.SHAstring("@" + string.Join("@_@", code) + "@") });
        return token;
    }

    /// <summary>One request to the stand-in server ("auth" or "game") as the client sends it; the reply's data.</summary>
    public Newtonsoft.Json.Linq.JObject Call(string path, object request)
    {
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(request);
        var form = new Dictionary<string, string> { { "seq", "0" }, { "hash", SecurityData.SHAstring(Server.ToServerKey + json) }, { "data", json } };
        using (var http = new System.Net.Http.HttpClient())
        {
            string reply = http.PostAsync(Server.Url + path, new System.Net.Http.FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
            var o = Newtonsoft.Json.Linq.JObject.Parse(reply.Substring(reply.IndexOf('|') + 1));
            if (o["errCode"] != null) throw new InvalidOperationException(reply);
            return o;
        }
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Start.Commands.Print = Console.WriteLine;
        if (Server != null && !shared) Server.Stop();
        Host.Reset();
        HSPStandIn.Reset();
        try { Directory.Delete(dir, true); } catch (IOException) { }
    }

    /// <summary>
    /// Every static field of the game's classes back to its first value, as a new process has it (the
    /// GAME_DATA a test's server sent, the managers' instances, DevServer's flags and listeners). Types
    /// holding readonly statics (the plug-in stand-ins' own state) are left to their Reset.
    /// </summary>
    static void ResetGameStatics()
    {
        const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public |
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
        foreach (Type t in typeof(DevServer).Assembly.GetTypes())
        {
            if (t.IsGenericTypeDefinition || t.Name.Contains("<")) continue;
            // The scrambling key stays: Sint/Sfloat statics made again below (Defines) would not read back under a new one.
            if (t == typeof(SecurityData)) continue;
            System.Reflection.FieldInfo[] fields = t.GetFields(all);
            if (Array.Exists(fields, f => f.IsInitOnly)) continue;
            foreach (System.Reflection.FieldInfo f in fields)
                if (!f.IsLiteral) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (t.TypeInitializer == null) continue;
            // The runtime runs a type initializer once; a call of its own runs the field initializers again.
            var rerun = new System.Reflection.Emit.DynamicMethod("rerun", null, Type.EmptyTypes, t.Module, true);
            System.Reflection.Emit.ILGenerator il = rerun.GetILGenerator();
            il.Emit(System.Reflection.Emit.OpCodes.Call, t.TypeInitializer);
            il.Emit(System.Reflection.Emit.OpCodes.Ret);
            ((Action)rerun.CreateDelegate(typeof(Action)))();
        }
    }

    static int FreePort()
    {
        var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        l.Start();
        int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }
}
