/*
 * A debug panel drawn with Unity's immediate-mode GUI that lets a tester fire each server request
 * by hand. The left column covers the stage, ranking and version calls. The right column covers
 * the prize, present, JSON, Facebook-link, scene and login calls. Awake fills parallel arrays of
 * test game ids, Facebook ids and scores, and the static m_Index picks which entry the
 * Facebook-link buttons and GetScore use, so the three arrays must stay the same length. Requests
 * go through the NetworkUtility singleton, and their results are not read here.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
	//FacebookIdリスト
	private const string FB_ID_Y = "100000000000001";
	private const string FB_ID_S = "100000000000002";

	//GameIDリスト
	private const string GAME_ID_0 = "1539f75a-4764-4a89-82a2-404bcc6049e2";
	private const string GAME_ID_1 = "f9ab4ca4-9dd9-453c-a93e-5063e0b69253";
	private const string GAME_ID_2 = "525b6148-ad03-40c4-a6c8-952da6655911";
	private const string GAME_ID_3 = "501f0298-1827-48f2-b24f-b771aef6e75b";
	private const string GAME_ID_4 = "c61891aa-51cf-46eb-910a-c2a431e94b79";
	private const string GAME_ID_5 = "c20bf540-2cbb-48e1-b3bd-b9e4f117b4c2";


	private const string FB_ID_RANDOM_0 = "0000";
	private const string FB_ID_RANDOM_1 = "1111";
	private const string FB_ID_RANDOM_2 = "2222";
	private const string FB_ID_RANDOM_3 = "3333";
	private const string FB_ID_RANDOM_4 = "4444";
	private const string FB_ID_RANDOM_5 = "5555";
	private string[] game_id;
	private string[] fb_id;
	/// <summary>
	/// Public and static so other code can choose the test entry; it indexes game_id, fb_id and
	/// score, so it must stay within 0 to 5.
	/// </summary>
	public static int m_Index = 0;
	/// <summary>
	/// Static because GetScore is static; it stays null until an instance's Awake has run.
	/// </summary>
	private static int[] score;

	private string NOW_FB_USER = string.Empty;

	void Awake()
	{
		game_id = new string[] { GAME_ID_0, GAME_ID_1, GAME_ID_2, GAME_ID_3, GAME_ID_4, GAME_ID_5 };
		fb_id = new string[] { FB_ID_RANDOM_0, FB_ID_RANDOM_1, FB_ID_RANDOM_2, FB_ID_RANDOM_3, FB_ID_RANDOM_4, FB_ID_RANDOM_5 };
		// Entries line up with game_id and fb_id by index, so with m_Index at 0 GetScore returns
		// 1000.
		score = new int[] { 1000, 111, 222, 333, 444, 555 };
	}
	// Use this for initialization
	void Start(){}
	
	// Update is called once per frame
	void Update(){}

	/// <summary>
	/// Unity may call OnGUI several times per frame, but GUILayout.Button returns true only on the
	/// click event, so each request fires once per click. Every Begin call here must be closed by
	/// its matching End in reverse order.
	/// </summary>
	void OnGUI()
	{
		GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, Screen.height));
		GUILayout.BeginHorizontal();
		
		GUILayout.BeginVertical();
		// ***** 通信チェック[STG-1] *****
		if (GUILayout.Button("\nComCheck"))
		{
			MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.COM_CHECK);
		}
		// ***** Init（通信）[STG-2] *****
		if (GUILayout.Button("\nInit"))
		{
			MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.INIT);
		}
		// ***** Resume（通信）[STG-3] *****
		if (GUILayout.Button("\nResume"))
		{
			MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.RESUME);
		}
		// ***** Name（通信）[STG-4] *****
		if (GUILayout.Button("\nName"))
		{
			MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.NAME);
		}
		// ***** Stage（通信）[STG-6] *****
		if (GUILayout.Button("\nStage"))
		{
			// Argument order is two "0" values followed by all six test Facebook ids.
			string[] arg = new string[] { "0", "0", fb_id[0], fb_id[1], fb_id[2], fb_id[3], fb_id[4], fb_id[5] };
			MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.STAGE, arg);
		}
		// ***** Start（通信）[STG-7] *****
		if (GUILayout.Button("\nStart"))
		{
			MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.START, "4");
		}
		// ***** ResultScore（通信）[STG-8] *****
		if (GUILayout.Button("\nresultscore"))
		{
			MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.RESULT_SCORE);
		}
		// ***** Ranking（通信）[STG-9] *****
		if (GUILayout.Button("\nranking:today"))
		{
			// The integer overload of Random.Range excludes its upper bound, so the sent argument
			// is one of "0" to "3".
			string[] _arg = new string[] { Random.Range(0, 4).ToString() };
			MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.RANKING_TODAY, _arg);
		}
		// ***** Ranking（通信）[STG-9] *****
		if (GUILayout.Button("\nranking:yesterday"))
		{
			string[] _arg = new string[] { Random.Range(0, 4).ToString() };
			MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.RANKING_YESTERDAY, _arg);
		}
		// ***** Ranking（通信）[STG-9] *****
		if (GUILayout.Button("\nranking:daybeforeyesterday"))
		{
			string[] _arg = new string[] { Random.Range(0, 4).ToString() };
			MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.RANKING_DAY_BEFORE_YESTERDAY, _arg);
		}
		if (GUILayout.Button("\nGetBundleVersion"))
		{
			Debug.Log("\nBundleVersion: " + ConfigManager.GetBundleVersion());
		}
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical();
		// ***** prizecommit（通信）[GFT-1] *****
		if (GUILayout.Button("\nprizecommit"))
		{
			MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.PRIZE_RETURN);
		}
		// ***** prizeadd（通信）[GFT-2] *****
		if (GUILayout.Button("\nprizeadd"))
		{
			MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.PRIZE_ADD);
		}
		// ***** presentcommit（通信）[GFT-3] *****
		if (GUILayout.Button("\npresentcommit"))
		{
			MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.PRESENT_RETURN);
		}
		// ***** presentadd（通信）[GFT-4] *****
		if (GUILayout.Button("\npresentadd"))
		{
			MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.PRESENT_ADD);
		}

		// ***** JsonMapper *****
		if (GUILayout.Button("\ncreate_json"))
		{
			// Builds the post parameters, serialises them with Prime31's JSON helper, then parses
			// the text back with LitJson to read the "data" field after a round trip.
			var play_data = FacebookParamMan.GetPostItemParam("\nuser_000", new string[] { "go" }, 1);
			Debug.Log("\ndata: " + play_data["data"]);
			
			var json_raw_data = Prime31.JsonExtensions.toJson(play_data);
			Debug.Log("\njson: " + json_raw_data);

			var objs = LitJson.JsonMapper.ToObject(json_raw_data);
			var data = (string)objs["data"];
			// The value just read is replaced by a fixed URL-escaped literal, so the lines below
			// always parse that literal.
			data = "%7b%22data_kind%22%3a2%2c%22from_user_id%22%3a%22%22%2c%22item_id%22%3a0%7d";

			Debug.Log("\ndata: " + data);

			// データ文字列を変換（未変換だと読み込めない）してデシリアライズ
			Debug.Log("\nunescape_data: " + WWW.UnEscapeURL(data));
			var params_w = LitJson.JsonMapper.ToObject(WWW.UnEscapeURL(data));
			Debug.Log("\ndata_kind: " + params_w["data_kind"]);
			Debug.Log("\nfrom_user_id: " + params_w["from_user_id"]);
			Debug.Log("\nitem_id: " + params_w["item_id"]);

		}

		// ***** FacebookSet[STG-11] *****
		if (GUILayout.Button("\nfbset ON"))
		{
			// Both buttons store the selected game id in PlayerData slot 1 and a name built from
			// it in slot 2, then send FB_SET with the same entry's Facebook id.
			PlayerData.GetInstance().SetUser(1, game_id[m_Index]);//ゲームIDを格納しておく
			PlayerData.GetInstance().SetUser(2, "name" + game_id[m_Index]);
			// The second argument, "1" here and "0" in the OFF button, is the only difference
			// between the two requests.
			string[] arg = new string[] { fb_id[m_Index], "1" };
			MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.FB_SET, arg);
		}
		// ***** FacebookSet[STG-11] *****
		if (GUILayout.Button("\nfbset OFF")){
			PlayerData.GetInstance().SetUser(1, game_id[m_Index]);//ゲームIDを格納しておく
			PlayerData.GetInstance().SetUser(2, "name" + game_id[m_Index]);
			string[] arg = new string[] { fb_id[m_Index], "0" };
			MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.FB_SET, arg);
		}

		// ***** Title遷移 *****
		if (GUILayout.Button("\nTitle")){
			// Application.LoadLevel needs a scene named "Title" in the build settings.
			Application.LoadLevel("Title");
		}

		//ログイン
		if (GUILayout.Button ("\nFacebookLogin")) {
			MonoSingleton<Stg2FacebookMan>.instance.RequestLogin();
		}


		GUILayout.EndVertical();

		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}

	/// <summary>
	/// Reads the static score array at m_Index. It throws a null reference if no instance has run
	/// Awake, and an index error if m_Index is outside 0 to 5.
	/// </summary>
	static public int GetScore()
	{
		Debug.Log("score: " + score[m_Index]);
		return score[m_Index];
	}
}
