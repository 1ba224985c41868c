// Stands in for the game's HTTP server: a plain in-memory stand-in on the loopback address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public sealed class GameServerHost
{
	public sealed class Record
	{
		public string c = "0", g = "0", s = "0", d = string.Empty;
	}

	public sealed class GiftCode
	{
		public string code, activity;
		public int[] rewards;
		public DateTime expiry;
		public bool broken;
	}

	public sealed class Bill
	{
		public string aid, pid;
	}

	static readonly string[] rewardNames = { "gold", "soul", "missile", "resource", "shield", "buff", "unbuff" };

	public readonly Dictionary<string, string> aids = new Dictionary<string, string>();
	public readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
	public readonly Dictionary<string, int> numids = new Dictionary<string, int>();
	public readonly Dictionary<string, Record> records = new Dictionary<string, Record>();
	public readonly Dictionary<string, int> signedDays = new Dictionary<string, int>();
	public readonly Dictionary<string, DateTime> lastSignDay = new Dictionary<string, DateTime>();
	public readonly Dictionary<string, GiftCode> giftCodes = new Dictionary<string, GiftCode>();
	public readonly HashSet<string> usedCodes = new HashSet<string>();
	public readonly HashSet<string> prizes = new HashSet<string>();
	public readonly HashSet<string> readMails = new HashSet<string>();
	public readonly Dictionary<string, int> packsTaken = new Dictionary<string, int>();
	public readonly Dictionary<string, Bill> bills = new Dictionary<string, Bill>();
	public readonly List<string> payLogs = new List<string>();
	public readonly Dictionary<string, string> supportTokens = new Dictionary<string, string>();
	public DateTime signInUntil = DateTime.MinValue;

	HttpListener listener;

	public int Port { get; private set; }

	public static GameServerHost Start(int port, string dataFile)
	{
		GameServerHost host = new GameServerHost();
		host.Port = port;
		host.ReadData(dataFile);
		host.listener = new HttpListener();
		host.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		host.listener.Start();
		new Thread(host.Serve) { IsBackground = true }.Start();
		return host;
	}

	public void Stop()
	{
		listener.Close();
	}

	void ReadData(string dataFile)
	{
		foreach (string line in File.ReadAllLines(dataFile))
		{
			string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (f.Length == 0 || f[0].StartsWith("#"))
			{
				continue;
			}
			if (f[0] == "signin")
			{
				signInUntil = DateTime.Parse(f[1]);
				continue;
			}
			GiftCode g = new GiftCode();
			g.code = f[0];
			g.rewards = f.Skip(1).Take(7).Select(int.Parse).ToArray();
			g.expiry = DateTime.Parse(f[8]);
			g.activity = f[9];
			g.broken = f.Length > 10 && f[10] == "broken";
			giftCodes[g.code] = g;
		}
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			try
			{
				Respond(listener.GetContext());
			}
			catch (Exception)
			{
			}
		}
	}

	void Respond(HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		string raw = request.RawUrl;
		int q = raw.IndexOf('?');
		Dictionary<string, string> p = Parse(q < 0 ? string.Empty : raw.Substring(q + 1));
		if (request.HttpMethod == "POST")
		{
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				foreach (KeyValuePair<string, string> kv in Parse(reader.ReadToEnd()))
				{
					p[kv.Key] = kv.Value;
				}
			}
		}
		string path = request.Url.AbsolutePath.Trim('/');
		string answer;
		lock (this)
		{
			answer = Answer(path, p);
		}
		byte[] body = Encoding.UTF8.GetBytes(answer ?? "not found");
		context.Response.StatusCode = answer == null ? 404 : 200;
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	static Dictionary<string, string> Parse(string text)
	{
		Dictionary<string, string> p = new Dictionary<string, string>();
		foreach (string pair in text.Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0)
			{
				p[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
			}
		}
		return p;
	}

	static string Get(Dictionary<string, string> p, string key)
	{
		string value;
		return p.TryGetValue(key, out value) ? value : string.Empty;
	}

	static string B64(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
	}

	static string NewToken()
	{
		return Guid.NewGuid().ToString("N");
	}

	string Answer(string path, Dictionary<string, string> p)
	{
		string u = Get(p, "u");
		DateTime today = DateTime.Today;
		switch (path)
		{
		case "Login":
			string account = Get(p, "i");
			if (!aids.ContainsKey(account))
			{
				aids[account] = (100001 + aids.Count).ToString();
			}
			string aid = aids[account];
			tokens[aid] = NewToken();
			return "{\"s\":0,\"d\":\"" + B64("{\"aid\":\"" + aid + "\",\"sdkUid\":\"" + u + "\",\"token\":\"" + tokens[aid] + "\"}") + "\"}";
		case "GetNubId":
			if (!numids.ContainsKey(u))
			{
				numids[u] = 1001 + numids.Count;
			}
			return "{\"s\":0,\"d\":" + numids[u] + "}";
		case "GetRecord":
			Record r;
			if (!records.TryGetValue(u, out r))
			{
				r = new Record();
			}
			return "{\"c\":" + r.c + ",\"g\":" + r.g + ",\"s\":" + r.s + ",\"d\":\"" + r.d + "\"}";
		case "SetRecord":
			records[u] = new Record { c = Get(p, "c"), g = Get(p, "g"), s = Get(p, "s"), d = Get(p, "d") };
			return "{\"s\":0}";
		case "ContiSign":
			if (today > signInUntil)
			{
				return "{\"s\":0,\"d\":\"null\"}";
			}
			return "{\"s\":0,\"d\":\"" + B64("{\"canSign\":" + (SignedToday(u, today) ? 0 : 1) + "}") + "\"}";
		case "UsrSign":
			int days;
			signedDays.TryGetValue(u, out days);
			if (today > signInUntil || SignedToday(u, today) || Get(p, "s") != (days + 1).ToString())
			{
				return "{\"s\":1}";
			}
			signedDays[u] = days + 1;
			lastSignDay[u] = today;
			return "{\"s\":0}";
		case "ma38GiftCode":
			return Redeem(Get(p, "userid"), Get(p, "code"), today);
		case "MsgReadStatus":
			return readMails.Add(u + " " + Get(p, "s")) ? "{\"s\":0}" : "{\"s\":1}";
		case "GetPackage":
			int taken;
			packsTaken.TryGetValue(u, out taken);
			return "{\"p\":1,\"f\":" + taken + "}";
		case "PayFirstPack":
			packsTaken.TryGetValue(u, out taken);
			packsTaken[u] = taken + 1;
			return "{\"s\":0}";
		case "IfPayApp":
			string orderId = Get(p, "n");
			if (bills.ContainsKey(orderId))
			{
				return "{\"s\":1}";
			}
			bills[orderId] = new Bill { aid = Get(p, "r"), pid = Get(p, "gid") };
			return "{\"s\":0}";
		case "PayLog":
			payLogs.Add(Get(p, "n"));
			return "{\"s\":0}";
		case "QueryOldBill":
			string a = Get(p, "a");
			string pids = string.Join(", ", bills.Values.Where(b => b.aid == a).Select(b => b.pid));
			return "{\"s\":0,\"d\":\"" + B64("[" + pids + "]") + "\"}";
		case "GetSupToken":
			supportTokens[u] = NewToken();
			return "{\"s\":0,\"d\":\"" + supportTokens[u] + "\"}";
		}
		return null;
	}

	bool SignedToday(string aid, DateTime today)
	{
		DateTime last;
		return lastSignDay.TryGetValue(aid, out last) && last == today;
	}

	string Redeem(string player, string code, DateTime today)
	{
		GiftCode g;
		if (!giftCodes.TryGetValue(code, out g))
		{
			return "{\"code\":1}";
		}
		if (today > g.expiry)
		{
			return "{\"code\":2}";
		}
		if (g.broken)
		{
			return "{\"code\":5}";
		}
		if (usedCodes.Contains(player + " " + code))
		{
			return "{\"code\":3}";
		}
		if (!prizes.Add(player + " " + g.activity))
		{
			return "{\"code\":4}";
		}
		usedCodes.Add(player + " " + code);
		string info = string.Join(",", rewardNames.Select((name, i) => "\"" + name + "\":" + g.rewards[i]));
		return "{\"code\":0,\"info\":\"" + B64("{" + info + "}") + "\"}";
	}
}
