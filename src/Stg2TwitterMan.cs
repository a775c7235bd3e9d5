/*
 * Posts a message to Twitter. RequestPostMesssage opens the web tweet intent with the URL-escaped
 * text and reports success at once. A separate per-frame sequence in m_sns_sequence can also drive
 * TwitterPostMan through init, login and post. It parks in WAIT until that object's FuncSuccess or
 * FuncFail lambda picks the next step. It then ends through SUCCESS or FAIL and END, back at
 * STAND_BY.
 */
using UnityEngine;

public class Stg2TwitterMan : MonoSingleton<Stg2TwitterMan> {
	/// <summary>
	/// Values are stored as ints in m_sns_sequence; WAIT sits apart at 100, and STAND_BY at -1 is
	/// the idle start state.
	/// </summary>
	public enum eTwitterSequence {
		STAND_BY		= -1,
		INIT			= 0,
		LOGIN			= 1,
		POST			= 2,
		SUCCESS			= 3,
		FAIL			= 4,
		END				= 5,
		WAIT			= 100,
		MAX			= WAIT + 1,
	}
	int m_sns_sequence = (int)eTwitterSequence.STAND_BY;
	int m_sns_timeout;
	int m_sns_select;
	int m_postmessage_priority;
	string m_PostMessage;
	bool m_IsWait;
	bool m_IsResult;

	/// <summary>
	/// ツイートリクエスト
	/// </summary>
	public void RequestPostMesssage(string message) {
		m_PostMessage = message;
		string url = "https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(m_PostMessage);
		Application.OpenURL(url);//Twitter起動
		// Opening the URL is treated as done, so IsWait is false and IsResult true straight away,
		// without waiting for the tweet itself.
		m_IsWait = false;
		m_IsResult = true;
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

	void Update() {
		SNS_Twitter_Sequence();
	}

	bool SNS_Twitter_Sequence() {
		bool ret = false;
		// The callback lambdas below assign these cached step values to m_sns_sequence.
		int login_sequence = (int)eTwitterSequence.LOGIN;
		int post_sequence = (int)eTwitterSequence.POST;
		int success_sequence = (int)eTwitterSequence.SUCCESS;
		int fail_sequence = (int)eTwitterSequence.FAIL;
		int end_sequence = (int)eTwitterSequence.END;
		int wait_sequence = (int)eTwitterSequence.WAIT;

		switch(m_sns_sequence) {
		case (int)eTwitterSequence.STAND_BY: {
				//制御なし…
			}
			break;


		case (int)eTwitterSequence.INIT: {
				Debug.Log("twitter_sequence: init");

				m_sns_timeout = 0;

				// Not yet initialized: request init and wait; the success callback moves on to
				// LOGIN, failure to FAIL.
				if(false == TwitterPostMan.instance.IsInit()) {
					//引数のキー達はアプリ毎に違う値
					TwitterPostMan.instance.RequestInitTwitter("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
					
					m_sns_sequence = wait_sequence;

					//コールバック関数の設定
					TwitterPostMan.instance.FuncSuccess = () =>
					{
						m_sns_sequence = login_sequence;
					};
					TwitterPostMan.instance.FuncFail = () =>
					{
						m_sns_sequence = fail_sequence;
					};

				} else {
					m_sns_sequence = login_sequence;
				}
			}
			break;


		case (int)eTwitterSequence.LOGIN: {
				Debug.Log("twitter_sequence: login");

				// Already logged in skips straight to POST; otherwise the login callbacks choose
				// POST or FAIL.
				if(false == TwitterPostMan.instance.IsLoggedIn()) {
					TwitterPostMan.instance.RequestLogin();
					
					m_sns_sequence = wait_sequence;

					//コールバック関数の設定
					TwitterPostMan.instance.FuncSuccess = () =>
					{
						m_sns_sequence = post_sequence;
					};
					TwitterPostMan.instance.FuncFail = () =>
					{
						m_sns_sequence = fail_sequence;
					};

				} else {
					m_sns_sequence = post_sequence;
				}
			}
			break;


		case (int)eTwitterSequence.POST: {
					Debug.Log("twitter_sequence: post");

					// Login is checked again here; if it has lapsed, the post is not attempted and
					// the flow goes to FAIL.
					if(TwitterPostMan.instance.IsLoggedIn()) {
						TwitterPostMan.instance.RequestPostMessage(m_PostMessage);

						m_sns_sequence = wait_sequence;

						//コールバック関数の設定
						TwitterPostMan.instance.FuncSuccess = () =>
						{
							m_sns_sequence = success_sequence;
						};
						TwitterPostMan.instance.FuncFail = () =>
						{
							m_sns_sequence = fail_sequence;
						};

					} else {
						m_sns_sequence = fail_sequence;
					}
				}
				break;


		case (int)eTwitterSequence.SUCCESS: {
				Debug.Log("twitter_sequence: success");
				// SUCCESS and FAIL only record the result; END, one frame later, clears m_IsWait
				// and returns to STAND_BY.
				m_sns_sequence = end_sequence;
				m_IsResult = true;
			}
			break;


		case (int)eTwitterSequence.FAIL: {
				Debug.Log("twitter_sequence: fail");
				m_sns_sequence = end_sequence;
				m_IsResult = false;
			}
			break;


		case (int)eTwitterSequence.END: {
				Debug.Log("twitter_sequence: end");
				m_sns_sequence = (int)eTwitterSequence.STAND_BY;
				m_IsWait = false;
			}
			break;


		case (int)eTwitterSequence.WAIT: {
			}
			break;
		}

		return ret;
	}

}
