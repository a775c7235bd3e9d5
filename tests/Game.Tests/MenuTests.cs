using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu screens as their scenes join them: the title menu and the ranking opened over it, the
/// sound room, the credits, the tutorial, the stage select and the result screen's weapon list.
/// </summary>
public class MenuTests : IDisposable
{
	GameServer server;

	public MenuTests()
	{
		PlayerDataTests.NewSaveFolder("menu-tests");
		PlayerLoop.Reset();
		AssetBundleManager.Clear();
		FacebookAndroid.CloseTestSession();
	}

	/// <summary>After the stage select: the Facebook session closed, the server stand-in stopped, its bundles and addresses dropped.</summary>
	public void Dispose()
	{
		FacebookAndroid.CloseTestSession();
		if (server != null) {
			server.Stop();
			AssetBundleManager.Clear();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			Environment.SetEnvironmentVariable("ASSET_SERVER_URL", null);
		}
	}

	/// <summary>A menu scene's main camera and NGUI root: Interface, its panels (centre, screen corners, scroll list) and the camera (screen 640x960, one unit a pixel).</summary>
	static void BuildMenuPanels()
	{
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		ServerTests.NguiRoot(-5f);
		new GameObject("ScrollPanel").AddComponent<UIPanel>();
		string[] corners = { "Panel_TL", "Panel_TR", "Panel_BL", "Panel_BR" };
		for (int i = 0; i < corners.Length; i++) {
			new GameObject(corners[i]).transform.position = new Vector3(i % 2 == 0 ? -320f : 320f, i < 2 ? 480f : -480f, 0f);
		}
	}

	/// <summary>The title scene's panels and camera, then the menu.</summary>
	static void BuildTitleMenu()
	{
		BuildMenuPanels();
		ngui_title.init();
	}

	/// <summary>A tap this frame at a screen point; the name of the menu part the ray meets.</summary>
	static string TapAt(Vector3 screen)
	{
		Input.mousePosition = screen;
		Input.SetMouseButton(0, true);
		PlayerLoop.Step();
		Ngui_Lib.HitRayAndObject_ResultClear();
		string hit = Ngui_Lib.HitRayAndObject("Camera") ? Ngui_Lib.HitRayAndObject_Result() : string.Empty;
		Input.SetMouseButton(0, false);
		PlayerLoop.Step();
		return hit;
	}

	/// <summary>Screen point of a menu part's centre.</summary>
	static Vector3 ScreenOf(string name)
	{
		Vector3 p = GameObject.Find(name).transform.position;
		return new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, 0f);
	}

	[Fact]
	public void TitleMenuReportsTheTappedButton()
	{
		BuildTitleMenu();

		Input.mousePosition = ScreenOf("button[5]");
		Input.SetMouseButton(0, true);
		PlayerLoop.Step();
		ngui_title.update();

		Assert.True(ngui_title.exit_result());
		Assert.Equal(5, ngui_title.title_select());
	}

	[Fact]
	public void WhileTheRankingIsOpenNoTitleButtonTakesATap()
	{
		BuildTitleMenu();
		Assert.Equal("button[3]", TapAt(ScreenOf("button[3]")));

		// Title.WakeupRanking_Dialog blocks the menu under the ranking, then lifts it on exit.
		ngui_title.ChangeCollision(false);
		for (int i = 0; i < 7; i++) {
			Assert.Equal(string.Empty, TapAt(ScreenOf("button[" + i + "]")));
		}
		ngui_title.ChangeCollision(true);
		Assert.Equal("button[3]", TapAt(ScreenOf("button[3]")));
	}

	/// <summary>The glow over a title button runs through all eight frames of its pattern rows, the last one included.</summary>
	[Fact]
	public void TitleButtonGlowShowsAllEightFramesItsLastIncluded()
	{
		BuildTitleMenu();
		UISprite glow = GameObject.Find("btn_anim_obj").GetComponent<UISprite>();
		HashSet<string> shown = new HashSet<string>();
		// 4 s, a full cycle (three rows of eight frames, each held for eight frames), so the random start does not matter.
		for (int i = 0; i < 240; i++) {
			PlayerLoop.Step();
			shown.Add(glow.spriteName);
		}
		Assert.Contains("type_s_7", shown);
		Assert.Equal(8, shown.Count);
	}

	/// <summary>Mouse at a screen point, pressed or released, then the tutorial's frames for 0.6 s, as its scene's root runs them (a page's slide takes 0.5 s).</summary>
	static void TutorialMouse(ngui_tutorial tutorial, Vector3 screen, bool down)
	{
		Input.mousePosition = screen;
		Input.SetMouseButton(0, down);
		for (int i = 0; i < 36; i++) {
			PlayerLoop.Step();
			tutorial.update();
		}
	}

	/// <summary>The tutorial's page: page p sets its first panel on slot p of the five, at x -2, 6, 4, 2, 0.</summary>
	static int TutorialPage()
	{
		return Array.IndexOf(new[] { -2f, 6f, 4f, 2f, 0f }, GameObject.Find("Tutorial_Panel_4(Clone)").transform.localPosition.x);
	}

	[Fact]
	public void SoundRoomPlatePlaysItsOpenedTrackUntilTappedAgainAndBackReturnsToTitle()
	{
		PlayerLoop.RegisterScene("title", typeof(Title));
		PlayerData.GetInstance().Init();
		PlayerData.bgm_no = 2;	// track 2 played in a game, so opened
		PlayerData.GetInstance().Set_BgmOpen();
		PlayerData.bgm_no = -1;
		BuildMenuPanels();
		new GameObject("soundroom").AddComponent<ngui_soundroom>();
		Vector3 plate2 = ScreenOf("button_play_spr2");

		Assert.Equal(string.Empty, TapAt(plate2 - new Vector3(0f, 82f, 0f)));	// plate 3: its track is not open
		Assert.Equal("button_play_spr2", TapAt(plate2));
		Assert.Equal(2, PlayerData.bgm_no);
		Assert.Equal("btn_play", GameObject.Find("button_play_spr2").GetComponent<UISprite>().spriteName);
		TapAt(plate2);
		Assert.Equal(-1, PlayerData.bgm_no);
		Assert.Equal("btn_play_off", GameObject.Find("button_play_spr2").GetComponent<UISprite>().spriteName);

		Input.mousePosition = ScreenOf("back_button_spr");
		Input.SetMouseButton(0, true);
		PlayerLoop.Step();
		Assert.Equal("title", Application.loadedLevelName);
	}

	[Fact]
	public void CreditsDragScrollsTheListHeldAtItsEndsAndBackReturnsToTitle()
	{
		PlayerLoop.RegisterScene("title", typeof(Title));
		BuildMenuPanels();
		Credit credit = new GameObject("credit").AddComponent<Credit>();
		Assert.True(PlayerLoop.RunUntil(() => credit.GetSceneState() == SceneState.PLAY, 3f));
		Transform list = GameObject.Find("ScrollPanel").transform;

		Input.SetMouseButton(0, true);
		float[] drag = { 500f, 400f, 600f, 3000f };	// press, down 100 past the top, up 200, up past the bottom
		float[] held = { -70f, -70f, 130f, 770f };
		for (int i = 0; i < drag.Length; i++) {
			Input.mousePosition = new Vector3(320f, drag[i], 0f);
			PlayerLoop.Step();
			Assert.Equal(held[i], list.localPosition.y);
		}
		Input.SetMouseButton(0, false);
		PlayerLoop.Step();

		TapAt(ScreenOf("back_button_spr"));
		Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "title", 3f));
	}

	[Fact]
	public void TutorialArrowsAndSwipesTurnPagesWrappingAtTheEndsButAShortSwipeNone()
	{
		BuildMenuPanels();
		new GameObject("Tutorial").AddComponent<Camera>().transform.parent = new GameObject("CameraGroup").transform;	// where the exit button is looked for
		// The scene's root, Tutorial, first asks the manual's host (outside) for its page count; the pages are the same.
		ngui_tutorial tutorial = GameObject.Find("Interface").AddComponent<ngui_tutorial>();
		tutorial.Init_TutorialData();
		TutorialMouse(tutorial, Vector3.zero, false);
		Assert.Equal(0, TutorialPage());

		Vector3 left = ScreenOf("cursor_side1"), right = ScreenOf("cursor_side0"), mid = new Vector3(320f, 480f, 0f), swipe = new Vector3(100f, 0f, 0f);
		Vector3[] from = { left, right, mid + swipe, mid - swipe, mid };
		Vector3[] to = { left, right, mid - swipe, mid + swipe, mid + swipe / 5f };	// the last moves 20 pixels
		int[] page = { 4, 0, 1, 0, 0 };
		for (int i = 0; i < page.Length; i++) {
			TutorialMouse(tutorial, from[i], true);
			TutorialMouse(tutorial, to[i], false);
			Assert.Equal(page[i], TutorialPage());
		}
	}

	/// <summary>The server stand-in on a free port, as the game's server.</summary>
	void StartServer()
	{
		server = new GameServer(GameServer.FreePort());
		server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
	}

	/// <summary>
	/// The stage select scene: the picture bundles the loader fetched (from the server stand-in,
	/// which also answers the scene's Facebook check), the clock Title starts, the NGUI root, panels,
	/// background plane and UI camera, the planet camera, the planet line (stage n at x = 1.2 n), the
	/// planet prefab's collider and number plates and the boss picture atlas's material. Then the
	/// scene's root script.
	/// </summary>
	void BuildStageSelect()
	{
		if (server == null) {
			StartServer();
		}
		Assert.True(ServerTests.LoadBundles(server.Url + "asset/"));
		MonoSingleton<TimeCtrl>.instance.resetTime();

		BuildMenuPanels();
		foreach (string name in new[] { "PlanetBox", "Cursor_Compass" }) {
			new GameObject(name);
		}
		new GameObject("Panel_BTM").transform.position = new Vector3(0f, -480f, 0f);
		new GameObject("Plane").AddComponent<MeshRenderer>();
		GameObject planetCamera = new GameObject("PlanetCamera");
		planetCamera.AddComponent<Camera>().orthographic = true;
		Transform line = new GameObject("planet_line").transform;
		for (int i = 0; i <= 200; i++) {
			GameObject point = new GameObject("point" + i);
			point.transform.parent = line;
			point.transform.localPosition = new Vector3((1 - i) * 0.2f, 0f, 0f);
		}
		GameObject planet = (GameObject)Resources.Load("Prefab/Other/Planet_0", typeof(GameObject));
		planet.AddComponent<BoxCollider>();
		for (int i = 0; i < 3; i++) {
			new GameObject("Planet_num" + i, typeof(MeshRenderer)).transform.parent = planet.transform;
		}
		((GameObject)Resources.Load("material/boss_capture/boss_capture", typeof(GameObject))).GetComponent<UIAtlas>().spriteMaterial = new Material((Shader)null);

		PlayerLoop.RegisterScene("ReadyPlay", typeof(ReadyPlay));
		new GameObject("stage_select").AddComponent<StageSelect>();
	}

	[Fact]
	public void StageSelectStartsAnOpenPlanetForOneEnergyAndWithoutEnergyOpensTheEnergyDialog()
	{
		PlayerData data = PlayerData.GetInstance();
		data.Init();
		data.Set(PlayerData.PARAM.STAGE_1, 2);			// stages 0 to 2 of the first galaxy are open
		data.Set(PlayerData.PARAM.PLAYER_LIFE_NUM, 0);
		BuildStageSelect();
		PlayerLoop.Run(1f);
		Assert.Null(GameObject.Find("m_btn_start"));

		// A tap on planet 2 zooms in on it and slides in its information with the start button.
		Camera planets = GameObject.Find("PlanetCamera").GetComponent<Camera>();
		TapAt(planets.WorldToScreenPoint(GameObject.Find("Planet_2").transform.position));
		PlayerLoop.Run(1.5f);
		Assert.NotNull(GameObject.Find("m_btn_start"));

		// Without energy the start opens the energy dialog and the stage select stays.
		Assert.Equal("m_btn_start", TapAt(ScreenOf("m_btn_start")));
		PlayerLoop.Run(1f);
		Assert.NotNull(GameObject.Find("Interface_facebook(Clone)"));
		Assert.NotEqual("ReadyPlay", Application.loadedLevelName);

		// The dialog closed (as ngui_facebook closes it) with one energy got: the start spends it
		// and loads ReadyPlay with stage 2.
		UnityEngine.Object.FindObjectOfType<StageSelect>().SetSnsDialogFlag(false);
		data.Set(PlayerData.PARAM.PLAYER_LIFE_NUM, 1);
		TapAt(ScreenOf("m_btn_start"));
		Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "ReadyPlay", 3f));
		Assert.Equal(2, GameManager.GetStageNumber());
		Assert.Equal(0, data.Get(PlayerData.PARAM.PLAYER_LIFE_NUM));
	}

	[Fact]
	public void StageSelectShowsThreeCardsOfFourFriendsWhoScoredOnThePlanetOnceTheEnergyDialogCloses()
	{
		PlayerData data = PlayerData.GetInstance();
		data.Init();
		data.Set(PlayerData.PARAM.STAGE_1, 2);
		data.Set(PlayerData.PARAM.PLAYER_LIFE_NUM, 0);
		StartServer();
		// Four of Ann's Facebook friends, each with a score on planet 2; Ann logged in as at the title.
		Dictionary<string, string> friends = new Dictionary<string, string>();
		data.Set(PlayerData.PlayerDataKind.Now_Stage_NO, 2);
		for (int i = 1; i <= 4; i++) {
			data.SetUser(1, "20" + i);
			Assert.True(ServerTests.Exchange(NetworkUtility.eStub.FB_SET, "10" + i, "1"));
			Assert.True(ServerTests.Exchange(NetworkUtility.eStub.RESULT_SCORE));
			friends["10" + i] = "Friend" + i;
		}
		data.SetUser(1, "200");
		FacebookAndroid.OpenTestSession("100", "Ann", friends);
		Stg2FacebookMan.instance.RequestLogin();
		SocialTests.Finish(Stg2FacebookMan.instance);
		BuildStageSelect();
		PlayerLoop.Run(2f);

		Camera planets = GameObject.Find("PlanetCamera").GetComponent<Camera>();
		TapAt(planets.WorldToScreenPoint(GameObject.Find("Planet_2").transform.position));
		PlayerLoop.Run(1.5f);

		// The energy dialog opened by the start and closed (as ngui_facebook closes it) gives back the first three cards.
		Assert.Equal("m_btn_start", TapAt(ScreenOf("m_btn_start")));
		PlayerLoop.Run(1f);
		UnityEngine.Object.FindObjectOfType<StageSelect>().SetSnsDialogFlag(false);
		for (int i = 0; i < 3; i++) {
			GameObject card = GameObject.Find("profile_name" + i);
			Assert.True(card.activeSelf);
			Assert.Equal("Friend" + (i + 1), card.GetComponent<UILabel>().text);
		}
	}

	/// <summary>Closing the energy-request dialog opened from the mail icon starts the stage select's request check again: a new stage request reaches the server.</summary>
	[Fact]
	public void ClosingTheEnergyRequestDialogSendsANewRequestCheck()
	{
		PlayerData.GetInstance().Init();
		Stg2FacebookMan fb = Stg2FacebookMan.instance;
		// Ann asks Bob for energy; then Bob, logged in, opens the stage select, whose check shows the mail icon.
		FacebookAndroid.OpenTestSession("100", "Ann", SocialTests.Friends("101", "Bob"));
		fb.RequestLogin();
		SocialTests.Finish(fb);
		fb.RequestGetItem(new[] { "101" }, 0);
		SocialTests.Finish(fb);
		FacebookAndroid.OpenTestSession("101", "Bob", SocialTests.Friends("100", "Ann"));
		fb.RequestLogin();
		SocialTests.Finish(fb);
		BuildStageSelect();
		GameObject.Find("Camera").transform.position = new Vector3(0f, 0f, -8f);	// back enough to see the dialog, drawn at z -6
		Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("MailIcon_spr") != null, 5f));
		Func<int> checks = () => { lock (server.Requests) return server.Requests.FindAll(p => p == "ggeservlet/stage").Count; };
		Assert.Equal(1, checks());

		// The icon opens the dialog; its back button (193, 162 on the centre panel) closes it unanswered.
		TapAt(ScreenOf("MailIcon_spr"));
		PlayerLoop.Run(1f);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<ngui_energy_request>());
		TapAt(new Vector3(320f + 193f, 480f + 162f, 0f));
		Assert.True(PlayerLoop.RunUntil(() => checks() == 2, 3f));
		Assert.Null(UnityEngine.Object.FindObjectOfType<ngui_energy_request>());
	}

	/// <summary>The result screen's weapon list paged right and back left: the equipped weapon, in box 0, is described again once page 0 is back.</summary>
	[Fact]
	public void WeaponListPagedRightAndBackLeftDescribesTheEquippedWeaponAgain()
	{
		PlayerData.GetInstance().Init();
		// The result scene's NGUI root, its side panels and the equip camera, placed as the UI camera.
		ServerTests.NguiRoot(-5f);
		new GameObject("Panel_R").transform.position = new Vector3(320f, 0f, 0f);
		new GameObject("Panel_L").transform.position = new Vector3(-320f, 0f, 0f);
		Camera equip = new GameObject("EquipCamera").AddComponent<Camera>();
		equip.orthographic = true;
		equip.orthographicSize = 480f;
		equip.transform.position = new Vector3(0f, 0f, -5f);
		new GameObject("result2").AddComponent<ngui_result_scene2>();
		PlayerLoop.Step();
		Assert.NotNull(GameObject.Find("weapon_param_spr[1]"));	// the equipped weapon's level

		InGameTests.Tap("button_side0");
		PlayerLoop.Run(1f);
		Assert.Null(GameObject.Find("weapon_param_spr[1]"));
		InGameTests.Tap("button_side1");
		PlayerLoop.Run(1f);
		Assert.NotNull(GameObject.Find("weapon_param_spr[1]"));
	}
}
