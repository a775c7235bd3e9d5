/*
 * Validates JSON with LitJson in layers: whether it tokenizes, whether expected keys appear in the
 * raw text, and whether parsed values have the expected JsonType. CheckJsonFieldTypeObject chains
 * the last two for one field.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class JsonChecker {

	/// <summary>
	/// Any exception while reading tokens counts as malformed.
	/// </summary>
	public static bool CheckJsonFormat(string json) {
		JsonReader reader = new JsonReader(json);
		try {
			while (reader.Read()) { };
		}
		catch (System.Exception) {
			return false;
		}
		return true;
	}

	public static bool CheckField(string json, Dictionary<string, JsonType> field) {
		foreach (string key in field.Keys) {
			// A plain substring search, so a key name appearing anywhere in the text passes.
			if (json.IndexOf(key) == -1) {
				Debug.Log("CheckFieldError: " + key);
				return false;
			}
		}

		return true;
	}
	
	public static bool CheckJsonType(JsonData jdata, Dictionary<string, JsonType> field) {
		foreach (KeyValuePair<string, JsonType> kvp in field) {
			try {
				// Null values are skipped; an exception during lookup is logged and that key
				// passes.
				if (jdata[kvp.Key] == null) { continue; }
				if (jdata[kvp.Key].GetJsonType() != kvp.Value) {
					Debug.Log("CheckJsonType_JSON_TYPE_ERROR: " + kvp.Key);
					return false;
				}
			}
			catch (System.Exception) {
				Debug.Log("CheckJsonType_ERROR: key = " + kvp.Key + " , value = " + kvp.Value);
			}
		}
		
		return true;
	}
	
	public static bool CheckJsonType(JsonData jdata, string field_name, Dictionary<string, JsonType> field) {
		foreach (KeyValuePair<string, JsonType> kvp in field) {
			// Only the array's first element is checked, and exceptions propagate.
			if (jdata[field_name][0][kvp.Key] == null) { continue; }
			if (jdata[field_name][0][kvp.Key].GetJsonType() != kvp.Value) {
				Debug.Log("CheckJsonType_JSON_TYPE_ERROR: " + kvp.Key);
				return false;
			}
		}

		return true;
	}
	
	public static bool CheckJsonFieldTypeObject(string json, JsonData jdata, string field_name, Dictionary<string, JsonType> object_field) {
		// An absent or null field passes; an array is judged by its first element.
		if (jdata[field_name] != null) {
			if (!CheckField(json, object_field)) return false;

			if (jdata[field_name].GetJsonType() == JsonType.Array) {  // 配列の場合
				if (!CheckJsonType(jdata[field_name][0], object_field)) return false;
			} else { // 配列でない場合
				if (!CheckJsonType(jdata[field_name], object_field)) return false;
			}
		}

		return true;
	}
}
