// Drives the game as the start does: the start's scene builders and commands, the stand-in game
// server on a free loopback port, the LINE stand-in's account written by the test.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public sealed class Play : IDisposable
{
    public readonly GameServer.Server Server;
    public readonly List<string> Printed = new List<string>();
    readonly string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    readonly TextWriter stdout = Console.Out;
    readonly StringWriter captured = new StringWriter();

    public const string Account = "{\"memberNo\":1001,\"mid\":\"u1001\",\"nickname\":\"Me\",\"photoUrl\":\"\",\"guest\":false," +
        "\"friends\":[{\"memberNo\":1002,\"mid\":\"u1002\",\"name\":\"Ann\",\"photoUrl\":\"\"},{\"memberNo\":-1,\"mid\":\"u2001\",\"name\":\"Bob\",\"photoUrl\":\"\"}]}";

    /// <param name="operatorData">edits to the server's operator data (null: as shipped); no server when noServer</param>
    public Play(string account = Account, Func<string, string> operatorData = null, bool editor = false, bool noServer = false,
        SystemLanguage language = SystemLanguage.English, Action<GameServer.Server> before = null)
    {
        Directory.CreateDirectory(dir);
        Host.Reset();
        HSPStandIn.Reset();
        File.WriteAllText(Path.Combine(dir, "line.json"), account);
        string url = "http://127.0.0.1:" + FreePort() + "/";
        if (!noServer)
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

    /// <summary>What the screen shows now.</summary>
    public string Screen() { return string.Join("\n", Start.Commands.ScreenLines()); }

    /// <summary>Logs in to the lobby (J1-J8) and waits for it to settle.</summary>
    public Play ToLobby()
    {
        Run("wait 12");
        return this;
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Start.Commands.Print = Console.WriteLine;
        if (Server != null) Server.Stop();
        Host.Reset();
        HSPStandIn.Reset();
        try { Directory.Delete(dir, true); } catch (IOException) { }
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
