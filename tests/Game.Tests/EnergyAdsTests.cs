using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Energy over time and across restarts, the request inbox, and the ads after the ad-off purchase,
/// through the project's own classes as the scenes join them.
/// </summary>
public class EnergyAdsTests : IDisposable
{
	readonly GameServer server;

	public EnergyAdsTests()
	{
		PlayerDataTests.NewSaveFolder("energy-ads-tests");
		server = new GameServer(GameServer.FreePort());
		server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		PlayerLoop.Reset();
		PlayerData.GetInstance().Init();
	}

	public void Dispose()
	{
		server.Stop();
		PlayerData.GetInstance().Init();
	}

	/// <summary>Title's INIT and the refill from the server time, on a new TimeCtrl as an app start makes it.</summary>
	static void Launch()
	{
		UnityEngine.Object.DestroyImmediate(MonoSingleton<TimeCtrl>.instance.gameObject);
		NetworkUtility.instance.Init();
		Assert.True(ServerTests.Exchange(NetworkUtility.eStub.INIT, new string[0]));
		MonoSingleton<TimeCtrl>.instance.setTime();
		PlayerData.GetInstance().SetUser(1, WwwInitData.instance.GetUserId());
	}

	[Fact]
	public void EnergyRefillsOnePerTenMinutesWhileRunning()
	{
		Launch();
		PlayerData.GetInstance().Set(46, 2);

		PlayerLoop.Run(10 * 60 + 1);
		MonoSingleton<TimeCtrl>.instance.Check_RealTime_GameCount();	// as the stage select's update does

		Assert.Equal(3, PlayerData.GetInstance().Get(46));
	}

	[Fact]
	public void APresentSentWhileInTheBackgroundBecomesEnergyOnResume()
	{
		Launch();
		Assert.True(ServerTests.Exchange(NetworkUtility.eStub.PRESENT_ADD));
		PlayerData.GetInstance().Set(46, 1);
		new GameObject("Interface");
		new GameObject("Panel");

		// Back from the background: the pause arms the resume, the scene's update runs it.
		ResumeMan resume = MonoSingleton<ResumeMan>.instance;
		resume.SendMessage("OnApplicationPause", true);
		Stopwatch clock = Stopwatch.StartNew();
		while (resume.IsResume() && clock.Elapsed < TimeSpan.FromSeconds(10)) {
			resume.UpdateResume();
			if (!Stg2DialogMan.instance.IsEnd()) Stg2DialogMan.instance.Kill();	// the OK tap
			PlayerLoop.Step();
			Thread.Sleep(1);
		}

		Assert.False(resume.IsResume());
		Assert.Equal(2, PlayerData.GetInstance().Get(46));
	}

	[Fact]
	public void AQuitAndRestartAtOnceGivesNoEnergyWhenTheServerClockDiffers()
	{
		// The server's clock runs nine hours ahead of the device's (another time zone).
		server.ClockOffset = TimeSpan.FromHours(9);
		Launch();
		PlayerData.GetInstance().Set(46, 1);

		MonoSingleton<TimeCtrl>.instance.SendMessage("OnApplicationQuit");
		Launch();

		Assert.Equal(1, PlayerData.GetInstance().Get(46));
	}

	[Fact]
	public void AdsStayOffAfterARestartOnceBought()
	{
		PlayerData.GetInstance().Set(PlayerData.AD_DELETE, 1);	// the shop's ad-off purchase
		PlayerData.GetInstance().Save();

		// The next run: the save is loaded (Logo), then the scene's LanguageManager starts the ads.
		PlayerLoop.Reset();
		PlayerData.GetInstance().Init();
		PlayerData.GetInstance().Load();
		new GameObject("AdManager").AddComponent<AdManager>();
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			new GameObject("LanguageManager").AddComponent<LanguageManager>();
			AdManager.Instance.ShowResultDialog();
		} finally {
			Console.SetOut(console);
		}

		Assert.Contains("initAd", log.ToString());
		Assert.DoesNotContain(".show", log.ToString());
	}

	[Fact]
	public void TheInboxListsAKeptRequest()
	{
		FacebookDataMan.FriendData.SetUserData("101", "Bob");
		FacebookRequestData gift = new FacebookRequestData();
		gift.RequestId = "r-101";
		gift.FromFBId = "101";
		gift.DataKind = (int)FacebookJsonCodec.eDataKind.POST_ITEM;
		int before = FacebookPostMan.instance.RequestData_GetNum();
		FacebookSaveData.SetRequestData(new[] { gift });
		try {
			new GameObject("Interface");
			new GameObject("Panel");
			new GameObject("inbox").AddComponent<ngui_energy_request>();
			PlayerLoop.Step();
			PlayerLoop.Step();

			GameObject plate = GameObject.Find("message_plate_spr" + before);
			Assert.NotNull(plate);
			Assert.Equal("btn_gift_energy", plate.GetComponent<UISprite>().spriteName);
		} finally {
			FacebookSaveData.DeleteRequestData(before);
		}
	}
}
