/*
 * Stores the user id, news text, reward value and per-level gacha open flags from a server reply,
 * and builds a request carrying user id, platform and bundle version. SetData clears earlier
 * values, validates the reply with checkJson, requires return_code 0, and then copies the fields.
 * It mirrors each gacha flag into PlayerData.GachaOpen and passes the whole reply to
 * WwwPrizeData.SetPresentData. m_GachaOpen is allocated in Init, so SetData and GetGachaOpen
 * depend on Init having run first.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class WwwResumeData : MonoSingleton<WwwResumeData>
{
	private string m_UserId;
	private string m_News;
	private int    m_Reward;
	private int [] m_GachaOpen;

	public override void Init()
	{
		// One slot per gacha level; the four named levels start open (1), and any other level
		// below MAX starts at 0 until a reply sets it.
		m_GachaOpen = new int[(int)PlayerData.eGachaLevel.MAX];
		m_GachaOpen[(int)PlayerData.eGachaLevel.NOBI]	= 1;
		m_GachaOpen[(int)PlayerData.eGachaLevel.YABAI]	= 1;
		m_GachaOpen[(int)PlayerData.eGachaLevel.MAD]	= 1;
		m_GachaOpen[(int)PlayerData.eGachaLevel.SCKSCK]	= 1;
	}

	bool checkJson(string json)
	{
		// Expected top-level keys and types; the three smaller tables give the shape of an element
		// in each list.
		Dictionary<string, JsonType> KEY_TABLE = new Dictionary<string, JsonType>
		{
			{ "return_code",	JsonType.Int },
			{ "reward",			JsonType.Int },
			{ "user_id",		JsonType.String },
			{ "news",			JsonType.String },
			{ "level_gacha",	JsonType.Array },
			{ "prize_list",		JsonType.Array },
			{ "present_list",	JsonType.Array },
		};

		Dictionary<string, JsonType> prize_list = new Dictionary<string, JsonType>
		{
			{ "user_prize_id",  JsonType.Int },
			{ "rank_kind",      JsonType.Int },
			{ "prize_kind",     JsonType.Int },
			{ "prize_time",     JsonType.String },
			{ "item_id",     	JsonType.String },
		};

		Dictionary<string, JsonType> present_list = new Dictionary<string, JsonType>
		{
			{ "present_id",     JsonType.Int },
			{ "item_id",     	JsonType.String },
		};

		Dictionary<string, JsonType> level_gacha = new Dictionary<string, JsonType>
		{
			{ "level",     		JsonType.Int },
			{ "is_open",     	JsonType.Int },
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

		// Only element 0 of each list is type-checked. An empty prize or present list is skipped;
		// an empty level_gacha throws there, which SetData catches and turns into false.
		if( jsonData[ "prize_list" ] != null && jsonData[ "prize_list" ].Count > 0 )
		{
			// 指定のフィールドが存在するかチェック.
			if( !JsonChecker.CheckField( json, prize_list ) )
				return false;
			
			// JSONの型をチェック.
			if( !JsonChecker.CheckJsonType( jsonData[ "prize_list" ][0], prize_list ) )
				return false;
		}

		if( jsonData[ "present_list" ] != null && jsonData[ "present_list" ].Count > 0 )
		{
			// 指定のフィールドが存在するかチェック.
			if( !JsonChecker.CheckField( json, present_list ) )
				return false;
			
			// JSONの型をチェック.
			if( !JsonChecker.CheckJsonType( jsonData[ "present_list" ][0], present_list ) )
				return false;
		}

		if( jsonData[ "level_gacha" ] != null )
		{
			// 指定のフィールドが存在するかチェック.
			if( !JsonChecker.CheckField( json, level_gacha ) )
				return false;
			
			// JSONの型をチェック.
			if( !JsonChecker.CheckJsonType( jsonData[ "level_gacha" ][0], level_gacha ) )
				return false;
		}

		return true;
	}

	public bool SetData( string json )
	{
		// Clear resets user id, news and reward before any check, so a rejected reply leaves them
		// empty; gacha flags are not touched by Clear and keep their earlier values.
		Clear();

		try
		{
			if( !checkJson( json ) ) return false;

			JsonData jsonData = JsonMapper.ToObject( json );

			if( (int)jsonData[ "return_code" ] != 0 )
				return false;

			if( jsonData[ "user_id" ] != null ) m_UserId = (string)jsonData[ "user_id" ];
			if( jsonData[ "news" ] != null )	m_News = (string)jsonData[ "news" ];
	
			// Read without a null check; checkJson has already required reward to be an Int.
			m_Reward    = (int)jsonData[ "reward" ];

			// Reads level_gacha by position: element ii supplies level ii's is_open, and its level
			// field is ignored. With fewer than MAX elements the index throws and SetData returns
			// false.
			for(int ii=0; ii < (int)PlayerData.eGachaLevel.MAX; ii++ )
			{
				m_GachaOpen[ii] = (int)jsonData[ "level_gacha" ][ii][ "is_open" ];
				PlayerData.GachaOpen[ii] = m_GachaOpen[ii];
			}

			// 報酬内容を格納
			MonoSingleton<WwwPrizeData>.instance.SetPresentData( jsonData );
			
		}
		catch( System.Exception e )
		{
			UnityEngine.Debug.Log( "WwwBootData: " + e );
			return false;
		}

		return true;
	}

	public void Clear()
	{
		m_UserId = null;
		m_News   = null;
		m_Reward = 0;

		MonoSingleton<WwwPrizeData>.instance.Clear();
	}

	// ユーザーID取得.
	public string GetUserId()
	{
		return m_UserId;
	}

	// お知らせ本文取得.
	public string GetNews()
	{
		return m_News;
	}

	// 報酬情報取得.
	public int GetReward()
	{
		return m_Reward;
	}

	/// <summary>
	/// Performs no bounds check, so index must lie between 0 and eGachaLevel.MAX minus 1.
	/// </summary>
	public int GetGachaOpen(int index)
	{
		return m_GachaOpen[index];
	}

	// 送信用のJSON情報取得.
	public string GetSendJson()
	{
		string userId 	= null;
		string sendStr 	= null;

		string language 	= null;
		string platform 	= null;
		string version		= null;

		// 言語の取得.
		language = MonoSingleton<NetworkUtility>.instance.GetLanguage();
		
		// プラットフォームの取得.
		platform = MonoSingleton<NetworkUtility>.instance.GetPlatform();
			
		// バージョン情報の取得.
		version = MonoSingleton<NetworkUtility>.instance.GetBundleVersion();
			
		// ユーザーIDの取得.
		userId = MonoSingleton<NetworkUtility>.instance.GetUserId();
		
		// platform and ver are wrapped in quotes, while user_id is inserted exactly as GetUserId
		// returns it.
		sendStr = "{\n\t\t\t\"user_id\"        : "+userId+
			",\n\t\t    \"platform\"       : \""+platform+
			"\",\n\t\t\t\"ver\"            : \""+version+
			"\"\n\t\t}";

		return sendStr;
	}
}
