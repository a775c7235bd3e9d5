/*
 * Builds the game-start request from the user id and a life value taken from the param array, and
 * checks the reply's return_code. SetData returns false only when return_code is a nonzero number.
 * An exception while reading the reply is logged, and the method returns true.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class WwwStartData : MonoSingleton<WwwStartData>
{
	// ゲーム時のパラメータ
	public enum eParam
	{
		LIFE,
		
		MAX
	}

	public override void Init()
	{

	}

	/// <summary>
	/// Makes the same three checks as the other reply classes, but here key presence is checked on
	/// the raw text before parsing.
	/// </summary>
	bool checkJson( string json )
	{
		Dictionary<string, JsonType> KEY_TABLE = new Dictionary<string, JsonType>
		{
			{ "return_code",	JsonType.Int },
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
			JsonData jsonData = JsonMapper.ToObject( json );

			if( (int)jsonData[ "return_code" ]	!= 0 )
				return false;       
		}
		catch( System.Exception e )
		{
			Debug.Log( "WwwStart: " + e );
		}

		return true;
	}
	// 送信用のJSON情報取得.
	public string GetSendJson( string [] param )
	{
			string sendStr	= null;
			// パラメーター格納
			string 	userId 	= MonoSingleton<NetworkUtility>.instance.GetUserId();
			// param[0] must hold the life count as text; "5" sends life 5, while non-numeric text
			// throws.
			int 	life	= int.Parse( param[ (int)eParam.LIFE ] );

			sendStr = "{ \n\t\t\t\t\t\"user_id\" \t: "+userId+
						",\n\t\t\t\t\t\"life\"\t\t: "+life+
						"\n\t\t\t\t}";
			
			return sendStr;
	}
}
