using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's server exchanges through NetworkUtility and the Www* classes, against the server
/// stand-in on a free loopback port.
/// </summary>
public class ServerTests : IDisposable
{
	readonly GameServer server;

	public ServerTests()
	{
		PlayerDataTests.NewSaveFolder("server-tests");
		server = new GameServer(GameServer.FreePort());
		server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		PlayerLoop.Reset();
		PlayerData.GetInstance().SetUser(1, string.Empty);
		PlayerData.GetInstance().SetUser(2, string.Empty);
		PlayerData.GetInstance().SetUser(4, string.Empty);	// no quit time kept from an earlier test
	}

	public void Dispose()
	{
		server.Stop();
	}

	/// <summary>Sends a request as the screens do and steps frames until it ends; true on success.</summary>
	internal static bool Exchange(NetworkUtility.eStub stub, params string[] param)
	{
		NetworkUtility.instance.WwwRequest(stub, param);
		Stopwatch clock = Stopwatch.StartNew();
		while (!NetworkUtility.instance.IsEnd() && clock.Elapsed < TimeSpan.FromSeconds(10)) {
			PlayerLoop.Step();
			Thread.Sleep(1);
		}
		Assert.True(NetworkUtility.instance.IsEnd());
		return NetworkUtility.instance.IsSuccess();
	}

	/// <summary>INIT as Title sends it, then the id stored as Title's SAVE phase does.</summary>
	static string SignIn()
	{
		NetworkUtility.instance.Init();
		Assert.True(Exchange(NetworkUtility.eStub.INIT, new string[0]));
		string id = WwwInitData.instance.GetUserId();
		PlayerData.GetInstance().SetUser(1, id);
		return id;
	}

	/// <summary>An app start as Title makes it: a new TimeCtrl, INIT, then the refill from the server time.</summary>
	static void Launch()
	{
		UnityEngine.Object.DestroyImmediate(MonoSingleton<TimeCtrl>.instance.gameObject);
		Assert.True(Exchange(NetworkUtility.eStub.INIT, new string[0]));
		MonoSingleton<TimeCtrl>.instance.setTime();
	}

	/// <summary>The bundle download as LoadAssetBundle starts it; false when it ends failed.</summary>
	internal static bool LoadBundles(string assetUrl)
	{
		Environment.SetEnvironmentVariable("ASSET_SERVER_URL", assetUrl);
		AssetBundleManager.Clear();
		MySound.Init();	// as the loader scene's start does
		Stg2AbMan loader = MonoSingleton<Stg2AbMan>.instance;
		loader.Init();
		loader.StartCoroutine(loader.Load());
		Assert.True(PlayerLoop.RunUntil(() => !loader.IsLoadWait(), 10f));
		return !loader.IsLoadFailed();
	}

	[Fact]
	public void BundlesDownloadFromTheServer()
	{
		Assert.True(LoadBundles(server.Url + "asset/"));

		Assert.NotNull(AssetBundleManager.Get("sound"));
		Assert.NotNull(AssetBundleManager.Get("picture"));
		Assert.NotNull(AssetBundleManager.Get("bosscap"));
		Assert.Equal(1f, MonoSingleton<Stg2AbMan>.instance.GetProgress());
	}

	[Fact]
	public void BundleDownloadFailsWhenTheServerIsDown()
	{
		server.Stop();

		Assert.False(LoadBundles(server.Url + "asset/"));
		Assert.Null(AssetBundleManager.Get("sound"));
	}

	[Fact]
	public void GiftsSentWithInitBecomeEnergyInTitlesOrder()
	{
		SignIn();
		Assert.True(Exchange(NetworkUtility.eStub.PRIZE_ADD));
		Assert.True(Exchange(NetworkUtility.eStub.PRESENT_ADD));
		PlayerData.GetInstance().Set(46, 1);
		// The NGUI root and panel the title scene holds, for the energy dialog.
		new GameObject("Interface");
		new GameObject("Panel");

		// Title's phases: INIT, the server time, the commits, then the gift.
		Assert.True(Exchange(NetworkUtility.eStub.INIT, new string[0]));
		MonoSingleton<TimeCtrl>.instance.setTime();
		Assert.True(Exchange(NetworkUtility.eStub.PRIZE_RETURN, new string[0]));
		Assert.True(Exchange(NetworkUtility.eStub.PRESENT_RETURN, new string[0]));
		Gift gift = new Gift();
		for (int i = 0; i < 20 && !gift.IsEnd(); i++) {
			gift.Update();
			PlayerLoop.Step();
		}

		Assert.Equal(3, PlayerData.GetInstance().Get(46));
	}

	[Fact]
	public void ReadyPlaySendsStartThenLoadsPlay()
	{
		PlayerLoop.RegisterScene("ReadyPlay", typeof(ReadyPlay));
		PlayerLoop.RegisterScene("play", typeof(Play));

		Application.LoadLevel("ReadyPlay");

		Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "play", 10f));
		Assert.Equal(new List<string> { "ggeservlet/start" }, server.Requests);
	}

	[Fact]
	public void EnergyRefillsOnePerTenMinutesOfServerTimeUpToFive()
	{
		SignIn();
		PlayerData.GetInstance().Set(46, 1);
		Launch();

		server.ClockOffset = TimeSpan.FromMinutes(25);
		Launch();
		Assert.Equal(3, PlayerData.GetInstance().Get(46));

		PlayerData.GetInstance().Set(46, 4);
		server.ClockOffset = TimeSpan.FromMinutes(50);
		Launch();
		Assert.Equal(5, PlayerData.GetInstance().Get(46));
	}

	[Fact]
	public void EnergyRefillsAfterAQuitAtTheEndOfAMonth()
	{
		SignIn();
		server.ClockOffset = new DateTime(DateTime.Now.Year, 11, 30, 23, 50, 0) - DateTime.Now;
		Launch();
		PlayerData.GetInstance().Set(46, 1);	// the energy left at the quit
		MonoSingleton<TimeCtrl>.instance.SendMessage("OnApplicationQuit");	// as the engine sends it

		server.ClockOffset += TimeSpan.FromMinutes(40);	// 12-01 00:30
		Launch();
		Assert.Equal(5, PlayerData.GetInstance().Get(46));
	}

	[Fact]
	public void InitWithoutIdGetsOneThatTheServerKeeps()
	{
		string id = SignIn();

		Assert.False(string.IsNullOrEmpty(id));
		DateTime.Parse(WwwInitData.instance.Get_ServerTime());
		Assert.True(Exchange(NetworkUtility.eStub.INIT, new string[0]));
		Assert.Equal(id, WwwInitData.instance.GetUserId());
	}

	[Fact]
	public void AddedPrizeComesWithInitUntilCommitted()
	{
		SignIn();
		Assert.True(Exchange(NetworkUtility.eStub.PRIZE_ADD));
		Assert.True(Exchange(NetworkUtility.eStub.PRESENT_ADD));

		Assert.True(Exchange(NetworkUtility.eStub.INIT, new string[0]));
		Assert.Equal(1, WwwPrizeData.instance.GetPrizeCount());
		Assert.Equal(1, WwwPrizeData.instance.GetPresentCount());

		Assert.True(Exchange(NetworkUtility.eStub.PRIZE_RETURN, new string[0]));
		Assert.True(Exchange(NetworkUtility.eStub.PRESENT_RETURN, new string[0]));
		Assert.True(Exchange(NetworkUtility.eStub.INIT, new string[0]));
		Assert.Equal(0, WwwPrizeData.instance.GetPrizeCount());
		Assert.Equal(0, WwwPrizeData.instance.GetPresentCount());
	}

	[Fact]
	public void ResultScoreSentIsReadBackInTodaysRanking()
	{
		SignIn();
		Score.AddScore(1234);
		int score = GameManager.GetTotalScore();
		int level = PlayerData.GetInstance().Get(PlayerData.PlayerDataKind.Played_Level);
		Assert.True(Exchange(NetworkUtility.eStub.RESULT_SCORE));

		Assert.True(Exchange(NetworkUtility.eStub.RANKING_TODAY, level.ToString()));

		Assert.Equal(1, WwwRankingData.instance.GetMyRank(WwwRankingData.eRanking.SCORE));
		Assert.Equal(score, WwwRankingData.instance.GetRankingScore(WwwRankingData.eRanking.SCORE, 1));
		Assert.Equal(score, WwwRankingData.instance.GetRankingScore(WwwRankingData.eRanking.SCORE, 0));
		Assert.False(WwwRankingData.instance.CheckExistRank(WwwRankingData.eRanking.SCORE, 2));
		Assert.True(Exchange(NetworkUtility.eStub.RANKING_YESTERDAY, level.ToString()));
		Assert.Equal(-1, WwwRankingData.instance.GetMyRank(WwwRankingData.eRanking.SCORE));
	}

	[Fact]
	public void RegisteredNameComesBackWithTheRanking()
	{
		SignIn();
		// As the ranking screen's name entry does.
		PlayerData.GetInstance().SetUserName("ACE");
		Assert.True(Exchange(NetworkUtility.eStub.NAME, null));

		Assert.True(Exchange(NetworkUtility.eStub.RANKING_TODAY, "0"));
		Assert.Equal("ACE", WwwRankingData.instance.GetMyRank_RegistName());
	}

	/// <summary>An NGUI root, panel and orthographic camera at the given z (screen 640x960, one unit a pixel).</summary>
	internal static void NguiRoot(float cameraZ)
	{
		new GameObject("Interface");
		new GameObject("Panel");
		Camera cam = new GameObject("Camera").AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 480f;
		cam.transform.position = new Vector3(0f, 0f, cameraZ);
	}

	[Fact]
	public void NameTypedInTheRankingComesBackInItsList()
	{
		SignIn();
		Assert.True(Exchange(NetworkUtility.eStub.RESULT_SCORE));
		// The title scene's background, NGUI root, panel and camera (screen 640x960, one unit a pixel), then the ranking over them.
		new GameObject("Plane").AddComponent<MeshRenderer>();
		NguiRoot(-5f);
		new GameObject("Interface_ranking").AddComponent<ngui_ranking>();
		Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("dialog_name1") != null, 10f));
		UILabel top = GameObject.Find("dialog_name1").GetComponent<UILabel>();

		TouchScreenKeyboard.SetTypedText("ACE");
		InGameTests.Tap("tap_area_spr");

		// The first row of the list fetched again after the name is sent, in the player's own colour.
		Assert.True(PlayerLoop.RunUntil(() => top.text == "[AF8000]ACE[-]", 10f));

		// Back closes the ranking and takes the name's tap area with it.
		InGameTests.Tap("btn_back_spr");
		Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("Interface_ranking") == null, 3f));
		Assert.Null(GameObject.Find("tap_area_spr"));
	}

	[Fact]
	public void RaidFromInitIsThePlaysOldBoss()
	{
		server.Raid = (3, "raid_item", 5000);

		SignIn();
		PlayerData.setRaidBoss_Param();	// as Title's SAVE phase does
		GameManager.OldBoss_Initalize();

		Assert.Equal(3, GameManager.OldBoss_GetType());
		Assert.Equal(5000, GameManager.OldBoss_GetLife());
	}

	[Fact]
	public void RequestTheServerCannotServeFails()
	{
		// No user id yet: the server answers a nonzero return_code to a name registration.
		PlayerData.GetInstance().SetUserName("ACE");

		Assert.False(Exchange(NetworkUtility.eStub.NAME, null));
		Assert.Null(NetworkUtility.instance.GetError());
	}

	[Fact]
	public void ServerTimeReplyThatIsNotJsonFailsWithoutThrowing()
	{
		Assert.True(Exchange(NetworkUtility.eStub.SERVER_TIME, null));
		DateTime.Parse(WwwServerTimeData.instance.GetServerTime());

		// An error page instead of JSON, as NetworkUtility hands www.text on.
		Assert.False(WwwServerTimeData.instance.SetBattingData("<html>503 Service Unavailable</html>"));
	}

	[Fact]
	public void InitFailsWhenTheServerIsDown()
	{
		server.Stop();
		NetworkUtility.instance.Init();

		Assert.False(Exchange(NetworkUtility.eStub.INIT, new string[0]));
		Assert.NotNull(NetworkUtility.instance.GetError());
	}
}
