// The lobby's friends, mail and stores (J18, J27-J32, J36), driven through the start against the
// stand-in server and the LINE stand-in; friends are other players who log in to the same server.
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class FriendsAndStoresTests
{
    /// <summary>
    /// Path prefixes of the lobby and of the shared message popup, as printed by the screen dump.
    /// </summary>
    const string L = "SceneLobby/lobbyManager/", Msg = "SceneManager/messagePopup/";

    static string Account(int no, string name, bool guest, params string[] friends)
    {
        return "{\"memberNo\":" + no + ",\"mid\":\"u" + no + "\",\"nickname\":\"" + name + "\",\"photoUrl\":\"\",\"guest\":" + (guest ? "true" : "false") +
            ",\"friends\":[" + string.Join(",", friends) + "]}";
    }

    /// <summary>
    /// A negative number stands for a friend with no game account: the mid falls back to u2001,
    /// e.g. Friend(-1, "Bob") gives "u2001", which J27 expects in the LINE message.
    /// </summary>
    static string Friend(int no, string name) { return "{\"memberNo\":" + no + ",\"mid\":\"u" + (no < 0 ? 2001 : no) + "\",\"name\":\"" + name + "\",\"photoUrl\":\"\"}"; }

    /// <summary>
    /// Ann and Cal are friends with accounts, and each lists Me back; Bob has none, so only he can
    /// be invited.
    /// </summary>
    static readonly string Me = Account(1001, "Me", false, Friend(1002, "Ann"), Friend(1003, "Cal"), Friend(-1, "Bob"));
    static readonly string Ann = Account(1002, "Ann", false, Friend(1001, "Me"));
    static readonly string Cal = Account(1003, "Cal", false, Friend(1001, "Me"));

    /// <summary>Waits (at most 8 s) until the screen shows `what`.</summary>
    static void WaitFor(Play p, string what)
    {
        // 32 waits of 0.25 s give the 8 s limit; the assert after the loop reports what the screen
        // showed.
        for (int i = 0; i < 32 && !p.Screen().Contains(what); i++) p.Run("wait 0.25");
        Assert.Contains(what, p.Screen());
    }

    static int Gold(Play p) { return int.Parse(p.Label(L + "myInfo/gold_n")); }

    /// <summary>The path of the ranking row showing a nickname.</summary>
    static string Row(Play p, string nickname)
    {
        // Group 1 is the row path up to the row index, e.g.
        // "SceneLobby/lobbyManager/rankPopup/rankGrid/grid/3".
        Match m = Regex.Match(p.Screen(), "label  (" + Regex.Escape(L) + "rankPopup/rankGrid/grid/\\d+)/label_nickname  \"" + nickname + "\"");
        Assert.True(m.Success, nickname + " is not in the ranking");
        return m.Groups[1].Value;
    }

    [Fact]
    public void J18_HeartToAFriendSendsTheLineMessageAndCoolsTheButtonDown()
    {
        // Ann logs in first so the shared server knows her, and Me's ranking then has a row for
        // her.
        using (Play ann = new Play(Ann).ToRanking())
        using (Play p = new Play(Me, server: ann.Server).ToRanking())
        {
            string row = Row(p, "Ann");
            Assert.Contains(row + "/buttonSendHeart *  button_sendHeart", p.Screen());
            p.Run("click " + row + "/buttonSendHeart", "wait 0.5");
            Assert.Equal("Send a heart to Ann?", p.Label(Msg + "label_message"));
            string printed = p.Run("click " + Msg + "buttonYes", "wait 1");
            Assert.Contains("LINE message to 1002: Me sent you a heart!", printed);
            // After sending, the row shows the second sprite and loses the "*" the dump showed
            // before the click.
            Assert.Contains(row + "/buttonSendHeart  button_sendHeart2", p.Screen());
            // The cooldown left on the button reads one hour.
            Assert.Equal("1H0M", p.Label(row + "/label_time"));
        }
    }

    [Fact]
    public void J27_InviteListInvitesAFriendWhoDoesNotPlayAndDropsTheRow()
    {
        using (Play p = new Play(Me).ToRanking())
        {
            p.Run("click " + L + "buttonInvite", "wait 1");
            string grid = L + "invitePopup/inviteGrid/grid/";
            Assert.Equal("Invite your LINE friends and get gold.", p.Label(grid + "0/label_text"));
            // Row 0 is the banner text; Bob is the first friend row.
            Assert.Equal("Invite Bob to play", p.Label(grid + "1/label_text"));
            p.Run("click " + grid + "1/buttonInvite", "wait 0.5");
            Assert.Equal("Invite Bob to play?", p.Label(Msg + "label_message"));
            Assert.Contains("LINE message to u2001: Me invites you to play!", p.Run("click " + Msg + "buttonYes", "wait 1"));
            Assert.DoesNotContain(grid + "1/buttonInvite", p.Screen());
            // Invited: the next list leaves Bob out.
            p.Run("click " + L + "invitePopup/buttonClose", "wait 1", "click " + L + "buttonInvite", "wait 1");
            Assert.DoesNotContain("Bob", p.Screen());
        }
    }

    [Fact]
    public void J28_MailListsHeartsReceivedAndReceivingCreditsThemAndEmptiesTheBadge()
    {
        using (Play me = new Play(Me).ToRanking())
        using (Play ann = new Play(Ann, server: me.Server).ToRanking())
        {
            ann.Run("click " + Row(ann, "Me") + "/buttonSendHeart", "wait 0.5", "click " + Msg + "buttonYes", "wait 1");
            using (Play cal = new Play(Cal, server: me.Server).ToRanking())
            {
                cal.Run("click " + Row(cal, "Me") + "/buttonSendHeart", "wait 0.5", "click " + Msg + "buttonYes", "wait 1");
                // A fresh session as Me logs in after both hearts were sent, so its lobby counts
                // the two mails.
                using (Play p = new Play(Me, server: me.Server).ToRanking())
                {
                    string mail = L + "mailPopup/", hearts = mail + "heartDisplay/addnum";
                    Assert.Equal("2", p.Label(L + "messageCount/label_count"));
                    p.Run("click " + L + "buttonMail", "wait 1");
                    // The two mails may come in either order, so either text is accepted.
                    Assert.Contains(p.Label(mail + "mailGrid/0/label_text"), new[] { "Ann sent you a heart.", "Cal sent you a heart." });
                    Assert.NotNull(p.Label(mail + "mailGrid/1/label_text"));
                    // Hearts start full; received hearts go beyond the maximum and show as +1,
                    // then +2.
                    Assert.Equal("MAX", p.Label(hearts));
                    p.Run("click " + mail + "mailGrid/0/buttonGetMail", "wait 1");
                    Assert.Equal("+1", p.Label(hearts));
                    Assert.Equal("1", p.Label(L + "messageCount/label_count"));
                    Assert.NotNull(p.Label(mail + "mailGrid/0/label_text"));
                    p.Run("click " + mail + "buttonReceiveAll", "wait 1");
                    Assert.Equal("+2", p.Label(hearts));
                    Assert.DoesNotContain(mail + "mailGrid/", p.Screen());
                    Assert.DoesNotContain(L + "messageCount/label_count", p.Screen());
                    p.Run("click " + mail + "buttonClose", "wait 1", "click " + L + "buttonMail", "wait 1");
                    // An empty mailbox shows the no-message popup instead of the list.
                    Assert.Equal(Defines.SystemMessage(Defines.SystemEnum.NOMESSAGE), p.Label(Msg + "label_message"));
                }
            }
        }
    }

    [Fact]
    public void J29_GoldStoreListsBagsAndABuyIsRefusedUnlessPaid()
    {
        using (Play p = new Play(Me).ToRanking())
        {
            p.Run("click " + L + "buttonGold", "wait 1");
            string store = L + "goldPopup/";
            // Bag 0 is 17 gold for ¥100; bag 4 holds 730.
            Assert.Equal("x17", p.Label(store + "bags0"));
            Assert.Equal("¥100", p.Label(store + "prices0"));
            Assert.Equal("x730", p.Label(store + "bags4"));
            int gold = Gold(p);
            // Without a payment on record the server refuses the buy and the gold stays unchanged.
            p.Run("click " + store + "buttonBuy1", "wait 1");
            Assert.Equal("Client action not permitted.", p.Label(Msg + "label_message"));
            p.Run("click " + Msg + "buttonOk", "wait 1");
            Assert.Equal(gold, Gold(p));
            HSPStandIn.Paid = true;
            Assert.True(p.Server.Pay("1001", "a_10201_17gold"));
            p.Run("click " + store + "buttonBuy1", "wait 2");
            Assert.Equal(gold + 17, Gold(p));
            Assert.DoesNotContain(Msg + "label_message", p.Screen());
        }
    }

    [Fact]
    public void J30_CubesBoughtWithGoldAndTooLittleGoldOffersTheGoldStore()
    {
        using (Play p = new Play(Me).ToRanking())
        {
            p.Run("click " + L + "buttonMoney", "wait 1");
            int gold = Gold(p), cubes = int.Parse(p.Label(L + "myInfo/money_n"));
            p.Run("click " + L + "moneyPopup/buttonBuy1", "wait 0.5");
            // One gold buys 1,000 cubes.
            Assert.Equal("Purchase 1,000 Qubes.", p.Label(Msg + "label_message"));
            p.Run("click " + Msg + "buttonYes", "wait 1");
            Assert.Equal(Defines.SystemMessage(Defines.SystemEnum.BUYMONEY_COMPLETE), p.Label(Msg + "label_message"));
            p.Run("click " + Msg + "buttonOk", "wait 2");
            Assert.Equal(gold - 1, Gold(p));
            Assert.Equal(cubes + 1000, int.Parse(p.Label(L + "myInfo/money_n")));
            // After one gold is spent, too little is left for the fifth offer, so the refusal
            // appears.
            p.Run("click " + L + "moneyPopup/buttonBuy5", "wait 0.5");
            // The dump writes a line break as the two characters \n, so the expected text is
            // escaped the same way.
            Assert.Equal(Defines.SystemMessage(Defines.SystemEnum.NOGOLD_TO_BUYMONEY).Replace("\n", "\\n"), p.Label(Msg + "label_message"));
            // Answering yes to the refusal opens the gold store.
            p.Run("click " + Msg + "buttonYes", "wait 1");
            Assert.Contains(L + "goldPopup/buttonBuy1 *", p.Screen());
        }
    }

    [Fact]
    public void J31_HeartsBoughtWithGoldAndTooLittleGoldOffersTheGoldStore()
    {
        using (Play p = new Play(Me).ToRanking())
        {
            p.Run("click " + L + "rankPopup/heartDisplay/buttonHeartAdd", "wait 1");
            string store = L + "heartPopup/";
            int gold = Gold(p);
            Assert.Equal("MAX", p.Label(store + "heartDisplay/addnum"));
            p.Run("click " + store + "buttonBuy1", "wait 0.5");
            Assert.Equal("Purchase 1 Hearts.", p.Label(Msg + "label_message"));
            p.Run("click " + Msg + "buttonYes", "wait 1");
            Assert.Equal(Defines.SystemMessage(Defines.SystemEnum.BUYHEART_COMPLETE), p.Label(Msg + "label_message"));
            p.Run("click " + Msg + "buttonOk", "wait 2");
            Assert.Equal(gold - 1, Gold(p));
            Assert.Equal("+1", p.Label(store + "heartDisplay/addnum"));
            // The larger offer costs more than the gold left, so yes again leads to the gold
            // store.
            p.Run("click " + store + "buttonBuy5", "wait 0.5", "click " + Msg + "buttonYes", "wait 1");
            Assert.Contains(L + "goldPopup/buttonBuy1 *", p.Screen());
        }
    }

    [Fact]
    public void J32_FiftyGoldGoToAFriendAndWithoutFiftyLeftTheNextGiftIsRefused()
    {
        // Ann's session creates the server, so the raised start gold of 60 applies to Me too: 60 -
        // 50 leaves 10, short of the next 50-gold gift.
        Func<string, string> rich = d => d.Replace("\"startGold\": 10", "\"startGold\": 60");
        using (Play ann = new Play(Ann, operatorData: rich).ToRanking())
        using (Play p = new Play(Me, server: ann.Server).ToRanking())
        {
            int gold = Gold(p);
            string row = L + "giftPopup/giftGrid/grid/0/";
            p.Run("click " + L + "buttonGift", "wait 1");
            Assert.StartsWith("Ann", p.Label(row + "label_text"));
            p.Run("click " + row + "buttonGift", "wait 0.5");
            // The confirmation names the friend in quotes.
            Assert.Contains("'Ann'", p.Label(Msg + "label_message"));
            p.Run("click " + Msg + "buttonYes", "wait 1");
            Assert.Equal(string.Format(Defines.SystemMessage(Defines.SystemEnum.GIFT_COMPLETE), "Ann").Replace("\n", "\\n"), p.Label(Msg + "label_message"));
            p.Run("click " + Msg + "buttonOk", "wait 2");
            Assert.Equal(gold - 50, Gold(p));
            p.Run("click " + row + "buttonGift", "wait 0.5");
            Assert.Equal(Defines.SystemMessage(Defines.SystemEnum.NOGOLD_TO_GIFT).Replace("\n", "\\n"), p.Label(Msg + "label_message"));
        }
    }

    [Fact]
    public void J36_AnotherMemberOnResumeReturnsToTheTitleAndLogsThatMemberIn()
    {
        using (Play p = new Play(Me).ToRanking())
        {
            p.Run("pause", "wait 1");
            File.WriteAllText(HSPStandIn.DataPath, Ann);
            p.Run("resume");
            WaitFor(p, "SceneTitle/labelStatus");
            p.ToRanking();
            Row(p, "Ann");
            // The game now talks to the server as Ann's member number.
            Assert.Equal("1002", DevServer.memberNo);
        }
    }

    [Fact]
    public void J36_J7_LineMaintenanceOnResumeReturnsToTheTitleWhichSaysSo()
    {
        using (Play p = new Play(Me).ToRanking())
        {
            p.Run("pause", "wait 1");
            // The resumed login reports a LINE error code, which the game shows as the maintenance
            // message.
            File.WriteAllText(HSPStandIn.DataPath, Me.Replace("\"guest\":false", "\"guest\":false,\"loginResult\":8197")); // 0x2005
            p.Run("resume", "wait 1");
            string said = LineErrorMsg.me.eng[1000019].Replace("\n", "\\n");
            Assert.Equal(said, p.Label(Msg + "label_message"));
            p.Run("click " + Msg + "buttonOk");
            // After OK the title's status line repeats the same text.
            WaitFor(p, "SceneTitle/labelStatus  \"" + said + "\"");
        }
    }

    [Fact]
    public void J27_J36_AGuestAskedToInviteIsMappedAndLoggedInAgainWithFriends()
    {
        using (Play ann = new Play(Ann).ToRanking())
        using (Play p = new Play(Account(1001, "Me", true, Friend(1002, "Ann")), server: ann.Server).ToRanking())
        {
            // Logged in as a guest, Me's ranking does not list Ann.
            Assert.DoesNotContain("\"Ann\"", p.Screen());
            // Inviting as a guest sends the game back to the title to map the account, with no
            // invite popup.
            p.Run("click " + L + "buttonInvite");
            WaitFor(p, "SceneTitle/labelStatus");
            Assert.DoesNotContain(L + "invitePopup", p.Screen());
            p.ToRanking();
            // After logging in again, the friend list reaches the ranking.
            Row(p, "Ann");
        }
    }
}
