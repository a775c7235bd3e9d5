using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The in-game jobs as the Play scene joins them: the continue screen with and without the
/// continue purchase.
/// </summary>
public class InGameTests
{
	public InGameTests()
	{
		string dir = Path.Combine(Path.GetTempPath(), "ingametests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
		PlayerLoop.Reset();
		PlayerData.GetInstance().Init();
		GoogleIAB.clearOwnedForTest();
	}

	// The scene's NGUI parts the continue screen builds on: the root holding the atlas and the
	// shop panel, and the UI camera its buttons are hit through.
	static void SceneInterface()
	{
		new GameObject("Interface");
		new GameObject("Panel_Shop");
		GameObject cameraObject = new GameObject("Camera");
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		cameraObject.transform.position = new Vector3(0f, 0f, -5f);
	}

	// One tap on the named button, through the UI camera.
	static void Tap(string button)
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
	public void Continue_screen_answers_yes_at_once_with_a_stored_continue()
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
	public void Continue_screen_without_a_stored_continue_buys_one_and_tells_an_unpaid_purchase()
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
	public void Continue_screen_continues_once_the_continue_is_bought()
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
}
