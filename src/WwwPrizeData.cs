using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Holds the prizes and presents that the init or resume reply lists, and sends their ids back as
/// the prize commit (kind 0) or the present commit (kind 1). A commit reply only carries
/// return_code, so the counts stay for the gift screen.
/// </summary>
public class WwwPrizeData : MonoSingleton<WwwPrizeData>
{
	private int [] m_UserPrizeId;
	private int [] m_PresentId;

	public override void Init()
	{
		Clear();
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

	/// <summary>
	/// Reads a commit reply; false for a failed check or a nonzero return_code.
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
		}
		catch( System.Exception e )
		{
			Debug.Log( "WwwPrize: " + e );
			return false;
		}

		return true;
	}

	/// <summary>
	/// Takes prize_list and present_list from the init or resume reply root, already checked by
	/// the caller. A null list counts as none.
	/// </summary>
	public void SetPresentData( JsonData root )
	{
		Clear();

		JsonData prize = root[ JsonFieldName.PRIZE_LIST ];
		if( prize != null )
		{
			m_UserPrizeId = new int[ prize.Count ];
			for( int i = 0; i < prize.Count; i++ )
			{
				m_UserPrizeId[i] = (int)prize[i][ JsonFieldName.USER_PRIZE_ID ];
			}
		}

		JsonData present = root[ JsonFieldName.PRESENT_LIST ];
		if( present != null )
		{
			m_PresentId = new int[ present.Count ];
			for( int i = 0; i < present.Count; i++ )
			{
				m_PresentId[i] = (int)present[i][ JsonFieldName.PRESENT_ID ];
			}
		}
	}

	public void Clear()
	{
		m_UserPrizeId = new int[0];
		m_PresentId = new int[0];
	}

	// 賞品数取得.
	public int GetPrizeCount()
	{
		return m_UserPrizeId.Length;
	}

	// プレゼント数取得.
	public int GetPresentCount()
	{
		return m_PresentId.Length;
	}

	/// <summary>
	/// kind 0 sends the held user_prize_ids as prize_list, kind 1 the present_ids as
	/// present_list, e.g. {"user_id":"7","prize_list":[{"user_prize_id":3}]}.
	/// </summary>
	public string GetSendJson( int kind )
	{
		string userId = MonoSingleton<NetworkUtility>.instance.GetUserId();
		string listKey = ( kind == 0 ) ? JsonFieldName.PRIZE_LIST : JsonFieldName.PRESENT_LIST;
		string idKey = ( kind == 0 ) ? JsonFieldName.USER_PRIZE_ID : JsonFieldName.PRESENT_ID;
		int [] ids = ( kind == 0 ) ? m_UserPrizeId : m_PresentId;

		string sendStr = "{ \n\t\t\t\t\t\"" + JsonFieldName.USER_ID + "\" \t: " + userId +
					",\n\t\t\t\t\t\"" + listKey + "\"\t: [";
		for( int i = 0; i < ids.Length; i++ )
		{
			sendStr += "{ \"" + idKey + "\" : " + ids[i] + " },";
		}
		sendStr = sendStr.TrimEnd( ',' );
		sendStr += "]\n\t\t\t\t}";

		return sendStr;
	}
}
