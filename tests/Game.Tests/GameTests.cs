// The game itself (J39-J49, J53), driven through the start: the player's press/release of the
// drop button, waits, Escape, pause/resume, and what the screen shows.
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    const string G = "SceneGame/gameManager/", Drop = G + "DropButton";

    static GameManager Gm { get { return GameManager.Instance; } }

    static object Get(object o, string field)
    {
        // GetField returns null for a renamed or missing field, so GetValue then throws and every
        // test reading that field fails.
        return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    }

    /// <summary>
    /// The boxed field is cast to Sint first and then converted; unboxing the object straight to
    /// int would throw InvalidCastException.
    /// </summary>
    static int Floor { get { return (Sint)Get(Gm, "floor"); } }

    /// <summary>
    /// All four must hold at once, and touchDelay must be exactly 0f, so a delay that is still
    /// counting down keeps this false.
    /// </summary>
    static bool CanDrop { get { return Gm.isGame && Gm.DropButton.active && (bool)Get(Gm, "isLandBox") && (float)(Sfloat)Get(Gm, "touchDelay") == 0f; } }

    static float PrevX { get { return (Sfloat)Get(Gm, "prevboxX"); } }

    /// <summary>Waits, as a player watching the angel would, until it swings where `at` wants and a box can drop; drops it and waits for it to land.</summary>
    static void DropWhen(Play p, Func<float, bool> at)
    {
        // Polls at most 300 × 0.03 s, about 9 s. If the angel never reaches a matching x, the loop
        // still ends and the box drops wherever the angel is, as long as one can drop.
        for (int i = 0; i < 300 && !(CanDrop && at(Gm.angel.transform.position.x)); i++) p.Run("wait 0.03");
        Assert.True(CanDrop, "no box could drop");
        // Press and release in one run make a single tap; holding the button instead keeps
        // dropping during fever or a magnet run (see J41).
        p.Run("press " + Drop, "release " + Drop);
        // Waits up to 150 × 0.03 s = 4.5 s and returns even without a landing, so callers assert
        // the outcome they need.
        for (int i = 0; i < 150 && !(bool)Get(Gm, "isLandBox"); i++) p.Run("wait 0.03");
    }

    /// <summary>Drops each box when the angel holds it within `near` of the tower's top box (4: a good landing).</summary>
    static void Stack(Play p, int boxes, float near = 4f) { for (int i = 0; i < boxes; i++) DropWhen(p, x => Math.Abs(x - PrevX) <= near); }

    /// <summary>
    /// Stops after 80 single drops even if the floor is never reached, so a tower that keeps
    /// missing cannot hang the test.
    /// </summary>
    static void StackTo(Play p, int floor) { for (int i = 0; i < 80 && Floor < floor; i++) Stack(p, 1); }

    /// <summary>Drops a box far from the tower (after any magnet run or fever, which would not let it miss).</summary>
    static void Miss(Play p)
    {
        // Up to 20 good landings are spent until both the magnet run and the fever are over.
        for (int i = 0; i < 20 && (Gm.magnetEffect.isPlay || Gm.gaugebar.IsFullGauge()); i++) Stack(p, 1);
        // 80 away from the top box, well outside a good landing of 4.
        DropWhen(p, x => Math.Abs(x - PrevX) > 80f);
    }

    /// <summary>The player (1001) has played on the server before (no tutorial), then logs in and enters a game.</summary>
    static Play ServerGame(Action<JObject> edit, params int[] items)
    {
        Play p = new Play(operatorData: Play.Op(edit));
        p.Played("1001", 10000, "1002");
        p.ToGame(items);
        return p;
    }

    /// <summary>Editor dev mode (an experienced player, all items), into a game until the drop button works.</summary>
    static Play Game(params int[] items)
    {
        Play p = new Play(editor: true);
        p.ToGame(items);
        // A trailing " *" is how the screen marks a tappable node, the same mark Tappable reads in
        // the lobby tests.
        p.Until(Drop + " *", 10f);
        return p;
    }

    [Fact]
    public void J39_EnteringScrollsTheNoticeShowsReadyThenGoThenTheDropButtonWorksWithTheServersOptionsAndTheItemsOn()
    {
        // The server's success zone (BZS/BZE) takes in a box far from the tower; all items from level 1.
        using (Play p = ServerGame(o => { o["gameNotice"] = "Mind the wind!"; o["gameOptions"]["BZS"] = o["gameOptions"]["BZE"] = "200";
            o["gameOptions"]["ITEMLV"] = "HINT:1,HEART:1,STAR:1,TIME:1,COMBO:1,SUPERSTAR:1"; }, 4, 1))
        {
            // Taken before the wait, so a smaller x later proves the label moved left.
            float noticeX = Gm.notice.label.transform.localPosition.x;
            string seen = p.Until(Drop + " *", 10f);
            Assert.True(seen.IndexOf(G + "readyStart/ready") < seen.IndexOf(G + "readyStart/start"));
            Assert.True(seen.IndexOf(G + "readyStart/start") < seen.IndexOf(Drop + " *"));
            // The server's game notice scrolls in from the right.
            Assert.Contains(G + "notice/label  \"Mind the wind!\"", p.Until("Mind the wind!", 10f));
            Assert.True(Gm.notice.label.transform.localPosition.x < noticeX);
            // Items 4 and 1 were taken in; they bring the combo buff and the four lives checked
            // here.
            Assert.Contains(G + "buffCombo", p.Screen());
            Assert.Equal(100, (int)Gm.combo.score);
            Assert.Equal(4, (int)(Sint)Get(Gm, "life"));
            Assert.Equal("0", p.Label(G + "floorDisplay/display"));
            Stack(p, 1);
            Assert.Equal("1", p.Label(G + "floorDisplay/display"));
            // A drop 80 away still counts as floor 2 because the success zone was widened to 200.
            DropWhen(p, x => Math.Abs(x - PrevX) > 80f);
            Assert.Equal("2", p.Label(G + "floorDisplay/display"));
        }
    }

    [Fact]
    public void J39_TheServersFractionalOptionsReadTheSameOnADeviceWhoseDecimalSeparatorIsAComma()
    {
        // The old culture is kept so the finally can restore it; otherwise later tests on this
        // thread would run under fr-FR.
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        // Under fr-FR the decimal separator is a comma, so culture-dependent parsing would not
        // read "0.02" as 0.02.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
        try
        {
            using (Play p = ServerGame(o => { o["gameOptions"]["ASS"] = "0.02"; }))
            {
                p.Until(Drop + " *", 10f);
                Assert.Equal(0.02f, (float)Defines.AngelSpeedStart);
                Stack(p, 1);
                Assert.Equal("1", p.Label(G + "floorDisplay/display"));
            }
        }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void J40_ANewPlayersFirstGameIsTheTutorialWhoseEndStartsTheTimer()
    {
        using (Play p = new Play())
        {
            p.ToGame();
            string seen = p.Until("Now touch the screen", 10f);
            Assert.Contains(G + "talkBox/label  \"Hello", seen);
            Assert.Contains(G + "notice/label  \"Stack as high as you can!\"", seen);
            // Up to 9000 ticks of 0.03 s, about 270 s, dropping only when the angel is within 10
            // of the top box.
            for (int i = 0; i < 9000 && Gm.isTutorial; i++)
            {
                if (CanDrop && Math.Abs(Gm.angel.transform.position.x - PrevX) <= 10f) p.Run("press " + Drop, "release " + Drop);
                p.Run("wait 0.03");
                // The screen is sampled every 15 ticks so that short-lived tutorial texts end up
                // in `seen`.
                if (i % 15 == 0) seen += p.Screen() + "\n";
                // While the tutorial runs, the timer stays at 60.
                if (Gm.isTutorial) Assert.Equal("60", p.Label(G + "gameTimer/number"));
            }
            Assert.False(Gm.isTutorial);
            Assert.Contains("Magnet Qube", seen);
            Assert.Contains(G + "gameLife/lifeAnims2", seen);
            p.Run("wait 2");
            // Only after the tutorial has ended does the timer count down.
            Assert.True(int.Parse(p.Label(G + "gameTimer/number")) < 59);
        }
    }

    [Fact]
    public void J41_TheBoxDropsFromTheSwingingAngelAndHoldingDuringFeverOrAMagnetRunKeepsDropping()
    {
        using (Play p = Game())
        {
            // The idle angel's loop comes back to its first frame after its last.
            UISprite body = Gm.angel.animBody.GetComponent<UISprite>();
            string frames = "";
            // Keeps the last character of the sprite name every 0.1 s for 4 s. A "3" followed by a
            // "1" is the wrap, which assumes single-digit frame suffixes with 3 as the last frame.
            for (int i = 0; i < 40; i++) { p.Run("wait 0.1"); frames += body.spriteName.Substring(body.spriteName.Length - 1); }
            Assert.Contains("31", frames);
            Stack(p, 1);
            p.Run("wait 0.5");
            float x = Gm.angel.transform.position.x;
            // The angel has swung away from the top box, so the drop position below can be told
            // apart from the tower's.
            Assert.NotEqual(PrevX, x);
            p.Run("press " + Drop, "release " + Drop, "wait 0.1");
            Assert.DoesNotContain(G + "angel/box/image", p.Screen());
            GameObject box = Gm.boxManager.boxs[1];
            Assert.True(box.active);
            // The dropped box falls straight down from where the angel was at the press.
            Assert.Equal(x, box.transform.position.x, 1);
            Assert.Equal(x, Gm.angel.transform.position.x, 1);
            for (int i = 0; i < 40 && !Gm.gaugebar.IsFullGauge(); i++) Stack(p, 1);
            Assert.True(Gm.gaugebar.IsFullGauge());
            int floor = Floor;
            // Held for 3 s during fever, the button keeps dropping: at least three floors are
            // gained.
            p.Run("press " + Drop, "wait 3");
            Assert.True(Floor >= floor + 3, "floor " + Floor + " from " + floor);
            p.Run("release " + Drop);
        }
        // Seeded("MS") leaves a magnet box on the angel at floor 5; stacking it starts the magnet
        // run.
        using (Play p = Seeded("MS"))
        {
            Stack(p, 1);
            int floor = Floor;
            p.Run("press " + Drop, "wait 3");
            Assert.True(Floor >= floor + 3, "floor " + Floor + " from " + floor);
            p.Run("release " + Drop);
        }
    }

    static int Sugar(Play p) { return int.Parse(p.Label(G + "sugarUI/number")); }

    [Fact]
    public void J42_ALandedBoxStacksOnTheTowerAndAMissFallsWithTheDiveBelowFloor5()
    {
        using (Play p = Game())
        {
            Stack(p, 2);
            Assert.Equal("2", p.Label(G + "floorDisplay/display"));
            Transform b0 = Gm.boxManager.boxs[0].transform, b1 = Gm.boxManager.boxs[1].transform;
            // Each floor sits 75 above the one below it.
            Assert.Equal(b0.position.y + 75f, b1.position.y, 1);
            Assert.True(Math.Abs(b0.position.x - b1.position.x) <= 4f);
            Miss(p);
            string seen = p.Until(G + "diveAnimation  dive", 10f);
            Assert.Contains(G + "diveAnimation  dive", seen);
            Assert.Equal("2", p.Label(G + "floorDisplay/display"));
            // The missed third box at index 2 is not kept.
            Assert.False(Gm.boxManager.boxs[2].active);
        }
    }

    [Fact]
    public void J43_EachBoxScores10000PlusTheComboBonusDoubledWithTheComboItem()
    {
        using (Play p = Game(4))
        {
            // A near of 10 is wider than a good landing but still keeps the combo going.
            Stack(p, 3, 10f);
            Assert.Equal("3", p.Label(G + "combo/number"));
            Assert.Equal("+150[FFFF00]x2[-]", p.Label(G + "combo/bonus"));
            // 30500 is 3 × 10000 plus 500 of doubled combo bonus.
            Assert.Equal("30500", p.Label(G + "score"));
            // After 2.5 s the combo lapses, so the next box counts as combo 1 and adds exactly
            // 10000.
            p.Run("wait 2.5");
            Stack(p, 1, 10f);
            Assert.Equal(1, Gm.combo.GetCombo());
            Assert.Equal("40500", p.Label(G + "score"));
        }
    }

    [Fact]
    public void J44_GoodLandingsFillTheGaugeAndFeverDropsSugarBoxesUntilItIsUsedUp()
    {
        using (Play p = Game())
        {
            Stack(p, 3);
            Assert.Contains(G + "good  good", p.Screen());
            Assert.True(Gm.gaugebar.slider.sliderValue > 0f);
            for (int i = 0; i < 40 && !Gm.gaugebar.IsFullGauge(); i++) Stack(p, 1);
            string s = p.Screen();
            Assert.Contains(G + "feverLife/life4", s);
            Assert.Contains(G + "scroll/blackWindow", s);
            Assert.Matches("angel/box/image  box_(sugar|gold)", s);
            Stack(p, 5);
            p.Run("wait 1.5");
            Assert.False(Gm.gaugebar.IsFullGauge());
            Assert.DoesNotContain(G + "feverLife/life0", p.Screen());
        }
    }

    /// <summary>A game whose server options make every seeded box (from floor 5) of one kind.</summary>
    static Play Seeded(string option)
    {
        // The chosen option is 40 and the other two are 0, so every seeded box is of one kind.
        Play p = ServerGame(o => { foreach (string k in new[] { "MS", "SS", "DD" }) o["gameOptions"][k] = k == option ? "40" : "0"; });
        p.Until(Drop + " *", 10f);
        // Floor 5 is reached so the box now on the angel is the first seeded one.
        StackTo(p, 5);
        return p;
    }

    [Fact]
    public void J45_MagnetStarDoubleAndSuperstarBoxes()
    {
        using (Play p = Seeded("MS"))
        {
            Assert.Contains("angel/box/image  box_magnet", p.Screen());
            Stack(p, 1);
            Assert.Contains(G + "scroll/depth1/magnetEffect", p.Screen());
            int floor = Floor;
            // During the magnet run a far drop still lands and adds a floor.
            DropWhen(p, x => Math.Abs(x - PrevX) > 80f);
            Assert.Equal(floor + 1, Floor);
        }
        using (Play p = Seeded("SS"))
        {
            Assert.Contains("angel/box/image  box_super", p.Screen());
            Stack(p, 1);
            // One box of this kind fills the gauge by itself.
            Assert.True(Gm.gaugebar.IsFullGauge());
        }
        using (Play p = Seeded("DD"))
        {
            Assert.Contains("angel/box/image  box_double", p.Screen());
            int floor = Floor;
            Stack(p, 1);
            // This box counts as two floors.
            Assert.Equal(floor + 2, Floor);
        }
        using (Play p = Game(5))
        {
            Assert.Contains("angel/box/image  box_gold", p.Screen());
            Stack(p, 1);
            // No more presses after this box: the tower must grow past floor 15 on its own within
            // 10 s.
            p.Run("wait 10");
            Assert.True(Floor > 15, "floor " + Floor);
        }
    }

    [Fact]
    public void J46_TheTimerRunsFromTheFirstDropAndCloseLandingsAddTimeUpTo60()
    {
        using (Play p = Game())
        {
            // No box has dropped yet, so the timer has not started.
            p.Run("wait 3");
            Assert.Equal("60", p.Label(G + "gameTimer/number"));
            Stack(p, 1);
            p.Run("wait 5");
            // Five seconds after the first drop the timer reads 55.
            Assert.Equal("55", p.Label(G + "gameTimer/number"));
            float end = (Sfloat)Get(Gm.gameTimer, "endTime");
            Stack(p, 1);
            float x = Gm.boxManager.boxs[1].transform.position.x;
            // A close landing moves endTime by 2 × 0.7 × (1 − |x| / 100) seconds: x = 0 adds 1.4
            // s, x = 10 adds 1.26 s. Checked to 3 decimals.
            Assert.Equal(2f * 0.7f * (1f - Math.Abs(x) / 100f), (Sfloat)Get(Gm.gameTimer, "endTime") - end, 3);
            // Twelve more close landings must not push the remaining time above 60.
            for (int i = 0; i < 12; i++) Stack(p, 1);
            p.Run("wait 0.1");
            Assert.True((Sfloat)Get(Gm.gameTimer, "remainTime") <= 60f);
        }
    }

    [Fact]
    public void J47_ReachingAFriendsMarkerKnocksItOffAndCollectsSugar()
    {
        // A fixed box order: a DOUBLE box landing just below the marker would knock it off early.
        UnityEngine.Random.seed = 7;
        using (Play p = Game())
        {
            int lowest = int.MaxValue;
            // The number after "Friend_" is the floor of that marker; the lowest one is reached
            // first.
            foreach (Transform t in Gm.friendView.transform) lowest = Math.Min(lowest, int.Parse(t.name.Substring("Friend_".Length)));
            Assert.Contains("friendView/Friend_" + lowest + "/nickname", p.Screen());
            // Stopping one floor short makes the next box the one that reaches the marker.
            StackTo(p, lowest - 1);
            Assert.Equal(0, Sugar(p));
            Stack(p, 1);
            Assert.Contains(G + "boomani/spriteanim  boom", p.Screen());
            p.Run("wait 2");
            Assert.DoesNotContain("friendView/Friend_" + lowest + "/", p.Screen());
            Assert.True(Sugar(p) > 0);
        }
    }

    [Fact]
    public void J48_LivesFromFloor10AMissTakesOneTheLastEndsTheGame()
    {
        // The HEART item: four lives, each miss shows one heart fewer.
        using (Play p = Game(1))
        {
            // Up to floor 9 no hearts are shown; lives start at floor 10.
            StackTo(p, 9);
            Assert.DoesNotContain(G + "gameLife/lifeAnims0", p.Screen());
            StackTo(p, 10);
            for (int hearts = 4; hearts > 0; hearts--)
            {
                // Two seconds let the heart animation settle before the screen is read.
                p.Run("wait 2");
                string s = p.Screen();
                // With n hearts left, lifeAnims(n−1) is the top heart shown and lifeAnims(n) is
                // absent.
                Assert.Contains(G + "gameLife/lifeAnims" + (hearts - 1), s);
                Assert.DoesNotContain(G + "gameLife/lifeAnims" + hearts, s);
                Assert.True(Gm.isGame);
                Miss(p);
            }
            Assert.False(Gm.isGame);
            Assert.True(Gm.isEndGameByLife);
            Assert.DoesNotContain(Drop, p.Screen());
        }
    }

    [Fact]
    public void J49_TimeUpGivesTheTimeItemsFiveSecondsThenTimeUp()
    {
        using (Play p = Game(3))
        {
            Stack(p, 1);
            // 61 s outlasts the 60 s timer; the time item keeps the game going instead of ending
            // it.
            p.Run("wait 61");
            Assert.Contains(G + "gameTimer/sprite  timegauge_item", p.Screen());
            Assert.True(Gm.isGame);
            string seen = p.Until(G + "timeUp  timeUp", 10f);
            Assert.Contains(G + "timeUp  timeUp", seen);
            Assert.False(Gm.isGame);
        }
    }

    [Fact]
    public void J53_PauseResumeRestartAndExit()
    {
        using (Play p = Game())
        {
            Stack(p, 1);
            p.Run("click " + G + "PauseButton", "wait 3");
            string s = p.Screen();
            Assert.Contains(G + "pausePopup/buttonResume *", s);
            Assert.DoesNotContain(Drop, s);
            // The label is read while paused; it must not change over the next 3 s.
            string t = p.Label(G + "gameTimer/number");
            p.Run("wait 3");
            Assert.Equal(t, p.Label(G + "gameTimer/number"));
            p.Run("click " + G + "pausePopup/buttonResume", "wait 2.1");
            Assert.NotEqual(t, p.Label(G + "gameTimer/number"));
            // Escape opens the pause popup just as the pause button does.
            p.Run("key Escape");
            Assert.Contains(G + "pausePopup/buttonRestart *", p.Screen());
            p.Run("click " + G + "pausePopup/buttonRestart");
            Assert.Contains("SceneLobby/lobbyManager/itemPopup/buttonStart *", p.Until("itemPopup/buttonStart *", 10f));
            p.Run("click SceneLobby/lobbyManager/itemPopup/buttonStart");
            p.Until(Drop + " *", 10f);
            Stack(p, 1);
            // Sending the app to the background and back brings up the pause popup.
            p.Run("pause", "resume");
            Assert.Contains(G + "pausePopup/buttonExit *", p.Screen());
            p.Run("click " + G + "pausePopup/buttonExit");
            string lobby = p.Until("rankPopup/buttonStart *", 10f);
            Assert.Contains("SceneLobby/lobbyManager/rankPopup/buttonStart *", lobby);
            Assert.DoesNotContain("itemPopup/buttonStart *", p.Screen());
        }
    }
}
