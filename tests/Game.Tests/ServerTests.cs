// The game-server protocol as the client speaks it (LormevexServer, its connecter, WWW, JsonFx)
// against the stand-in server: its error paths.
using System.Collections.Generic;
using lormevex;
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
