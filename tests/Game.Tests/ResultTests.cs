// The end of a game and what the lobby shows after it (J50-J52, J54, J33-J35, J23), driven through the start.
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ResultTests
{
    /// <summary>
    /// In the screen text, a path followed by " *" is how these tests wait for a button and check
    /// that it is offered.
    /// </summary>
    const string Lobby = "SceneLobby/lobbyManager/", G = "SceneGame/gameManager/", Msg = "SceneManager/messagePopup/",
        Drop = G + "DropButton", Result = Lobby + "resultPopup/";

    /// <summary>The player (1001, friend of Ann 1002) has played before with this score, so no tutorial; then logs in and starts a game.</summary>
    static Play Game(Play p, int before, params int[] items)
    {
        // Seeding before login makes every run draw the same Random sequence, which the swing
        // positions and score checks depend on.
        Random.seed = 7;
        // The history and Ann's friendship go in before the login inside ToGame, so the game
        // starts with them.
        p.Played("1001", before, "1002");
        return p.ToGame(items);
    }

    static float BoxX { get { return GameManager.Instance.angel.box.transform.position.x; } }

    /// <summary>
    /// This is the x where the first box of a game was released. Each Stack that starts at floor 0
    /// resets it, and later drops and Miss aim by it.
    /// </summary>
    static float tower;

    /// <summary>Drops where the player watching the swing sees the box over the tower (the first anywhere); each lands.</summary>
    static void Stack(Play p, int boxes)
    {
        for (int n = 0; n < boxes; n++)
        {
            // Display "0" means nothing has landed yet, so any x will do for the first box.
            bool first = p.Label(G + "floorDisplay/display") == "0";
            // Releasing within 4 units of the first box's x is close enough to land on the tower.
            DropWhen(p, x => first || Mathf.Abs(x - tower) < 4f);
            if (first) tower = BoxX;
            p.Run("click " + Drop, "wait 1");
        }
    }

    /// <summary>Drops far from the tower; each misses.</summary>
    static void Miss(Play p, int boxes)
    {
        for (int n = 0; n < boxes; n++)
        {
            // More than 100 units from the tower is far enough that the box falls past it.
            DropWhen(p, x => Mathf.Abs(x - tower) > 100f);
            p.Run("click " + Drop, "wait 2");
        }
    }

    static void DropWhen(Play p, System.Func<float, bool> at)
    {
        // This polls at most 300 frames of 0.0333 s, about 10 seconds. If the condition never
        // holds, it returns without failing and the caller clicks anyway.
        for (int i = 0; i < 300 && !(p.Screen().Contains(Drop + " *") && at(BoxX)); i++) p.Run("wait 0.0333");
    }

    [Fact]
    public void J52_TheResultGoesToTheServerAndTheLobbyFadesIn()
    {
        using (Play p = new Play())
        {
            p.Played("1002", 50000, "1001");
            Game(p, 10000);
            Stack(p, 5);
            p.Run("wait 2");
            // Score and sugar are read now, before the lobby replaces the game scene.
            string score = p.Label(G + "score"), sugar = p.Label(G + "sugarUI/number");
            string seen = p.Until(Result + "buttonExit *");
            // Frames are separated by blank lines. One frame must show the black window mid-fade
            // together with the lobby, which is the fade-in.
            Assert.Contains(seen.Split("\n\n"), s => s.Contains("SceneManager/blackWindow/sprite  black (alpha") && s.Contains("SceneLobby/"));
            // FINISH reached the server: the player's recent score and the sugar, as cubes, are the server's now.
            string me = (string)p.Call("auth", new { cmd = "ToS_AUTH", userId = "1001", kakaoToken = "t", friends = new[] { "1002" } })["accessToken"];
            Assert.Equal(score, (string)p.Call("game", new { cmd = "ToS_INIT", userId = "1001", accessToken = me })["recentScore"]);
            // 3000 is the starting cubes. A game with 12 sugar must leave 3012.
            Assert.Equal(3000 + int.Parse(sugar), (int)p.Call("game", new { cmd = "ToS_ASSETDETAILS", userId = "1001", accessToken = me })["freeMoney"]);
        }
    }

    [Theory]
    [InlineData(false)] // the server is down
    [InlineData(true)]  // each FINISH reaches the server, but its reply is lost
    public void J52_AFailedSendIsRetriedOnceThenThePlayerIsAskedAndRetries(bool reached)
    {
        using (Play p = new Play())
        {
            Game(p, 10000);
            Stack(p, 2);
            // A stand-in on the server's port counts each FINISH, hands it on to the server (moved to another port) when it is
            // reached, and fails it (500).
            int port = new System.Uri(p.Server.Url).Port, finishes = 0;
            p.Server.Stop();
            var down = new System.Net.HttpListener();
            down.Prefixes.Add(p.Server.Url);
            down.Start();
            if (reached) p.Server.Start(0);
            new System.Threading.Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        System.Net.HttpListenerContext c = down.GetContext();
                        string body = new System.IO.StreamReader(c.Request.InputStream).ReadToEnd();
                        if (body.Contains("ToS_FINISH")) System.Threading.Interlocked.Increment(ref finishes);
                        if (reached)
                            using (var http = new System.Net.Http.HttpClient())
                            {
                                var content = new System.Net.Http.StringContent(body);
                                // The same content type is passed on, so the server parses the
                                // body as the client sent it.
                                content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse(c.Request.ContentType);
                                http.PostAsync(p.Server.Url + c.Request.Url.AbsolutePath.TrimStart('/'), content).Wait();
                            }
                        // The reply is 500 even after forwarding, so the client sees a failure
                        // although the server may have applied the finish.
                        c.Response.StatusCode = 500;
                        c.Response.Close();
                    }
                }
                catch (System.Exception) { } // closed
            }) { IsBackground = true }.Start();
            string seen = p.Until(Msg + "buttonOk *");
            // The listener must let go of the port before the server takes it back below.
            down.Close();
            Assert.Contains(Msg + "buttonOk *", seen);
            Assert.Equal(2, finishes); // the first failure is retried on its own, the second asks
            // The lobby must not load while the player is still being asked.
            Assert.DoesNotContain("SceneLobby/", p.Screen());
            // In the reached case the server is on another port. It is restarted on the client's
            // original port so the retry arrives.
            if (reached) p.Server.Stop();
            p.Server.Start(port);
            p.Run("click " + Msg + "buttonOk");
            Assert.Contains(Result + "buttonExit *", p.Until(Result + "buttonExit *", 10f));
        }
    }

    [Fact]
    public void J33_TheResultCountsUpAndBlinksBestOnANewRecord()
    {
        using (Play p = new Play())
        {
            Game(p, 10000);
            Stack(p, 3);
            string score = p.Label(G + "score"), sugar = p.Label(G + "sugarUI/number");
            string seen = p.Until(Result + "buttonExit *");
            // The moment the exit button appears, the count-up has not started.
            Assert.Equal("0", p.Label(Result + "scoreui"));
            // One second later it must show the final score.
            seen += p.Run("wait 1") + p.Screen();
            Assert.Equal(score, p.Label(Result + "scoreui"));
            // The best score is formatted with grouping, so 12345 shows as "12,345".
            Assert.Equal(int.Parse(score).ToString("#,###,###"), p.Label(Result + "label_best"));
            Assert.Equal("0", p.Label(Result + "label_bonus"));
            // Exp is the score divided by 1000, truncated, so 2500 gives "2".
            Assert.Equal((int.Parse(score) / 1000).ToString(), p.Label(Result + "label_exp"));
            Assert.Equal(sugar, p.Label(Result + "label_gold"));
            // Across two frames 0.3 s apart, the best title must at some point have alpha below
            // 0.9, which shows it blinking.
            Assert.Matches("title_name  result_bestScore \\(alpha 0\\.[0-8]", p.Screen() + p.Run("wait 0.3") + p.Screen());
        }
    }

    [Fact]
    public void J34_LevelUpShowsTheNewLevelItsBonusAndGold()
    {
        using (Play p = new Play())
        {
            Game(p, 90000);
            Stack(p, 3);
            p.Until(Result + "buttonExit *");
            // The wait of 1 lets the count-up finish before exit. The wait of 1.5 lets the
            // level-up popup open.
            p.Run("wait 1", "click " + Result + "buttonExit", "wait 1.5");
            Assert.Equal("2", p.Label(Lobby + "levelupPopup/ui_level"));
            Assert.Equal("1%", p.Label(Lobby + "levelupPopup/bonuspercent"));
            Assert.Equal("2", p.Label(Lobby + "levelupPopup/bonus2"));
            p.Run("click " + Lobby + "levelupPopup/buttonConfirm", "wait 1");
            Assert.Contains(Lobby + "itemPopup/buttonStart *", p.Screen());
        }
    }

    [Fact]
    public void J35_PassingAFriendShowsTheRankUpAndSendsACheerHeart()
    {
        using (Play p = new Play())
        {
            string ann = p.Played("1002", 20000, "1001");
            Game(p, 10000);
            Stack(p, 3);
            p.Until(Result + "buttonExit *");
            p.Run("wait 1", "click " + Result + "buttonExit", "wait 2");
            Assert.Equal("Ann", p.Label(Lobby + "rankupPopup/ui_nickname1"));
            Assert.Equal("20,000", p.Label(Lobby + "rankupPopup/ui_score1"));
            p.Run("click " + Lobby + "rankupPopup/buttonSendHeart", "wait 0.5", "click " + Msg + "buttonYes", "wait 1");
            Assert.Contains(Msg + "buttonOk *", p.Screen());
            p.Run("click " + Msg + "buttonOk", "wait 1");
            Assert.Contains(Lobby + "rankPopup/buttonStart *", p.Screen());
            // Ann's message list must carry the heart the player sent.
            Assert.Contains("passed your score", p.Call("game", new { cmd = "ToS_LIFEMSGLIST", userId = "1002", accessToken = ann })["messages"].ToString());
        }
    }

    /// <summary>A game with the HINT item lost by its lives, through the result to the lobby's offer of the item at the sale price.</summary>
    static Play LostByLives(Play p)
    {
        // Item index 0 is taken into the game.
        Game(p, 10000, 0);
        Stack(p, 10);
        // Misses continue for at most 10 rounds and stop once the drop button is gone, meaning the
        // lives are used up.
        for (int i = 0; i < 10 && p.Screen().Contains(Drop + " *"); i++) Miss(p, 1);
        p.Until(Result + "buttonExit *");
        p.Run("wait 1", "click " + Result + "buttonExit", "wait 1.5");
        // A level-up popup may or may not appear. It is dismissed so the discount offer is the
        // next thing shown.
        if (p.Screen().Contains(Lobby + "levelupPopup/buttonConfirm *")) p.Run("click " + Lobby + "levelupPopup/buttonConfirm", "wait 1");
        return p;
    }

    [Fact]
    public void J23_AGameLostByLivesWithAnItemOffersItAtTheSalePriceThenLockedOrOnCancelAsUsual()
    {
        using (Play p = LostByLives(new Play()))
        {
            Assert.Equal("300", p.Label(Lobby + "itemDiscountPopup/orgPriceLabel"));
            Assert.Equal("150!", p.Label(Lobby + "itemDiscountPopup/salePriceLabel"));
            p.Run("click " + Lobby + "itemDiscountPopup/buttonStart", "wait 1");
            string s = p.Screen();
            Assert.Contains(Lobby + "itemPopup/buttonStart *", s);
            // After the offer is taken, slot 0 of the list is no longer offered.
            Assert.DoesNotContain(Lobby + "itemPopup/ListItems0/button *", s);
        }
        using (Play p = LostByLives(new Play()))
        {
            // A tap on the filled slot takes the item out of the offer.
            p.Run("click " + Lobby + "itemDiscountPopup/equipItems0/button", "wait 0.5");
            Assert.DoesNotContain(Lobby + "itemDiscountPopup/equipItems0/icon", p.Screen());
            p.Run("click " + Lobby + "itemDiscountPopup/buttonClose", "wait 1");
            string s = p.Screen();
            Assert.Contains(Lobby + "itemPopup/buttonStart *", s);
            Assert.Contains(Lobby + "itemPopup/ListItems0/button *", s);
            // The screen text shows newlines as a literal "\n".
            Assert.Equal(Defines.ListItems[6].Replace("\n", "\\n"), p.Label(Lobby + "itemPopup/label"));
        }
        // Cubes left for the sale price (150) but not the full one (300) still take the offer.
        using (Play p = LostByLives(new Play(operatorData: Play.Op(o => { o["rules"]["startMoney"] = 500; o["rules"]["levelUpMoney"] = 0; }))))
        {
            p.Run("click " + Lobby + "itemDiscountPopup/buttonStart", "wait 1");
            Assert.Contains(Lobby + "itemPopup/buttonStart *", p.Screen());
        }
    }

    [Fact]
    public void J50_RebirthBoughtWithGoldCountsDownAndGivesFiveSeconds()
    {
        using (Play p = new Play())
        {
            Game(p, 10000);
            Stack(p, 10);
            p.Until(G + "itemRebirthPopup/buttonStart *");
            p.Run("click " + G + "itemRebirthPopup/buttonStart");
            string seen = p.Until(Drop + " *", 5f);
            // The 3-2-1's frames, each in turn (the placeholder atlas names them count1..count3 in play order).
            Assert.Matches(new Regex("spriteanim  count1\n.*spriteanim  count2\n.*spriteanim  count3\n", RegexOptions.Singleline), seen);
            // The timer may have ticked once since the game resumed, so 4 and 5 are both accepted.
            Assert.InRange(int.Parse(p.Label(G + "gameTimer/number")), 4, 5);
            Assert.Contains("gameTimer/sprite  timegauge_item", p.Screen());
            p.Until(Result + "buttonExit *");
            p.Run("wait 2");
            // Gold is expected to be 15 minus the rebirth's 3 plus 2 per level above 1. At level 2
            // that is 14.
            Assert.Equal((15 - 3 + 2 * (int.Parse(p.Label(Lobby + "myInfo/_level")) - 1)).ToString(), p.Label(Lobby + "myInfo/gold_n"));
        }
    }

    [Fact]
    public void J50_J54_WithoutTheGoldTheStoreOpensARefusedPurchaseShowsItsMessageAndDecliningEnds()
    {
        using (Play p = new Play())
        {
            Random.seed = 7;
            string me = p.Played("1001", 10000, "1002");
            p.Call("game", new { cmd = "ToS_SYSTEMGIFT", userId = "1001", accessToken = me, systemGiftCode = "SYSTEM:WELCOME" });
            foreach (int cubes in new[] { 12000, 5500 })
                p.Call("game", new { cmd = "ToS_BUYMONEY", userId = "1001", accessToken = me, moneyCount = cubes });
            p.ToGame();
            Stack(p, 10);
            p.Until(G + "itemRebirthPopup/buttonStart *");
            p.Run("click " + G + "itemRebirthPopup/buttonStart", "wait 0.5");
            Assert.Contains("Gold", p.Label(Msg + "label_message"));
            p.Run("click " + Msg + "buttonOk", "wait 0.5", "click " + G + "goldPopup/buttonBuy1", "wait 0.5");
            // The server refuses purchases started by the client, and the popup must show its
            // words.
            Assert.Equal("Client action not permitted.", p.Label(Msg + "label_message"));
            p.Run("click " + Msg + "buttonOk", "wait 0.5", "click " + G + "goldPopup/buttonClose", "wait 0.5");
            p.Run("click " + G + "itemRebirthPopup/buttonClose");
            // The limit is 20 s because declining runs the rest of the game to its end.
            Assert.Contains(Result + "buttonExit *", p.Until(Result + "buttonExit *", 20f));
        }
    }

    [Fact]
    public void J51_TheOwedFloorsStackThemselvesWithTheLevelBonus()
    {
        using (Play p = new Play())
        {
            // A score history this large gives the level bonus of 30% used below.
            Game(p, 85000000);
            Stack(p, 4);
            int score = int.Parse(p.Label(G + "score"));
            string seen = p.Until("SceneLobby/");
            // The final score adds 30% to the game's score, so 1000 becomes 1300.
            int total = (int)(score + score * 30 * 0.01f);
            Assert.Contains("floorDisplay/display  \"5\"", seen);
            Assert.Contains("score  \"" + total + "\"", seen);
            p.Until(Result + "buttonExit *");
            // The bonus label uses integer math, so 1234 gives 370.
            Assert.Equal((score * 30 / 100).ToString("#,###,###"), p.Label(Result + "label_bonus"));
        }
    }

    [Fact]
    public void J54_AnotherMemberReportedInTheGameReturnsToTheTitle()
    {
        using (Play p = new Play())
        {
            p.ToGame();
            Assert.Contains(G + "score", p.Screen());
            // The account becomes another member while the game is paused, and the resume must
            // notice it.
            p.SetAccount(Play.Account.Replace("\"memberNo\":1001", "\"memberNo\":1003"));
            p.Run("pause", "wait 1", "resume", "wait 1");
            string s = p.Screen();
            Assert.Contains("SceneTitle/labelStatus", s);
            Assert.DoesNotContain(G + "score", s);
        }
    }
}
