using System.Collections.Generic;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>
/// Facebook through Stg2FacebookMan as the screens poll it (Request*, then IsWait / IsResult), on the
/// plug-in stand-in: no session unless the test opens one.
/// </summary>
public class SocialTests
{
	public SocialTests()
	{
		PlayerDataTests.NewSaveFolder("SocialTests");
		PlayerLoop.Reset();
		FacebookAndroid.CloseTestSession();
	}

	// Runs frames until the manager's sequence ends; returns its result.
	internal static bool Finish(Stg2FacebookMan fb)
	{
		Assert.True(PlayerLoop.RunUntil(() => !fb.IsWait(), 5f));
		return fb.IsResult();
	}

	internal static Dictionary<string, string> Friends(params string[] idName)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		for (int i = 0; i < idName.Length; i += 2) d[idName[i]] = idName[i + 1];
		return d;
	}

	[Fact]
	public void LoginFailsWithoutASession()
	{
		Stg2FacebookMan fb = Stg2FacebookMan.instance;
		fb.RequestLogin();
		Assert.True(fb.IsWait());

		Assert.False(Finish(fb));
		Assert.False(fb.IsLogin());
		Assert.True(fb.GetComponent<FacebookEventListenerObject>().GetEventState(FacebookEventListenerObject.eState.LOGIN_FAILED));
	}

	[Fact]
	public void FriendsListAndAnEnergyAskReachTheFriend()
	{
		Stg2FacebookMan fb = Stg2FacebookMan.instance;
		FacebookAndroid.OpenTestSession("100", "Ann", Friends("101", "Bob", "102", "Cid"));
		fb.RequestLogin();
		Assert.True(Finish(fb));
		fb.RequestFriendsList();
		Assert.True(Finish(fb));
		Assert.Equal("Bob", FacebookDataMan.FriendData.GetUserName("101"));
		Assert.Equal("Cid", FacebookDataMan.FriendData.GetUserName("102"));
		Assert.Equal("Ann", FacebookDataMan.FriendData.GetUserName("100"));

		// Ann asks Bob for energy (ngui_facebook's PleadFB).
		fb.RequestGetItem(new[] { "101" }, 0);
		Assert.True(Finish(fb));

		// Bob's request check finds it (StageSelect's mail icon, ngui_energy_request).
		FacebookAndroid.OpenTestSession("101", "Bob", Friends("100", "Ann"));
		fb.RequestLogin();
		Assert.True(Finish(fb));
		int before = FacebookPostMan.instance.RequestData_GetNum();
		fb.RequestCheckRequestData();
		Assert.True(Finish(fb));
		Assert.Equal(before + 1, FacebookPostMan.instance.RequestData_GetNum());
		FacebookRequestData ask = FacebookPostMan.instance.RequestData_GetData(before);
		Assert.Equal("100", ask.FromFBId);
		Assert.Equal((int)FacebookJsonCodec.eDataKind.GET_ITEM, ask.DataKind);

		// Handled: gone from the list and from Facebook, so the next check does not bring it back.
		FacebookPostMan.instance.RequestData_Delete(ask);
		Assert.True(Finish(fb));
		fb.RequestCheckRequestData();
		Assert.True(Finish(fb));
		Assert.Equal(before, FacebookPostMan.instance.RequestData_GetNum());
	}

	// The result screen with the parts its Start builds from the scene (the SNS buttons and the
	// SetPlayerData it creates); disabled, so that Start, which needs the NGUI scene, does not run.
	static ngui_result_scene1 ResultScreen()
	{
		ngui_result_scene1 screen = new GameObject("result").AddComponent<ngui_result_scene1>();
		screen.enabled = false;
		GameObject[] buttons = new GameObject[5];
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i] = new GameObject("button_spr" + i);
			buttons[i].AddComponent<UISprite>();
		}
		BindingFlags own = BindingFlags.Instance | BindingFlags.NonPublic;
		typeof(ngui_result_scene1).GetField("button_spr", own).SetValue(screen, buttons);
		typeof(ngui_result_scene1).GetField("m_SetPlayerData", own).SetValue(screen, SetPlayerData.Create());
		return screen;
	}

	[Fact]
	public void AWallPostOnTheResultScreenGivesOneEnergyOnceAnHour()
	{
		ResultScreen();
		SNSManager sns = new SNSManager();
		Assert.True(sns.CanPostNextMessage(SNSManager.SelectPlatform.Facebook));
		PlayerData.GetInstance().Set(46, 2);		// energy

		Stg2FacebookMan fb = Stg2FacebookMan.instance;
		FacebookAndroid.OpenTestSession("100", "Ann", Friends("101", "Bob"));
		fb.RequestPostDialog("stage clear");
		Assert.True(Finish(fb));

		Assert.Equal(3, PlayerData.GetInstance().Get(46));
		Assert.False(sns.CanPostNextMessage(SNSManager.SelectPlatform.Facebook));
	}

	[Fact]
	public void TheGiftScreenWithoutFriendsStaysOnItsFirstPageWhenPagedLeft()
	{
		Stg2FacebookMan fb = Stg2FacebookMan.instance;
		FacebookAndroid.OpenTestSession("100", "Ann", Friends());
		fb.RequestLogin();
		Assert.True(Finish(fb));

		// The energy dialog over the stage select's NGUI root (Interface, Panel, Camera).
		ServerTests.NguiRoot(-15f);
		ngui_facebook dialog = new GameObject("Interface_facebook").AddComponent<ngui_facebook>();
		PlayerLoop.Run(1f);

		// PlayerData.check_FaceBookApp is false in this build: the gift button of a phone with the app.
		Ngui_Lib.ChangeWidgetCollider(GameObject.Find("button_spr4"), true);
		InGameTests.Tap("button_spr4");
		Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("cursor_left") != null, 5f));
		InGameTests.Tap("cursor_left");

		FieldInfo page = typeof(ngui_facebook).GetField("select_page_no", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.Equal(0, page.GetValue(dialog));
	}
}
