using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Debug request that has the server add one prize (prizeadd) or one present (presentadd) for
/// the player; the next init or resume reply lists it. Both use the same body, and only
/// return_code is read.
/// </summary>
public class WwwPrizeAddData : MonoSingleton<WwwPrizeAddData>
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
			Debug.Log( "WwwPrizeAdd: " + e );
			return false;
		}

		return true;
	}

	// 送信用のJSON情報取得.
	public string GetSendJson()
	{
		string userId = MonoSingleton<NetworkUtility>.instance.GetUserId();

		string sendStr = "{ \n\t\t\t\t\t\"" + JsonFieldName.USER_ID + "\" \t: " + userId +
					"\n\t\t\t\t}";

		return sendStr;
	}
}
