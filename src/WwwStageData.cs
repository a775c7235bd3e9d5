/*
 * Sends the selected stage and level with any number of friend ids, and stores the reply's
 * selection and friend score list. Friends are kept in three parallel arrays indexed by their
 * position in the reply, with m_FbFriendNum as their count. SetData validates the reply with
 * checkJson before reading it. GetSendJson reads its values from a string array laid out by
 * eParam.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class WwwStageData : MonoSingleton<WwwStageData>
{
    private int m_SelectStageNo;
    private int m_SelectGameLevel;
    private string [] m_FbFriendListName;
    private int [] m_FbFriendScore;
    private string [] m_FbFriendListId;
    private int m_FbFriendNum;

	// ゲーム時のパラメータ
	public enum eParam 
	{
		/// <summary>
		/// Indices into GetSendJson's param array; FB_ID_LIST marks the first of any number of
		/// trailing friend ids rather than a single slot.
		/// </summary>
		SELECT_STAGE_NO = 0,
		SELECT_STAGE_LEVEL,
		FB_ID_LIST,
		MAX
	}

    /// <summary>
    /// After Init the friend arrays are null, and the rank getters read their Length, so those
    /// getters need a successful SetData first; GetUserNum returns 0.
    /// </summary>
    public override void Init()
    {
        //一旦リセット
        m_SelectStageNo = 0;
        m_SelectGameLevel = 0;
        m_FbFriendNum = 0;
        m_FbFriendListName = null;
        m_FbFriendScore = null;
        m_FbFriendListId = null;
    }

    bool checkJson(string json)
    {
        Dictionary<string, JsonType> KEY_TABLE = new Dictionary<string, JsonType>
		{
			{ "return_code",        JsonType.Int },
			{ "select_stage_no",    JsonType.Int },
			{ "select_game_level",  JsonType.Int },
			{ "fb_friend_score_list",    JsonType.Array},
		};
        Dictionary<string, JsonType> fb_friend_score_list = new Dictionary<string, JsonType>
        {
            { "user_name",  JsonType.String },
            { "fb_id",  JsonType.String },
            { "score",  JsonType.Int },
        };

        // JSON表記かどうかをチェック.
        if (!JsonChecker.CheckJsonFormat(json))
            return false;

        JsonData jsonData = JsonMapper.ToObject(json);

        // 指定のフィールドが存在するかチェック.
        if (!JsonChecker.CheckField(json, KEY_TABLE))
            return false;

        // JSONの型をチェック.
        if (!JsonChecker.CheckJsonType(jsonData, KEY_TABLE))
            return false;

        // 指定のフィールドが存在するかチェック.
        if (!JsonChecker.CheckJsonFieldTypeObject(json, jsonData, "fb_friend_score_list", fb_friend_score_list))
            return false;
        return true;
    }

	/// <summary>
	/// Returns false for a failed check or a nonzero return_code. After an exception while reading
	/// it returns false, and the fields may be only partly updated.
	/// </summary>
	public bool SetData( string json )
	{
        try
        {
            // 入力チェック
            if (!checkJson(json))
            {
                return false;
            }
            JsonData jsonData = JsonMapper.ToObject(json);

            if ((int)jsonData["return_code"] != 0)
                return false;

            m_SelectStageNo = (int)jsonData["select_stage_no"];
            m_SelectGameLevel = (int)jsonData["select_game_level"];

            // When the list is null, the friend arrays and count from an earlier reply are kept.
            if (jsonData["fb_friend_score_list"] != null)
            {
                // The arrays are reallocated to the reply's size; an empty list gives zero-length
                // arrays, so every rank getter then returns its empty default.
                int cnt = jsonData["fb_friend_score_list"].Count;
                m_FbFriendNum = cnt;
                m_FbFriendListId = new string[cnt];
                m_FbFriendScore = new int[cnt];
                m_FbFriendListName = new string[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    m_FbFriendListId[i] = (string)jsonData["fb_friend_score_list"][i]["fb_id"];
                    m_FbFriendListName[i] = (string)jsonData["fb_friend_score_list"][i]["user_name"];
                    m_FbFriendScore[i] = (int)jsonData["fb_friend_score_list"][i]["score"];
                }
            }
        }
		catch( System.Exception e )
		{
			Debug.Log( "WwwStage: " + e );
			return false;
		}

		return true;
	}

    public string GetSendJson(string[] param)
    {
        string sendStr = null;

        // パラメーター格納
        string userId = MonoSingleton<NetworkUtility>.instance.GetUserId();
        
        // int.Parse turns "3" into 3 and throws a FormatException on non-numeric text.
        int stageNo = int.Parse(param[(int)eParam.SELECT_STAGE_NO]);

        int stageLevel = int.Parse(param[(int)eParam.SELECT_STAGE_LEVEL]);

        sendStr = "{ \n\t\t\t\t\t\"user_id\" \t\t\t: " + userId +
					",\n\t\t\t\t\t\"select_stage_no\"\t\t: " + stageNo +
					",\n\t\t\t\t\t\"select_game_level\"\t: " + stageLevel +
					",\n\t\t\t\t\t\"fb_friend_id_list\"\t: ";
        // For example, param { "2", "1", "a", "b" } sends fb_friend_id_list as ["a","b"]; with
        // only two entries the field is sent as null.
        if( param.Length > (int)eParam.FB_ID_LIST )
        {

            sendStr += "[";

            for (int i = (int)eParam.FB_ID_LIST; i < param.Length; i++)
            {
                sendStr += "\"" + param[i] + "\",";
            }

            // Removes the comma after the last id.
            sendStr = sendStr.TrimEnd(',');
            sendStr += "]";
        }
        else
        {
            sendStr += "null";
        }
        sendStr += "}";

        return sendStr;
    }

    public string GetUserName(int rank)
    {
        // Only the upper bound is checked, so a negative rank throws.
        if (rank < m_FbFriendListName.Length)
        {
            return m_FbFriendListName[rank];
        }

        return string.Empty;
    }

    public int GetUserScore(int rank)
    {
        if (rank < m_FbFriendScore.Length)
        {
            return m_FbFriendScore[rank];
        }

        return 0;
    }

    public string GetUserId(int rank)
    {
        if (rank < m_FbFriendListId.Length)
        {
            return m_FbFriendListId[rank];
        }

        return string.Empty;
    }

    public int GetUserNum()
    {
        return m_FbFriendNum;
    }
}
