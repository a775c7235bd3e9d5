using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Asks how far the player's Facebook friends have got at one difficulty and holds the reply's
/// friend names and stages in reply order.
/// </summary>
public class WwwLevel : MonoSingleton<WwwLevel>
{
	private int m_UserNum;
	private string [] m_UserName;
	private int [] m_UserProgress;

	// 送信パラメータ
	private enum eParam
	{
		/// <summary>
		/// Indexes into the param array of GetSendJson: 0 is the difficulty, friend ids start at
		/// 1 and null slots are skipped.
		/// </summary>
		GAME_RANK = 0,
		FB_ID_LIST,
		MAX
	}

	/// <summary>
	/// Called before each request, so a failed reply leaves no friends.
	/// </summary>
	public override void Init()
	{
		m_UserNum = 0;
		m_UserName = new string[0];
		m_UserProgress = new int[0];
	}

	bool checkJson( string json )
	{
		Dictionary<string, JsonType> KEY_TABLE = new Dictionary<string, JsonType>
		{
			{ JsonFieldName.RETURN_CODE,			JsonType.Int },
			{ JsonFieldName.LEVEL_PROGRESS_LIST,	JsonType.Array },
		};
		Dictionary<string, JsonType> progress_list = new Dictionary<string, JsonType>
		{
			{ JsonFieldName.USER_NAME,		JsonType.String },
			{ JsonFieldName.LEVEL_PROGRESS,	JsonType.Int },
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

		if( !JsonChecker.CheckJsonFieldTypeObject( json, jsonData, JsonFieldName.LEVEL_PROGRESS_LIST, progress_list ) )
			return false;

		return true;
	}

	/// <summary>
	/// A null list means no friend has played.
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

			JsonData list = jsonData[ JsonFieldName.LEVEL_PROGRESS_LIST ];
			if( list != null )
			{
				m_UserNum = list.Count;
				m_UserName = new string[ m_UserNum ];
				m_UserProgress = new int[ m_UserNum ];
				for( int i = 0; i < m_UserNum; i++ )
				{
					m_UserName[i] = (string)list[i][ JsonFieldName.USER_NAME ];
					m_UserProgress[i] = (int)list[i][ JsonFieldName.LEVEL_PROGRESS ];
				}
			}
		}
		catch( System.Exception e )
		{
			Debug.Log( "WwwLevel: " + e );
			return false;
		}

		return true;
	}

	/// <summary>
	/// param[0] must be a numeric string. For example {"1","a","b",null} sends level 1 and
	/// ["a","b"]; with no ids the list is sent as null.
	/// </summary>
	public string GetSendJson( string [] param )
	{
		string userId = MonoSingleton<NetworkUtility>.instance.GetUserId();
		int gameLevel = int.Parse( param[ (int)eParam.GAME_RANK ] );

		string ids = string.Empty;
		for( int i = (int)eParam.FB_ID_LIST; i < param.Length; i++ )
		{
			if( param[i] != null )
			{
				ids += "\"" + param[i] + "\",";
			}
		}
		ids = ids.TrimEnd( ',' );

		string sendStr = "{ \n\t\t\t\t\t\"" + JsonFieldName.USER_ID + "\" \t\t\t: " + userId +
					",\n\t\t\t\t\t\"" + JsonFieldName.SELECT_GAME_LEVEL + "\"\t: " + gameLevel +
					",\n\t\t\t\t\t\"fb_friend_id_list\"\t: " + ( ids == string.Empty ? "null" : "[" + ids + "]" ) +
					"\n\t\t\t\t}";

		return sendStr;
	}

	public int GetUserNum()
	{
		return m_UserNum;
	}

	/// <summary>
	/// i is an index in reply order, below GetUserNum().
	/// </summary>
	public string GetUserName( int i )
	{
		return m_UserName[i];
	}

	public int GetUserProgress( int i )
	{
		return m_UserProgress[i];
	}
}
