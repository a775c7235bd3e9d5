/*
 * Holds the reward entries from a server reply and builds the commit request that reports them
 * back. SetData fills up to 100 entries from reward_list and stops at the first missing element,
 * missing user_id or exception. m_RewardCount counts the filled entries, and GetSendJsonReturn
 * lists user_id and achieve_id for that many entries.
 */
using UnityEngine;

public class WwwRewardData : MonoSingleton<WwwRewardData>
{
	private int				m_RewardCount;

	public						struct RewardData
	{
		public string user_id;
		public string achieve_id;
		public string point;
	}

	private RewardData[] m_RewardData;

	public void SetData( string json )
	{
		LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject( json );

		// The count is reset before the null check, so a reply with no reward_list yields 0 while
		// the earlier array stays allocated.
		m_RewardCount = 0;

		if( jsonData["reward_list"] == null )
		{
			return;
		}

		if( m_RewardData != null)
		{
			m_RewardData = null;
		}

		m_RewardData = new RewardData[100];

		// Capacity is fixed at 100, and later entries are ignored; indexing past the end of the
		// list ends the loop through the catch.
		for(int i = 0 ; i < 100 ; i ++ )
		{
			try
			{
				if( jsonData["reward_list"][i] != null )
				{
					if( jsonData["reward_list"][i]["user_id"] != null)
					{
						m_RewardData[i].user_id		= (string)jsonData["reward_list"][i]["user_id"];
						m_RewardData[i].achieve_id	= (string)jsonData["reward_list"][i]["achieve_id"];
						m_RewardData[i].point		= (string)jsonData["reward_list"][i]["point"];

						Debug.Log("RewordData USER_ID[ "+m_RewardData[i].user_id+"] ACHIVEVE["+m_RewardData[i].achieve_id+"] POINT ["+m_RewardData[i].point+"]");
					}
					else
					{
						break;
					}
				}
				else
				{
					break;
				}

			}catch( System.Exception e)
			{
				Debug.Log("RewordData ListEmpty?");
				Debug.Log("RewordData Error "+ e);
				break;
			}

			// Reached only after an entry is stored, so the count equals the number of leading
			// entries that have a user_id; for example, three such entries give 3.
			m_RewardCount ++;
		}
	}

	/// <summary>
	/// The return_code cast throws to the caller if the code is missing; the list is parsed only
	/// when the code is 0.
	/// </summary>
	public bool SetBattingData( string json )
	{
		LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject( json );

		if( (int)jsonData[ "return_code" ]	!= 0 )
			return false;

		SetData(json);
		return true;
	}

	public string GetSendJson()
	{
		string	sendStr			= null;
		int		userId = 0;
		
		sendStr = "{ \"user_id\"   : "+userId+"\n\t\t\t\t}";
		
		return sendStr;		
	}

	public int GetCount()
	{
		return m_RewardCount;
	}

	public int GetPoint(int num)
	{
		// point is kept as text and parsed here, so num must be below GetCount and point must be
		// numeric, or this throws.
		return (int.Parse(m_RewardData[num].point));
	}
		
	// 報酬受取通知
	//-----------------[ReturnData]----------------------


	public void SetDataReturn( string json )
	{
	}
	public bool SetBattingDataReturn( string json )
	{
		LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject( json );
		
		if( (int)jsonData[ "return_code" ]	!= 0 )
			return false;
		
		return true;
	}
	public string GetSendJsonReturn()
	{
		string	sendStr			= null;
		
		sendStr = "{ \"commit_list\" : [";

		if( m_RewardCount > 0 )
		{
			for(int i = 0 ; i < m_RewardCount ; i++)
			{
				sendStr += " { \n\t\t\t\t\t\t\t\"user_id\" \t: \""+m_RewardData[i].user_id+
								"\",\n\t\t\t\t\t\t  \t\"achieve_id\" \t: \""+m_RewardData[i].achieve_id+
								"\"\n\t\t\t\t\t\t\t},";
			}
		}

		
		// Removes the comma after the last object; with no entries the request carries an empty
		// commit_list array.
		sendStr = sendStr.TrimEnd( ',' );

		sendStr += "]\n\t\t\t\t}";
		
		return sendStr;		
	}
}
