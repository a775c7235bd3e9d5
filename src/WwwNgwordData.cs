using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Asks the server whether the player's name (NetworkUtility.GetUserName) is free of banned
/// words. The reply's valid is 1 for an allowed name.
/// </summary>
public class WwwNgwordData : MonoSingleton<WwwNgwordData>
{
	public override void Init()
	{
	}

	bool checkJson( string json )
	{
		Dictionary<string, JsonType> KEY_TABLE = new Dictionary<string, JsonType>
		{
			{ JsonFieldName.RETURN_CODE,	JsonType.Int },
			{ JsonFieldName.NG_WORD_VALID,	JsonType.Int },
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

	/// <summary>
	/// False for a failed check, a nonzero return_code or a name the server does not allow
	/// (valid 0).
	/// </summary>
	public bool SetData( string json )
	{
		try
		{
			if( !checkJson( json ) )
				return false;

			JsonData jsonData = JsonMapper.ToObject( json );

			if( (int)jsonData[ JsonFieldName.RETURN_CODE ] != 0 )
				return false;

			if( (int)jsonData[ JsonFieldName.NG_WORD_VALID ] == 0 )
				return false;
		}
		catch( System.Exception e )
		{
			Debug.Log( "WwwNgword: " + e );
			return false;
		}

		return true;
	}

	// 送信用のJSON情報取得.
	public string GetSendJson()
	{
		string userId = MonoSingleton<NetworkUtility>.instance.GetUserId();
		string userName = MonoSingleton<NetworkUtility>.instance.GetUserName();

		string sendStr = "{ \n\t\t\t\t\t\"" + JsonFieldName.USER_ID + "\" \t: " + userId +
					",\n\t\t\t\t\t\"" + JsonFieldName.USER_NAME + "\"\t: \"" + userName + "\"" +
					"\n\t\t\t\t}";

		return sendStr;
	}
}
