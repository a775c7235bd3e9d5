/*
 * Mirrors RMCDialog's dialog flow for development, each step taking a url argument and using the
 * same retry loop, wait loops and answer handlers. Each attempt holds its result in a nullable int
 * beside a message string and picks a dialog from the same code table, also showing OK dialogs for
 * init codes 0, 10 and 11. It keeps its own native dialog, built in Awake with this object's name,
 * and its own flags, separate from RMCDialog's. Unlike RMCDialog, start and end have no early exit
 * on the join flag, and check does not clear that flag.
 */
using UnityEngine;
using System.Collections;

public class RMCDialogDebug : MonoBehaviour {

	/* 開発用定数 */
	private const string URL_SCHEME="samplebrowser://sample_rmc";
	private const string APP_ID="2015";
	private const string APP_VERSION="1";
	
	private NativeDialog m_NativeDialog;
	
	private RMCHelper rmcHelper;
	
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
	private bool m_DialogResponse;
	private bool m_IsJoinCompetision;
	private bool m_StartCompetition;
	private bool m_IsRetry;
	private int  m_Score = 5;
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

	/**
	 * 開発用
	 * 
	 */
	public IEnumerator RMCAppRegist(string url){
		// Single attempt with no retry loop; only a system error shows a dialog.
		m_DialogResponse = false;
		int ret = m_RMCHelper.Regist (url);
		string message = m_RMCHelper.Message ();
		Debug.Log (string.Format ("**** unity rmc_app_regist: return={0}, message={1}", ret, message));
		if (ret < 0 || ret == 255) {
			// システムエラー
			m_NativeDialog.Show("dalradex　システムエラー",message,"OK");
			while(!m_DialogResponse){yield return null;}
		}
	}

	/**
	 * 開発用
	 * 初期化処理。
	 * 
	 */
	public IEnumerator RMCAppInitExec(string url){
		// Loops only while the attempt's RETRY/CANCEL dialog left m_IsRetry true; each attempt
		// clears it first.
		while (true ) {
			yield return StartCoroutine(RMCAppInit(url));
			if(!m_IsRetry){
				yield break;
			}
		}
	}
	
	private IEnumerator RMCAppInit(string url){
		m_DialogResponse = false;
		m_IsRetry = false;
		// C# lifted comparisons make a null value fail both tests below, and a null switch value
		// falls to default, ending the attempt with no dialog.
		int? ret;
		ret = null;
		string message = string.Empty;

		// -1 or 255 shows the system error dialog; neither value has a switch case, so the switch
		// then takes default and the attempt ends.
		if (ret < 0 || ret == 255) {
			// システムエラー
			m_NativeDialog.Show("dalradex　システムエラー",message,"OK");
			while(!m_DialogResponse){yield return null;}
		}
		
		// Codes 0, 10 and 11 each show an OK dialog and wait; 90 ends at once with no dialog, so
		// RMCAppInitExec does not retry init.
		switch(ret) {
		case 0: // 同一プロトコルバージョン
			m_NativeDialog.Show("正常終了",message,"OK");
			while(!m_DialogResponse){yield return null;}
			yield break;
		case 10:// 新プロトコルバージョンあり
			m_NativeDialog.Show("正常終了",message,"OK");

			while(!m_DialogResponse){yield return null;}
			yield break;
		case 11:// プロトコルバージョン切れ
			m_NativeDialog.Show("正常終了",message,"OK");
			while(!m_DialogResponse){yield return null;}
			yield break;
		case 90:// リトライ可能なアプリケーションエラー
			yield break;
		// The break here and the yield break in the other cases both end the attempt after the
		// switch.
		case 99:// 致命的なアプリケーションエラー
			m_NativeDialog.Show("dalradex　アプリケーションエラー",message,"OK");
			while(!m_DialogResponse){yield return null;}
			break;
		default:
			yield break;
		}
	}

	/**
	 * 開発用
	 * スタート前のチェック。
	 * 
	 */
	public IEnumerator RMCAppCheckExec(string url){
		while (true ) {
			yield return StartCoroutine(RMCAppCheck(url));
			if(!m_IsRetry){
				yield break;
			}
		}
	}

	/**
	 * 開発用
	 * チェック処理。
	 * 参加確認・開始前確認。
	 * 
	 */
	private IEnumerator RMCAppCheck(string url){
		// m_IsJoinCompetision is not cleared here, so a YES from an earlier check stays in force
		// through later checks that ask nothing.
		m_DialogResponse = false;
		m_IsRetry = false;

		int? ret;
		ret = null;
		string message = string.Empty;

		if (ret < 0 || ret == 255) {
			// システムエラー
			m_NativeDialog.Show("dalradex　システムエラー",message,"OK");
			while(!m_DialogResponse){yield return null;}
		}
		
		switch(ret) {
		case 0: // 処理なし
			// 抜ける
			yield break;
		case 10:// コンペ参加チェック
			// JudgeJoinCompetition records the answer: exactly "YES" sets m_IsJoinCompetision, any
			// other string clears it.
			m_NativeDialog.Show("dalradex　コンペ参加チェック",message,"YES","NO");
			while(!m_DialogResponse){yield return null;}
			yield break;
		// Ends without a dialog or a retry.
		case 11:// 期間オーバー
			yield break;
		case 90:// リトライ可能なアプリケーションエラー
			// RETRY makes RMCAppCheckExec run the check again with the same url.
			m_NativeDialog.Show("dalradex　アプリケーションエラー",message,"RETRY","CANCEL");
			while(!m_DialogResponse){yield return null;}
			yield break;
		case 99:// 致命的なアプリケーションエラー
			m_NativeDialog.Show("dalradex　アプリケーションエラー",message,"OK");
			while(!m_DialogResponse){yield return null;}
			break;
		default:
			yield break;
		}
	}
	
	/**
	 * 開発用
	 * ゲームスタートのチェック。
	 * 
	 */
	public IEnumerator RMCAppStartExec(string url){
		while (true ) {
			yield return StartCoroutine(RMCAppStart(url));
			if(!m_IsRetry){
				yield break;
			}
		}
	}
	
	private IEnumerator RMCAppStart(string url){
		m_DialogResponse = false;
		m_IsRetry = false;

		int? ret;
		ret = null;
		string message = string.Empty;

		if (ret < 0 || ret == 255) {
			// システムエラー
			m_NativeDialog.Show("dalradex　システムエラー",message,"OK");
			while(!m_DialogResponse){yield return null;}
		}
		
		// No join check precedes this switch; only code 10 consults m_IsJoinCompetision, while
		// code 0 shows the start dialog either way.
		switch(ret) {
		case 0: // 正常終了
				m_NativeDialog.Show("コンペ参加開始",message,"OK");
				while(!m_DialogResponse){yield return null;}
			yield break;
		case 10:// コンペ期間前
			if(!m_IsJoinCompetision){
				Debug.Log("**** 参加しない");
			}else{
				// Passes an empty message rather than the result message.
				m_NativeDialog.Show("コンペ参加開始","","OK");
				while(!m_DialogResponse){yield return null;}
			}
			yield break;
		case 11:// コンペ登録エラー
			m_NativeDialog.Show("dalradex　コンペ参加失敗",message,"RETRY","CANCEL");
			while(!m_DialogResponse){yield return null;}
			yield break;
		case 90:// リトライ可能なアプリケーションエラー
			m_NativeDialog.Show("dalradex　アプリケーションエラー",message,"RETRY","CANCEL");
			while(!m_DialogResponse){yield return null;}
			yield break;
		case 99:// 致命的なアプリケーションエラー
			m_NativeDialog.Show("dalradex　アプリケーションエラー",message,"OK");
			while(!m_DialogResponse){yield return null;}
			break;
		default:
			yield break;
		}
	}
	
	/**
	 * 開発用
	 * ゲームエンドのチェック。
	 * 
	 */
	public IEnumerator RMCAppEndExec(string url){
		while (true ) {
			yield return StartCoroutine(RMCAppEnd(url));
			if(!m_IsRetry){
				yield break;
			}
		}
	}
	
	private IEnumerator RMCAppEnd(string url){
		m_DialogResponse = false;
		m_IsRetry = false;
		
		int? ret;
		ret = null;
		string message = string.Empty;

		if (ret < 0 || ret == 255) {
			// システムエラー
			m_NativeDialog.Show("dalradex　システムエラー",message,"OK");
			while(!m_DialogResponse){yield return null;}
		}
		
		// As in start, the join flag matters only for code 10, which shows the completion dialog
		// just when the last join answer was YES.
		switch(ret) {
		case 0:// 正常終了
			// 抜ける
			yield break;
		case 10:// 送信完了
			if(m_IsJoinCompetision){
				m_NativeDialog.Show("dalradex　スコア送信完了",message,"OK");
				while(!m_DialogResponse){yield return null;}
			}
			yield break;
		case 11: // 送信失敗
			// 再試行するかは受ける側が決める
			m_NativeDialog.Show("dalradex　スコア送信失敗",message,"RETRY","CANCEL");
			while(!m_DialogResponse){yield return null;}
			yield break;
		case 90:// リトライ可能なアプリケーションエラー
			// RETRY repeats the end step through RMCAppEndExec with the same url.
			m_NativeDialog.Show("dalradex　アプリケーションエラー",message,"RETRY","CANCEL");
			while(!m_DialogResponse){yield return null;}
			yield break;
		case 99:// 致命的なアプリケーションエラー
			m_NativeDialog.Show("dalradex　アプリケーションエラー",message,"OK");
			while(!m_DialogResponse){yield return null;}
			break;
		default:
			yield break;
		}
	}

	private void DialogResponse(string value)
	{
		Debug.Log ("called From Unity DialogResponse: "+ value);
		m_DialogResponse = true;
	}
	
	/// <summary>
	/// Sets the join flag and releases the wait in one call, so the waiting coroutine sees both on
	/// its next frame.
	/// </summary>
	private void JudgeJoinCompetition(string value)
	{
		Debug.Log ("called From Unity JudgeJoinCompetition: "+ value);
		if (value == "YES") {
			m_IsJoinCompetision = true;
		} else {
			m_IsJoinCompetision = false;
		}
		m_DialogResponse = true;
	}
	
	private void JudgeRetryOrCancel(string value)
	{
		Debug.Log ("called From Unity JudgeRetryOrCancel: "+ value);
		// Strings other than RETRY and CANCEL leave m_IsRetry at the false the step set, but still
		// release the wait.
		if (value == "RETRY") {
			m_IsRetry = true;
		} else if (value == "CANCEL") {
			m_IsRetry = false;
		}
		m_DialogResponse = true;
	}
	
}
