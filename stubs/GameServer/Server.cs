// Stand-in game server: one HTTP listener on 127.0.0.1 speaking the client's protocol (form fields seq/hash/data, replies "hash|json").
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Server
	{
		// The keys as the client has them (LormevexServerConnecter.getShaStrToS/ToC, LormevexServer.sendFinish).
		public string ToServerKey = "TO_SERVER_HASH_KEY_PLACEHOLDER";
		public string ToClientKey = "TO_CLIENT_HASH_KEY_PLACEHOLDER";
		public string CryptKey = "YOUR_ENCRYPTION_KEY_HERE";
		public Func<DateTime> Clock = () => DateTime.UtcNow;
		public string Url { get; private set; }

		HttpListener listener;
		readonly object gate = new object();
		JObject op;

		public static void Main(string[] args)
		{
			int port = 8088;
			string data = null;
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--port") port = int.Parse(args[++i]);
				else if (args[i] == "--data") data = args[++i];
			}
			Server s = new Server();
			s.Start(port, data);
			Console.WriteLine("game server listening on " + s.Url);
			Thread.Sleep(Timeout.Infinite);
		}

		// Port 0 takes a free loopback port; Url tells which.
		public void Start(int port, string dataPath = null)
		{
			if (port == 0) { TcpListener t = new TcpListener(IPAddress.Loopback, 0); t.Start(); port = ((IPEndPoint)t.LocalEndpoint).Port; t.Stop(); }
			op = JObject.Parse(File.ReadAllText(dataPath ?? Path.Combine(AppContext.BaseDirectory, "operator.json")));
			Url = "http://127.0.0.1:" + port + "/";
			listener = new HttpListener();
			listener.Prefixes.Add(Url);
			listener.Start();
			new Thread(Loop) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		void Loop()
		{
			while (true)
			{
				HttpListenerContext c;
				try { c = listener.GetContext(); } catch { return; }
				try
				{
					if (c.Request.HttpMethod == "GET" && c.Request.Url.AbsolutePath.StartsWith("/image/"))
					{
						c.Response.ContentType = "image/png";
						c.Response.OutputStream.Write(Placeholder, 0, Placeholder.Length);
						c.Response.Close();
						continue;
					}
					if (c.Request.HttpMethod != "POST") { c.Response.StatusCode = 404; c.Response.Close(); continue; }
					Dictionary<string, string> form = ReadForm(c.Request);
					string reply;
					form.TryGetValue("hash", out string hash);
					form.TryGetValue("data", out string data);
					lock (gate) reply = Handle(hash, data);
					byte[] b = Encoding.UTF8.GetBytes(reply);
					c.Response.ContentType = "text/plain; charset=utf-8";
					c.Response.OutputStream.Write(b, 0, b.Length);
					c.Response.Close();
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
					try { c.Response.StatusCode = 500; c.Response.Close(); } catch { }
				}
			}
		}

		// Every /image/ path's answer: a blank (fully transparent) 600x300 PNG, grey+alpha rows of zeros, zlib-packed.
		static readonly byte[] Placeholder = Png(600, 300);

		static byte[] Png(int w, int h)
		{
			MemoryStream z = new MemoryStream();
			using (ZLibStream d = new ZLibStream(z, CompressionLevel.Optimal, true)) d.Write(new byte[h * (1 + 2 * w)]);
			MemoryStream png = new MemoryStream();
			png.Write([0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10]);
			Chunk(png, "IHDR", [.. Be((uint)w), .. Be((uint)h), 8, 4, 0, 0, 0]);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", []);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] c = [.. Encoding.ASCII.GetBytes(type), .. data];
			uint crc = ~0u;
			foreach (byte b in c) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1))); }
			s.Write(Be((uint)data.Length)); s.Write(c); s.Write(Be(~crc));
		}

		static byte[] Be(uint v) { return [(byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v]; }

		// A WWWForm body, url-encoded or multipart.
		static Dictionary<string, string> ReadForm(HttpListenerRequest r)
		{
			string body = new StreamReader(r.InputStream, Encoding.UTF8).ReadToEnd();
			Dictionary<string, string> f = new Dictionary<string, string>();
			string ct = r.ContentType ?? "";
			int b = ct.IndexOf("boundary=");
			if (b >= 0)
			{
				foreach (string part in body.Split("--" + ct.Substring(b + 9).Trim('"')))
				{
					int h = part.IndexOf("\r\n\r\n"), n = part.IndexOf(" name=\"");
					if (h < 0 || n < 0) continue;
					string v = part.Substring(h + 4);
					f[part.Substring(n + 7, part.IndexOf('"', n + 7) - n - 7)] = v.EndsWith("\r\n") ? v.Substring(0, v.Length - 2) : v;
				}
			}
			else foreach (string kv in body.Split('&'))
			{
				int i = kv.IndexOf('=');
				if (i > 0) f[WebUtility.UrlDecode(kv.Substring(0, i))] = WebUtility.UrlDecode(kv.Substring(i + 1));
			}
			return f;
		}

		// One request: checks the hash with the to-server key, runs the command, and answers "hash|json".
		internal string Handle(string hash, string data)
		{
			JObject q;
			try { q = JObject.Parse(data ?? ""); } catch { return Error("", 101, "unreadable request"); }
			string cmd = (string)q["cmd"] ?? "";
			string name = cmd == "ToS_ASSETDETAILS" ? "details" : cmd == "ToS_REFRESHGOLD" ? "PAYMENT" : cmd == "ToS_BUYMONEY" ? "BUYCOIN" : cmd.Replace("ToS_", "");
			if (hash != Sha(ToServerKey + data)) return Error(name, 102, "request hash mismatch");
			try
			{
				Dictionary<string, object> r = Run(cmd, q);
				r["cmd"] = cmd == "ToS_INVITEFRIEND" ? "ToC_INVITEFREIND" : cmd.Replace("ToS_", "ToC_");
				return Reply(r);
			}
			catch (Refuse e) { return Error(name, e.Code, e.Message); }
		}

		string Reply(object o)
		{
			string json = JsonConvert.SerializeObject(o, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeNonAscii });
			return Sha(ToClientKey + json) + "|" + json;
		}

		string Error(string cmd, int code, string msg)
		{
			return Reply(new Dictionary<string, object> { { "cmd", cmd }, { "errCode", code }, { "errMsg", msg } });
		}

		class Refuse : Exception
		{
			public int Code;
			public Refuse(int code, string msg) : base(msg) { Code = code; }
		}

		internal static string Sha(string s)
		{
			return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
		}

		// LormevexServer.getShaStr: "@a@_@b@_..." hashed.
		internal static string ShaStr(params string[] a)
		{
			string[] g = new string[a.Length];
			for (int i = 0; i < a.Length; i++) g[i] = "@" + a[i] + "@";
			return Sha(string.Join("_", g));
		}
	}
}
