// Rules that the jobs rest on: screen edges and table trig (MyMath), request payload decoding
// (FacebookJsonCodec, FacebookParamMan), server JSON checks (JsonChecker), the bundle registry and
// its cache (AssetBundleManager), triangle hits (Line), boss weapon bands (BossCustomizeTable),
// effects that remove themselves and the start frames of experience orbs (ExpItem).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// The static constructor runs once per test process and the instance constructor once per test, so
/// PlayerPrefs persist across tests in a run while the PlayerLoop starts fresh each time; keys
/// built from the server's port keep one bundle test's stored crc apart from another's.
/// </summary>
public class SharedRulesTests
{
	/// <summary>
	/// An empty component whose only use is to give Drive something to call StartCoroutine on.
	/// </summary>
	public class Host : MonoBehaviour { }

	static SharedRulesTests()
	{
		// The folder is named by process id, so tests in one process share it and separate runs
		// don't; CreateDirectory does nothing if the folder already exists.
		string dir = Path.Combine(Path.GetTempPath(), "sharedrules-tests-" + Environment.ProcessId);
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
	}

	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts from a reset PlayerLoop.
	/// </summary>
	public SharedRulesTests() { PlayerLoop.Reset(); }

	[Fact]
	public void MyMathScreenEdgesAreTheCameraViewOnTheGroundWithTheBottomStripLeftOut()
	{
		BaseClassesTests.InitScreen(10f);

		// 60 degree view from height 10 on a 640x960 screen.
		float halfH = 10f * Mathf.Tan(30f * Mathf.Deg2Rad), halfW = halfH * 640f / 960f;
		// Worked numbers: tan 30° ≈ 0.5774, so halfH ≈ 5.774 and halfW ≈ 5.774 × 640/960 ≈ 3.849;
		// each edge is compared to 3 decimals.
		Assert.Equal(-halfW, MyMath.GetScreenLeftOfWorld(), 3);
		Assert.Equal(halfW, MyMath.GetScreenRightOfWorld(), 3);
		Assert.Equal(halfH, MyMath.GetScreenTopOfWorld(), 3);
		// The bottom edge rises by 2 × 0.12495 of the half-height, leaving a factor of ≈ 0.7501,
		// so the expected value is ≈ −4.331 rather than −5.774.
		Assert.Equal(-halfH * (1f - 2f * 0.12495001f), MyMath.GetScreenBottomOfWorld(), 3);
	}

	[Fact]
	public void MyMathTableTrigFoldsAnyAngleAndSplineRunsFromFirstToLastPoint()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.AddComponent<Camera>().transform.position = new Vector3(0, 10, 0);
		MyMath.InitMath();

		// The table values are coarser than Mathf, so the −π/3 case is checked only to 2 decimals.
		Assert.Equal(1f, MyMath.t_Cos(0f), 3);
		Assert.Equal(-1f, MyMath.t_Cos(Mathf.PI), 3);
		Assert.Equal(0.5f, MyMath.t_Cos(-Mathf.PI / 3f), 2);
		Assert.Equal(1f, MyMath.t_Sin(Mathf.PI / 2f), 3);
		// 3π/2 + 4π is two full turns past 3π/2, so folding it must still give −1.
		Assert.Equal(-1f, MyMath.t_Sin(3f * Mathf.PI / 2f + 4f * Mathf.PI), 3);

		Vector3 r = Vector3.zero, p1 = new Vector3(0, 0, 0), p4 = new Vector3(3, 0, 9);
		// The last two arguments are the total time 2 and the current time; the three calls trace
		// t = 0, 2 and 1.
		MyMath.calc_Spline4(ref r, p1, new Vector3(1, 0, 3), new Vector3(2, 0, 6), p4, 2f, 0f);
		Assert.Equal(p1, r);
		MyMath.calc_Spline4(ref r, p1, new Vector3(1, 0, 3), new Vector3(2, 0, 6), p4, 2f, 2f);
		Assert.Equal(p4, r);
		MyMath.calc_Spline4(ref r, p1, new Vector3(1, 0, 3), new Vector3(2, 0, 6), p4, 2f, 1f);
		// The four points sit evenly at z = 0, 3, 6, 9, so halfway through the time (t = 1 of 2)
		// the curve is at z = 4.5.
		Assert.Equal(4.5f, r.z, 4);
	}

	[Fact]
	public void FacebookJsonCodecDecodesAFriendsRequestListAndGivesNullForABrokenString()
	{
		// A gift request made by the game itself, as the server hands it back in a request list.
		Dictionary<string, string> param = FacebookParamMan.GetGetItemParam("user 77", new[] { "10", "20" }, 5);
		Assert.Equal("10,20", param["to"]);
		// Invites carry no payload, unlike item gifts.
		Assert.False(FacebookParamMan.GetInviteParam(new[] { "10" }).ContainsKey("data"));

		string list = "{\"data\":["
			+ "{\"id\":\"r1\",\"from\":{\"id\":\"100\",\"name\":\"A\"},\"data\":\"" + param["data"] + "\"},"
			+ "{\"id\":\"r2\",\"from\":{\"id\":\"200\",\"name\":\"B\"}},"
			+ "{\"id\":\"r3\",\"from\":{\"id\":\"300\",\"name\":\"C\"},\"data\":\"not%20json\"}]}";
		// Three requests: r1 with the game's own payload, r2 with none, r3 with a payload that
		// decodes to text but isn't JSON.
		FacebookRequestData[] got = FacebookJsonCodec.DecodeJson(list);

		Assert.Equal(3, got.Length);
		// The sender's user id comes back as "user77", without the space that was in "user 77".
		Assert.Equal(("r1", "100", (int)FacebookJsonCodec.eDataKind.GET_ITEM, "user77", 5),
			(got[0].RequestId, got[0].FromFBId, got[0].DataKind, got[0].FromUserId, got[0].ItemId));
		// No payload, and a payload that isn't JSON: the request stays, without gift fields.
		Assert.Equal(("r2", "200", 0, null), (got[1].RequestId, got[1].FromFBId, got[1].DataKind, got[1].FromUserId));
		Assert.Equal(("r3", "300", 0, 0), (got[2].RequestId, got[2].FromFBId, got[2].DataKind, got[2].ItemId));

		// Both a truncated list and a reply that lacks the "data" array give null rather than an
		// empty array.
		Assert.Null(FacebookJsonCodec.DecodeJson("{\"data\":[{\"id\":"));
		Assert.Null(FacebookJsonCodec.DecodeJson("{\"paging\":{}}"));
	}

	[Fact]
	public void FacebookParamManUsesJapaneseTextOnlyOnJapaneseDevices()
	{
		// The language is restored in finally so later tests see the original value even when an
		// assert fails.
		SystemLanguage was = Application.systemLanguage;
		try {
			Application.systemLanguage = SystemLanguage.Japanese;
			Assert.Equal("エナジーを送ります", FacebookParamMan.GetPostItemParam("u", new[] { "1" }, 1)["message"]);
			Application.systemLanguage = SystemLanguage.French;
			Assert.Equal("Receive Energy", FacebookParamMan.GetPostItemParam("u", new[] { "1" }, 1)["message"]);
		} finally {
			Application.systemLanguage = was;
		}
	}

	[Fact]
	public void JsonCheckerFormatFieldAndTypeChecks()
	{
		// One field of each kind the checks meet: string, int, an array of objects, and null.
		string json = "{\"user_id\":\"12\",\"exp\":30,\"raid\":[{\"boss\":3}],\"news\":null}";
		JsonData data = JsonMapper.ToObject(json);

		Assert.True(JsonChecker.CheckJsonFormat(json));
		Assert.False(JsonChecker.CheckJsonFormat("{\"user_id\":"));

		// CheckField passes only when every listed key is present; "stage_no" is absent, so the
		// second call fails.
		Assert.True(JsonChecker.CheckField(json, new Dictionary<string, JsonType> { { "user_id", JsonType.String }, { "exp", JsonType.Int } }));
		Assert.False(JsonChecker.CheckField(json, new Dictionary<string, JsonType> { { "user_id", JsonType.String }, { "stage_no", JsonType.Int } }));

		// A wrong type fails; null and absent fields pass.
		Assert.True(JsonChecker.CheckJsonType(data, new Dictionary<string, JsonType> { { "exp", JsonType.Int }, { "news", JsonType.Array }, { "gone", JsonType.Int } }));
		// "12" is a JSON string, so asking for Int fails even though the text looks numeric.
		Assert.False(JsonChecker.CheckJsonType(data, new Dictionary<string, JsonType> { { "user_id", JsonType.Int } }));

		// An array field is checked through its first element.
		Assert.True(JsonChecker.CheckJsonFieldTypeObject(json, data, "raid", new Dictionary<string, JsonType> { { "boss", JsonType.Int } }));
		Assert.False(JsonChecker.CheckJsonFieldTypeObject(json, data, "raid", new Dictionary<string, JsonType> { { "boss", JsonType.String } }));
		// A null field passes whatever element schema is given.
		Assert.True(JsonChecker.CheckJsonFieldTypeObject(json, data, "news", new Dictionary<string, JsonType> { { "boss", JsonType.String } }));
	}

	[Fact]
	public void AssetBundleManagerRegistersADownloadAndLoadsItAgainFromTheCacheAfterUnload()
	{
		// Each test gets its own listener on a new port, disposed at the end.
		using (BundleServer server = new BundleServer()) {
			string key = "shared_rules_bundle_" + server.Port;
			Drive(AssetBundleManager.DownLoadAndCache(server.Url + "bundle", 3, 0, key));

			Assert.NotNull(AssetBundleManager.Get(key));
			Assert.NotNull(AssetBundleManager.Get(key, "icon"));
			// The text served at bundle.data, "4321", is kept in PlayerPrefs under the bundle's
			// key.
			Assert.Equal("4321", PlayerPrefs.GetString(key));

			// A registered key is not fetched again.
			Drive(AssetBundleManager.DownLoadAndCache(server.Url + "bundle", 3, 0, key));
			// The second call returns without a request, so the server still counts one hit on
			// /bundle.
			Assert.Equal(1, server.Hits("/bundle"));

			AssetBundleManager.UnLoad(key, 3, false);
			Assert.Null(AssetBundleManager.Get(key));
			float loops = AssetBundleManager.getLoopCounter();
			// After UnLoad the bundle is registered again from the cache: no new hit, and the loop
			// counter is left as it was.
			Drive(AssetBundleManager.DownLoadAndCache(server.Url + "bundle", 3, 0, key));
			Assert.NotNull(AssetBundleManager.Get(key));
			Assert.Equal(1, server.Hits("/bundle"));
			// The loader screen reads an unchanged counter as "already loaded".
			Assert.Equal(loops, AssetBundleManager.getLoopCounter());
		}
	}

	[Fact]
	public void AssetBundleManagerAFailedDownloadRegistersNothingButStoresTheCrc()
	{
		using (BundleServer server = new BundleServer()) {
			string url = server.Url + "missing";
			// With no key given, the url itself is used as the key.
			Drive(AssetBundleManager.DownLoadAndCache(url, 1, 0));

			Assert.Null(AssetBundleManager.Get(url));
			Assert.Null(AssetBundleManager.Get(url, "icon"));
			// /missing.data answers "7" while /missing answers 404, so the crc is stored even
			// though no bundle is registered.
			Assert.Equal("7", PlayerPrefs.GetString(url));
		}
	}

	[Fact]
	public void AssetBundleManagerLoadsABundleWhoseCrcFileIsMissingAndStoresNoCrc()
	{
		using (BundleServer server = new BundleServer()) {
			string key = "shared_rules_nocrc_" + server.Port;
			// /nocrc.data answers 404, yet the bundle bytes still load.
			Drive(AssetBundleManager.DownLoadAndCache(server.Url + "nocrc", 1, 0, key));

			Assert.NotNull(AssetBundleManager.Get(key));
			Assert.False(PlayerPrefs.HasKey(key));
		}
	}

	[Fact]
	public void LineTrianglesHitByCrossingEdgesOrByContainment()
	{
		// The three points of crossing sum to 8, 13 and 13, so two of them lie past big's
		// hypotenuse x + y = 10 and its edges cross big's; inside has no crossing edges and hits
		// only by containment, which is why both argument orders are checked.
		Vector2[] big = { new Vector2(0, 0), new Vector2(10, 0), new Vector2(0, 10) };
		Vector2[] inside = { new Vector2(1, 1), new Vector2(2, 1), new Vector2(1, 2) };
		Vector2[] crossing = { new Vector2(4, 4), new Vector2(9, 4), new Vector2(4, 9) };
		Vector2[] apart = { new Vector2(20, 20), new Vector2(21, 20), new Vector2(20, 21) };

		Assert.True(Line.intersectsTriangleTriangle(big, crossing));
		Assert.True(Line.intersectsTriangleTriangle(big, inside));
		Assert.True(Line.intersectsTriangleTriangle(inside, big));
		Assert.False(Line.intersectsTriangleTriangle(big, apart));
		// Parallel segments never count as crossing.
		Assert.False(Line.intersects(Line.createLineByPositionAndPosition(new Vector2(0, 0), new Vector2(2, 0)),
			Line.createLineByPositionAndPosition(new Vector2(1, 0), new Vector2(3, 0))));
	}

	[Fact]
	public void BossCustomizeTablePicksTheWeaponRowByStageBand()
	{
		// The weapon row is null until Setup_Parts is called, and it lengthens with the stage: 2
		// entries at stage 1, 5 at 72, 9 at 500.
		BossCustomizeTable table = new BossCustomizeTable();
		Assert.Null(table.getWeaponTable());
		table.Setup_Parts(1);
		Assert.Equal(new[] { 9, 9 }, table.getWeaponTable());
		table.Setup_Parts(72);
		Assert.Equal(new[] { 9, 10, 1, 0, 0 }, table.getWeaponTable());
		table.Setup_Parts(500);
		Assert.Equal(new[] { 9, 10, 1, 2, 0, 7, 5, 3, 3 }, table.getWeaponTable());
	}

	[Fact]
	public void EffectsDestroyThemselvesAfterTheirTime()
	{
		GameObject limited = new GameObject("limit");
		limited.AddComponent<EffectTimeLimit>().timeLimit = 0.5f;
		GameObject exp = new GameObject("exp");
		exp.AddComponent<MeshRenderer>();
		exp.AddComponent<Eff_Exp>();

		PlayerLoop.Run(0.4f);
		// These null checks use Unity's equality, which reports a destroyed object as null.
		Assert.True(limited != null && exp != null);
		Assert.NotEqual(new Color(1f, 0.65f, 0f, 1f), exp.GetComponent<MeshRenderer>().materials[0].color);
		PlayerLoop.Run(0.2f);
		Assert.True(limited == null && exp == null);
	}

	[Fact]
	public void ExperienceOrbsStartOnEachOfTheSixteenFramesTheItemGeneratorBuilds()
	{
		// The scene's ItemGenerator builds the 16 frame materials; an enemy's death drops an orb
		// from Prefab/Other/ExpItem, whose Start picks its first frame at random.
		ExpItemManager manager = new GameObject("ItemGenerator").AddComponent<ExpItemManager>();
		UnityEngine.Random.seed = 7;	// fixed draws; 200 orbs then land on every frame
		var orbs = new List<GameObject>();
		for (int i = 0; i < 200; i++)
			orbs.Add((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/Other/ExpItem")));
		// A single step runs Start on all 200 orbs.
		PlayerLoop.Step();	// ExpItem.Start

		var frames = new HashSet<int>();
		foreach (GameObject orb in orbs)
			frames.Add(Array.IndexOf(manager.exp_material, orb.GetComponent<MeshRenderer>().materials[0]));
		Assert.DoesNotContain(-1, frames);
		Assert.Equal(16, frames.Count);	// frames 0 to 15, the 16th included
	}

	// Runs a coroutine on a host object until it ends.
	static void Drive(IEnumerator routine)
	{
		bool finished = false;
		// Wrap sets finished only after the routine ends, and RunUntil returns false at its limit
		// of 60, so a hung download fails the assert.
		new GameObject("host").AddComponent<Host>().StartCoroutine(Wrap(routine, () => finished = true));
		Assert.True(PlayerLoop.RunUntil(() => finished, 60f));
	}

	static IEnumerator Wrap(IEnumerator routine, Action done)
	{
		// Yielding an IEnumerator makes the host coroutine run the inner routine to its end before
		// done is called.
		yield return routine;
		done();
	}

	// Serves "<name>.data" (the crc text) and "<name>" (the bundle bytes) on a free loopback port;
	// "nocrc" is a bundle without a crc file.
	sealed class BundleServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		/// <summary>
		/// Serve writes these counts on a pool thread while the test thread reads them, so every
		/// access takes the lock.
		/// </summary>
		readonly Dictionary<string, int> hits = new Dictionary<string, int>();
		public readonly int Port;
		public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

		public BundleServer()
		{
			// Binding to port 0 lets the OS pick a free loopback port, which the HttpListener then
			// takes.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			listener.Prefixes.Add(Url);
			listener.Start();
			Task.Run(Serve);
		}

		/// <summary>
		/// Serve calls Hits while already holding the lock; C# locks are re-entrant on the same
		/// thread.
		/// </summary>
		public int Hits(string path) { lock (hits) return hits.TryGetValue(path, out int n) ? n : 0; }

		async Task Serve()
		{
			while (listener.IsListening) {
				HttpListenerContext ctx;
				// GetContextAsync throws once the listener is stopped, and that ends the loop.
				try { ctx = await listener.GetContextAsync(); } catch (Exception) { return; }
				string path = ctx.Request.Url.AbsolutePath;
				lock (hits) hits[path] = Hits(path) + 1;
				byte[] body = path == "/bundle.data" ? Encoding.UTF8.GetBytes("4321")
					: path == "/missing.data" ? Encoding.UTF8.GetBytes("7")
					: path == "/bundle" || path == "/nocrc" ? new byte[] { 1, 2, 3, 4 } : null;
				ctx.Response.StatusCode = body == null ? 404 : 200;
				if (body != null) ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
		}

		/// <summary>
		/// Stopping the listener lets Serve's pending wait end and the task finish.
		/// </summary>
		public void Dispose() { listener.Stop(); listener.Close(); }
	}
}
