/*
 * Sends a Facebook ID and relation value for the current user and checks that the server answers
 * with return_code 0.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class WwwFbSetData : MonoSingleton<WwwFbSetData> {

	/// <summary>
	/// パラメータ
	/// </summary>
	public enum eParam {
		/// <summary>
		/// Positions in the param array passed to GetSendJson.
		/// </summary>
		FB_ID,
		FB_REL,
		MAX
	}

	public override void Init() {
	}

	/// <summary>
	/// Accepts only valid JSON whose return_code field exists and is an int.
	/// </summary>
	private bool checkJson(string json) {
		do {
			Dictionary<string, JsonType> class_define;
			class_define = new Dictionary<string, JsonType>()
			{
				{"return_code",JsonType.Int},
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
			return true;
		} while (false);
		return false;

	}

	public bool SetData(string json) {

		try {
			if( false == checkJson( json ) ) {
				return false;
			}
			JsonData data = JsonMapper.ToObject(json);

			if((int)data["return_code"] != 0) {
				return false;
			}

		} catch (System.Exception ex) {
			Debug.Log ( "WwwFbSet: " + ex );
		}

		return true;
	}

	public string GetSendJson( string[] param ) {
		string json = null;

		string user_id = NetworkUtility.instance.GetUserId();
		string fb_id = param[(int)eParam.FB_ID];
		// int.Parse throws FormatException if this entry is not a whole number: "1" parses, "yes"
		// does not.
		int fb_rel = int.Parse(param[(int)eParam.FB_REL]);
		
		// user_id and fb_rel are written unquoted and fb_id quoted, for example {"user_id": 42,
		// "fb_id": "abc", "fb_rel": 1}.
		json = @"{ 
					""user_id"" 			: "+user_id+@",
					""fb_id""				: "+@""""+fb_id+@""""+@",
					""fb_rel""				: "+fb_rel+@"
				}";

		return json;
	}
}
