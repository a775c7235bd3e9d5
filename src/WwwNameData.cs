using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Registers the player's ranking name (user slot 2, see NetworkUtility.GetUserName) on the
/// server. Only return_code is read; the ranking reply brings the registered name back.
/// </summary>
public class WwwNameData : MonoSingleton<WwwNameData>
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
			Debug.Log( "WwwName: " + e );
			return false;
		}

		return true;
	}

	// 送信用のJSON情報取得.
	public string GetSendJson()
	{
		string userId = MonoSingleton<NetworkUtility>.instance.GetUserId();
		string userName = MonoSingleton<NetworkUtility>.instance.GetUserName();

		// The name is sent as a quoted string; NetworkUtility strips its spaces before sending.
		string sendStr = "{ \n\t\t\t\t\t\"" + JsonFieldName.USER_ID + "\" \t: " + userId +
					",\n\t\t\t\t\t\"" + JsonFieldName.USER_NAME + "\"\t: \"" + userName + "\"" +
					"\n\t\t\t\t}";

		return sendStr;
	}
}
