// The lobby's jobs (issue 6) through the start's builders and commands against the stand-in server:
// entering, the start-up queue, notice, event, new week, gifts, ranking, hearts, items, starting a
// game, options, and the server-error popups.
using System;
using System.Collections.Generic;
using System.IO;
using lormevex;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    const string L = "SceneLobby/lobbyManager/", Msg = "SceneManager/messagePopup/";

    // The player (1001) with three LINE friends who play and one who does not.
    const string Friends = "{\"memberNo\":1001,\"mid\":\"u1001\",\"nickname\":\"Me\",\"photoUrl\":\"\",\"guest\":false,\"friends\":[" +
        "{\"memberNo\":1002,\"mid\":\"u1002\",\"name\":\"Ann\",\"photoUrl\":\"\"},{\"memberNo\":1003,\"mid\":\"u1003\",\"name\":\"Ren\",\"photoUrl\":\"\"}," +
        "{\"memberNo\":1004,\"mid\":\"u1004\",\"name\":\"Kai\",\"photoUrl\":\"\"},{\"memberNo\":-1,\"mid\":\"u2001\",\"name\":\"Bob\",\"photoUrl\":\"\"}]}";

    static bool Tappable(Play p, string path) { return p.Screen().Contains(path + " *"); }

    // Taps OK through the start-up queue as a player would (up to the popup whose button is `until`); returns what each popup said, in order.
    static List<string> Queue(Play p, string until = null)
    {
        List<string> seen = new List<string>();
        string[,] popups = { { Msg + "buttonOk", Msg + "label_message" }, { L + "lastweekPopup/buttonClose", null },
            { L + "noticePopup/buttonOk", L + "noticePopup/labelNotice" }, { L + "eventPopup/buttonOk", L + "eventPopup/labelNotice" } };
        // At most 12 taps; the loop stops early once `until` is tappable.
        for (int n = 0; n < 12 && !(until != null && Tappable(p, until)); n++)
        {
            int i = 0;
            while (i < popups.GetLength(0) && !Tappable(p, popups[i, 0])) i++;
            // Nothing tappable means the queue has ended.
            if (i == popups.GetLength(0)) break;
            // The last week popup has no text label, so it is recorded as "LASTWEEK".
            seen.Add(popups[i, 1] == null ? "LASTWEEK" : p.Label(popups[i, 1]));
            p.Run("click " + popups[i, 0], "wait 1");
        }
        return seen;
    }

    [Fact]
    public void J11_LobbyOpensWithMyInfoBadgeAndEventButton()
    {
        using (var p = new Play(Friends))
        {
            // Ann plays and then sends 1001 a heart, which gives the message count of 1 checked
            // below.
            string ann = p.Played("1002", 100, "1001");
            p.Call("game", new { cmd = "ToS_SENDLIFE", userId = "1002", accessToken = ann, friendId = "1001", winning = "N" });
            p.ToRanking();
            Assert.Equal("1", p.Label(L + "myInfo/_level"));
            Assert.Equal("0%", p.Label(L + "myInfo/_exp"));
            Assert.Equal("15", p.Label(L + "myInfo/gold_n"));
            Assert.Equal("3000", p.Label(L + "myInfo/money_n"));
            Assert.Equal("1", p.Label(L + "messageCount/label_count"));
            Assert.True(Tappable(p, L + "buttonEvent"));
            // Only the ranking is up: every other popup is put away.
            Assert.DoesNotContain(L + "itemPopup/", p.Screen());
            Assert.DoesNotContain(L + "optionPopup/", p.Screen());
        }
        // With an empty eventPopup option there is no event button, and no message count label
        // appears.
        using (var p = new Play(operatorData: Play.Op(o => o["eventPopup"] = "")))
        {
            p.ToRanking();
            Assert.Null(p.Label(L + "messageCount/label_count"));
            Assert.False(Tappable(p, L + "buttonEvent"));
        }
    }

    [Fact]
    public void J12_StartupQueueRunsInOrderAndEndsOnTheRanking()
    {
        using (var p = new Play())
        {
            p.ToLobby();
            // Labels show line breaks as a literal backslash-n, hence the "\\n" in the expected
            // texts.
            Assert.Equal(new[] { "Friend's LINE nickname\\nmay be different\\nfrom the registered\\nlibrary-name by yourself.",
                "Welcome! Send hearts to your friends and climb this week's ranking.", "This week: invite a friend and get gold.",
                "Welcome! Here are 5 gold." }, Queue(p));
            Assert.True(Tappable(p, L + "rankPopup/buttonStart"));
            Assert.True(Tappable(p, L + "buttonOption"));
        }
    }

    [Fact]
    public void J5_TheServersNotifyMessagesShowAsChainedConfirms()
    {
        using (var p = new Play(operatorData: Play.Op(o =>
        {
            // The notice, event and gifts are all removed, so the queue holds only the nickname
            // warning and the two messages.
            o["notice"] = ""; o["eventMode"] = 0; o["systemGifts"] = new JObject();
            o["notifyMessages"] = new JArray("Maintenance tonight.", "New boxes next week!");
        })))
        {
            p.ToLobby();
            Assert.Equal(new[] { "Friend's LINE nickname\\nmay be different\\nfrom the registered\\nlibrary-name by yourself.",
                "Maintenance tonight.", "New boxes next week!" }, Queue(p));
            Assert.True(Tappable(p, L + "rankPopup/buttonStart"));
        }
        // Closed while the start-up queue still runs, the popup hides; the notices wait for its end.
        using (var p = new Play(operatorData: Play.Op(o =>
        {
            o["eventMode"] = 0; o["systemGifts"] = new JObject();
            o["notifyMessages"] = new JArray("Maintenance tonight.", "New boxes next week!");
        })))
        {
            p.ToLobby();
            Assert.Equal(new[] { "Friend's LINE nickname\\nmay be different\\nfrom the registered\\nlibrary-name by yourself.",
                "Welcome! Send hearts to your friends and climb this week's ranking.", "Maintenance tonight.", "New boxes next week!" }, Queue(p));
        }
        // The OK that opens a waiting notice still takes the gift.
        using (var p = new Play(operatorData: Play.Op(o =>
        {
            o["notice"] = ""; o["eventMode"] = 0;
            o["notifyMessages"] = new JArray("Maintenance tonight.");
        })))
        {
            p.ToLobby();
            Assert.Contains("Welcome! Here are 5 gold.", Queue(p, L + "rankPopup/buttonStart"));
            Assert.Equal("Maintenance tonight.", p.Label(Msg + "label_message"));
            p.Run("click " + Msg + "buttonOk", "wait 2");
            // The 15 includes the 5 gold gift, so that OK accepted the gift.
            Assert.Equal("15", p.Label(L + "myInfo/gold_n"));
        }
    }

    [Fact]
    public void J13_NoticeShowsAndItsLinkOpensOnOk()
    {
        // The notice has three "@"-separated fields: the last is the text shown, the middle is the
        // link opened on OK.
        using (var p = new Play(operatorData: Play.Op(o => o["notice"] = "0@http://notice.example/news@Big news today")))
        {
            p.ToLobby();
            p.Run("click " + Msg + "buttonOk", "wait 1");
            Assert.Equal("Big news today", p.Label(L + "noticePopup/labelNotice"));
            string printed = p.Run("click " + L + "noticePopup/buttonOk", "wait 1");
            Assert.Contains("OpenURL http://notice.example/news", printed);
            Assert.Null(p.Label(L + "noticePopup/labelNotice"));
        }
    }

    [Fact]
    public void J14_EventShowsOnceADayInMode1AndFromItsButton()
    {
        using (var p = new Play(operatorData: Play.Op(o => o["eventPopup"] = "1@http://event.example/?u=@Invite and win")))
        {
            // Already seen today: the queue skips it, the event button still opens it.
            PlayerPrefs.SetInt(OptionConfig.EVENT_DATE + "1001", DateTime.Now.Day);
            p.ToRanking();
            p.Run("click " + L + "buttonEvent", "wait 1");
            Assert.Equal("Invite and win", p.Label(L + "eventPopup/labelNotice"));
            // The link ends in "?u=", and the member number 1001 is appended to it.
            Assert.Contains("OpenURL http://event.example/?u=1001", p.Run("click " + L + "eventPopup/buttonOk", "wait 1"));
            Assert.True(Tappable(p, L + "rankPopup/buttonStart"));
        }
        using (var p = new Play(operatorData: Play.Op(o => o["eventPopup"] = "1@http://event.example/?u=@Invite and win")))
        {
            p.ToLobby();
            Assert.Contains("Invite and win", Queue(p));
            // Showing the event in the queue stores today's day for this member.
            Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt(OptionConfig.EVENT_DATE + "1001"));
        }
    }

    [Fact]
    public void J14_ImageEventDownloadsItsPictureAndOkOpensItsLink()
    {
        using (var p = new Play(operatorData: Play.Op(o => o["eventPopup"] = "3@{server}image/event.png@http://event.example/page")))
        {
            PlayerPrefs.SetInt(OptionConfig.EVENT_DATE + "1001", DateTime.Now.Day);
            p.ToRanking();
            p.Run("click " + L + "buttonEvent", "wait 1");
            // The server's blank 600x300 picture, drawn 530 high.
            Assert.Contains("texture " + L + "eventPopup/imageLoader  600x300 at 1060x530", p.Screen());
            Assert.Contains("OpenURL http://event.example/page", p.Run("click " + L + "eventPopup/buttonOk", "wait 1"));
            Assert.DoesNotContain(L + "eventPopup/imageLoader", p.Screen());
        }
    }

    [Fact]
    public void J15_NewWeekShowsTheMessageThenLastWeeksRankingOfTheFriendsWhoScored()
    {
        using (var p = new Play(Friends))
        {
            p.Played("1001", 3000, "1002", "1003");
            p.Played("1002", 5000, "1001");
            // Moving the server clock 7 days ahead makes the lobby see a new week.
            DateTime later = DateTime.UtcNow.AddDays(7);
            p.Server.Clock = () => later;
            p.ToLobby();
            // The queue stops once the last week popup can be closed; the message shown just
            // before it is the new-week notice.
            List<string> seen = Queue(p, L + "lastweekPopup/buttonClose");
            Assert.Equal("A new week has begun!", seen[seen.Count - 1]);
            string g = L + "lastweekPopup/lastweekGrid/grid/";
            Assert.Equal("Ann", p.Label(g + "0/label_nickname"));
            Assert.Equal("5,000", p.Label(g + "0/label_score"));
            Assert.Equal("Me", p.Label(g + "1/label_nickname"));
            Assert.Contains(g + "1/board  ranking bg2_1", p.Screen());
            // Ren never scored himself, so he is left out of last week's ranking.
            Assert.DoesNotContain("Ren", p.Screen());
            // Running the queue again starts with the last week popup itself.
            Assert.Equal("LASTWEEK", Queue(p)[0]);
            Assert.True(Tappable(p, L + "rankPopup/buttonStart"));
        }
    }

    [Fact]
    public void J16_GoldGiftsAreOfferedAndAcceptedOneByOne()
    {
        using (var p = new Play(Friends, Play.Op(o => o["rules"]["startGold"] = 100)))
        {
            string ann = p.Played("1002", 100, "1001");
            p.Call("game", new { cmd = "ToS_GIFTGOLDTO", userId = "1002", accessToken = ann, friendId = "1001", giftItem = "GOLD" });
            p.ToLobby();
            List<string> seen = Queue(p);
            Assert.Contains("Welcome! Here are 5 gold.", seen);
            Assert.Contains("Ann sent you 50 gold.", seen);
            // 155 = 100 start gold + 5 welcome gift + 50 from Ann.
            Assert.Equal("155", p.Label(L + "myInfo/gold_n"));
            Assert.Equal(155, GAME_DATA.gold);
        }
    }

    [Fact]
    public void J17_WeeklyRankingByScoreWithTopThreeNoScoreAndInviteRow()
    {
        DateTime now = new DateTime(2026, 12, 14, 0, 0, 0, DateTimeKind.Utc).AddHours(-2.5);
        using (var p = new Play(Friends, before: s => s.Clock = () => now))
        {
            p.Played("1001", 3000, "1002", "1003", "1004");
            p.Played("1002", 5000, "1001");
            p.Played("1003", 800, "1001");
            p.ToRanking();
            string g = L + "rankPopup/rankGrid/grid/";
            // Rows are ordered by score, highest first; a friend without a score comes last.
            string[] names = { "Ann", "Me", "Ren", "Kai" }, scores = { "5,000", "3,000", "800", "No Score" };
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(names[i], p.Label(g + i + "/label_nickname"));
                Assert.Equal(scores[i], p.Label(g + i + "/label_score"));
            }
            // Only the top three rows carry a toprank label; the fourth row shows a plain rank.
            Assert.Equal("1", p.Label(g + "0/label_toprank"));
            Assert.Equal("3", p.Label(g + "2/label_toprank"));
            Assert.Null(p.Label(g + "3/label_toprank"));
            Assert.Equal("4", p.Label(g + "3/label_rank"));
            // The own row has no heart button; the invite row closes the list.
            Assert.Contains(g + "1/board  ranking bg2_1", p.Screen());
            Assert.False(Tappable(p, g + "1/buttonSendHeart"));
            Assert.True(Tappable(p, g + "0/buttonSendHeart"));
            Assert.True(Tappable(p, g + "4/buttonAddFriend"));
            // The server's clock stands two and a half hours before the weekly reset (Monday 00:00 UTC).
            Assert.Matches(@"^02H +(29|30)M +\d\dS$", p.Label(L + "rankPopup/remainTime"));
        }
        // Friends' photos load one after another past a skipped "404" address.
        using (var p = new Play(Friends))
        {
            // Fills the empty photoUrl of the named friend with an image address on the server.
            Func<string, string, string, string> photo = (json, name, file) =>
                json.Replace("\"name\":\"" + name + "\",\"photoUrl\":\"\"", "\"name\":\"" + name + "\",\"photoUrl\":\"" + p.Server.Url + "image/" + file + "\"");
            // Ren's picture fails to load; Kai's row must still get its picture afterwards.
            p.SetAccount(photo(photo(photo(Friends, "Ann", "ann.png"), "Ren", "404.png"), "Kai", "kai.png"));
            p.ToRanking();
            string g = L + "rankPopup/rankGrid/grid/";
            Assert.Equal("Kai", p.Label(g + "2/label_nickname"));
            Assert.Contains("texture " + g + "2/photo  600x300", p.Screen());
        }
    }

    [Fact]
    public void J19_HeartsRefillOnTheTimerAndPlusOpensTheHeartStore()
    {
        DateTime now = DateTime.UtcNow;
        using (var p = new Play(operatorData: Play.Op(o => { o["rules"]["startLife"] = 3; o["rules"]["lifeSeconds"] = 1; }),
            before: s => s.Clock = () => now))
        {
            p.ToRanking();
            string h = L + "rankPopup/heartDisplay/";
            // Hearts are indexed from 0, so heart2 present and heart3 absent means three hearts.
            Assert.Contains(h + "heart2  ", p.Screen());
            Assert.DoesNotContain(h + "heart3  ", p.Screen());
            // With lifeSeconds 1 the countdown reads 00:00 or 00:01.
            Assert.Matches(@"^00:0[01]$", p.Label(h + "addnum"));
            // The countdown runs on the device's clock; once it is out the lobby asks the server (LIFETICK).
            now = now.AddSeconds(5);
            // The countdown follows real time, so the test actually sleeps past it while the
            // server clock is moved 5 s ahead.
            System.Threading.Thread.Sleep(2100);
            p.Run("wait 2");
            Assert.Equal(5, GAME_DATA.life);
            Assert.Equal("MAX", p.Label(h + "addnum"));
            p.Run("click " + h + "buttonHeartAdd", "wait 1");
            Assert.True(Tappable(p, L + "heartPopup/buttonBuy1"));
        }
    }

    [Fact]
    public void J20_ItemsEquipUpToThreePlusSpecialAndThePreviewFollows()
    {
        using (var p = new Play(operatorData: Play.Op(o => o["gameOptions"]["ITEMLV"] = "HINT:1,HEART:1,STAR:1,TIME:1,COMBO:1,SUPERSTAR:1")))
        {
            p.ToRanking();
            string i = L + "itemPopup/";
            p.Run("click " + L + "rankPopup/buttonStart", "wait 1");
            foreach (int n in new[] { 0, 1, 2, 3, 5 }) p.Run("click " + i + "ListItems" + n + "/button", "wait 0.5");
            // Three slots: the fourth pick stays out; the special slot takes SUPERSTAR.
            Assert.Contains(i + "equipItems2/icon  item_03", p.Screen());
            // The appended "\n" makes the match end at the icon name, so a longer name such as
            // item_04G cannot satisfy it.
            Assert.Contains(i + "ListItems3/icon  item_04\n", p.Screen() + "\n");
            Assert.Contains(i + "ListItems5/icon  item_06G", p.Screen());
            p.Run("wait 2");
            // The three equipped items cost 300, 500 and 800 in money; SUPERSTAR costs 3 of the 15
            // gold.
            Assert.Equal((3000 - 300 - 500 - 800).ToString(), p.Label(L + "myInfo/money_n"));
            Assert.Equal((15 - 3).ToString(), p.Label(L + "myInfo/gold_n"));
            // Tapping an equipped slot takes the item off again.
            p.Run("click " + i + "equipItems0/button", "wait 2");
            Assert.Contains(i + "ListItems0/icon  item_01\n", p.Screen() + "\n");
            // Taking off the first item refunds its 300.
            Assert.Equal((3000 - 500 - 800).ToString(), p.Label(L + "myInfo/money_n"));
        }
        using (var p = new Play())
        {
            p.ToRanking();
            p.Run("click " + L + "rankPopup/buttonStart", "wait 1");
            // With default options this player sees item 1 at Lv.2 and cannot pick it.
            Assert.Equal("Lv.2", p.Label(L + "itemPopup/ListItems1/level"));
            Assert.False(Tappable(p, L + "itemPopup/ListItems1/button"));
        }
    }

    [Fact]
    public void J21_StartSendsTheItemsAndFadesIntoTheGame()
    {
        using (var p = new Play())
        {
            p.ToRanking();
            p.Run("click " + L + "rankPopup/buttonStart", "wait 1", "click " + L + "itemPopup/ListItems0/button", "wait 0.5",
                "click " + L + "itemPopup/buttonStart", "wait 0.3");
            Assert.Contains(L + "heartAnim/heart", p.Screen());
            p.Run("wait 4");
            Assert.Contains("SceneGame/gameManager/", p.Screen());
            Assert.Equal("HINT", GAME_DATA.usingItems);
            // One heart is spent on starting (5 to 4), and 300 is spent on HINT (3000 to 2700).
            Assert.Equal(4, GAME_DATA.life);
            Assert.Equal(2700, GAME_DATA.money);
        }
    }

    [Fact]
    public void J21_ShortOfCubesOrGoldAsksToBuyThem()
    {
        // 100 money cannot pay for HINT, which costs 300.
        using (var p = new Play(operatorData: Play.Op(o => o["rules"]["startMoney"] = 100)))
        {
            p.ToRanking();
            p.Run("click " + L + "rankPopup/buttonStart", "wait 1", "click " + L + "itemPopup/ListItems0/button", "wait 0.5",
                "click " + L + "itemPopup/buttonStart", "wait 1");
            Assert.Equal(Defines.SystemMessage(Defines.SystemEnum.NOMONEY).Replace("\n", "\\n"), p.Label(Msg + "label_message"));
            p.Run("click " + Msg + "buttonOk", "wait 1");
            Assert.True(Tappable(p, L + "moneyPopup/buttonBuy1"));
        }
        using (var p = new Play(operatorData: Play.Op(o =>
        {
            // No system gifts means no 5 gold arrives, and 2 gold cannot pay the 3 that SUPERSTAR
            // costs.
            o["rules"]["startGold"] = 2; o["systemGifts"] = new JObject();
            o["gameOptions"]["ITEMLV"] = "HINT:1,HEART:1,STAR:1,TIME:1,COMBO:1,SUPERSTAR:1";
        })))
        {
            p.ToRanking();
            p.Run("click " + L + "rankPopup/buttonStart", "wait 1", "click " + L + "itemPopup/ListItems5/button", "wait 0.5",
                "click " + L + "itemPopup/buttonStart", "wait 1");
            Assert.Equal(Defines.SystemMessage(Defines.SystemEnum.NOGOLD).Replace("\n", "\\n"), p.Label(Msg + "label_message"));
            p.Run("click " + Msg + "buttonOk", "wait 1");
            Assert.True(Tappable(p, L + "goldPopup/buttonBuy1"));
            // A refused start spends no heart.
            Assert.Equal(5, GAME_DATA.life);
        }
    }

    [Fact]
    public void J22_NoHeartsShowsHowToGetThem()
    {
        using (var p = new Play(operatorData: Play.Op(o => o["rules"]["startLife"] = 0)))
        {
            p.ToRanking();
            p.Run("click " + L + "rankPopup/buttonStart", "wait 1", "click " + L + "itemPopup/buttonStart", "wait 1");
            Assert.Equal(Defines.HeartWant[0], p.Label(L + "heartmsgPopup/labels0"));
            Assert.True(Tappable(p, L + "heartmsgPopup/buttonHeartStore"));
            p.Run("click " + L + "heartmsgPopup/buttonExit", "wait 1");
            Assert.True(Tappable(p, L + "itemPopup/buttonStart"));
        }
    }

    [Fact]
    public void J24_OptionsShowTheVersionAndInJapaneseTheBalances()
    {
        using (var p = new Play())
        {
            p.ToRanking();
            p.Run("click " + L + "buttonOption", "wait 1");
            Assert.Equal("Current Version : 1.0.0", p.Label(L + "optionPopup/label1"));
            Assert.Null(p.Label(L + "optionPopup/label2"));
        }
        using (var p = new Play(language: SystemLanguage.Japanese))
        {
            p.ToRanking();
            p.Run("click " + L + "buttonOption", "wait 1");
            Assert.Contains("無償 : 15", p.Label(L + "optionPopup/label2"));
            Assert.Contains("無償 : 3000", p.Label(L + "optionPopup/label2"));
        }
    }

    [Fact]
    public void J25_MusicAndEffectsToggleAreKeptAndReachTheChannels()
    {
        using (var p = new Play())
        {
            p.ToRanking();
            string o = L + "optionPopup/";
            p.Run("click " + L + "buttonOption", "wait 1", "click " + o + "checkMusic", "wait 0.5");
            AudioSource[] ch = SoundControl.instance.GetComponents<AudioSource>();
            Assert.DoesNotContain(o + "checkMusic/checkSprite", p.Screen());
            // Channel 2 carries the music; channels 0 and 1 carry the effects.
            Assert.Equal(0f, ch[2].volume);
            Assert.Equal(1f, ch[0].volume);
            p.Run("click " + o + "checkEffect", "wait 0.5");
            Assert.Equal(0f, ch[0].volume);
            Assert.Equal(0f, ch[1].volume);
            // The setting is written to the prefs file, so it is kept across runs.
            Assert.Contains("music\t0", File.ReadAllText(Host.PlayerPrefsPath));
            p.Run("click " + o + "checkMusic", "wait 0.5");
            Assert.Contains(o + "checkMusic/checkSprite", p.Screen());
            Assert.Equal(1f, ch[2].volume);
        }
    }

    [Fact]
    public void J26_NewsAndHelpOpenTheWebview()
    {
        using (var p = new Play())
        {
            p.ToRanking();
            p.Run("click " + L + "buttonOption", "wait 1");
            Assert.Contains("LINE webview " + Defines.URL_NEWS, p.Run("click " + L + "optionPopup/buttonNews", "wait 0.5"));
            Assert.Contains("LINE webview " + Defines.URL_HELP, p.Run("click " + L + "optionPopup/buttonHelp", "wait 0.5"));
        }
    }

    [Fact]
    public void ServerErrorInTheLobbyShowsItsPopupAndReturnsToTheTitle()
    {
        using (var p = new Play())
        {
            p.ToRanking();
            // With the server stopped, opening the options fails and shows the reconnect popup.
            p.Server.Stop();
            p.Run("click " + L + "buttonOption", "wait 3");
            Assert.Equal("Internet environment unstable.\\nReconnecting.", p.Label(Msg + "label_message"));
            p.Run("click " + Msg + "buttonOk", "wait 3");
            Assert.Contains("SceneTitle/", p.Screen());
            Assert.DoesNotContain("SceneLobby/", p.Screen());
        }
    }
}
