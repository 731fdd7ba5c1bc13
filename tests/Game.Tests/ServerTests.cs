// The game-server protocol as the client speaks it (LormevexServer, its connecter, WWW, JsonFx)
// against the stand-in server: the login chain, a game's START and FINISH, and the error paths.
using System;
using System.Collections.Generic;
using System.Linq;
using lormevex;
using UnityEngine;
using Xunit;

public class ServerTests
{
    readonly List<string> done = new List<string>(), errors = new List<string>();

    // Hears the client's own completion and error events, as DevServer does.
    void Listen()
    {
        LormevexServer.instance.onServerReqComplete += c => done.Add(c);
        LormevexServer.instance.onServerReqError += (c, m, code, lv) => errors.Add(c + " " + code + " " + lv);
    }

    [Fact]
    public void LoginChainFillsGameDataFromTheServer()
    {
        using (var p = new Play(operatorData: Play.Op(o =>
        {
            o["tip"] = "Tip of the day from the server";
            o["rules"]["startLife"] = 4; o["rules"]["startMoney"] = 4321; o["rules"]["startGold"] = 23;
        })))
        {
            p.ToLobby();
            Assert.NotNull(GameObject.Find("SceneLobby"));
            // SYSTEMSTART gave the tip and the AUTH address, AUTH the game server's address.
            Assert.Equal("Tip of the day from the server", GAME_DATA.todayTip);
            Assert.Equal(p.Server.Url + "auth", LormevexServer.instance.authURL);
            Assert.Equal(p.Server.Url + "game", LormevexServer.instance.gameServerURL);
            // INIT: the balances, the next heart's countdown, the level and the price lists.
            Assert.Equal(4, GAME_DATA.life);
            Assert.InRange(GAME_DATA.lifeTime, 1, 480);
            Assert.Equal(4321, GAME_DATA.money);
            Assert.Equal(23, GAME_DATA.gold);
            Assert.Equal(1, GAME_DATA.localUser.level);
            Assert.Equal(13, Shop.itemPriceList.Count);
            Assert.Equal("REBIRTH", Shop.itemPriceList[6].name);
            Assert.Equal(new[] { 1, 5, 10, 20, 50 }, Shop.lifePriceList.Select(x => x.amount));
            Assert.Equal(5, Shop.moneyPriceList.Count);
            Assert.Equal("¥100", Shop.goldPriceList[0].cash);
            Assert.StartsWith("HINT:1,", GAME_DATA.gameOptions["ITEMLV"]);
            // The friend who plays is in the ranking under the LINE name; the player is not among the friends.
            Assert.Equal(new[] { "1002" }, GAME_DATA.appFriendDic.Keys);
            Assert.Equal("Ann", GAME_DATA.appFriendDic["1002"].nickname);
        }
    }

    [Fact]
    public void StartThenFinishBringsBackTheScoresAndTheResult()
    {
        using (var p = new Play())
        {
            p.ToLobby();
            Listen();
            DevServer.sendStart(new[] { "HINT" });
            p.Run("wait 1");
            Assert.Equal(new[] { "START" }, done);
            Assert.Equal("HINT", GAME_DATA.usingItems);
            Assert.Equal(4, GAME_DATA.life);
            Assert.Equal(3000 - 300, GAME_DATA.money);

            DevServer.sendFinish(5000, 12);
            p.Run("wait 1");
            Assert.Equal(new[] { "START", "FINISH" }, done);
            Assert.Equal(5000, GAME_DATA.localUser.highScore);
            Assert.Equal(5000, GAME_DATA.localUser.recentScore);
            Assert.Equal(5000, PlayResult.FINALSCORE);
            Assert.Equal(5000, PlayResult.NEWHIGHSCORE);
            Assert.Equal(5, PlayResult.ADDEXP);
            Assert.False(PlayResult.LEVELUP);
            Assert.Equal(5, GAME_DATA.exp);
            Assert.Equal(2700 + 12, GAME_DATA.money);

            // A game's key is good for one FINISH: the same result sent again is refused and scores nothing.
            DevServer.sendFinish(9000, 12);
            p.Run("wait 1");
            Assert.Equal(new[] { "FINISH 700 1" }, errors);
            Assert.Equal(5000, GAME_DATA.localUser.highScore);
        }
    }

    [Fact]
    public void ReplyWithAWrongHashGives10002AndTheNextRequestStillGoesOut()
    {
        using (var p = new Play())
        {
            p.ToLobby();
            Listen();
            string key = p.Server.ToClientKey;
            p.Server.ToClientKey = "not the client's key";
            DevServer.checkLifeTick();
            p.Run("wait 1");
            Assert.Equal(new[] { "LIFETICK 10002 4" }, errors);
            Assert.Empty(done);

            p.Server.ToClientKey = key;
            DevServer.checkLifeTick();
            p.Run("wait 1");
            Assert.Equal(new[] { "LIFETICK" }, done);
        }
    }

    [Fact]
    public void ServerRefusalReachesOnServerReqErrorWithTheTablesLevel()
    {
        using (var p = new Play(operatorData: Play.Op(o => o["rules"]["startLife"] = 0)))
        {
            p.ToLobby();
            Listen();
            DevServer.sendStart(new[] { "HINT" });
            p.Run("wait 1");
            // 720 "not enough hearts" is level 1 in the client's table; nothing was taken.
            Assert.Equal(new[] { "START 720 1" }, errors);
            Assert.Empty(done);
            DevServer.checkLifeTick();
            p.Run("wait 1");
            Assert.Equal(new[] { "LIFETICK" }, done);
            Assert.Equal(0, GAME_DATA.life);
            Assert.Equal(3000, GAME_DATA.money);
        }
    }
}
