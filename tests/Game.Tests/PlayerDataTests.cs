using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The save data as the game uses it: Logo's Init then Load at start, Set/Save while playing,
/// and the rules the callers rely on (best time, energy cap, unset values).
/// </summary>
public class PlayerDataTests
{
	public PlayerDataTests()
	{
		NewSaveFolder("playerdatatests");
		PlayerLoop.Reset();
		PlayerData.GetInstance().Init();
	}

	// A new, empty folder for the PlayerPrefs file, under the given name.
	internal static void NewSaveFolder(string name)
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N")));
	}

	// A new run: the PlayerPrefs file is read again, then Logo's Init and Load.
	static PlayerData NewRun()
	{
		PlayerLoop.Reset();
		PlayerData data = PlayerData.GetInstance();
		data.Init();
		data.Load();
		return data;
	}

	[Fact]
	public void SaveIsReadBackByTheNextRun()
	{
		PlayerData data = PlayerData.GetInstance();
		data.Set(PlayerData.PARAM.GAME_RANK, 3);
		data.Set(PlayerData.PARAM.ENERGY, 2);
		data.SetUser(1, "user-1");
		data.SetUserName("pilot");
		data.StageData_SetTime(605, 88);
		data.StageData_SetBestScore(605, 12345);
		data.StageData_SetArchivement(605, 2);
		data.weapon_box_Contents_Set(7, 74);
		data.setPlayerEquipWeapon(7);
		data.weapon_dropbox_Contents_Set(41);
		data.Save();

		data = NewRun();

		Assert.Equal(3, data.Get(PlayerData.PARAM.GAME_RANK));
		Assert.Equal(2, data.Get(PlayerData.PARAM.ENERGY));
		Assert.Equal("user-1", data.GetUser(1));
		Assert.Equal("pilot", data.GetUser(2));
		Assert.Null(data.GetUser(5));
		Assert.Equal(88, data.StageData_GetBestTime(605));
		Assert.Equal(12345, data.StageData_GetBestScore(605));
		Assert.Equal(2, data.StageData_GetArchivement(605));
		Assert.Equal(74, data.weapon_box_Contents_Get(7));
		Assert.Equal(7, data.getPlayerEquipWeapon());
		Assert.Equal(41, data.weapon_dropbox_Contents_Get(0));
	}

	[Fact]
	public void WithoutASaveTheNewGameValuesHold()
	{
		PlayerData data = NewRun();

		Assert.Null(data.GetUser(1));
		Assert.True(data.StageData_GetBestTime(0) > 5999);
		Assert.Equal(-1, data.weapon_box_Contents_Get(1));
		Assert.Equal(-1, data.weapon_dropbox_Contents_Get(0));
		Assert.Equal(-1, data.Get(113));
		Assert.Equal(5, data.Get(PlayerData.PARAM.ENERGY));
	}

	[Fact]
	public void ACorruptFacebookSlotLoadsAsNoEnergyRequests()
	{
		PlayerData data = PlayerData.GetInstance();
		data.SetUser(3, "{\"RequestData\":[{");
		data.Save();

		NewRun();
		// A new run starts with the Facebook store not yet loaded.
		typeof(FacebookSaveData).GetField("m_Body", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

		Assert.Equal(0, FacebookPostMan.instance.RequestData_GetNum());
	}

	[Fact]
	public void BestTimeKeepsTheShortest()
	{
		PlayerData data = PlayerData.GetInstance();

		Assert.True(data.StageData_SetTime(10, 120));
		Assert.False(data.StageData_SetTime(10, 150));
		Assert.True(data.StageData_SetTime(10, 90));
		Assert.Equal(90, data.StageData_GetBestTime(10));
	}

	[Fact]
	public void PostRewardAddsOneEnergyUpToFive()
	{
		PlayerData data = PlayerData.GetInstance();
		data.Set(PlayerData.PARAM.ENERGY, 4);
		SetPlayerData reward = SetPlayerData.Create();

		reward.AddEnegy();
		Assert.Equal(5, data.Get(PlayerData.PARAM.ENERGY));
		reward.AddEnegy();
		Assert.Equal(5, data.Get(PlayerData.PARAM.ENERGY));
	}
}
