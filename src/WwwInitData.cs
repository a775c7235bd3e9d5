/*
 * Handles the startup request. GetSendJson builds it from the user ID, language, platform and
 * bundle version. SetData validates the reply and stores the user ID, news, reward, server time,
 * four gacha open flags and raid boss data. It hands the rest to WwwPrizeData. The gacha flags are
 * also copied into PlayerData.GachaOpen, and Get_RaidBossType clamps its value before returning
 * it.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class WwwInitData : MonoSingleton<WwwInitData> {

	string m_UserId;
	string m_News;
	int m_Reward;
	/// <summary>
	/// -1 means no raid boss; Init and SetData both reset it to that.
	/// </summary>
	int raid_boss_no;
	string raid_boss_item_no;
	int raid_boss_hp;
	string server_time;

	/// <summary>
	/// One open flag per gacha level, four in all; Init sets every entry to 1.
	/// </summary>
	int[] m_GachaOpen;


	public override void Init() {
 		raid_boss_no = -1;
		raid_boss_item_no = string.Empty;
		raid_boss_hp = 0;
		m_GachaOpen = new int[4];
		for(int i = 0;i < 4; i++) {
			m_GachaOpen[i] = 1;
		}

	}

	/// <summary>
	/// Checks top-level keys and types first, then one sample element of each nested list, then the
	/// raid object.
	/// </summary>
	private bool checkJson(string json) {
		do {
			Dictionary<string, JsonType> class_define;
			class_define = new Dictionary<string, JsonType>()
			{
				{"return_code",JsonType.Int},
				{"reward",JsonType.Int},
				{"user_id",JsonType.String},
				{"news",JsonType.String},
				{"level_gacha",JsonType.Array},
				{"server_time",JsonType.String},
				{"prize_list",JsonType.Array},
				{"present_list",JsonType.Array},
				{"raid",JsonType.Object},
			}; 

			Dictionary<string, JsonType> prize_define;
			prize_define = new Dictionary<string, JsonType>()
			{
				{"user_prize_id",JsonType.Int},
				{"rank_kind",JsonType.Int},
				{"prize_kind",JsonType.Int},
				{"prize_time",JsonType.String},
				{"item_id",JsonType.String},
			}; 

			Dictionary<string, JsonType> present_define;
			present_define = new Dictionary<string, JsonType>()
			{
				{"present_id",JsonType.Int},
				{"item_id",JsonType.String},
			}; 

			Dictionary<string, JsonType> raid_define;
			raid_define = new Dictionary<string, JsonType>()
			{
				{"boss_no",JsonType.Int},
				{"item_id",JsonType.String},
				{"hp_max",JsonType.Int},
			}; 

			Dictionary<string, JsonType> gacha_define;
			gacha_define = new Dictionary<string, JsonType>()
			{
				{"level",JsonType.Int},
				{"is_open",JsonType.Int},
			}; 

			if (!JsonChecker.CheckJsonFormat(json)) {
				break;
			}
			JsonData data = JsonMapper.ToObject(json);
			if (!JsonChecker.CheckField(json, class_define)) {
				break;
			}

			if (!JsonChecker.CheckJsonType(data, class_define)) {
				break;
			}

			// Only the first level_gacha element is type-checked, and the gacha keys are checked
			// against the whole JSON text.
			if( data["level_gacha"] != null ) {
				if (!JsonChecker.CheckField(json, gacha_define)) {
					break;
				}
				if (!JsonChecker.CheckJsonType(data["level_gacha"][0], gacha_define)) {
					break;
				}
			}
			
			// Empty prize or present lists skip their checks, since there is no element 0 to
			// inspect.
			if( data["prize_list"] != null && data["prize_list"].Count > 0 ) {
				if (!JsonChecker.CheckField(json, prize_define)) {
					break;
				}
				if (!JsonChecker.CheckJsonType(data["prize_list"][0], prize_define)) {
					break;
				}
			}

			if( data["present_list"] != null && data["present_list"].Count > 0 ) {
				if (!JsonChecker.CheckField(json, present_define)) {
					break;
				}
				if (!JsonChecker.CheckJsonType(data["present_list"][0], present_define)) {
					break;
				}
			}

			// The raid object is checked by CheckJsonFieldTypeObject against its own key set.
			if (!JsonChecker.CheckJsonFieldTypeObject(json, data, "raid", raid_define)) {
				return false;
			}

			return true;
		} while (false);
		return false;

	}

	public bool SetData(string json) {
		// State is cleared before validation, so a rejected reply leaves user ID, news, reward,
		// prize data and raid values empty rather than stale.
		Clear();
		raid_boss_no = -1;
		raid_boss_item_no = string.Empty;
		raid_boss_hp = 0;
		try {
			if( false == checkJson( json ) ) {
				return false;
			}

			JsonData data = JsonMapper.ToObject(json);

			if((int)data["return_code"] != 0) {
				return false;
			}

			if(data["user_id"] != null){
				m_UserId = (string)data["user_id"];
			}
			if(data["news"] != null){
				m_News = (string)data["news"];
			}

			// Reads exactly four entries. A shorter level_gacha array throws, and the catch
			// returns false after the earlier fields were already set.
			for(int i = 0;i < 4; i++) {
				m_GachaOpen[i] =(int)data["level_gacha"][i]["is_open"];
				PlayerData.GachaOpen[i] = m_GachaOpen[i];
			}

			if(data["server_time"] != null){
				server_time = (string)data["server_time"];
			}
			m_Reward =(int)data["reward"];

			//データ反映処理
			WwwPrizeData.instance.SetPresentData(data);

			//データ反映処理
			if(data["raid"] != null){
				// Each raid field is copied only when present, so absent ones keep the reset
				// values above.
				if(data["raid"]["boss_no"] != null){
					raid_boss_no = (int)data["raid"]["boss_no"];
				}
				if(data["raid"]["item_id"] != null) {
					raid_boss_item_no = (string)data["raid"]["item_id"];
				}
				if(data["raid"]["hp_max"] != null) {
					raid_boss_hp = (int)data["raid"]["hp_max"];
				}
			}
			Debug.Log("RAIDBOSS "+ raid_boss_no +" ::: "+ raid_boss_item_no +" ::: "+ raid_boss_hp);
		} catch (System.Exception ex) {
			Debug.Log ( "WwwBootData: " + ex );
			return false;
		}

		return true;
	}
	public string GetSendJson()
	{
		string json = null;

		string user_id = null;
		string language = null;
		string platform = null;
		string ver = null;
		
		
		language = NetworkUtility.instance.GetLanguage();
		platform = NetworkUtility.instance.GetPlatform();
		ver = NetworkUtility.instance.GetBundleVersion();
		user_id = NetworkUtility.instance.GetUserId();
		// user_id is inserted unquoted and the other three values quoted.
		json = @"{
			""user_id""        : "+user_id+@",
			""language""       : """+language+@""",
			""platform""       : """+platform+@""",
			""ver""            : """+ver+@"""
		}";
		
		return json;

	}
	public void Clear()
	{
		m_UserId = null;
		m_News =null;
		m_Reward =0;
		MonoSingleton<WwwPrizeData>.instance.Clear();
	}
	public string GetUserId()
	{
		return m_UserId;
	}
	public string GetNews()
	{
		return m_News;
	}
	
	public int GetReward()
	{
		return m_Reward;
	}

	public string Get_ServerTime()
	{
		return server_time;
	}
	public int GetGachaOpen(int index) 
	{
		// index must be 0 to 3, matching the four entries.
		return m_GachaOpen[index];
	}

	public int Get_RaidBossType()
	{
		// Clamps into -1..7 and writes the result back: 9 becomes 7 and -4 becomes -1.
		if(raid_boss_no < -1) {
			raid_boss_no = -1;
		}
		
		if(raid_boss_no >= 7) {
			raid_boss_no = 7;
		}
		return raid_boss_no;

	}
	/// <summary>
	/// RAIDBOSS 3 ::: item_500002 ::: 5000000
	/// </summary>
	public int Get_RaidBossHp()
	{
		return raid_boss_hp;
	}
	/// <summary>
	/// RAIDBOSS 3 ::: item_500002 ::: 5000000
	/// </summary>
	public string Get_RaidBossItem()
	{
		return raid_boss_item_no;
	}
}
