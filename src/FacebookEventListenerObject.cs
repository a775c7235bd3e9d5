using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;


/// <summary>
/// Records which Facebook callbacks have fired as sticky flags, so a coroutine can wait on them
/// with EventResultWait.
/// </summary>
public class FacebookEventListenerObject : FacebookEventListener {

	// タイムアウト時間
	private const float TIME_OUT = 10f;
	public	enum	eState {
		LOGIN_SUCCEED = 0,
		LOGIN_FAILED,
		DIALOG_SUCCEED,
		DIALOG_FAILED,
		REQUEST_SUCCEED,
		REQUEST_FAILED,
		INITIALIZED,
		RE_AUTHORIZATION_SUCCEED,
		RE_AUTHORIZATION_FAILED,
		shareDialogFailedEvent,			// いいね！失敗
		shareDialogSucceededEvent,		// いいね！成功
		MAX,
	}


	private	ngui_result_scene1	_nGUIResultScene1;		// リザルトシーン取得用

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		// The result scene may be absent here; PostFacebook looks it up again when needed.
		if( FindObjectOfType (typeof(ngui_result_scene1 )) == null )
		{
			return;
		}
		_nGUIResultScene1	= (ngui_result_scene1)FindObjectOfType (typeof(ngui_result_scene1 ));
	}

	// ===============================================
	
	private	bool[]	m_State;
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		// The flags exist only after OnEnable, so Clear and GetEventState throw before then.
		// Re-enabling resets every flag.
		m_State = new bool[(int)eState.MAX];
		for( int i = 0; i < (int)eState.MAX; i++ ){
			m_State[i] = false;
		}

	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	protected override void OnDisable()
	{
		base.OnDisable();
	}

	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
		// The callbacks never reset flags themselves, so call this before waiting on a new
		// operation.
		for( int i = 0; i < (int)eState.MAX; i++ ){
			m_State[i] = false;
		}
	}

	/// <summary>
	/// state must be below MAX; MAX itself is out of range.
	/// </summary>
	public bool GetEventState( eState state )
	{
		return m_State[(int)state];
	}
	
	/// <summary>
	/// Sessions the opened event.
	/// </summary>
	protected override void sessionOpenedEvent()
	{
		base.sessionOpenedEvent();
		m_State[(int)eState.LOGIN_SUCCEED] = true;
		Debug.Log ( "*************** facebook LOGIN_SUCCEED ***************" );
	}
	
	/// <summary>
	/// Login the failed event.
	/// </summary>
	protected override void loginFailedEvent( P31Error error )
	{
		base.loginFailedEvent( error );
		m_State[(int)eState.LOGIN_FAILED] = true;
		Debug.Log ( "*************** facebook loginFailedEvent ***************" );
	}

	/// <summary>
	/// Dialogs the completed with URL event.
	/// </summary>
	protected override void dialogCompletedWithUrlEvent( string url )
	{
		base.dialogCompletedWithUrlEvent( url );
		m_State[(int)eState.DIALOG_SUCCEED] = true;
		Debug.Log ( "*************** facebook dialogCompletedWithUrlEvent ***************" );
		// A completed dialog also tells the result screen the post went through, if that screen is
		// loaded.
		PostFacebook ();
	}

	/// <summary>
	/// Dialogs the failed event.
	/// </summary>
	protected override void dialogFailedEvent( P31Error error )
	{
		base.dialogFailedEvent ( error );
		m_State[(int)eState.DIALOG_FAILED] = true;
		Debug.Log ( "*************** facebook dialogFailedEvent ***************" );
	}
	
	/// <summary>
	/// Sets Share Dialog Failed Event.
	/// </summary>
	protected override void shareDialogFailedEvent( P31Error error )
	{
		base.shareDialogFailedEvent ( error );
		m_State[(int)eState.shareDialogFailedEvent] = true;
		Debug.Log ( "*************** facebook shareDialogFailedEvent ***************" );
	}
	
	/// <summary>
	/// Sets Share Dialog Succeeded Event.
	/// </summary>
	protected override void shareDialogSucceededEvent( Dictionary<string,object> dict )
	{
		base.shareDialogSucceededEvent ( dict );
		m_State[(int)eState.shareDialogSucceededEvent] = true;
		Debug.Log ( "*************** facebook shareDialogSucceededEvent ***************" );
		// いいねが押されて終了した場合	
		PostFacebook ();										//	for リザルト画面フェーズレスポンス待ち
	}
	
	/// <summary>
	/// Graph the request completed event.
	/// </summary>
	protected override void graphRequestCompletedEvent( object obj )
	{
		base.graphRequestCompletedEvent( obj );
		m_State[(int)eState.REQUEST_SUCCEED] = true;
		Debug.Log ( "*************** facebook graphRequestCompletedEvent ***************" );
		
	}
	
	/// <summary>
	/// Graph the request failed event.
	/// </summary>
	protected override void facebookCustomRequestFailed( P31Error error )
	{
		base.facebookCustomRequestFailed( error );
		m_State[(int)eState.REQUEST_FAILED] = true;
		Debug.Log ( "*************** facebook facebookCustomRequestFailed ***************" );
	}

	/// <summary>
	/// Composer the completed event.
	/// </summary>
	protected override void facebookComposerCompletedEvent( bool didSucceed )
	{
		base.facebookComposerCompletedEvent( didSucceed );
		m_State[(int)eState.REQUEST_SUCCEED] = true;
		Debug.Log ( "*************** facebook facebookComposerCompletedEvent ***************" );
	}

	/// <summary>
	/// Authorization the succeeded event.
	/// </summary>
	protected override void reauthorizationSucceededEvent()
	{
		base.reauthorizationSucceededEvent();
		m_State[(int)eState.RE_AUTHORIZATION_SUCCEED] = true;
		Debug.Log ( "*************** facebook ReAuthorizationSucceed ***************" );
	}

	/// <summary>
	/// Authorization the failed event.
	/// </summary>
	protected override void reauthorizationFailedEvent( P31Error error )
	{
		base.reauthorizationFailedEvent( error );
		m_State[(int)eState.RE_AUTHORIZATION_FAILED] = true;
		Debug.Log ( "*************** facebook ReAuthorizationFailed ***************" );
	}

	/// <summary>
	/// Post the facebook.
	/// </summary>
	private void PostFacebook()
	{
		// Looked up on every call because the result screen may load after Start ran.
		if( FindObjectOfType (typeof(ngui_result_scene1 )) == null )
		{
			Debug.Log ( "*** Not found ngui_result_scene1 ***" );
			return;
		}
		_nGUIResultScene1	= (ngui_result_scene1)FindObjectOfType (typeof(ngui_result_scene1 ));
		_nGUIResultScene1.SuccessPostFacebook();
	}
	
	/// <summary>
	/// Events the result wait.
	/// </summary>
	public IEnumerator EventResultWait()
	{
		// Checks once per frame and ends as soon as any flag is set; a flag left over from an
		// earlier operation ends it at once.
		while(true)
		{
			if( m_State[(int)eState.LOGIN_SUCCEED] ){ break; }
			if( m_State[(int)eState.LOGIN_FAILED] ){ break; }
			if( m_State[(int)eState.DIALOG_SUCCEED] ){ break; }
			if( m_State[(int)eState.DIALOG_FAILED] ){ break; }
			if( m_State[(int)eState.REQUEST_SUCCEED] ){ break; }
			if( m_State[(int)eState.REQUEST_FAILED] ){ break; }
			if( m_State[(int)eState.INITIALIZED] ){
				Debug.Log ( "*************** facebook INITIALIZED ***************" );
				break;
			}
			if( m_State[(int)eState.RE_AUTHORIZATION_SUCCEED] ){ break; }
			if( m_State[(int)eState.RE_AUTHORIZATION_FAILED] ){ break; }
			if( m_State[(int)eState.shareDialogFailedEvent] ){ break; }			// いいね！失敗
			if( m_State[(int)eState.shareDialogSucceededEvent] ){ break; }		// いいね！成功
			
			yield return 0;
		}
	}
}
