using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu screens as their scenes join them: the title menu and the ranking opened over it.
/// </summary>
public class MenuTests
{
	public MenuTests()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "menu-tests-" + Guid.NewGuid().ToString("N")));
		PlayerLoop.Reset();
	}

	/// <summary>The title scene's NGUI panel and its camera (screen 640x960, one unit a pixel), then the menu.</summary>
	static void BuildTitleMenu()
	{
		new GameObject("Panel");
		Camera cam = new GameObject("Camera").AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 480f;
		cam.transform.position = new Vector3(0f, 0f, -5f);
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
}
