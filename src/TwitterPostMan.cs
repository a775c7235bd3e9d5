using UnityEngine;
using System;

/// <summary>
/// Posts to Twitter through its web pages (no Twitter SDK on the device). Each request reports
/// through FuncSuccess or FuncFail on the next frame, since the caller sets them after the request.
/// </summary>
public class TwitterPostMan : MonoSingleton<TwitterPostMan> {

	public Action FuncSuccess;
	public Action FuncFail;

	bool m_IsInit;
	bool m_IsLoggedIn;
	bool m_IsReport;		// 次のフレームで結果を返す
	bool m_Result;

	/// <summary>
	/// 初期化済みか
	/// </summary>
	public bool IsInit() {
		return m_IsInit;
	}

	/// <summary>
	/// ログイン済みか
	/// </summary>
	public bool IsLoggedIn() {
		return m_IsLoggedIn;
	}

	/// <summary>
	/// Keeps the app's keys; without both there is nothing to sign in with.
	/// </summary>
	public void RequestInitTwitter( string consumer_key, string consumer_secret ) {
		m_IsInit = !string.IsNullOrEmpty( consumer_key ) && !string.IsNullOrEmpty( consumer_secret );
		Report( m_IsInit );
	}

	/// <summary>
	/// The sign-in happens on Twitter's web page, which this opens.
	/// </summary>
	public void RequestLogin() {
		if( m_IsInit ){
			Application.OpenURL( "https://twitter.com/login" );
			m_IsLoggedIn = true;
		}
		Report( m_IsLoggedIn );
	}

	/// <summary>
	/// Opens Twitter's post page with the message.
	/// </summary>
	public void RequestPostMessage( string message ) {
		if( m_IsLoggedIn ){
			Application.OpenURL( "https://twitter.com/intent/tweet?text=" + WWW.EscapeURL( message ) );
		}
		Report( m_IsLoggedIn );
	}

	void Report( bool result ) {
		m_Result = result;
		m_IsReport = true;
	}

	void Update() {
		if( !m_IsReport ) return;
		m_IsReport = false;
		Action func = m_Result ? FuncSuccess : FuncFail;
		if( func != null ){
			func();
		}
	}
}
