/*
 * Keeps the player's Facebook requests, plead ids and invitees in one static body, stored as JSON
 * in PlayerData slot 3. Every accessor goes through Body, so the first use triggers Load, and
 * changes stay in memory until SetSaveData writes them back to the same slot. Invitees live in
 * three parallel lists whose entries at one index belong together.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class FacebookSaveData {

	private class SaveBody {
		public List<FacebookRequestData> RequestData {
			get; set;
		}
		public List<string> PleadIds {
			get; set;
		}
		public List<string> InviteIds {
			get; set;
		}
		public List<string> InviteName {
			get; set;
		}
		public List<string> InviteUrl {
			get; set;
		}
	}
	
	private static SaveBody m_Body;
	private static SaveBody Body {
		get {
			if (m_Body == null) {
				Load();
			}
			return m_Body;
		}
	}
	
	private static void Load() {
		try {
			string data = PlayerData.GetInstance().GetUser(3);
			
			if(data != null && data != string.Empty) {
				try {
					m_Body = JsonMapper.ToObject<SaveBody>(data);
				} catch(System.Exception) {
					Debug.Log("FacebookSaveData: LoadError");
				}
			}
			
			// Whether the saved text was empty, unparsable or missing lists, this leaves every
			// list non-null.
			if(CheckNull(m_Body)) m_Body = new SaveBody();
			if(CheckNull(m_Body.RequestData)) m_Body.RequestData = new List<FacebookRequestData>();
			if(CheckNull(m_Body.PleadIds)) m_Body.PleadIds = new List<string>();
			if(CheckNull(m_Body.InviteIds)) m_Body.InviteIds = new List<string>();
			if(CheckNull(m_Body.InviteUrl)) m_Body.InviteUrl = new List<string>();
			if(CheckNull(m_Body.InviteName)) m_Body.InviteName = new List<string>();
			
			// Registers each saved invitee with FacebookDataMan.InviteData, reading name and image
			// at the id's index.
			for(int i = 0; i < m_Body.InviteIds.Count; i++){
				FacebookDataMan.InviteData.SetUserData(m_Body.InviteIds[i], m_Body.InviteName[i], m_Body.InviteUrl[i]);
			}
		} catch(System.Exception) {
			Debug.Log("FacebookSaveData: LoadError");
		}
	}
	
	private static bool CheckNull(System.Object obj){
		return obj == null ? true : false;
	}
	
	public static void SetSaveData() {
		// Nothing is written before a load, so an untouched slot keeps its text.
		if (m_Body != null) {
			PlayerData.GetInstance().SetUser(3, JsonMapper.ToJson(m_Body));
		}
	}
	
	public static void SetRequestData(FacebookRequestData[] request_data) {
		List<FacebookRequestData> save = Body.RequestData;
		
		for (int i=0; i<request_data.Length; i++) {
			// Kind GET_ITEM (0) is dropped; every other kind is appended without a duplicate
			// check.
			if (request_data[i].DataKind != (int)FacebookParamMan.eParam.GET_ITEM) {
				save.Add (request_data[i]);
			}
		}
	}
	
	public static int GetRequestDataCount() {
		return Body.RequestData.Count;
	}
	
	/// <summary>
	/// The id is a list position, not a RequestId; deleting shifts later positions down.
	/// </summary>
	public static FacebookRequestData GetRequestData(int id) {
		return Body.RequestData[id];
	}
	
	public static void DeleteRequestData(int id) {
		Body.RequestData.RemoveAt(id);
	}
	
	public static string[] GetPleadIds() {
		return Body.PleadIds.ToArray();
	}
	
	public static void AddPleadId(string id) {
		Body.PleadIds.Add (id);
	}
	
	public static void ClearPleadIds() {
		Body.PleadIds.Clear();
	}
	
	public static void DeletePleadIds(string id) {
		
		Debug.Log("=000= REMOVE DATA CHECK_ID " + id + " ::: COUNT " + Body.PleadIds.Count);
		for(int i = 0; i < Body.PleadIds.Count; ++i){
			Debug.Log("= CHECK = " + id + " ::: " + Body.PleadIds[i]);
			if(Body.PleadIds[i] == id){
				Body.PleadIds.RemoveAt(i);
				Debug.Log("=1= REMOVE DATA " + id);
			}
		}
	}
	
	/// <summary>
	/// The three lists grow together so index i of each describes one invitee.
	/// </summary>
	public static void AddInviteId(string id, string name, string image_url) {
		Body.InviteIds.Add (id);
		Body.InviteName.Add (name);
		Body.InviteUrl.Add (image_url);
	}
	
	public static string[] GetInviteIds() {
		return Body.InviteIds.ToArray();
	}
	
	public static string[] GetInviteUrl() {
		return Body.InviteUrl.ToArray();
	}
		
	public static string[] GetInviteName() {
		return Body.InviteName.ToArray();
	}
	
	public static void DeleteInviteId(int id) {
		Body.InviteIds.RemoveAt(id);
		Body.InviteUrl.RemoveAt(id);
		Body.InviteName.RemoveAt(id);
	}
	
	public static void ClearInviteIds() {
		
		Body.InviteIds.Clear();
		Body.InviteUrl.Clear();
		Body.InviteName.Clear();
	}
}
