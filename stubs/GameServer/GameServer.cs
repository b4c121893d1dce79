// Stand-in for the game's server (the HTTP API that PacketManager posts to: <url>/<PID name>, body and answer = base64 of JSON).
// HTTP on 127.0.0.1 at the port given (0 = a free one). It answers each PID from what it was sent and keeps (users,
// mails, saves, nicknames and scores, attendance days, used coupons, money reports) and from its data file
// (server-data.json beside this file: versions, attendance rewards, welcome mails, coupons, event coupons, blacklist).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

public sealed class GameServer : IDisposable
{
	public class Mail { public string comment; public int itemid; public int itemcount; public bool isread; }

	public class User
	{
		public int id;
		public string userkey, userid, nick, save, attendDate;
		public int platform, version, icon, score, attendDays;
		public List<Mail> mails = new List<Mail>();
		public HashSet<string> usedCoupons = new HashSet<string>();
		public JsonNode moneyReport;
	}

	// Non-ASCII unescaped: the answers stay readable.
	static readonly JsonSerializerOptions Out = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	readonly HttpListener listener = new HttpListener();
	readonly object gate = new object();

	public int Port { get; }
	public string Url => $"http://127.0.0.1:{Port}/";
	/// The data file's content; a test may change it.
	public JsonObject Data { get; }
	/// The server's clock (GETTIME, attendance days).
	public Func<DateTime> Clock { get; set; } = () => DateTime.Now;
	public List<User> Users { get; } = new List<User>();
	/// Every request received: PID name and the packet sent.
	public List<KeyValuePair<string, JsonNode>> Received { get; } = new List<KeyValuePair<string, JsonNode>>();

	GameServer(int port, string dataFile)
	{
		Data = JsonNode.Parse(File.ReadAllText(dataFile ?? FindDataFile())).AsObject();
		if (port == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Port = port;
		listener.Prefixes.Add(Url);
		listener.Start();
		Task.Run(Serve);
	}

	public static GameServer Start(int port = 0, string dataFile = null) => new GameServer(port, dataFile);

	static string FindDataFile()
	{
		foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
			{
				string p = Path.Combine(d.FullName, "stubs", "GameServer", "server-data.json");
				if (File.Exists(p)) return p;
			}
		throw new FileNotFoundException("stubs/GameServer/server-data.json");
	}

	public void Dispose() { try { listener.Close(); } catch (ObjectDisposedException) { } }

	public int CountReceived(string pid) { lock (gate) return Received.Count(r => r.Key == pid); }

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			try
			{
				string body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
				string pid = context.Request.Url.AbsolutePath.Trim('/').Split('/').Last();
				JsonNode packet = JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(body.Trim())));
				JsonObject answer;
				lock (gate)
				{
					Received.Add(new KeyValuePair<string, JsonNode>(pid, packet));
					answer = Answer(pid, packet.AsObject());
				}
				byte[] data = Encoding.UTF8.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(answer.ToJsonString(Out))));
				context.Response.StatusCode = 200;
				await context.Response.OutputStream.WriteAsync(data);
			}
			catch (Exception)
			{
				context.Response.StatusCode = 400;
			}
			context.Response.Close();
		}
	}

	static JsonObject Ok(JsonObject more = null)
	{
		var o = new JsonObject { ["status"] = "ok" };
		if (more != null) foreach (var kv in more.ToList()) { more.Remove(kv.Key); o[kv.Key] = kv.Value; }
		return o;
	}

	static JsonObject Error(string key, string text) => new JsonObject { ["status"] = "error", [key] = text };

	static string Str(JsonObject p, string key) => p[key]?.GetValue<object>()?.ToString();

	User Find(string userid) => Users.Find(u => u.userid == userid);

	Mail MailOf(JsonNode reward, string comment) => new Mail
	{
		comment = comment ?? (string)reward["comment"],
		itemid = (int)reward["itemid"],
		itemcount = (int)reward["itemcount"],
	};

	JsonObject Answer(string pid, JsonObject p)
	{
		DateTime now = Clock();
		switch (pid)
		{
			case "PROGRESS_USER_VERSION":
				return Ok(new JsonObject { ["data"] = new JsonObject { ["playable_version"] = (int)Data["playable_version"], ["latest_version"] = (int)Data["latest_version"] } });
			case "PROGRESS_USER_GETTIME":
				return Ok(new JsonObject
				{
					["userkey"] = Str(p, "userkey"),
					["date"] = now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
					["weeknum"] = ISOWeek.GetWeekOfYear(now),
					["phase"] = now.Hour / 6,
				});
			case "PROGRESS_USER_INFO":
			{
				User u = Users.Find(x => x.userkey == Str(p, "userkey"));
				if (u == null) return Error("res", "no user");
				return Ok(new JsonObject { ["data"] = new JsonObject { ["id"] = u.id, ["userkey"] = u.userkey, ["paycount"] = 0, ["userid"] = u.userid } });
			}
			case "PROGRESS_USER_JOIN":
			{
				string key = Str(p, "userkey");
				if (string.IsNullOrEmpty(key) || Users.Exists(x => x.userkey == key)) return Error("res", "already joined");
				var u = new User { id = Users.Count == 0 ? 1 : Users.Max(x => x.id) + 1, userkey = key, platform = (int)p["platform"], version = (int)p["version"] };
				u.userid = "user" + u.id;
				foreach (JsonNode m in Data["welcome_mails"].AsArray()) u.mails.Add(MailOf(m, null));
				Users.Add(u);
				return Ok();
			}
			case "PROGRESS_USER_BLACKLIST_INFO":
			{
				string key = Str(p, "userkey");
				User u = Users.Find(x => x.userkey == key || x.userid == key);
				JsonObject black = Data["blacklist"].AsObject();
				JsonNode level = black[key ?? ""] ?? (u != null ? black[u.userid] ?? black[u.userkey] : null);
				return Ok(new JsonObject { ["isblack"] = level != null ? (int)level : 0 });
			}
		}

		User user = Find(Str(p, "userid"));
		if (user == null) return Error("res", "no user");
		switch (pid)
		{
			case "PROGRESS_USER_LOGIN":
			{
				JsonArray rewards = Data["attend_rewards"].AsArray();
				string today = now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
				if (user.attendDate != today)
				{
					user.attendDate = today;
					user.attendDays = user.attendDays % rewards.Count + 1;
					user.mails.Add(MailOf(rewards[user.attendDays - 1], string.Format((string)Data["attend_comment"], user.attendDays)));
				}
				var table = new JsonObject();
				for (int i = 0; i < rewards.Count; i++)
				{
					table["string_ref_" + (i + 1)] = (int)rewards[i]["string_ref"];
					table["reward_itemid_" + (i + 1)] = (int)rewards[i]["itemid"];
					table["reward_itemcount_" + (i + 1)] = (int)rewards[i]["itemcount"];
				}
				return Ok(new JsonObject { ["nth"] = user.attendDays, ["rewardtable"] = table });
			}
			case "PROGRESS_USER_MONEY_CHECK":
				user.moneyReport = p.DeepClone();
				return Ok();
			case "PROGRESS_USER_MAIL_CHECK":
			{
				var list = new JsonArray();
				foreach (Mail m in user.mails)
					list.Add(new JsonObject { ["isread"] = m.isread ? "true" : "false", ["comment"] = m.comment, ["itemid"] = m.itemid, ["itemcount"] = m.itemcount, ["commentid"] = null });
				return Ok(new JsonObject { ["data"] = new JsonObject { ["count"] = list.Count, ["mail"] = list } });
			}
			case "PROGRESS_USER_MAIL_OPEN":
			{
				int nth = (int)p["nth"];
				if (nth < 1 || nth > user.mails.Count || user.mails[nth - 1].isread) return Error("res", "no mail");
				user.mails[nth - 1].isread = true;
				return Ok();
			}
			case "PROGRESS_USER_COUPON":
			{
				string code = Str(p, "coupon");
				JsonNode coupon = Data["coupons"].AsArray().FirstOrDefault(c => (string)c["code"] == code);
				if (coupon == null) return Error("res", "not registerd coupon");
				if (!user.usedCoupons.Add(code)) return Error("res", "alreadyused");
				user.mails.Add(MailOf(coupon, null));
				return Ok();
			}
			case "PROGRESS_USER_YTOP_COUPON":
			{
				string code = Str(p, "couponcode"), eventname = Str(p, "eventname");
				JsonNode coupon = Data["event_coupons"].AsArray().FirstOrDefault(c => (string)c["code"] == code && (eventname == null || (string)c["eventname"] == eventname));
				if (coupon == null) return Error("reason", "wrong coupon");
				if (!user.usedCoupons.Add(code)) return Error("reason", "already used User or Coupon");
				user.mails.Add(MailOf(coupon, null));
				return Ok();
			}
			case "PROGRESS_USER_SAVE":
				user.save = Str(p, "save");
				return Ok();
			case "PROGRESS_USER_LOAD":
				if (string.IsNullOrEmpty(user.save)) return Error("res", "no save");
				return Ok(new JsonObject { ["data"] = user.save });
			case "PROGRESS_USER_SINGLE_RANK_UPDATE":
				user.nick = Str(p, "nick");
				user.icon = (int)p["icon"];
				user.score = (int)p["score"];
				return Ok(new JsonObject { ["rank"] = Ranking().IndexOf(user) + 1 });
			case "PROGRESS_USER_SINGLE_RANK_GETRANKER_LIST":
				return Ok(new JsonObject { ["rankerlist"] = RankList(Ranking().Take(100), "nick") });
			case "PROGRESS_USER_SINGLE_RANK_GET_MY_RANKING_LIST":
			{
				List<User> ranking = Ranking();
				int me = Math.Max(0, ranking.IndexOf(user));
				return Ok(new JsonObject { ["rankerlist"] = RankList(ranking.Skip(Math.Max(0, me - 2)).Take(me - Math.Max(0, me - 2) + 3), "nickname") });
			}
		}
		return Error("res", "not served");
	}

	List<User> Ranking() => Users.Where(u => u.nick != null).OrderByDescending(u => u.score).ThenBy(u => u.id).ToList();

	static JsonArray RankList(IEnumerable<User> users, string nickName)
	{
		var list = new JsonArray();
		foreach (User u in users)
			list.Add(new JsonObject { ["userid"] = u.userid, [nickName] = u.nick, ["icon"] = u.icon, ["score"] = u.score });
		return list;
	}
}
