using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Holds one ranking reply (one day, one difficulty): per category the player's own rank and up
/// to ROW_MAX rows of name and score. Row 0 is the player's own row and row r (1 to 10) holds rank
/// r, so the player's rank is also the row that shows it.
/// </summary>
public class WwwRankingData : MonoSingleton<WwwRankingData>
{
	// ランキング種別
	public enum eRanking
	{
		PLAY = 0,		// play_rank_list, scored by play_count
		SCORE,			// score_rank_list, scored by total_score
		EXP,			// exp_rank_list, scored by exp
		MAX
	}

	/// <summary>
	/// Rows per category: the player's own and ranks 1 to 10.
	/// </summary>
	private const int ROW_MAX = 11;

	// 種別ごとのキー (eRanking順)
	private static readonly string [] RANK_KEY		= { JsonFieldName.PLAY_RANK,		JsonFieldName.SCORE_RANK,		JsonFieldName.EXP_RANK };
	private static readonly string [] RANK_LIST_KEY	= { JsonFieldName.PLAY_RANK_LIST,	JsonFieldName.SCORE_RANK_LIST,	JsonFieldName.EXP_RANK_LIST };
	private static readonly string [] SCORE_KEY		= { JsonFieldName.PLAY_COUNT,		JsonFieldName.TOTAL_SCORE,		JsonFieldName.EXP };

	private int [] m_MyRank;
	private int [] m_RankingCount;
	private string [][] m_RankingName;
	private int [][] m_RankingScore;
	private string m_RegistName;

	public override void Init()
	{
		Clear();
	}

	bool checkJson( string json )
	{
		Dictionary<string, JsonType> KEY_TABLE = new Dictionary<string, JsonType>
		{
			{ JsonFieldName.RETURN_CODE,		JsonType.Int },
			{ JsonFieldName.USER_NAME,			JsonType.String },
			{ JsonFieldName.PLAY_RANK,			JsonType.Int },
			{ JsonFieldName.SCORE_RANK,			JsonType.Int },
			{ JsonFieldName.EXP_RANK,			JsonType.Int },
			{ JsonFieldName.PLAY_RANK_LIST,		JsonType.Array },
			{ JsonFieldName.SCORE_RANK_LIST,	JsonType.Array },
			{ JsonFieldName.EXP_RANK_LIST,		JsonType.Array },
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

		// Each list's rows hold rank, user_name and the category's score key; only element 0 is
		// type-checked.
		for( int i = 0; i < (int)eRanking.MAX; i++ )
		{
			Dictionary<string, JsonType> row = new Dictionary<string, JsonType>
			{
				{ JsonFieldName.RANK,		JsonType.Int },
				{ JsonFieldName.USER_NAME,	JsonType.String },
				{ SCORE_KEY[i],				JsonType.Int },
			};
			if( !JsonChecker.CheckJsonFieldTypeObject( json, jsonData, RANK_LIST_KEY[i], row ) )
				return false;
		}

		return true;
	}

	/// <summary>
	/// Clears first, so a failed reply leaves no rows. A row whose rank is the player's own rank
	/// also fills row 0; ranks past 10 fill only row 0.
	/// </summary>
	public bool SetData( string json )
	{
		Clear();

		try
		{
			if( !checkJson( json ) )
				return false;

			JsonData jsonData = JsonMapper.ToObject( json );

			if( (int)jsonData[ JsonFieldName.RETURN_CODE ] != 0 )
				return false;

			if( jsonData[ JsonFieldName.USER_NAME ] != null )
				m_RegistName = (string)jsonData[ JsonFieldName.USER_NAME ];

			for( int i = 0; i < (int)eRanking.MAX; i++ )
			{
				// 0 means not ranked.
				if( jsonData[ RANK_KEY[i] ] != null )
					m_MyRank[i] = (int)jsonData[ RANK_KEY[i] ];

				JsonData list = jsonData[ RANK_LIST_KEY[i] ];
				if( list == null )
					continue;

				m_RankingCount[i] = list.Count;
				for( int j = 0; j < list.Count; j++ )
				{
					int rank = (int)list[j][ JsonFieldName.RANK ];
					string name = (string)list[j][ JsonFieldName.USER_NAME ];
					int score = (int)list[j][ SCORE_KEY[i] ];

					if( ( rank > 0 ) && ( rank < ROW_MAX ) )
					{
						m_RankingName[i][rank] = name;
						m_RankingScore[i][rank] = score;
					}
					if( rank == m_MyRank[i] )
					{
						m_RankingName[i][0] = name;
						m_RankingScore[i][0] = score;
					}
				}
			}
		}
		catch( System.Exception e )
		{
			Debug.Log( "WwwRanking: " + e );
			return false;
		}

		return true;
	}

	/// <summary>
	/// The stub picks the URL only; the day and the difficulty (level, "0" to "3") go in the body.
	/// </summary>
	public string GetSendJson( NetworkUtility.eStub stub, NetworkUtility.eRankingDay day, string level )
	{
		string userId = MonoSingleton<NetworkUtility>.instance.GetUserId();
		// level must be a numeric string, or int.Parse throws.
		int gameLevel = int.Parse( level );

		string sendStr = "{ \n\t\t\t\t\t\"" + JsonFieldName.USER_ID + "\" \t\t\t: " + userId +
					",\n\t\t\t\t\t\"ranking_day\"\t\t\t: " + (int)day +
					",\n\t\t\t\t\t\"" + JsonFieldName.SELECT_GAME_LEVEL + "\"\t: " + gameLevel +
					"\n\t\t\t\t}";

		return sendStr;
	}

	public void Clear()
	{
		m_MyRank = new int[ (int)eRanking.MAX ];
		m_RankingCount = new int[ (int)eRanking.MAX ];
		m_RankingName = new string[ (int)eRanking.MAX ][];
		m_RankingScore = new int[ (int)eRanking.MAX ][];
		for( int i = 0; i < (int)eRanking.MAX; i++ )
		{
			m_RankingName[i] = new string[ ROW_MAX ];
			m_RankingScore[i] = new int[ ROW_MAX ];
		}
		m_RegistName = null;
	}

	/// <summary>
	/// The player's rank (1 = first), or -1 when not ranked.
	/// </summary>
	public int GetMyRank( eRanking kind )
	{
		if( m_MyRank[ (int)kind ] <= 0 )
			return -1;

		return m_MyRank[ (int)kind ];
	}

	/// <summary>
	/// Rows the reply listed for this category.
	/// </summary>
	public int GetRankingCount( eRanking kind )
	{
		return m_RankingCount[ (int)kind ];
	}

	/// <summary>
	/// row must be below ROW_MAX.
	/// </summary>
	public bool CheckExistRank( eRanking kind, int row )
	{
		return m_RankingName[ (int)kind ][ row ] != null;
	}

	public string GetRankingName( eRanking kind, int row )
	{
		return m_RankingName[ (int)kind ][ row ];
	}

	public int GetRankingScore( eRanking kind, int row )
	{
		return m_RankingScore[ (int)kind ][ row ];
	}

	/// <summary>
	/// The name the player registered on the server, or null when none.
	/// </summary>
	public string GetMyRank_RegistName()
	{
		return m_RegistName;
	}
}
