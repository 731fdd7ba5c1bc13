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
        // Listen is called after ToLobby, so the login's own requests are never recorded.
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
            // With the server signing replies under another key, the client's hash check fails.
            p.Server.ToClientKey = "not the client's key";
            DevServer.checkLifeTick();
            p.Run("wait 1");
            // Each entry is command, code, level. A bad hash is 10002 at level 4.
            Assert.Equal(new[] { "LIFETICK 10002 4" }, errors);
            Assert.Empty(done);

            p.Server.ToClientKey = key;
            DevServer.checkLifeTick();
            p.Run("wait 1");
            // The failed request must not block the queue, so the next one completes.
            Assert.Equal(new[] { "LIFETICK" }, done);
        }
    }

    [Fact]
    public void ServerRefusalReachesOnServerReqErrorWithTheTablesLevel()
    {
        // With no starting hearts, START is refused.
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
            // The refusal must leave hearts and cubes as they were.
            Assert.Equal(3000, GAME_DATA.money);
        }
    }

    [Fact]
    public void AReplyCutShortStillLetsTheNextRequestGoOut()
    {
        using (var p = new Play())
        {
            p.ToLobby();
            Listen();
            // A stand-in on the server's port answers one request with a reply cut short.
            p.Server.Stop();
            var cut = new System.Net.HttpListener();
            cut.Prefixes.Add(p.Server.Url);
            cut.Start();
            // Only one request is answered this way. The next goes to the real server after the
            // restart.
            cut.BeginGetContext(r =>
            {
                System.Net.HttpListenerContext c = cut.EndGetContext(r);
                byte[] b = System.Text.Encoding.UTF8.GetBytes("0|{\"cmd\":\"ToC_LIFETICK\",\"li");
                c.Response.OutputStream.Write(b, 0, b.Length);
                c.Response.Close();
            }, null);
            DevServer.checkLifeTick();
            p.Run("wait 1");
            cut.Close();
            // The server returns on its old port, so the client's URL reaches it again.
            p.Server.Start(new System.Uri(p.Server.Url).Port);
            Assert.Empty(done);

            DevServer.checkLifeTick();
            p.Run("wait 1");
            Assert.Equal(new[] { "LIFETICK" }, done);
        }
    }

    [Fact]
    public void WithTheNetworkGoneEachQueuedRequestGives10004()
    {
        using (var p = new Play())
        {
            p.ToLobby();
            Listen();
            // The device loses its network while two more requests wait behind the one in flight.
            LormevexServer.instance.onServerReqComplete += c =>
            {
                // The guard makes the handler act once, so later completions don't queue more
                // requests.
                if (UnityEngine.Host.Reachability == UnityEngine.NetworkReachability.NotReachable) return;
                UnityEngine.Host.Reachability = UnityEngine.NetworkReachability.NotReachable;
                DevServer.checkLifeTick();
                DevServer.checkLifeTick();
            };
            try
            {
                DevServer.checkLifeTick();
                p.Run("wait 1");
                Assert.Equal(new[] { "LIFETICK" }, done);
                // Both queued requests must fail with 10004 while the one in flight completes.
                Assert.Equal(new[] { "LIFETICK 10004 4", "LIFETICK 10004 4" }, errors);
            }
            finally { UnityEngine.Host.Reachability = UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
    }
}
