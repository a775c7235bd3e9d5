using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Second form of the stage result, sent to the same resultscore URL: the stage, the level, the
/// total score and the experience only. Only return_code is read from the reply.
/// </summary>
public class WwwResultData02 : MonoSingleton<WwwResultData02>
{
	public override void Init()
	{
	}

	bool checkJson( string json )
	{
		Dictionary<string, JsonType> KEY_TABLE = new Dictionary<string, JsonType>
		{
			{ JsonFieldName.RETURN_CODE,	JsonType.Int },
		};

		// JSON表記かどうかをチェック.
		if( !JsonChecker.CheckJsonFormat( json ) )
			return false;

		// 指定のフィールドが存在するかチェック.
		if( !JsonChecker.CheckField( json, KEY_TABLE ) )
			return false;

		JsonData jsonData = JsonMapper.ToObject( json );

		// JSONの型をチェック.
		if( !JsonChecker.CheckJsonType( jsonData, KEY_TABLE ) )
			return false;

		return true;
	}

	public bool SetData( string json )
	{
		try
		{
			if( !checkJson( json ) )
				return false;

			JsonData jsonData = JsonMapper.ToObject( json );

			if( (int)jsonData[ JsonFieldName.RETURN_CODE ] != 0 )
				return false;
		}
		catch( System.Exception e )
		{
			Debug.Log( "WwwResultData02: " + e );
			return false;
		}

		return true;
	}

	// 送信用のJSON情報取得.
	public string GetSendJson()
	{
		PlayerData playerData = PlayerData.GetInstance();

		string userId = MonoSingleton<NetworkUtility>.instance.GetUserId();
		int selectStageNo = playerData.Get(PlayerData.PlayerDataKind.Now_Stage_NO);
		int selectGameLevel = playerData.Get(PlayerData.PlayerDataKind.Played_Level);

		string sendStr = "{ \n\t\t\t\t\t\"" + JsonFieldName.USER_ID + "\" \t\t\t: " + userId +
					",\n\t\t\t\t\t\"" + JsonFieldName.SELECT_STAGE_NO + "\"\t\t: " + selectStageNo +
					",\n\t\t\t\t\t\"" + JsonFieldName.SELECT_GAME_LEVEL + "\"\t: " + selectGameLevel +
					",\n\t\t\t\t\t\"" + JsonFieldName.TOTAL_SCORE + "\"\t\t\t: " + GameManager.GetTotalScore() +
					",\n\t\t\t\t\t\"" + JsonFieldName.EXP + "\"\t\t\t\t\t: " + GameManager.GetExp() +
					"\n\t\t\t\t}";

		return sendStr;
	}
}
