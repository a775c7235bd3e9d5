/*
 * Checks and parses a server reply that should carry a user_id string.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class WwwComCheckData : MonoSingleton<WwwComCheckData> {
	public string user_id
	{
		set;
		get;
	}
	public override void Init()
	{
	}
	private bool checkJson(string json)
	{
		// do/while(false) lets each failing check break to the single false return; getting
		// through all checks returns true.
		do
		{
			Dictionary<string, JsonType> class_define;
			class_define = new Dictionary<string, JsonType>()
			{
				{"user_id",JsonType.String},
			}; 

			if (!JsonChecker.CheckJsonFormat(json))
			{
				break;
			}
			JsonData data = JsonMapper.ToObject(json);
			if (!JsonChecker.CheckField(json, class_define))
			{
				break;
			}

			if (!JsonChecker.CheckJsonType(data, class_define))
			{
				break;
			}
			return true;
		} while (false);
		return false;
	
	}
    public bool SetData(string json)
    {
		try 
		{
			// Only parses: malformed JSON throws, is logged and gives false; a parseable reply
			// gives true and nothing is stored.
			JsonData data = JsonMapper.ToObject(json);	
		} 
		catch (System.Exception ex) 
		{
			Debug.Log ( "WwwComCheckData: " + ex.ToString() );
			return false;
		}
		return true;
    }
	public string GetSendJson()
	{	
		return null;
	}
}
