using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// A request whose reply is read for its return_code alone: SetData is true when the reply is
/// JSON with an integer return_code of 0. Each request says what it sends in GetSendJson.
/// </summary>
public abstract class WwwReturnCodeData<T> : MonoSingleton<T> where T : WwwReturnCodeData<T>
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
			Debug.Log( typeof(T).Name + ": " + e );
			return false;
		}

		return true;
	}
}
