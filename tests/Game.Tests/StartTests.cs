/*
 * Drives the game's startup through the host's scene table. Each test gets a fresh save folder,
 * the registered scenes and a reset frame loop, loads a scene, then steps frames and checks which
 * scene follows, when, or what state it has. The logo should hand off to load_assetbundle after
 * its wait and fade or sooner on a tap, and a saved run should come back when the logo loads
 * again. The equip scene is loaded additively over hand-built objects its Init finds by name.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The start as the host makes it: its scene table, the logo scene and the save it loads.
/// </summary>
public class StartTests
{
	public StartTests()
	{
		PlayerDataTests.NewSaveFolder("starttests");
		Program.RegisterScenes();
		PlayerLoop.Reset();
	}

	static void StartLogo()
	{
		Application.LoadLevel("logo");
		// One frame lets the pending load take effect, so the level name reads "logo" afterwards.
		PlayerLoop.Step();
		Assert.Equal("logo", Application.loadedLevelName);
	}

	[Fact]
	public void LogoGoesToTheAssetLoaderAfterThreeSecondsAndTheFade()
	{
		StartLogo();
		PlayerLoop.Run(2.5f);
		Assert.Equal("logo", Application.loadedLevelName);
		// Still on the logo at 2.5 s, the switch must come within three more seconds, and time
		// past 3 s shows it did not leave early.
		Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "load_assetbundle", 3f));
		Assert.True(Time.time > 3f);
	}

	[Fact]
	public void ATapOnTheLogoGoesSooner()
	{
		StartLogo();
		PlayerLoop.Run(1f);
		// The Began and Ended touches sit on separate frames so the logo sees a whole tap.
		Input.SetTouches(new Touch(0, new Vector2(320f, 480f), TouchPhase.Began));
		PlayerLoop.Step();
		Input.SetTouches(new Touch(0, new Vector2(320f, 480f), TouchPhase.Ended));
		Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "load_assetbundle", 1.5f));
		Assert.True(Time.time < 3f);
	}

	[Fact]
	public void ASaveOfOneRunIsLoadedByTheLogoOfTheNext()
	{
		StartLogo();
		PlayerData.GetInstance().Set(PlayerData.PARAM.ENERGY, 2);
		PlayerData.GetInstance().SetUser(1, "user-7");
		GameManager.Save();

		// Clearing the data and the loop means the values checked below can only come from the
		// save the second logo loads.
		PlayerData.GetInstance().Init();
		PlayerLoop.Reset();
		StartLogo();
		Assert.Equal(2, PlayerData.GetInstance().Get(PlayerData.PARAM.ENERGY));
		Assert.Equal("user-7", PlayerData.GetInstance().GetUser(1));
	}

	[Fact]
	public void EquipLoadsWithoutAnExceptionAndPutsTheMotherShipAtZTen()
	{
		// The scene file's objects its root's Init finds: the NGUI root, camera and panels, the
		// main camera, the skybox, the background and the mother ship; the scene is loaded over them (additive).
		GameObject uiCamera = new GameObject("Camera");
		uiCamera.transform.parent = new GameObject("UI Root (2D)").transform;
		GameObject anchor = new GameObject("Anchor_TL");
		anchor.transform.parent = uiCamera.transform;
		new GameObject("Panel_TL").transform.parent = anchor.transform;
		foreach (string name in new[] { "Interface", "Panel", "Panel_TR", "Panel_R", "Panel_L", "Panel_BTM", "EquipPanel", "ScrollPanel" })
			new GameObject(name);
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		RenderSettings.skybox = new Material((Shader)null);
		new GameObject("BgPlane").AddComponent<MeshRenderer>();
		GameObject mothership = new GameObject("equip_mothership_01");
		GameObject blueShip = new GameObject("blue_ship");
		blueShip.transform.parent = mothership.transform;
		new GameObject("boost").transform.parent = blueShip.transform;

		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			Application.LoadLevelAdditive("equip_new");
			PlayerLoop.Step();
		} finally {
			// Restored in finally, so a failing load does not leave the console redirected for
			// later tests.
			Console.SetOut(console);
		}

		Assert.Contains("Loaded scene equip_new", log.ToString());
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.Equal(10f, mothership.transform.position.z);
	}
}
