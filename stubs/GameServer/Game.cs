// Stand-in game server: the commands and each player's state (hearts, cubes, gold, experience, scores, mails, gifts, invitations), kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Server
	{
		class Wallet
		{
			public int Free, Paid;
			public int Total { get { return Free + Paid; } }
			public void Spend(int n) { int f = Math.Min(Free, n); Free -= f; Paid -= n - f; }
		}

		class Msg
		{
			public string text, type;
			public Dictionary<string, int> reward;
		}

		class User
		{
			public string Id, Token, SKey;
			public string[] Friends = new string[0];
			public Wallet Life = new Wallet(), Money = new Wallet(), Gold = new Wallet();
			public DateTime LifeStamp;
			public int Exp, Level = 1, High, Recent, LastWeek, Plays, Day, LifeSends, Invites;
			public long Week;
			public bool NewWeek;
			public Dictionary<string, DateTime> Sent = new Dictionary<string, DateTime>();
			public Dictionary<string, Msg> Mails = new Dictionary<string, Msg>(), Gifts = new Dictionary<string, Msg>();
			public HashSet<string> GiftsSent = new HashSet<string>(), SystemGifts = new HashSet<string>();
			public List<string> Invited = new List<string>();
			public Dictionary<string, int> Events = new Dictionary<string, int>();
			public int Notified; // how many of the operator's notify messages the user has been handed
			public string FinishCode; // the last FINISH's sCode, and its reply
			public Dictionary<string, object> FinishReply;
		}

		static readonly DateTime Epoch = new DateTime(2001, 1, 1); // a Monday: weeks start on Monday 00:00 UTC
		readonly Dictionary<string, User> users = new Dictionary<string, User>();
		int serial;

		// Operator text may name the server itself as {server} (e.g. an event image "{server}image/event.png").
		string S(string key) { return ((string)op[key] ?? "").Replace("{server}", Url); }
		string T(string key) { return (string)op["texts"][key] ?? ""; }
		int R(string key) { return (int)op["rules"][key]; }
		string[] Prices(string kind) { return op["prices"][kind].ToObject<string[]>(); }
		int LevelBonus(int lv) { int[] b = op["rules"]["levelBonus"].ToObject<int[]>(); return b[Math.Min(lv, b.Length) - 1]; }

		static Dictionary<string, string> Entry(string s)
		{
			return s.Split(';').Select(p => p.Split(':', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
		}

		static int Int(Dictionary<string, string> e, string k) { return e.TryGetValue(k, out string v) && v != "" ? int.Parse(v) : 0; }

		// The cubes and gold that a comma-separated list of items costs.
		void Cost(string items, User u, out int m, out int g)
		{
			m = 0; g = 0;
			foreach (string n in string.IsNullOrEmpty(items) ? new string[0] : items.Split(','))
			{
				Dictionary<string, string> e = Entry(Prices("item")[Item(n, u)]);
				m += Int(e, "M"); g += Int(e, "G");
			}
		}

		int Item(string name, User u)
		{
			string[] items = Prices("item");
			int k = Array.FindIndex(items, s => Entry(s).TryGetValue("I", out string n) && n == name);
			if (k < 0) throw new Refuse(721, "unknown item " + name);
			string[] lv = ((string)op["gameOptions"]["ITEMLV"] ?? "").Split(',');
			int slot = k < 6 ? k : k - 7;
			if (slot >= 0 && slot < lv.Length && u.Level < int.Parse(lv[slot].Split(':')[1])) throw new Refuse(725, "item locked below its level");
			return k;
		}

		// Days, weeks and hearts move on with the clock.
		void Roll(User u, DateTime now)
		{
			long w = (long)Math.Floor((now - Epoch).TotalDays / 7);
			if (u.Week != w) { u.LastWeek = u.Week == w - 1 ? u.Recent : 0; u.Recent = 0; u.Week = w; u.NewWeek = true; }
			int d = (int)(now - Epoch).TotalDays;
			if (u.Day != d) { u.Day = d; u.LifeSends = 0; u.Invites = 0; }
			int max = R("maxLife"), per = R("lifeSeconds");
			if (u.Life.Total >= max) { u.LifeStamp = now; return; }
			int n = (int)((now - u.LifeStamp).TotalSeconds / per);
			if (n <= 0) return;
			u.Life.Free += Math.Min(n, max - u.Life.Total);
			u.LifeStamp = u.Life.Total >= max ? now : u.LifeStamp.AddSeconds(n * per);
		}

		int Wait(User u, string friend, DateTime now)
		{
			return u.Sent.TryGetValue(friend, out DateTime t) ? Math.Max(0, R("sendLifeSeconds") - (int)(now - t).TotalSeconds) : 0;
		}

		Dictionary<string, object> Friends(User u, DateTime now)
		{
			Dictionary<string, object> d = new Dictionary<string, object>();
			foreach (string f in u.Friends)
			{
				if (f == u.Id || d.ContainsKey(f) || !users.TryGetValue(f, out User o)) continue;
				Roll(o, now);
				d[f] = new { LV = o.Level, HS = o.High, RS = o.Recent, NM = Wait(u, f, now), LWRS = o.LastWeek };
			}
			return d;
		}

		string ResetMsg(User u)
		{
			if (!u.NewWeek) return "";
			u.NewWeek = false;
			return T("resetRecord");
		}

		void Credit(User u, Dictionary<string, int> reward)
		{
			foreach (KeyValuePair<string, int> kv in reward)
				(kv.Key == "LIFE" ? u.Life : kv.Key == "MONEY" ? u.Money : u.Gold).Free += kv.Value;
		}

		User Known(string id, DateTime now)
		{
			if (users.TryGetValue(id, out User u)) return u;
			users[id] = u = new User { Id = id, Week = (long)Math.Floor((now - Epoch).TotalDays / 7), LifeStamp = now };
			u.Life.Free = R("startLife"); u.Money.Free = R("startMoney"); u.Gold.Free = R("startGold");
			return u;
		}

		User Friend(User u, string id)
		{
			return id != null && u.Friends.Contains(id) && users.TryGetValue(id, out User o) ? o : null;
		}

		/// <summary>The payment service's side of a LINE purchase: credits the gold of the gold price entry whose product name ends the product id.</summary>
		public bool Pay(string userId, string productId)
		{
			lock (gate)
			{
				if (!users.TryGetValue(userId, out User u)) return false;
				foreach (string s in Prices("gold"))
				{
					Dictionary<string, string> e = Entry(s);
					if (e.TryGetValue("P", out string p) && (productId == p || productId.EndsWith("_" + p))) { u.Gold.Paid += Int(e, "G"); return true; }
				}
				return false;
			}
		}

		Dictionary<string, object> Run(string cmd, JObject q)
		{
			DateTime now = Clock();
			string id = (string)q["userId"];
			if (cmd == "ToS_SYSTEMSTART")
			{
				// clientVersion is "A" + the version: a client older than the operator's lowest is told to update (no text: the client has its own).
				if (!Version.TryParse(((string)q["clientVersion"] ?? "").TrimStart('A'), out Version v) || v < Version.Parse(S("minClientVersion")))
					throw new Refuse(104, "");
				return new Dictionary<string, object> { { "noticeMode", S("noticeMode") }, { "noticeMsg", S("noticeMsg") }, { "tip", S("tip") }, { "authUrl", Url + "auth" } };
			}
			if (cmd == "ToS_AUTH")
			{
				if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty((string)q["kakaoToken"])) throw new Refuse(100, "no member or ticket");
				User nu = Known(id, now);
				nu.Token = Guid.NewGuid().ToString("N");
				nu.Friends = q["friends"] is JArray a ? a.Select(x => (string)x).ToArray() : new string[0];
				// The platform lists only friends who play, so each has a place in the ranking before their first login.
				foreach (string f in nu.Friends) if (!string.IsNullOrEmpty(f)) Known(f, now);
				foreach (JProperty g in op["systemGifts"])
					if (nu.SystemGifts.Add(g.Name))
						nu.Gifts["SYSTEM:" + g.Name] = new Msg { text = (string)g.Value["text"], type = "SYSTEM", reward = new Dictionary<string, int> { { "GOLD", (int)g.Value["gold"] } } };
				return new Dictionary<string, object> { { "accessToken", nu.Token }, { "gameServerUrl", Url + "game" } };
			}
			if (id == null || !users.TryGetValue(id, out User u)) throw new Refuse(106, "unknown member");
			if (u.Token != (string)q["accessToken"]) throw new Refuse(102, "wrong access token");
			Roll(u, now);
			int life = u.Life.Total, money = u.Money.Total, gold = u.Gold.Total, exp = u.Exp;
			Dictionary<string, object> r = new Dictionary<string, object>();
			switch (cmd)
			{
				case "ToS_INIT":
					if (op["restricted"] != null && op["restricted"].Any(x => (string)x == u.Id)) throw new Refuse(170, "restricted account");
					u.GiftsSent.Clear(); // a new session is offered every gift not yet accepted
					r["noticeMsg"] = S("notice"); r["eventMode"] = (int)op["eventMode"]; r["eventId"] = S("eventId"); r["eventPopup"] = S("eventPopup");
					r["resetRecordMsg"] = ResetMsg(u); r["highScore"] = u.High; r["recentScore"] = u.Recent; r["lastWeekScore"] = u.LastWeek;
					r["leftSendLifeCount"] = R("sendLifePerDay") - u.LifeSends; r["leftSendInviteCount"] = R("invitePerDay") - u.Invites;
					r["sendLifeMessage"] = T("sendLife"); r["sendLifeMessage_NoScore"] = T("sendLifeNoScore");
					r["messageCount"] = u.Mails.Count; r["rcmClientVer"] = (float)op["rcmClientVer"]; r["rcmClientMsg"] = S("rcmClientMsg");
					r["resetLeftTime"] = (int)(Epoch.AddDays((u.Week + 1) * 7) - now).TotalSeconds;
					r["premiumLifeCount"] = u.Life.Paid; r["kakaoMsgCount"] = 0; r["friendDatas"] = Friends(u, now);
					r["eventDatas"] = u.Events; r["couponUrl"] = S("couponUrl");
					r["updatedPriceData"] = op["prices"]; r["updatedGameOption"] = op["gameOptions"];
					break;
				case "ToS_LIFETICK":
				case "ToS_REFRESHGOLD":
					break;
				case "ToS_ASSETDETAILS":
					r["paidLife"] = u.Life.Paid; r["freeLife"] = u.Life.Free; r["paidMoney"] = u.Money.Paid;
					r["freeMoney"] = u.Money.Free; r["paidGold"] = u.Gold.Paid; r["freeGold"] = u.Gold.Free;
					break;
				case "ToS_START":
				{
					string items = (string)q["playItem"];
					int m, g;
					Cost(items, u, out m, out g);
					if (life < 1) throw new Refuse(720, "no hearts");
					if (money < m) throw new Refuse(731, "not enough cubes");
					if (gold < g) throw new Refuse(732, "not enough gold");
					u.Money.Spend(m); u.Gold.Spend(g); u.Life.Spend(1);
					u.Plays++;
					string rnd = Guid.NewGuid().ToString("N").Substring(0, 8);
					u.SKey = ShaStr(u.Id, u.Token, items, rnd, u.Plays.ToString());
					r["playItem"] = items; r["checkPlay"] = u.Plays; r["random"] = rnd; r["sKey"] = u.SKey;
					r["gameNotice"] = S("gameNotice"); r["levelBonus"] = LevelBonus(u.Level);
					break;
				}
				case "ToS_FINISH":
				{
					int score = (int?)q["playScore"] ?? 0, cubes = (int?)q["playMoney"] ?? 0;
					string pd = (string)q["playData"];
					// A FINISH sent again after its reply was lost gets that same reply.
					if (u.FinishReply != null && (string)q["sCode"] == u.FinishCode) return u.FinishReply;
					if (u.SKey == null) throw new Refuse(700, "no game started");
					if ((string)q["sCode"] != ShaStr(u.Id, score.ToString(), cubes.ToString(), pd, Sha(u.SKey)) || score < 0 || cubes < 0)
						throw new Refuse(600, "play data refused");
					u.SKey = null;
					int pct = LevelBonus(u.Level), bonus = (int)((long)score * pct / 100), final = score + bonus;
					int add = Math.Max(1, final / R("scorePerExp"));
					int newHigh = final > u.High ? final : 0, newRecent = final > u.Recent ? final : 0;
					if (newHigh > 0) u.High = final;
					if (newRecent > 0) u.Recent = final;
					u.Money.Free += cubes;
					u.Exp += add;
					int[] lvExp = op["rules"]["levelExp"].ToObject<int[]>();
					int lv = u.Level, lvGold = 0, lvMoney = 0;
					while (u.Level < lvExp.Length && u.Exp >= lvExp[u.Level]) { u.Level++; lvGold += R("levelUpGold"); lvMoney += R("levelUpMoney"); }
					u.Gold.Free += lvGold; u.Money.Free += lvMoney;
					r["playResult"] = "NEXTLVBONUS:" + LevelBonus(u.Level) + ",LEVELBONUS:" + pct + ",BONUSSCORE:" + bonus + ",FINALSCORE:" + final
						+ ",ADDEXP:" + add + ",LEVELUP:" + (u.Level > lv ? "Y" : "N") + ",LVUPGOLD:" + lvGold + ",LVUPMONEY:" + lvMoney
						+ ",NEWHIGHSCORE:" + newHigh + ",NEWRECENTSCORE:" + newRecent + ",REFRESHWEEKRECORD:" + (newRecent > 0 ? "Y" : "N");
					r["highScore"] = u.High; r["recentScore"] = u.Recent; r["lastWeekScore"] = u.LastWeek;
					r["messageCount"] = u.Mails.Count; r["friendDatas"] = Friends(u, now); r["resetRecordMsg"] = ResetMsg(u);
					u.FinishCode = (string)q["sCode"]; u.FinishReply = r;
					break;
				}
				case "ToS_INVITEDLIST":
					r["invitedList"] = u.Invited; r["invitePopupText"] = T("invitePopup");
					r["inviteFriendText"] = T("inviteFriend"); r["inviteNoticeText"] = T("inviteNotice");
					break;
				case "ToS_INVITEFRIEND":
				{
					string f = (string)q["friendId"];
					if (string.IsNullOrEmpty(f) || u.Invited.Contains(f) || u.Invites >= R("invitePerDay")) throw new Refuse(780, "invitation refused");
					u.Invited.Add(f); u.Invites++; u.Gold.Free += R("inviteGold");
					r["msgText"] = T("inviteLine"); r["msgUrl"] = T("lineUrl"); r["invitedCount"] = u.Invited.Count;
					r["inviteReward"] = "GOLD:" + R("inviteGold"); r["leftSendInviteCount"] = R("invitePerDay") - u.Invites;
					break;
				}
				case "ToS_SENDLIFE":
				{
					string f = (string)q["friendId"];
					bool win = (string)q["winning"] == "Y";
					User o = Friend(u, f);
					if (o == null) throw new Refuse(752, "unknown friend");
					if (!win && (Wait(u, f, now) > 0 || u.LifeSends >= R("sendLifePerDay"))) throw new Refuse(750, "heart sent too recently");
					u.Sent[f] = now;
					if (!win) u.LifeSends++;
					string code = "L" + ++serial;
					o.Mails[u.Id + ":" + code] = new Msg { text = T(win ? "winMail" : "lifeMail"), type = "LIFE", reward = new Dictionary<string, int> { { "LIFE", 1 } } };
					r["msgCode"] = code; r["winning"] = win ? "Y" : "N"; r["msgText"] = T("lifeLine"); r["msgUrl"] = T("lineUrl");
					r["nextSendLifeTime"] = R("sendLifeSeconds"); r["kakaoMsgCount"] = 0; r["premiumLifeCount"] = u.Life.Paid;
					r["leftSendLifeCount"] = R("sendLifePerDay") - u.LifeSends;
					break;
				}
				case "ToS_ACCEPTLIFE":
				{
					string c = (string)q["msgCode"];
					string k = u.Mails.Keys.FirstOrDefault(x => x == c || x.EndsWith(":" + c));
					if (k == null) throw new Refuse(751, "no such mail");
					Credit(u, u.Mails[k].reward); u.Mails.Remove(k);
					break;
				}
				case "ToS_LIFEMSGLIST":
					r["messages"] = u.Mails;
					break;
				case "ToS_BUYLIFE":
				case "ToS_BUYMONEY":
				{
					bool hearts = cmd == "ToS_BUYLIFE";
					int n = (int?)q[hearts ? "lifeCount" : "moneyCount"] ?? 0;
					Dictionary<string, string> e = Prices(hearts ? "life" : "money").Select(Entry).FirstOrDefault(x => Int(x, hearts ? "L" : "M") == n);
					if (e == null || n <= 0) throw new Refuse(721, "no such bundle");
					if (gold < Int(e, "G")) throw new Refuse(732, "not enough gold");
					u.Gold.Spend(Int(e, "G"));
					(hearts ? u.Life : u.Money).Paid += n;
					break;
				}
				case "ToS_BUYITEMS":
				{
					string items = (string)q["buyItems"];
					int m, g;
					Cost(items, u, out m, out g);
					bool ok = money >= m && gold >= g;
					if (ok) { u.Money.Spend(m); u.Gold.Spend(g); }
					r["result"] = ok;
					break;
				}
				case "ToS_SYSTEMGIFT":
				{
					string c = (string)q["systemGiftCode"];
					if (c == null || !u.Gifts.TryGetValue(c, out Msg m)) throw new Refuse(760, "no such gift");
					Credit(u, m.reward);
					u.Gifts.Remove(c);
					r["systemGiftCode"] = c;
					break;
				}
				case "ToS_GIFTGOLDTO":
				{
					int amount = R("giftGold");
					User o = Friend(u, (string)q["friendId"]);
					if (o == null || (string)q["giftItem"] != "GOLD") throw new Refuse(760, "no such friend or gift");
					if (gold < amount) throw new Refuse(732, "not enough gold");
					u.Gold.Spend(amount);
					o.Gifts[u.Id + ":G" + ++serial] = new Msg { text = T("giftMail"), type = "GOLD", reward = new Dictionary<string, int> { { "GOLD", amount } } };
					break;
				}
				case "ToS_EVENT":
				{
					string c = (string)q["eventCode"];
					int v = (int?)q["eventValue"] ?? 0;
					JToken reward = c == null ? null : op["events"]?[c];
					if (reward == null) throw new Refuse(790, "unknown event");
					bool first = !u.Events.ContainsKey(c);
					u.Events[c] = v;
					if (first) u.Gold.Free += (int)reward;
					r["evtCode"] = c; r["evtValue"] = v.ToString(); r["evtResult"] = first ? "Y" : "N"; r["evtReward"] = first ? "GOLD:" + reward : "";
					break;
				}
				case "ToS_REMOVEDATA":
					users.Remove(u.Id);
					return r;
				default:
					throw new Refuse(107, "unknown command " + cmd);
			}
			int[] le = op["rules"]["levelExp"].ToObject<int[]>();
			int start = le[u.Level - 1], end = u.Level < le.Length ? le[u.Level] : u.Exp + 1;
			r["updatedDatas"] = new Dictionary<string, string>
			{
				{ "LIFE", "LIFE:" + u.Life.Total + ",NEXTLIFETIME:" + (u.Life.Total >= R("maxLife") ? -1 : R("lifeSeconds") - (int)(now - u.LifeStamp).TotalSeconds) + ",CHANGED:" + (u.Life.Total - life) },
				{ "MONEY", "MONEY:" + u.Money.Total + ",CHANGED:" + (u.Money.Total - money) },
				{ "GOLD", "GOLD:" + u.Gold.Total + ",CHANGED:" + (u.Gold.Total - gold) },
				{ "EXP", "EXP:" + start + "|" + u.Exp + "|" + end + ",LEVEL:" + u.Level + ",CHANGED:" + (u.Exp - exp) }
			};
			Dictionary<string, Msg> gifts = u.Gifts.Where(kv => u.GiftsSent.Add(kv.Key)).ToDictionary(kv => kv.Key, kv => kv.Value);
			if (gifts.Count > 0) r["updatedSystemGiftList"] = gifts;
			// Each of the operator's notify messages goes to each user once, in the user's next reply.
			string[] notes = op["notifyMessages"].ToObject<string[]>();
			if (u.Notified < notes.Length) { r["updatedNotifyMsgList"] = notes.Skip(u.Notified).ToArray(); u.Notified = notes.Length; }
			return r;
		}
	}
}
