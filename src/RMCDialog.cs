/*
 * Runs four steps against RMCHelper (init, check, start, end) as coroutines that show a native
 * dialog and wait for the user's answer before finishing. Each public Exec method repeats its
 * private step while m_IsRetry is true. The steps share the flags m_DialogResponse, m_IsRetry and
 * m_IsJoinCompetision, which the string handlers at the end set when a dialog is answered. Start
 * and end call the helper only after check has run and its join question was answered YES, so the
 * working order is init, check, start, end.
 */
using UnityEngine;
using System.Collections;

public class RMCDialog : MonoBehaviour {

	private static RMCDialog instance;
	/// <summary>
	/// Returns the first RMCDialog found in the scene, or creates a game object named RMCDIalog
	/// holding one; that component's Awake then builds the native dialog with this name.
	/// </summary>
	public static RMCDialog m_instance{
		get{ 
			if(instance == null){
				instance = FindObjectOfType(typeof(RMCDialog)) as RMCDialog;
				if (instance == null) {
					GameObject obj = new GameObject {name = "RMCDIalog"};
					instance = obj.AddComponent<RMCDialog>();
				}
			}
			return instance;
		}
	}
	
	private NativeDialog m_NativeDialog;
	
	private RMCHelper rmcHelper;
	
	/// <summary>
	/// Created on first access, so each RMCDialog has its own helper.
	/// </summary>
	private RMCHelper m_RMCHelper
	{
		get {
			if (rmcHelper == null) {
				rmcHelper = new RMCHelper ();
			}
			return rmcHelper;
		}
	}
	
	private static int m_Dialog_response = -1;
	/// <summary>
	/// Cleared before each dialog and set by any of the three handlers; every wait loop yields one
	/// frame at a time until it turns true.
	/// </summary>
	private bool m_DialogResponse;
	private bool m_IsJoinCompetision;
	private bool m_IsRetry;
	private string sampleString = string.Empty;
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		Debug.Log("Android");
		m_NativeDialog = new AndroidDialog (gameObject.name);
	}
	

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public bool IsFinishElreLinCompetition()
	{
		if (m_IsJoinCompetision) {
			return true;
		}
		return false;
	}

	public IEnumerator RMCAppRegist(string url){
		m_DialogResponse = false;
		int ret = m_RMCHelper.Regist (url);
		string message = m_RMCHelper.Message ();
		Debug.Log (string.Format ("**** unity rmc_app_regist: return={0}, message={1}", ret, message));
		// Not wrapped in a retry loop; a system error shows one OK dialog and the coroutine ends
		// once it is answered.
		if (ret < 0 || ret == 255) {
			// システムエラー
			m_NativeDialog.Show("dalradex システムエラー",message,"OK");
			while(!m_DialogResponse){yield return null;}
		}
	}

	/**
	 * 初期化処理。
	 * 
	 */
	public IEnumerator RMCAppInitExec(){
		// Runs one attempt to completion, then loops only if that attempt's dialog answered RETRY;
		// each attempt clears m_IsRetry first, so a stale value cannot cause another pass.
		while (true ) {
			yield return StartCoroutine(RMCAppInit());
			if(!m_IsRetry){
				yield break;
			}
		}
	}
	
	private IEnumerator RMCAppInit(){
		m_DialogResponse = false;
		m_IsRetry = false;
		int ret = m_RMCHelper.Init();
		string message = m_RMCHelper.Message ();
		Debug.Log (string.Format ("**** unity rmc_app_init: return={0}, message={1}", ret, message));
		// Negative results and 255 count as system errors; none of them has a switch case, so
		// after the OK dialog is answered the step ends.
		if (ret < 0 || ret == 255) {
			// システムエラー
			m_NativeDialog.Show("dalradex システムエラー",message,"OK");
			while(!m_DialogResponse){yield return null;}
		}

		switch(ret) {
		case 0: // 同一プロトコルバージョン
			// 抜ける
			break;
		case 10:// 新プロトコルバージョンあり
			break;
		case 11:// プロトコルバージョン切れ
			break;
		case 90:// リトライ可能なアプリケーションエラー
			break;
		case 99:// 致命的なアプリケーションエラー
			m_NativeDialog.Show("dalradex アプリケーションエラー",message,"OK");
			while(!m_DialogResponse){yield return null;}
			break;
		}
	}
	
	/**
	 * チェック処理。
	 * 
	 */
	public IEnumerator RMCAppCheckExec(){
		while (true ) {
			yield return StartCoroutine(RMCAppCheck());
			if(!m_IsRetry){
				yield break;
			}
		}
	}
	/**
	 * チェック処理。
	 * 参加確認・開始前確認。
	 * 
	 */
	private IEnumerator RMCAppCheck(){
		m_IsJoinCompetision=false;
		m_DialogResponse = false;
		m_IsRetry = false;
		int ret = m_RMCHelper.Check();
		string message = m_RMCHelper.Message ();
		Debug.Log (string.Format ("**** unity rmc_app_check: return={0}, message={1}", ret, message));
		if (ret < 0 || ret == 255) {
			// システムエラー
			m_NativeDialog.Show("dalradex　システムエラー",message,"OK");
			while(!m_DialogResponse){yield return null;}
		}
		
		switch(ret) {
		case 0: // 処理なし
			// 抜ける
			break;
		case 10:// コンペ参加チェック
			// JudgeJoinCompetition turns the answer into m_IsJoinCompetision: exactly "YES" sets
			// it, any other string clears it.
			m_NativeDialog.Show ("コンペ参加チェック", message, "YES", "NO");
			while (!m_DialogResponse) {
				yield return null;
			}
			break;
		case 11:// 期間オーバー
			// Shown without a wait loop, so the step returns while this dialog is still open.
			m_NativeDialog.Show ("コンペ参加不可", message, "OK");
			break;
		case 90:// リトライ可能なアプリケーションエラー
			// A RETRY answer sets m_IsRetry, making RMCAppCheckExec run the whole check again,
			// including clearing the join flag.
			m_NativeDialog.Show("dalradex アプリケーションエラー",message,"RETRY","CANCEL");
			while(!m_DialogResponse){yield return null;}
			break;
		case 99:// 致命的なアプリケーションエラー
			m_NativeDialog.Show("dalradex アプリケーションエラー",message,"OK");
			while(!m_DialogResponse){yield return null;}
			break;
		}
	}
	
	/**
	 * スタート処理。
	 * 
	 */
	public IEnumerator RMCAppStartExec(){
		while (true ) {
			yield return StartCoroutine(RMCAppStart());
			if(!m_IsRetry){
				yield break;
			}
		}
	}
	/**
	 * スタート処理。
	 * 
	 */
	private IEnumerator RMCAppStart(){
		m_DialogResponse = false;
		m_IsRetry = false;
		
		// コンペ参加しない場合は終了。
		if (! m_IsJoinCompetision) {
			Debug.Log ("**** 参加しない");
			yield break;
		}

		int ret = m_RMCHelper.Start ();
		string message = m_RMCHelper.Message ();
		Debug.Log (string.Format ("**** unity rmc_app_start: return={0}, message={1}", ret, message));
		if (ret < 0 || ret == 255) {
			// システムエラー
			m_NativeDialog.Show("dalradex システムエラー",message,"OK");
			while(!m_DialogResponse){yield return null;}
		}

		switch(ret) {
		case 0: // 正常終了
			Debug.Log ("**** コンペ参加開始");
			break;
		case 10:// コンペ期間前
			Debug.Log ("**** コンペ参加開始");
			break;
		case 11:// コンペ登録エラー
			m_NativeDialog.Show("コンペ参加失敗",message,"RETRY","CANCEL");
			while(!m_DialogResponse){yield return null;}
			break;
		case 90:// リトライ可能なアプリケーションエラー
			m_NativeDialog.Show("dalradex アプリケーションエラー",message,"RETRY","CANCEL");
			while(!m_DialogResponse){yield return null;}
			break;
		case 99:// 致命的なアプリケーションエラー
			m_NativeDialog.Show("dalradex アプリケーションエラー",message,"OK");
			while(!m_DialogResponse){yield return null;}
			break;
		}
	}
	
	/**
	 * 終了処理。
	 * 
	 */
	public IEnumerator RMCAppEndExec(int score){
		while (true ) {
			yield return StartCoroutine(RMCAppEnd(score));
			if(!m_IsRetry){
				yield break;
			}
		}
	}
	
	private IEnumerator RMCAppEnd(int score){
		m_DialogResponse = false;
		m_IsRetry = false;
		
		// コンペ参加しない場合は終了。
		if (! m_IsJoinCompetision) {
			Debug.Log ("**** 参加しない");
			yield break;
		}

		int ret = m_RMCHelper.End(score);
		string message = m_RMCHelper.Message ();
		Debug.Log (string.Format ("**** unity rmc_app_end: return={0}, message={1}, score={2}", ret, message,score));
		if (ret < 0 || ret == 255) {
			// システムエラー
			m_NativeDialog.Show("dalradex システムエラー",message,"OK");
			while(!m_DialogResponse){yield return null;}
		}

		switch(ret) {
		case 0:// 正常終了
			break;
		case 10:// 送信完了
			if(m_IsJoinCompetision){
				m_NativeDialog.Show("スコア送信完了",message,"OK");
				while(!m_DialogResponse){yield return null;}
			}
			break;
		case 11: // 送信失敗
			// RETRY resends the same score, since RMCAppEndExec passes its argument to every
			// attempt.
			m_NativeDialog.Show("スコア送信失敗",message,"RETRY","CANCEL");
			while(!m_DialogResponse){yield return null;}
			break;
		case 90:// リトライ可能なアプリケーションエラー
			m_NativeDialog.Show("dalradex アプリケーションエラー",message,"RETRY","CANCEL");
			while(!m_DialogResponse){yield return null;}
			break;
		case 99:// 致命的なアプリケーションエラー
			m_NativeDialog.Show("dalradex アプリケーションエラー",message,"OK");
			while(!m_DialogResponse){yield return null;}
			break;
		}
	}

	/// <summary>
	/// Handler for single-button dialogs, taking one string in the form Unity uses for messages
	/// sent to a named object; it ignores the value and only releases the waiting coroutine.
	/// </summary>
	private void DialogResponse(string value)
	{
		Debug.Log ("called From Unity DialogResponse: "+ value);
		m_DialogResponse = true;
	}
	
	private void JudgeJoinCompetition(string value)
	{
		Debug.Log ("called From Unity IsJoinCompetition: "+ value);
		if (value == "YES") {
			m_IsJoinCompetision = true;
		} else {
			m_IsJoinCompetision = false;
		}
		m_DialogResponse = true;
	}
	
	/// <summary>
	/// Only the exact strings RETRY and CANCEL change m_IsRetry; any other value leaves the false
	/// the step set and still releases the wait.
	/// </summary>
	private void JudgeRetryOrCancel(string value)
	{
		Debug.Log ("called From Unity JudgeRetryOrCancel: "+ value);
		if (value == "RETRY") {
			m_IsRetry = true;
		} else if (value == "CANCEL") {
			m_IsRetry = false;
		}
		m_DialogResponse = true;
	}
}
