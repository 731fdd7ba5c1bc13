// The start-up and title jobs (issue 5, J1-J10 and the editor's offline path) through the start's
// builders and commands: logo, scene loading, fades, quitting, the server check, login, its
// refusals and failures, and the guest's account mapping.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    const string Msg = "SceneManager/messagePopup/", Lobby = "SceneLobby/lobbyManager/";

    // Operator data with nothing queued in the lobby but the first-visit message.
    static readonly Func<string, string> Quiet = Play.Op(o => { o["notice"] = ""; o["eventMode"] = 0; o["systemGifts"] = new JObject(); });

    [Fact] // J1, J2
    public void LogoShowsASecondThenEveryScenesLoadsHiddenAndTheTitleBegins()
    {
        using (var p = new Play(noServer: true))
        {
            p.Run("wait 0.9");
            Assert.Equal("sprite SceneLogo/logo  logo", p.Screen());
            p.Run("wait 0.2");
            Assert.Contains("SceneManager/loadingUI/blackWindow  black", p.Screen());
            Assert.DoesNotContain("SceneLogo", p.Screen());
            p.Run("wait 0.2");
            string s = p.Screen();
            Assert.Contains("label  SceneTitle/labelStatus  \"IceQpick\"", s);
            Assert.DoesNotContain("loadingUI", s);
            Assert.NotNull(Start.Commands.Find("SceneLobby/lobbyManager"));
            Assert.NotNull(Start.Commands.Find("SceneGame/gameManager"));
            Assert.DoesNotContain("SceneLobby", s);
            Assert.DoesNotContain("SceneGame", s);
        }
    }

    [Fact] // J3
    public void SceneChangeFadesOutSwapsTheScenesAndFadesIn()
    {
        using (var p = new Play(editor: true, noServer: true))
        {
            List<string> frames = new List<string>();
            p.Run("wait 2");
            for (int i = 0; i < 40; i++) { p.Run("wait 0.05"); frames.Add(p.Screen()); }
            Func<string, bool> fading = s => s.Contains("SceneManager/blackWindow/sprite  black (alpha");
            int overTitle = frames.FindIndex(s => fading(s) && s.Contains("SceneTitle/"));
            int overLobby = frames.FindIndex(s => fading(s) && s.Contains("SceneLobby/"));
            Assert.InRange(overTitle, 0, 39);
            Assert.True(overLobby > overTitle);
            Assert.DoesNotContain(frames, s => s.Contains("SceneTitle/") && s.Contains("SceneLobby/"));
            string end = frames[39];
            Assert.Contains(Lobby + "rankPopup/buttonStart *", end);
            Assert.DoesNotContain("blackWindow", end);
            Assert.DoesNotContain("SceneTitle/", end);
        }
    }

    [Theory] // J4: on the title (before its server check) and in the lobby (the editor's offline path)
    [InlineData(false, 1.6, "SceneTitle/labelStatus")]
    [InlineData(true, 4, Lobby + "rankPopup/buttonStart")]
    public void EscapeAsksToQuitNoClosesYesQuits(bool editor, double at, string scene)
    {
        using (var p = new Play(editor: editor, noServer: true))
        {
            p.Run("wait " + at, "key Escape", "wait 0.1");
            Assert.Contains(scene, p.Screen());
            Assert.Contains("label  " + Msg + "label_message  \"Quit the game?\"", p.Screen());
            p.Run("click " + Msg + "buttonNo", "wait 0.1");
            Assert.DoesNotContain("Quit the game?", p.Screen());
            Assert.False(Host.QuitRequested);
            string printed = p.Run("key Escape", "wait 0.1", "click " + Msg + "buttonYes", "wait 1", "screen");
            Assert.True(Host.QuitRequested);
            Assert.Contains("Application.Quit", printed);
            Assert.DoesNotContain("--", printed); // the start ended: no command ran after the quit
        }
    }

    [Fact] // J6
    public void TitleShowsItsLabelAndTheServersTip()
    {
        using (var p = new Play(operatorData: Play.Op(o => { o["noticeMode"] = "2"; o["tip"] = "Stack them straight."; })))
        {
            p.Run("wait 1.5");
            Assert.Contains("label  SceneTitle/labelStatus  \"IceQpick\"", p.Screen());
            p.Run("wait 1.5");
            Assert.Contains("label  SceneTitle/todayTip/label  \"Stack them straight.\"", p.Screen());
        }
    }

    [Theory] // J7
    [InlineData("0", false, true)]
    [InlineData("1", true, true)]
    [InlineData("2", true, false)]
    [InlineData("3", true, false)]
    public void ServerCheckLogsInAsksShowsOrSendsToTheMarket(string mode, bool asks, bool logsIn)
    {
        using (var p = new Play(operatorData: Play.Op(o => { o["noticeMode"] = mode; o["noticeMsg"] = "Notice " + mode; })))
        {
            p.Run("wait 3");
            Assert.Equal(asks, p.Screen().Contains("label  " + Msg + "label_message  \"Notice " + mode + "\""));
            string printed = p.Run(asks ? "click " + Msg + "buttonOk" : "wait 0", "wait 4");
            Assert.Equal(logsIn, p.Screen().Contains(Lobby + "myInfo"));
            Assert.Equal(mode == "3", printed.Contains("OpenURL http"));
        }
    }

    [Fact] // J8
    public void LoginReachesTheLobbyWithTheServersWalletAndTheFriendsRanking()
    {
        using (var p = new Play(operatorData: Play.Op(o =>
        {
            o["notice"] = ""; o["eventMode"] = 0; o["systemGifts"] = new JObject();
            o["rules"]["startGold"] = 7; o["rules"]["startMoney"] = 4321; o["rules"]["startLife"] = 3;
        })))
        {
            p.Played("1002", 2500, "1001");
            p.Run("wait 5", "click " + Msg + "buttonOk", "wait 2");
            string s = p.Screen();
            Assert.Contains("label  " + Lobby + "myInfo/gold_n  \"7\"", s);
            Assert.Contains("label  " + Lobby + "myInfo/money_n  \"4321\"", s);
            Assert.Contains(Lobby + "rankPopup/heartDisplay/heart2  heart", s);
            Assert.DoesNotContain(Lobby + "rankPopup/heartDisplay/heart3", s);
            Assert.Contains("label  " + Lobby + "rankPopup/rankGrid/grid/0/label_nickname  \"Ann\"", s);
            Assert.Contains("label  " + Lobby + "rankPopup/rankGrid/grid/0/label_score  \"2,500\"", s);
            Assert.Contains("label  " + Lobby + "rankPopup/rankGrid/grid/1/label_nickname  \"Me\"", s);
            Assert.DoesNotContain("SceneTitle/", s);
        }
    }

    [Fact] // J9: no game server listening (10001, level 4): the title says so; the retry works once the server is up
    public void WithNoServerTheTitleSaysSoAndTheRetryLogsInOnceItIsUp()
    {
        using (var p = new Play(operatorData: Quiet, before: s => s.Stop()))
        {
            p.Run("wait 3");
            const string unstable = "label  " + Msg + "label_message  \"Internet environment unstable.\\nReconnecting.\"";
            Assert.Contains(unstable, p.Screen());
            p.Run("click " + Msg + "buttonOk", "wait 2");
            Assert.Contains(unstable, p.Screen()); // still down: said again
            Assert.DoesNotContain(Lobby, p.Screen());
            p.Server.Start(new Uri(p.Server.Url).Port);
            p.Run("click " + Msg + "buttonOk", "wait 3");
            Assert.Contains(Lobby + "myInfo", p.Screen());
        }
    }

    [Fact] // J7, J9: a client older than the server's lowest version is refused (104) with the client's own message; OK opens the store
    public void AnOlderClientIsToldToUpdateAndOkOpensTheStore()
    {
        using (var p = new Play(operatorData: Play.Op(o => o["minClientVersion"] = "1.1")))
        {
            p.Run("wait 3");
            Assert.Equal(lormevex.ErrorMsgString.getErrStr(104).msg.Replace("\n", "\\n"), p.Label(Msg + "label_message"));
            Assert.Contains("OpenURL http", p.Run("click " + Msg + "buttonOk", "wait 3"));
            Assert.DoesNotContain(Lobby, p.Screen());
        }
    }

    [Fact] // J9: a refusal with 170 shows its popup; OK unregisters (REMOVEDATA) and shows the login button again
    public void RestrictedAccountIsToldThenUnregisteredAndGetsTheButtonAgain()
    {
        using (var p = new Play(operatorData: Play.Op(o => o["restricted"] = new JArray("1001"))))
        {
            p.Run("wait 4");
            Assert.Contains("label  " + Msg + "label_message  \"restricted account\"", p.Screen());
            Assert.DoesNotContain("SceneTitle/buttonLogin", p.Screen());
            string token = (string)typeof(LormevexServer).GetField("accesstoken", System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance).GetValue(LormevexServer.instance);
            p.Call("game", new { cmd = "ToS_LIFETICK", userId = "1001", accessToken = token });
            p.Run("click " + Msg + "buttonOk", "wait 1");
            Assert.Contains("button SceneTitle/buttonLogin *", p.Screen());
            var gone = Assert.Throws<InvalidOperationException>(() => p.Call("game", new { cmd = "ToS_LIFETICK", userId = "1001", accessToken = token }));
            Assert.Contains("\"errCode\":106", gone.Message);
        }
    }

    [Theory] // J10: a guest who has logged in before is offered account mapping, then logs in again; a new guest goes straight in
    [InlineData(true)]
    [InlineData(false)]
    public void ReturningGuestIsOfferedAccountMappingThenLogsIn(bool returning)
    {
        using (var p = new Play(account: Play.Account.Replace("\"guest\":false", "\"guest\":true"), operatorData: Quiet))
        {
            if (returning) PlayerPrefs.SetInt("FirstLogin", 1);
            bool offered = false;
            for (int i = 0; i < 28; i++) { p.Run("wait 0.25"); offered |= p.Screen().Contains("button SceneTitle/buttonLogin *"); }
            Assert.Equal(returning, offered);
            Assert.Contains(Lobby + "myInfo", p.Screen());
            // The login after the mapping is a LINE member's: the LINE friend who plays is in the ranking.
            p.Run("click " + Msg + "buttonOk", "wait 2");
            Assert.Contains(Lobby + "rankPopup/buttonStart *", p.Screen());
            Assert.Equal(returning, p.Screen().Contains("/label_nickname  \"Ann\""));
        }
    }

    [Fact] // run as in the editor: the title reaches the lobby on the code's offline dev path with no server
    public void InTheEditorTheTitleReachesTheLobbyWithNoServer()
    {
        using (var p = new Play(editor: true, noServer: true))
        {
            p.Run("wait 4");
            string s = p.Screen();
            Assert.Contains(Lobby + "rankPopup/buttonStart *", s);
            Assert.Contains("label  " + Lobby + "rankPopup/rankGrid/grid/0/label_nickname  \"userid9\"", s);
            Assert.Contains("label  " + Lobby + "myInfo/_level  \"30\"", s);
        }
    }
}
