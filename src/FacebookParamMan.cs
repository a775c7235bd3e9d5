/*
 * Builds the string-keyed parameter sets for Facebook-style app requests: an item request, an item
 * gift and an invitation. Each builder joins the recipient ids with CombineUserId and picks
 * English or Japanese-language message and title text from the device's system language. The two
 * item builders also attach a FacebookJsonCodec payload under "data".
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookParamMan {
	
	/// <summary>
	/// FacebookSaveData compares stored DataKind values against these; GET_ITEM is 0 and MAX is 2,
	/// following the last real kind.
	/// </summary>
	public enum eParam {
		GET_ITEM  = 0,
		SEND_ITEM = 1,
		MAX,
	}
	
	public static Dictionary<string, string> GetGetItemParam(string user_id, string[] to_user_ids, int item_id) {
		string send_data           = FacebookJsonCodec.EncodeGetItem(user_id, item_id);
		string user_ids            = CombineUserId(to_user_ids);
		Dictionary<string, string> param = null;
		
		// Every language other than Japanese gets the English text.
		if (Application.systemLanguage != SystemLanguage.Japanese) {
			param = new Dictionary<string, string> { 
				{"message","Take Energy"}, 
				{"title","Take Energy"},
				{"to",     user_ids},
				{"data",   send_data}
			};
		} else {
			param = new Dictionary<string, string> { 
				{"message","エナジーをください!"}, 
				{"title","エナジー"},
				{"to",     user_ids},
				{"data",   send_data}
			};
		}
		return param;
	}
	
	public static Dictionary<string, string> GetPostItemParam(string user_id, string[] to_user_ids, int item_id) {
		string send_data           = FacebookJsonCodec.EncodePostItem(user_id, item_id);
		string user_ids            = CombineUserId(to_user_ids);
		Dictionary<string, string> param = null;
		
		if (Application.systemLanguage != SystemLanguage.Japanese) {
			param = new Dictionary<string, string> {
				{"message","Receive Energy"}, 
				{"title","Receive Energy"}, 
				{"to",     user_ids},
				{"data",   send_data}
			};
		} else {
			param = new Dictionary<string, string> {
				{"message","エナジーを送ります"}, 
				{"title","エナジー"}, 
				{"to",     user_ids},
				{"data",   send_data}
			};
		}
		return param;
	}
		
	/// <summary>
	/// Unlike the item builders, invitations carry no "data" entry.
	/// </summary>
	public static Dictionary<string, string> GetInviteParam(string[] to_user_ids) {
		string user_ids            = CombineUserId(to_user_ids);
		Dictionary<string, string> param = null;
		
		if (Application.systemLanguage != SystemLanguage.Japanese) {
			param = new Dictionary<string, string> {
				{"message","Let's Play together!"}, 
				{"title","Invite"},
				{"to",     user_ids}
			};
		} else {
			param = new Dictionary<string, string> {
				{"message","一緒にプレイしよう！"}, 
				{"title","招待"},
				{"to",     user_ids}
			};
		}
		return param;
	}
	
	/// <summary>
	/// Joins ids into one comma-separated string: {"a","b"} builds "a,b," and TrimEnd leaves "a,b";
	/// an empty array gives an empty string.
	/// </summary>
	public static string CombineUserId(string[] to_user_ids) {
		string user_ids = string.Empty;
		for (int i=0; i < to_user_ids.Length; i++) {
			user_ids = user_ids + to_user_ids[i] + ",";
		}
		// TrimEnd strips every trailing comma, so a trailing empty id also vanishes: {"a",""}
		// builds "a,," and ends as "a".
		user_ids = user_ids.TrimEnd(',');
		
		return user_ids;
	}
}
