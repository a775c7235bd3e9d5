/*
 * Handles the result-score exchange with the server. GetSendJson builds the request body by string
 * concatenation from NetworkUtility, PlayerData and GameManager values. SetData reads the reply's
 * return_code and returns false only when that code is a nonzero number; an exception while
 * reading is logged, and the method still returns true.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class WwwResultScoreData : MonoSingleton<WwwResultScoreData>
{
    public override void Init()
    {
    }

	bool checkJson( string json )
	{
		// Validates in three steps: the text is JSON, every key in KEY_TABLE appears, and each key
		// has the JsonType listed beside it.
		Dictionary<string, JsonType> KEY_TABLE = new Dictionary<string, JsonType>
		{
			{ "return_code",	JsonType.Int },
		};

		// JSON表記かどうかをチェック.
		if( !JsonChecker.CheckJsonFormat( json ) )
			return false;

		JsonData jsonData = JsonMapper.ToObject( json );

		// 指定のフィールドが存在するかチェック.
		if( !JsonChecker.CheckField( json, KEY_TABLE ) )
			return false;

		// JSONの型をチェック.
		if( !JsonChecker.CheckJsonType( jsonData, KEY_TABLE ) )
			return false;

		return true;
	}

	public bool SetData( string json )
	{
		try
		{
			JsonData jsonData = JsonMapper.ToObject( json );

			// The explicit int cast throws if return_code is absent or not an integer, which sends
			// control to the catch below.
			if( (int)jsonData[ "return_code" ] != 0 )
				return false;
		}
		catch( System.Exception e )
		{
			Debug.Log( "WwwResultScoreData: " + e );
		}

		return true;
	}
	
	// 送信用のJSON情報取得.
	public string GetSendJson()
	{
		string sendStr = null;

		PlayerData playerData = PlayerData.GetInstance();

		// ユーザーIDの取得.
		string userId = MonoSingleton<NetworkUtility>.instance.GetUserId();

		// In a scene named test, stage and level are sent as 0, most numbers are random, and
		// stage_score comes from NewBehaviourScript.GetScore.
		if (Application.loadedLevelName == "test")
		{

			sendStr = "{ \n\t\t\t\t\t\t\"user_id\" \t\t\t: "+userId+
						",\n\t\t\t\t\t\t\"select_stage_no\"\t\t: "+0+
						",\n\t\t\t\t\t\t\"select_game_level\"\t: "+0+
						",\n\t\t\t\t\t\t\"stage_clear_time\"\t: "+Random.Range(100,200)+
						",\n\t\t\t\t\t\t\"exp\"\t\t\t\t\t: "+Random.Range(0,200)+
						",\n\t\t\t\t\t\t\"total_score\"\t\t\t: "+Random.Range(0,200)+
						",\n\t\t\t\t\t\t\"acment\"\t\t\t\t: "+Random.Range(0,200)+
						",\n\t\t\t\t\t\t\"total_acment\"\t\t: "+Random.Range(0,200)+
						",\n\t\t\t\t\t\t\"stage_score\"\t\t\t: "+NewBehaviourScript.GetScore()+
						"\n\t\t\t\t\t}";

			return sendStr;
		}

		int selectStageNo = playerData.Get(PlayerData.PlayerDataKind.Now_Stage_NO);
		int selectGameLevel = playerData.Get(PlayerData.PlayerDataKind.Played_Level);

		int stageClearTime = GameManager.GetGameTime();

		int exp	
			= GameManager.GetExp();

		int totalScore = GameManager.GetTotalScore();

		int acment
			= GameManager.GetStageScore();

		int thisGameAM = GameManager.GetAchievement_ThisGame();

		// 総合達成率
		int totalAcment = 0;

		// Sums the achievement records for indices 0 through 999; for example, records of 1 at
		// index 3 and 2 at index 10, with all others 0, give 3.
		for (int ac = 0; ac < 1000; ac++)
		{
			totalAcment += GameManager.GetAchievementRecord(ac);
		}

		// The field mapping crosses over: acment receives thisGameAM from GetAchievement_ThisGame,
		// while stage_score receives the local named acment, which holds GetStageScore.
		sendStr = "{ \n\t\t\t\t\t\"user_id\" \t\t\t: "+userId+
					",\n\t\t\t\t\t\"select_stage_no\"\t\t: "+selectStageNo+
					",\n\t\t\t\t\t\"select_game_level\"\t: "+selectGameLevel+
					",\n\t\t\t\t\t\"stage_clear_time\"\t: "+stageClearTime+
					",\n\t\t\t\t\t\"exp\"\t\t\t\t\t: "+exp+
					",\n\t\t\t\t\t\"total_score\"\t\t\t: "+totalScore+
					",\n\t\t\t\t\t\"acment\"\t\t\t\t: "+thisGameAM+
					",\n\t\t\t\t\t\"total_acment\"\t\t: "+totalAcment+
					",\n\t\t\t\t\t\"stage_score\"\t\t\t: "+acment+
					"\n\t\t\t\t}";
		
		return sendStr;		

	}
}
