using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The in-game jobs as the Play scene joins them: the continue screen with and without the
/// continue purchase, the pause, the continue after the last life, the interface's pad side,
/// the status screen under the shop, the vibration and the boss hit's sound lock.
/// </summary>
public class InGameTests
{
	public InGameTests()
	{
		PlayerDataTests.NewSaveFolder("ingametests");
		PlayerLoop.Reset();
		PlayerData.GetInstance().Init();
		GoogleIAB.clearOwnedForTest();
		GameManager.Set_DialogActivece(false);	// a shop left open by another test holds it; clear as at launch
	}

	// NGUI's script of the UI camera, which the NGUI stand-in leaves out; the pause and the continue
	// screen switch on the script of every object under "UI Root (2D)".
	class UICamera : MonoBehaviour { }

	// The scene's NGUI parts the continue screen builds on: the root holding the atlas and the
	// shop panel, and the UI camera its buttons are hit through, under the UI root with the anchored
	// panels the game's interface (ngui_interface.init) puts its parts on.
	internal static void SceneInterface()
	{
		new GameObject("Interface");
		new GameObject("Panel_Shop");
		GameObject cameraObject = new GameObject("Camera", typeof(UICamera));
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		cameraObject.transform.position = new Vector3(0f, 0f, -5f);
		cameraObject.transform.parent = new GameObject("UI Root (2D)", typeof(UIRoot)).transform;
		foreach (string side in new[] { "", "_L", "_R", "_TL", "_TR", "_TOP", "_BL", "_BR" }) {
			GameObject anchor = new GameObject("Anchor" + side, typeof(UIAnchor));
			anchor.transform.parent = cameraObject.transform;
			new GameObject("Panel" + side, typeof(UIPanel)).transform.parent = anchor.transform;
		}
	}

	// The scene's player (the ships and robos it switches between, each with its gun, option and
	// life scripts, under "Player" with its controller) and Play's start as far as these jobs need
	// it: the input and the sound (BaseScene.defaultInit), the lives the title set, and
	// GameManager.Init, which registers the player and builds the game's interface before the
	// player wakes. (The robo's rig, which the gun of the object named "3" looks for, is left out:
	// the robo is not used here.)
	internal static PlayerController ScenePlayer()
	{
		GameObject player = new GameObject("Player", typeof(Player_Blade));
		GameObject[] children = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			children[i] = new GameObject(i < 3 ? "ship" + i : "robo" + (i - 3), typeof(MeshRenderer), typeof(BoxCollider),
				typeof(PlayerGun), typeof(PlayerOption), typeof(PlayerLifeController));
			children[i].transform.parent = player.transform;
		}
		player.SetActive(false);
		PlayerController controller = player.AddComponent<PlayerController>();
		controller.childObject = children;

		MyInput.InitInput();
		MySound.Init();
		GameManager.TitleInit();
		GameObject scene = new GameObject("Play");	// the scene root the player reads the play state from, kept asleep
		scene.SetActive(false);
		scene.AddComponent<Play>();
		GameManager.SetNowScene(scene);
		GameManager.Init(player);
		player.SetActive(true);
		return controller;
	}

	// The interface with the pause menu's resume button on its panel, and the equipment screen's root.
	static void PauseInterface()
	{
		SceneInterface();
		new GameObject("EquipUI", typeof(UIRoot));
		GameObject resume = new GameObject("pause_resume_spr", typeof(UISprite));
		resume.transform.parent = GameObject.Find("Panel").transform;
		resume.transform.localPosition = new Vector3(0f, 300f, 0f);
		resume.transform.localScale = new Vector3(64f, 64f, 0f);
		Ngui_Lib.AddWidgetCollider(resume);
	}

	// One tap on the named button, through the UI camera.
	internal static void Tap(string button)
	{
		GameObject obj = GameObject.Find(button);
		Camera camera = GameObject.Find("Camera").GetComponent<Camera>();
		Input.mousePosition = camera.WorldToScreenPoint(obj.transform.position);
		Input.SetMouseButton(0, true);
		PlayerLoop.Step();
		Input.SetMouseButton(0, false);
		PlayerLoop.Step();
	}

	[Fact]
	public void ContinueScreenAnswersYesAtOnceWithAStoredContinue()
	{
		SceneInterface();
		PlayerData.GetInstance().Set(CONSUMPTION.RENSHOU, 1);
		ngui_continue screen = new GameObject("Dialog_Continue").AddComponent<ngui_continue>();
		PlayerLoop.Run(0.5f);

		Tap("button_spr[0]");
		Assert.True(screen.Check_Exit());
		Assert.True(screen.get_continue_result());
	}

	[Fact]
	public void ContinueScreenWithoutAStoredContinueBuysOneAndTellsAnUnpaidPurchase()
	{
		SceneInterface();
		ngui_continue screen = new GameObject("Dialog_Continue").AddComponent<ngui_continue>();
		PlayerLoop.Run(0.5f);

		// Yes starts the continue purchase; the store answers unpaid: the failure message and OK.
		Tap("button_spr[0]");
		Stg2StoreMan store = MonoSingleton<Stg2StoreMan>.instance;
		Assert.True(PlayerLoop.RunUntil(() => !store.IsWait() && GameObject.Find("message_spr3") != null, 5f));
		Assert.False(screen.Check_Exit());
		PlayerLoop.Run(0.5f);

		// OK goes back to the question, which No answers: no continue.
		Tap("button_spr[2]");
		Assert.NotNull(GameObject.Find("message_spr4"));
		PlayerLoop.Run(0.5f);
		Tap("button_spr[1]");
		Assert.True(screen.Check_Exit());
		Assert.False(screen.get_continue_result());
	}

	[Fact]
	public void ContinueScreenContinuesOnceTheContinueIsBought()
	{
		SceneInterface();
		GoogleIAB.markOwnedForTest(StoreData.ItemData[9].product_id);
		ngui_continue screen = new GameObject("Dialog_Continue").AddComponent<ngui_continue>();
		PlayerLoop.Run(0.5f);

		Tap("button_spr[0]");
		Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("message_spr2") != null, 5f));
		PlayerLoop.Run(0.5f);
		Tap("button_spr[2]");
		Assert.True(screen.Check_Exit());
		Assert.True(screen.get_continue_result());
	}

	/// <summary>
	/// Play entered as ReadyPlay enters it ("Play"): the shop opened there (from the status
	/// screen) shows goods 0 and 5 to 8, which play doesn't sell, as bought.
	/// </summary>
	[Fact]
	public void ShopOpenedInPlayEnteredAsReadyPlayEntersItShowsGoodsZeroAndFiveToEightAsBought()
	{
		Program.RegisterScenes();
		Application.LoadLevel("Play");
		PlayerLoop.Step();
		SceneInterface();
		GameObject shop = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("material/prefab/Interface_Shop_prefab"));
		shop.GetComponent("ngui_shop");	// the status screen reads its shop script
		PlayerLoop.Run(1f);

		foreach (int goods in new[] { 0, 6, 7, 8 }) {
			Assert.Equal("panel_off_" + goods, GameObject.Find("goods_window_spr" + goods).GetComponent<UISprite>().spriteName);
		}
		Assert.Equal("panel_on_1", GameObject.Find("goods_window_spr1").GetComponent<UISprite>().spriteName);
	}

	/// <summary>
	/// A pause during play stops the scene's scripts and time; its resume button starts them again.
	/// </summary>
	[Fact]
	public void PauseStopsTheSceneScriptsUntilItsResumeButtonIsTapped()
	{
		PauseInterface();
		PlayerController player = ScenePlayer();

		// The pause button is pressed (ngui_interface.press_button_p marks the pause) and Play
		// builds its pause.
		ngui_interface.set_pause(true);
		UnityEngine.Object.Instantiate(Resources.Load("Prefab/Pause", typeof(GameObject)));
		PlayerLoop.Run(0.5f);
		Assert.False(player.enabled);
		Assert.Equal(0f, Time.timeScale);

		Tap("pause_resume_spr");
		Assert.True(player.enabled);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(GameObject.Find("Pause(Clone)"));
	}

	/// <summary>
	/// An object without a script under the interface's panel does not stop the pause: its resume
	/// button still starts the game again.
	/// </summary>
	[Fact]
	public void PauseWithAnObjectWithoutAScriptOnItsPanelStillResumes()
	{
		PauseInterface();
		new GameObject("Frame").transform.parent = GameObject.Find("Panel").transform;
		PlayerController player = ScenePlayer();

		ngui_interface.set_pause(true);
		UnityEngine.Object.Instantiate(Resources.Load("Prefab/Pause", typeof(GameObject)));
		PlayerLoop.Run(0.5f);
		Assert.Equal(0f, Time.timeScale);

		Tap("pause_resume_spr");
		Assert.True(player.enabled);
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>
	/// After the last life the continue dialog opens over the frozen game; taking the stored
	/// continue gives the player's lives back and the game runs on.
	/// </summary>
	[Fact]
	public void ContinueAfterTheLastLifeGivesTheLivesBack()
	{
		SceneInterface();
		_ = MonoSingleton<TimeCtrl>.instance;	// made at the title, kept across scenes
		PlayerController player = ScenePlayer();
		PlayerData.GetInstance().Set(CONSUMPTION.RENSHOU, 1);

		// The last life is lost: Play puts up the continue.
		GameManager.SetPlayerLife(0, 0);
		GameObject continueObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Continue"));
		Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("Dialog_Continue(Clone)") != null, 3f));
		Assert.False(player.enabled);
		Assert.Equal(0f, Time.timeScale);
		PlayerLoop.Run(0.5f);

		Tap("button_spr[0]");
		Assert.True(continueObject == null);
		Assert.Equal(GameManager.PLAYER_LIFE_INIT, GameManager.GetPlayerLife(0));
		Assert.True(player.enabled);
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>
	/// Answering No to the continue after the last life ends the game: the enemy generator stays
	/// off when the frozen game is let go.
	/// </summary>
	[Fact]
	public void NoToContinueLeavesTheEnemyGeneratorOff()
	{
		SceneInterface();
		_ = MonoSingleton<TimeCtrl>.instance;	// made at the title, kept across scenes
		ScenePlayer();
		GameObject generatorObject = new GameObject("EnemyGenerator");	// the scene's, running when the last life goes
		generatorObject.SetActive(false);
		EnemyGenerator generator = generatorObject.AddComponent<EnemyGenerator>();
		generator.enemyPrefab = new GameObject[25];
		generatorObject.SetActive(true);

		GameManager.SetPlayerLife(0, 0);
		UnityEngine.Object.Instantiate(Resources.Load("Continue"));
		Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("Dialog_Continue(Clone)") != null, 3f));
		Assert.False(generator.enabled);
		PlayerLoop.Run(0.5f);

		Tap("button_spr[1]");
		Assert.False(generator.enabled);
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>
	/// With the pad set on the right in the config, the interface GameManager.Init builds puts the
	/// pause button on the right panel, inside the screen's edge.
	/// </summary>
	[Fact]
	public void PadOnTheRightPutsThePauseButtonInsideTheRightEdge()
	{
		SceneInterface();
		PlayerData.GetInstance().Set(42, PlayerData.CONFIG_PAD_POSITION_MASK);	// the config's pad side
		ScenePlayer();

		Transform pause = GameObject.Find("button_pause_spr").transform;
		Assert.Equal("Panel_R", pause.parent.name);
		Assert.Equal(-45f, pause.localPosition.x);
	}

	/// <summary>
	/// The shop opened from the status screen (the pause's) hides the screen's parts, the blade
	/// icon with them; closed, it shows them again, but not a skill row the weapon does not fill.
	/// </summary>
	[Fact]
	public void ShopOverTheStatusScreenHidesItsBladeIconAndClosingItLeavesEmptySkillRowsHidden()
	{
		SceneInterface();
		ScenePlayer();
		PlayerData.GetInstance().weapon_box_Contents_Set(0, 10);	// a level 2 weapon: two skills
		PlayerData.GetInstance().setPlayerEquipWeapon(0);
		new GameObject("Menu_Status(Clone)").AddComponent<ngui_game_status>();
		PlayerLoop.Step();
		GameObject blade = GameObject.Find("blade_icon_spr");
		Assert.True(blade.activeSelf);

		// The shop button, which the screen builds hidden, shown as after a dialog closed over it.
		GameObject.Find("Panel").transform.Find("shop_spr").gameObject.SetActive(true);
		Tap("shop_spr");
		GameObject.Find("Interface_Shop_prefab(Clone)").GetComponent("ngui_shop");	// the status screen reads its shop script
		Assert.True(PlayerLoop.RunUntil(() => GameManager.Get_DialogActivece(), 2f));	// the shop is up
		PlayerLoop.Step();
		Assert.False(blade.activeSelf);
		PlayerLoop.Run(1f);	// slid in
		Tap("backbtn_spr");
		Assert.True(PlayerLoop.RunUntil(() => !GameManager.Get_DialogActivece(), 3f));
		PlayerLoop.Step();

		// Shown again: the third skill row, which the weapon does not fill, stays hidden.
		Assert.True(blade.activeSelf);
		Assert.NotNull(GameObject.Find("sub_weapon_skill_spr1"));
		Assert.Null(GameObject.Find("sub_weapon_skill_spr2"));
	}

	/// <summary>
	/// A vibration asked for 0.5 s (boss_middle's death), with vibration on in the config, still
	/// runs 0.3 s later as GameManager.Update, called by Play each frame, counts it down.
	/// </summary>
	[Fact]
	public void VibrationAskedForHalfASecondStillRunsAfterAThirdOfASecond()
	{
		SceneInterface();
		ScenePlayer();
		PlayerData.GetInstance().Set(42, PlayerData.CONFIG_VIBRATION_MASK);
		GameManager.Set_Viberate(0.5f);
		for (int i = 0; i < 18; i++) {	// 0.3 s of Play's frames
			PlayerLoop.Step();
			GameManager.Update();
		}

		// Handheld.Vibrate only logs, and the log prints a repeated line once: read the flag.
		Assert.True((bool)typeof(GameManager).GetField("vibration_flg", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
	}

	/// <summary>
	/// A boss hit locks its sound for 0.1 s: a second hit four frames (0.067 s) later is not played.
	/// The AudioSource stand-in records no plays, but a play sets the sound source's volume to the
	/// sound volume, so a volume changed between the hits shows whether the second one played.
	/// </summary>
	[Fact]
	public void SecondBossHitSoundWithinATenthOfASecondIsNotPlayed()
	{
		MySound.Init();
		// The clip the sound bundle's load puts in; no bundle is loaded here.
		AudioClip[] clips = (AudioClip[])typeof(MySound).GetField("sSounds", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		clips[(int)MySound.SOUND_LIST.SE_BOSS_HIT] = new AudioClip();
		AudioSource source = GameObject.Find("Sound(Clone)").GetComponent<AudioSource>();

		MySound.setVolume(10);
		MySound.Play(MySound.SOUND_LIST.SE_BOSS_HIT, MySound.SOUND_MENU.CREATE_ONCE);	// as Enemy.effectDamage plays it
		Assert.Equal(1f, source.volume);
		MySound.setVolume(3);
		for (int i = 0; i < 4; i++) PlayerLoop.Step();
		MySound.Play(MySound.SOUND_LIST.SE_BOSS_HIT, MySound.SOUND_MENU.CREATE_ONCE);
		Assert.Equal(1f, source.volume);
	}
}
