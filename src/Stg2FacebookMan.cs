using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Prime31;

/// <summary>
/// Facebook access for the screens. Each Request* starts one sequence: IsWait() stays true until it
/// ends, then IsResult() tells whether it succeeded. The plug-in's answers are heard through a
/// FacebookEventListenerObject on the same object (Clear, call, EventResultWait, GetEventState).
/// Starting a request while another runs drops the one running.
/// </summary>
public class Stg2FacebookMan : MonoSingleton<Stg2FacebookMan> {

	// ログイン時に求める権限
	private static readonly string[] READ_PERMISSIONS = { "public_profile", "user_friends" };
	// 招待リストを取得した日（yyyyMMdd）
	private const string INVITE_LIST_DAY_KEY = "FBInviteListDay";

	bool m_IsWait;
	bool m_IsResult;
	bool m_IsLogin;
	string m_GraphResult;		// 最後に成功したグラフリクエストの結果（json）
	FacebookEventListenerObject m_Listener;

	/// <summary>
	/// The listener, created with the first request. The object is kept across scenes so a
	/// sequence is not cut by a scene change.
	/// </summary>
	FacebookEventListenerObject Listener {
		get {
			if( m_Listener == null ){
				DontDestroyOnLoad( gameObject );
				m_Listener = gameObject.AddComponent<FacebookEventListenerObject>();
				FacebookManager.graphRequestCompletedEvent += OnGraphRequestCompleted;
			}
			return m_Listener;
		}
	}

	void OnDestroy() {
		FacebookManager.graphRequestCompletedEvent -= OnGraphRequestCompleted;
	}

	void OnGraphRequestCompleted( object result ) {
		m_GraphResult = result.toJson();
	}

	/// <summary>
	/// 待機中
	/// </summary>
	public bool IsWait() {
		return m_IsWait;
	}

	/// <summary>
	/// 成功したか
	/// </summary>
	public bool IsResult() {
		return m_IsResult;
	}

	/// <summary>
	/// Logged in: a login succeeded and the plug-in's session is still open.
	/// </summary>
	public bool IsLogin() {
		return m_IsLogin && FacebookAndroid.isSessionValid();
	}

	/// <summary>
	/// Logs in and reads the user's own id and name into FacebookDataMan.MyData.
	/// </summary>
	public void RequestLogin() {
		Begin( LoginSequence() );
	}

	/// <summary>
	/// Reads the friends who play the game into FacebookDataMan.FriendData, the user included
	/// (the ranking and the player icon look the user up there too).
	/// </summary>
	public void RequestFriendsList() {
		Begin( FriendsListSequence() );
	}

	/// <summary>
	/// Fetches each user's profile picture into data. Succeeds when every picture came.
	/// </summary>
	public void RequestProfileImage( string[] ids, FacebookUserData data ) {
		Begin( ProfileImageSequence( ids, data ) );
	}

	/// <summary>
	/// Reads the app requests sent to the user and adds the ones not yet kept to FacebookSaveData.
	/// </summary>
	public void RequestCheckRequestData() {
		Begin( CheckRequestDataSequence() );
	}

	/// <summary>
	/// Asks friends for an item (energy) by an app request.
	/// </summary>
	public void RequestGetItem( string[] ids, int item ) {
		Begin( AppRequestSequence( FacebookParamMan.GetGetItemParam( MyId(), ids, item ) ) );
	}

	/// <summary>
	/// Sends friends an item (energy) by an app request.
	/// </summary>
	public void RequestPostItem( string[] ids, int item ) {
		Begin( AppRequestSequence( FacebookParamMan.GetPostItemParam( MyId(), ids, item ) ) );
	}

	/// <summary>
	/// Whether the invitable friends were read today.
	/// </summary>
	public bool IsInviteFriendListToday() {
		return PlayerPrefs.GetString( INVITE_LIST_DAY_KEY, string.Empty ) == Today();
	}

	/// <summary>
	/// Reads the friends who can be invited (id, name, picture URL) into FacebookDataMan.InviteData.
	/// </summary>
	public void RequestInviteFriendsList() {
		Begin( InviteFriendsListSequence() );
	}

	/// <summary>
	/// Downloads the pictures of invitable friends from the URLs kept in data.
	/// </summary>
	public void RequestInviteProfileImage( string[] ids, FacebookUserData data ) {
		Begin( InviteProfileImageSequence( ids, data ) );
	}

	/// <summary>
	/// Invites friends by an app request.
	/// </summary>
	public void RequestInviteFriends( string[] ids ) {
		Begin( AppRequestSequence( FacebookParamMan.GetInviteParam( ids ) ) );
	}

	/// <summary>
	/// Posts the message (which carries the app's URL) on the user's wall through the share dialog.
	/// </summary>
	public void RequestPostDialog( string message ) {
		Begin( PostDialogSequence( message ) );
	}

	/// <summary>
	/// Deletes one app request of the user (FacebookPostMan).
	/// </summary>
	public void RequestDeleteRequestData( string request_id ) {
		Begin( DeleteRequestSequence( request_id ) );
	}

	// ===============================================

	void Begin( IEnumerator sequence ) {
		FacebookEventListenerObject listener = Listener;
		StopAllCoroutines();
		listener.Clear();
		m_IsWait = true;
		m_IsResult = false;
		StartCoroutine( sequence );
	}

	void End( bool result ) {
		m_IsResult = result;
		m_IsWait = false;
	}

	string MyId() {
		return FacebookDataMan.MyData.GetUserIds()[0];
	}

	static string Today() {
		return System.DateTime.Now.ToString( "yyyyMMdd" );
	}

	/// <summary>
	/// Runs one graph request; the answer is left in m_GraphResult (null on failure).
	/// </summary>
	IEnumerator GraphRequest( string path, string method, Dictionary<string, string> param ) {
		m_Listener.Clear();
		m_GraphResult = null;
		FacebookAndroid.graphRequest( path, method, param );
		yield return StartCoroutine( m_Listener.EventResultWait() );
		if( !m_Listener.GetEventState( FacebookEventListenerObject.eState.REQUEST_SUCCEED ) ){
			m_GraphResult = null;
		}
	}

	IEnumerator LoginSequence() {
		m_IsLogin = false;
		FacebookAndroid.loginWithReadPermissions( READ_PERMISSIONS );
		yield return StartCoroutine( m_Listener.EventResultWait() );
		if( !m_Listener.GetEventState( FacebookEventListenerObject.eState.LOGIN_SUCCEED ) ){
			Debug.Log( "Stg2FacebookMan: login failed" );
			End( false );
			yield break;
		}

		yield return StartCoroutine( GraphRequest( "me", "GET", new Dictionary<string, string> { { "fields", "id,name" } } ) );
		if( m_GraphResult == null ){
			End( false );
			yield break;
		}
		JsonData me = JsonMapper.ToObject( m_GraphResult );
		FacebookDataMan.MyData.Clear();
		FacebookDataMan.MyData.SetUserData( (string)me["id"], (string)me["name"] );
		m_IsLogin = true;
		End( true );
	}

	IEnumerator FriendsListSequence() {
		yield return StartCoroutine( GraphRequest( "me/friends", "GET", new Dictionary<string, string> { { "fields", "id,name" } } ) );
		if( m_GraphResult == null ){
			End( false );
			yield break;
		}
		JsonData friends = JsonMapper.ToObject( m_GraphResult )["data"];
		FacebookUserData data = FacebookDataMan.FriendData;
		data.Clear();
		string my_id = MyId();
		data.SetUserData( my_id, FacebookDataMan.MyData.GetUserName( my_id ) );
		for( int i = 0; i < friends.Count; i++ ){
			data.SetUserData( (string)friends[i]["id"], (string)friends[i]["name"] );
		}
		End( true );
	}

	IEnumerator ProfileImageSequence( string[] ids, FacebookUserData data ) {
		int answered = 0;
		bool all = true;
		for( int i = 0; i < ids.Length; i++ ){
			string id = ids[i];
			FacebookAndroid.fetchProfileImageForUserId( id, ( Texture2D tex ) => {
				data.SetUserData( id, null, tex );
				if( tex == null ){ all = false; }
				answered++;
			});
		}
		while( answered < ids.Length ){
			yield return null;
		}
		End( all );
	}

	IEnumerator CheckRequestDataSequence() {
		yield return StartCoroutine( GraphRequest( "me/apprequests", "GET", null ) );
		if( m_GraphResult == null ){
			End( false );
			yield break;
		}
		FacebookRequestData[] requests = FacebookJsonCodec.DecodeJson( m_GraphResult );
		if( requests == null ){
			End( false );
			yield break;
		}
		// 保存済みのリクエストは追加しない
		List<FacebookRequestData> fresh = new List<FacebookRequestData>();
		for( int i = 0; i < requests.Length; i++ ){
			bool kept = false;
			for( int j = 0; j < FacebookSaveData.GetRequestDataCount(); j++ ){
				if( FacebookSaveData.GetRequestData( j ).RequestId == requests[i].RequestId ){
					kept = true;
					break;
				}
			}
			if( !kept ){
				fresh.Add( requests[i] );
			}
		}
		FacebookSaveData.SetRequestData( fresh.ToArray() );
		End( true );
	}

	IEnumerator AppRequestSequence( Dictionary<string, string> param ) {
		FacebookAndroid.showDialog( "apprequests", param );
		yield return StartCoroutine( m_Listener.EventResultWait() );
		End( m_Listener.GetEventState( FacebookEventListenerObject.eState.DIALOG_SUCCEED ) );
	}

	IEnumerator InviteFriendsListSequence() {
		yield return StartCoroutine( GraphRequest( "me/invitable_friends", "GET", new Dictionary<string, string> { { "fields", "id,name,picture" } } ) );
		if( m_GraphResult == null ){
			End( false );
			yield break;
		}
		JsonData friends = JsonMapper.ToObject( m_GraphResult )["data"];
		FacebookUserData data = FacebookDataMan.InviteData;
		data.Clear();
		for( int i = 0; i < friends.Count; i++ ){
			data.SetUserData( (string)friends[i]["id"], (string)friends[i]["name"], (string)friends[i]["picture"]["data"]["url"] );
		}
		PlayerPrefs.SetString( INVITE_LIST_DAY_KEY, Today() );
		End( true );
	}

	IEnumerator InviteProfileImageSequence( string[] ids, FacebookUserData data ) {
		bool all = true;
		for( int i = 0; i < ids.Length; i++ ){
			WWW www = new WWW( data.GetUserProfileImageUrl( ids[i] ) );
			yield return www;
			if( string.IsNullOrEmpty( www.error ) ){
				data.SetUserData( ids[i], null, www.texture );
			} else {
				all = false;
			}
		}
		End( all );
	}

	IEnumerator PostDialogSequence( string message ) {
		Dictionary<string, object> param = new Dictionary<string, object>();
		param["description"] = message;
		FacebookAndroid.showFacebookShareDialog( param );
		yield return StartCoroutine( m_Listener.EventResultWait() );
		End( m_Listener.GetEventState( FacebookEventListenerObject.eState.shareDialogSucceededEvent ) );
	}

	IEnumerator DeleteRequestSequence( string request_id ) {
		yield return StartCoroutine( GraphRequest( request_id, "DELETE", null ) );
		End( m_GraphResult != null );
	}
}
