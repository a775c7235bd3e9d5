/*
 * Packs item gift requests into URL-escaped JSON and unpacks a request list into
 * FacebookRequestData entries. The encoders build a flat object of data_kind, from_user_id and
 * item_id and pass it to EncodeJson. DecodeJson expects that escaped text in each request's data
 * field, then unescapes and parses it and reads the same three keys back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using LitJson;

public class FacebookJsonCodec
{
	public enum eDataKind
	{
		NONE,
		GET_ITEM, 		//アイテムを送信したデータ
		POST_ITEM,  		//アイテムを送ってもらったデータ
		MAX
	}

	public const string DATA_KIND = "data_kind";
	public const string ITEM_ID = "item_id";
	public const string FROM_USER_ID ="from_user_id";

	/**
	 * json用エンコード
	 */
	public static string EncodeGetItem(string from_user_id,int item_id)
	{
		// EncodeGetItem("abc", 5) becomes {"data_kind":1,"from_user_id":"abc","item_id":5} once
		// EncodeJson strips the layout whitespace.
		string json = "{\n" + 
						"                         \"data_kind\":"+ (int)eDataKind.GET_ITEM +",\n" + 
						"                         \"from_user_id\":\"" + from_user_id + "\",\n" + 
						"                         \"item_id\":" + item_id + "\n" + 
						"                        }";



		return EncodeJson(json);



	}
	
	public static string EncodePostItem(string from_user_id,int item_id)
	{
		string json = "{\n" + 
						"                         \"data_kind\":"+ (int)eDataKind.POST_ITEM +",\n" + 
						"                         \"from_user_id\":\"" + from_user_id + "\",\n" + 
						"                         \"item_id\":" + item_id + "\n" + 
						"                        }";

		return EncodeJson(json);
		
	}

	/**
	 * json用デコード
	 */
	public static FacebookRequestData[] DecodeJson(string json)
	{
		//受け取ったdataをFaceBookRequestData配列に格納してリターンする
		
		List<FacebookRequestData> ret = new List<FacebookRequestData> ();
		try{
			JsonData jdata = JsonMapper.ToObject(json);

			Debug.Log("jdata: " + jdata.ToJson());

			for(int i=0; i<jdata["data"].Count; i++)
			{
				FacebookRequestData fdata = new FacebookRequestData();
				fdata.RequestId  = (string)jdata["data"][i]["id"];
				fdata.FromFBId  = (string)jdata["data"][i]["from"]["id"];
				try{
					// The test matches the text data anywhere in the entry's JSON. Any failure
					// reading the payload goes to the inner catch, and the entry is still added
					// with only RequestId and FromFBId set.
					if(jdata["data"][i].ToJson().Contains("data"))
					{
						
						Debug.Log("data: " + jdata["data"][i]["data"]);
						
						
						string encodedJson = (string)jdata["data"][i]["data"];
						
						string decodedJson = UnityEngine.WWW.UnEscapeURL(encodedJson);
						
						JsonData djdata = JsonMapper.ToObject(decodedJson);
						
						
						
						int dk = (int)djdata[DATA_KIND];
						
						//DataKindの選別
						switch((eDataKind)dk)
						{
						// Other data_kind values match no case and leave DataKind, FromUserId and
						// ItemId unset.
						case eDataKind.GET_ITEM:
						case eDataKind.POST_ITEM:
							
							fdata.DataKind = dk;
							fdata.FromUserId = (string)djdata[FROM_USER_ID];
							fdata.ItemId = (int)djdata[ITEM_ID];
							break;
						}
					}
				}
				catch(System.Exception)
				{
					Debug.Log("facebookJsonCodec:DecodeJsonError");
				}
				ret.Add(fdata);
			}
		}
		catch(System.Exception)
		{
			// A document that fails to parse, lacks the data array, or has a request without id or
			// from.id makes the method return null instead of an array.
			Debug.Log("DecodeJsonError");
			ret.Clear();
			ret = null;
		}


		FacebookRequestData[] ret_list = (ret != null) ? ret.ToArray() : null;
		return ret_list;
	}


	public static string EncodeJson(string json)
	{
		// Every space is removed, including spaces inside values such as from_user_id.
		if (json != null)
			{
				json = json.Replace (" ", string.Empty);
				json = json.Replace ("\r\n", string.Empty);
				json = json.Replace ("\n", string.Empty);
				json = json.Replace ("\t", string.Empty);
			}
		json = Encoding.UTF8.GetString (Encoding.UTF8.GetBytes (json));
		json = UnityEngine.WWW.EscapeURL(json);
		return json;
	}
}
