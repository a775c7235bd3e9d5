// Stand-in for the game's server: the ggeservlet/* API, the .php endpoints beside it and the
// asset-bundle host. A plain HTTP server on 127.0.0.1 (HttpListener) that keeps users, their
// name, Facebook id, prizes and presents, and the results sent, in memory, and answers with the
// fields the game's Www* classes read, computed from what was sent. Lists are null when empty.
// The Authorization header is not checked. Asset bundles are served as blank files under "asset/".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer
{
	class User
	{
		public string Id;
		public string Name;
		public string FbId;
		public List<Dictionary<string, object>> Prizes = new List<Dictionary<string, object>>();
		public List<Dictionary<string, object>> Presents = new List<Dictionary<string, object>>();
	}

	class Result
	{
		public string UserId;
		public DateTime Day;
		public int Stage;
		public int Level;
		public int TotalScore;
		public int Exp;
	}

	/// <summary>Ranking rows sent besides the player's own: ranks 1 to 10.</summary>
	const int RANKING_TOP = 10;

	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, User> users = new Dictionary<string, User>();
	readonly List<Result> results = new List<Result>();
	int nextUserId = 100001;
	int nextGiftId = 1;
	Thread thread;
	bool stopped;

	/// <summary>The paths asked so far, in order (e.g. "ggeservlet/start"), for a test to read.</summary>
	public readonly List<string> Requests = new List<string>();

	/// <summary>Added to the clock the server reports as server_time, to stand for time passing.</summary>
	public TimeSpan ClockOffset;

	/// <summary>Words that make ngword.php answer valid = 0 for a name holding one.</summary>
	public List<string> NgWords = new List<string>();

	/// <summary>The news INIT and RESUME hand out; null for none.</summary>
	public string News;

	/// <summary>The raid boss INIT hands out: its number, the item its kill gives and its full life; null for none.</summary>
	public (int BossNo, string ItemId, int HpMax)? Raid;

	/// <summary>Base address, e.g. "http://127.0.0.1:8080/"; the asset base is Url + "asset/".</summary>
	public string Url { get; }

	public GameServer(int port)
	{
		Url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Url);
	}

	/// <summary>A loopback port that is free now.</summary>
	public static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public void Start()
	{
		listener.Start();
		thread = new Thread(Loop) { IsBackground = true };
		thread.Start();
	}

	public void Stop()
	{
		if (stopped) return;
		stopped = true;
		listener.Stop();
		listener.Close();
		thread.Join(2000);
	}

	void Loop()
	{
		while (true) {
			HttpListenerContext ctx;
			try {
				ctx = listener.GetContext();
			} catch (Exception) {
				return;	// stopped
			}
			try {
				Serve(ctx);
			} catch (Exception e) {
				Console.Error.WriteLine("GameServer: " + e);
				try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
			}
		}
	}

	void Serve(HttpListenerContext ctx)
	{
		string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
		string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
		Console.WriteLine("GameServer: " + ctx.Request.HttpMethod + " /" + path + " " + body);
		lock (Requests) Requests.Add(path);
		byte[] reply;
		if (path.StartsWith("asset/")) {
			reply = Asset(path);
		} else {
			Dictionary<string, object> answer = Answer(path, body);
			if (answer == null) {
				ctx.Response.StatusCode = 404;
				ctx.Response.Close();
				return;
			}
			reply = JsonSerializer.SerializeToUtf8Bytes(answer);
			ctx.Response.ContentType = "application/json";
		}
		ctx.Response.ContentLength64 = reply.Length;
		ctx.Response.OutputStream.Write(reply, 0, reply.Length);
		ctx.Response.Close();
	}

	/// <summary>
	/// GET asset/&lt;platform&gt;/&lt;version&gt;/&lt;name&gt; is a blank bundle; &lt;name&gt;.data is the
	/// bundle's CRC-32 as decimal text.
	/// </summary>
	static byte[] Asset(string path)
	{
		byte[] bundle = new byte[0];
		if (path.EndsWith(".data")) {
			return Encoding.ASCII.GetBytes(Crc32(bundle).ToString(CultureInfo.InvariantCulture));
		}
		return bundle;
	}

	static uint Crc32(byte[] data)
	{
		uint c = 0xFFFFFFFF;
		foreach (byte b in data) {
			c ^= b;
			for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320u & (0u - (c & 1)));
		}
		return ~c;
	}

	/// <summary>The reply to one API call, or null for a path the server doesn't have.</summary>
	Dictionary<string, object> Answer(string path, string body)
	{
		JsonElement req = default(JsonElement);
		if (body.Length > 0) {
			try {
				req = JsonDocument.Parse(body).RootElement;
			} catch (JsonException) {
				return Code(1);
			}
		}
		Dictionary<string, object> r = Code(0);
		JsonElement? uid = Field(req, "user_id");
		User user = FindUser(uid != null && uid.Value.ValueKind == JsonValueKind.String ? uid.Value.GetString() : null);
		switch (path) {
		case "ggeservlet/comcheck":
			r["user_id"] = null;
			break;
		case "ggeservlet/init":
		case "ggeservlet/resume":
			// A user id is made when none was sent.
			if (user == null) {
				while (users.ContainsKey(nextUserId.ToString(CultureInfo.InvariantCulture))) nextUserId++;
				user = AddUser((nextUserId++).ToString(CultureInfo.InvariantCulture));
			}
			r["reward"] = 0;	// nothing on this server hands out rewards
			r["user_id"] = user.Id;
			r["news"] = News;
			r["level_gacha"] = Enumerable.Range(0, 4).Select(i => (object)new Dictionary<string, object> { ["level"] = i, ["is_open"] = 1 }).ToList();
			r["prize_list"] = NullIfEmpty(user.Prizes);
			r["present_list"] = NullIfEmpty(user.Presents);
			if (path == "ggeservlet/init") {
				r["server_time"] = Now();
				r["raid"] = Raid == null ? null : new Dictionary<string, object> { ["boss_no"] = Raid.Value.BossNo, ["item_id"] = Raid.Value.ItemId, ["hp_max"] = Raid.Value.HpMax };
			}
			break;
		case "ggeservlet/name":
			string name = Str(req, "user_name");
			if (user == null || string.IsNullOrEmpty(name)) return Code(1);
			user.Name = name;
			r["user_name"] = user.Name;
			break;
		case "ggeservlet/stage": {
			int stage = Int(req, "select_stage_no");
			int level = Int(req, "select_game_level");
			r["select_stage_no"] = stage;
			r["select_game_level"] = level;
			r["fb_friend_score_list"] = NullIfEmpty(Friends(req)
				.Select(f => new { f, played = results.Where(x => x.UserId == f.Id && x.Stage == stage && x.Level == level).ToList() })
				.Where(p => p.played.Count > 0)
				.Select(p => (object)new Dictionary<string, object> {
					["user_name"] = NameOf(p.f.Id), ["fb_id"] = p.f.FbId, ["score"] = p.played.Max(x => x.TotalScore) })
				.ToList());
			break;
		}
		case "ggeservlet/start":
			break;
		case "ggeservlet/resultscore":
			if (user == null) return Code(1);
			results.Add(new Result {
				UserId = user.Id, Day = DateTime.Now.Date,
				Stage = Int(req, "select_stage_no"), Level = Int(req, "select_game_level"),
				TotalScore = Int(req, "total_score"), Exp = Int(req, "exp") });
			break;
		case "ggeservlet/ranking": {
			// ranking_day: 2 today, 1 yesterday, 0 the day before.
			DateTime day = DateTime.Now.Date.AddDays(Int(req, "ranking_day") - 2);
			int level = Int(req, "select_game_level");
			List<IGrouping<string, Result>> played = results.Where(x => x.Day == day && x.Level == level).GroupBy(x => x.UserId).ToList();
			r["user_name"] = user == null ? null : user.Name;
			Rank(r, user, "play_rank", "play_count", played.Select(g => (g.Key, (long)g.Count())));
			Rank(r, user, "score_rank", "total_score", played.Select(g => (g.Key, (long)g.Max(x => x.TotalScore))));
			Rank(r, user, "exp_rank", "exp", played.Select(g => (g.Key, g.Sum(x => (long)x.Exp))));
			break;
		}
		case "ggeservlet/prizecommit":
		case "ggeservlet/presentcommit": {
			if (user == null) return Code(1);
			bool prize = path == "ggeservlet/prizecommit";
			string key = prize ? "user_prize_id" : "present_id";
			HashSet<int> done = new HashSet<int>(List(req, prize ? "prize_list" : "present_list").Select(e => Int(e, key)));
			(prize ? user.Prizes : user.Presents).RemoveAll(g => done.Contains((int)g[key]));
			break;
		}
		case "ggeservlet/prizeadd":
			if (user == null) return Code(1);
			user.Prizes.Add(new Dictionary<string, object> {
				["user_prize_id"] = nextGiftId++, ["rank_kind"] = Int(req, "rank_kind"), ["prize_kind"] = Int(req, "prize_kind"),
				["prize_time"] = Now(), ["item_id"] = Str(req, "item_id") ?? string.Empty });
			break;
		case "ggeservlet/presentadd":
			if (user == null) return Code(1);
			user.Presents.Add(new Dictionary<string, object> {
				["present_id"] = nextGiftId++, ["item_id"] = Str(req, "item_id") ?? string.Empty });
			break;
		case "ggeservlet/fbset":
			if (user == null) return Code(1);
			user.FbId = Int(req, "fb_rel") != 0 ? Str(req, "fb_id") : null;
			break;
		case "ggeservlet/level": {
			int level = Int(req, "select_game_level");
			r["fb_friend_progress_list"] = NullIfEmpty(Friends(req)
				.Select(f => (object)new Dictionary<string, object> {
					["user_name"] = NameOf(f.Id),
					["stage_of_progress"] = results.Where(x => x.UserId == f.Id && x.Level == level).Select(x => x.Stage).DefaultIfEmpty(0).Max() })
				.ToList());
			break;
		}
		case "ngword.php":
			string word = Str(req, "user_name");
			r["valid"] = !string.IsNullOrEmpty(word) && !NgWords.Any(w => word.Contains(w)) ? 1 : 0;
			break;
		case "time.php":
			r["server_time"] = Now();
			break;
		case "reward_req.php":
			r["reward_list"] = null;	// nothing on this server hands out rewards
			break;
		case "reward_commit.php":
			break;
		default:
			return null;
		}
		return r;
	}

	/// <summary>
	/// Ranks the users by value, highest first: "&lt;key&gt;" is the sender's rank (1-based, 0 when
	/// unranked) and "&lt;key&gt;_list" the top ten plus the sender's own row, each
	/// {rank, user_name, &lt;valueKey&gt;}.
	/// </summary>
	void Rank(Dictionary<string, object> r, User user, string key, string valueKey, IEnumerable<(string id, long value)> values)
	{
		List<(string id, long value)> order = values.OrderByDescending(v => v.value).ToList();
		int own = user == null ? 0 : order.FindIndex(v => v.id == user.Id) + 1;
		r[key] = own;
		r[key + "_list"] = NullIfEmpty(order
			.Select((v, i) => (v, rank: i + 1))
			.Where(p => p.rank <= RANKING_TOP || p.rank == own)
			.Select(p => (object)new Dictionary<string, object> {
				["rank"] = p.rank, ["user_name"] = NameOf(p.v.id), [valueKey] = (int)Math.Min(p.v.value, int.MaxValue) })
			.ToList());
	}

	/// <summary>The user with this id; an id the server doesn't know (it keeps nothing across runs) is taken on.</summary>
	User FindUser(string id)
	{
		if (string.IsNullOrEmpty(id)) return null;
		User user;
		return users.TryGetValue(id, out user) ? user : AddUser(id);
	}

	User AddUser(string id)
	{
		User user = new User { Id = id };
		users[id] = user;
		return user;
	}

	string NameOf(string id)
	{
		return users[id].Name ?? "USER_" + id;
	}

	/// <summary>Users whose Facebook id is in the request's fb_friend_id_list.</summary>
	IEnumerable<User> Friends(JsonElement req)
	{
		HashSet<string> ids = new HashSet<string>(List(req, "fb_friend_id_list").Where(e => e.ValueKind == JsonValueKind.String).Select(e => e.GetString()));
		return users.Values.Where(u => u.FbId != null && ids.Contains(u.FbId)).ToList();
	}

	static Dictionary<string, object> Code(int code)
	{
		return new Dictionary<string, object> { ["return_code"] = code };
	}

	static object NullIfEmpty<T>(List<T> list)
	{
		return list.Count == 0 ? null : list.ToList();
	}

	string Now()
	{
		return (DateTime.Now + ClockOffset).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
	}

	static JsonElement? Field(JsonElement e, string key)
	{
		JsonElement v;
		if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out v)) return v;
		return null;
	}

	static string Str(JsonElement e, string key)
	{
		JsonElement? v = Field(e, key);
		if (v == null) return null;
		if (v.Value.ValueKind == JsonValueKind.String) return v.Value.GetString();
		if (v.Value.ValueKind == JsonValueKind.Number) return v.Value.GetRawText();
		return null;
	}

	static int Int(JsonElement e, string key)
	{
		int n;
		return int.TryParse(Str(e, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
	}

	static IEnumerable<JsonElement> List(JsonElement e, string key)
	{
		JsonElement? v = Field(e, key);
		if (v == null || v.Value.ValueKind != JsonValueKind.Array) return Enumerable.Empty<JsonElement>();
		return v.Value.EnumerateArray().ToList();
	}
}
