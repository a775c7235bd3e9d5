/*
 * Builds the share text for a post from the current game state. CreateMessage reads the score and
 * reached stage from GameManager. It turns the stage into a mode name and a stage number within
 * that mode, then joins fixed text pieces chosen by a priority number. Every result ends with the
 * current local time in brackets and the hashtag term. The two URL getters return the same
 * constants that CreateMessage appends.
 */
using UnityEngine;

/*
 * 投稿するメッセージ内容を生成して返す
 */
public static class PostMessage {
	public const string CONSUMER_KEY = "YOUR_CONSUMER_KEY";
	public const string CONSUMER_SECRET = "YOUR_CONSUMER_SECRET";

	// ポスト文章（優先度：高）
	public const string POST_PRIORITY_1_MESSAGE_1_2 = "ステージまでクリア!";
	public const string POST_PRIORITY_1_MESSAGE_2 = "次のステージではどんなボスが待ち構えているか…?";
	// ポスト文章（優先度：中）
	public const string POST_PRIORITY_2_MESSAGE_1_2 = "ハイスコア";
	public const string POST_PRIORITY_2_MESSAGE_1_3 = "点!!";
	// ポスト文章（優先度：低）
	public const string POST_PRIORITY_3_MESSAGE_1_2 = "ステージ　ハイスコア";
	public const string POST_PRIORITY_3_MESSAGE_1_3 = "点!!";
	// ポスト文章（優先度：低）
	public const string POST_PRIORITY_4_MESSAGE_1_2 = "ＥＸＰ　";
	public const string POST_PRIORITY_4_MESSAGE_1_3 = "ポイント獲得!!";
	// ポスト文章（リザルト画面）
	public const string POST_PRIORITY_5_MESSAGE_1 = "ステージ到達!";
	public const string POST_PRIORITY_5_MESSAGE_2 = "点を獲得!!";

	// ポスト文章（共通）
	public const string POST_COMMON_MODE_DE = "モードで";

	// ポストURL
	public const string POST_MESSAGE_HEAD = "【G.G.G】 ";
	public const string POST_URL          = "【DL URL】https://dl.example/app 【TW URL】https://tw.example/app ";

	public const string POST_URL_TERM     = " #GGG" ;


	public static string GetAppPostUrl()
	{
		return POST_URL;
	}

	public static string GetAppPostUrlTerm()
	{
		return POST_URL_TERM;
	}

	//共有文字列の作成
	public static string CreateMessage( int prio, string mes ){
		string send_mes = string.Empty;

		// 難易度等取得
		GameManager.GAME_LEVEL mode = (GameManager.GAME_LEVEL)GameManager.GetGameLevel();
		int score = GameManager.GetStageScore();
		int stage = GameManager.GetStageNumber();			// 到達ステージ

		// モード
		string mode_str      = "Normal";
		// Each mode spans 200 stages. Stage 250 gives mode index 1 ("NightMare") and in-mode
		// number (250+1)%200 = 51. Stage 199 gives mode index 0 and 200%200 = 0.
		int mode_final_stage = stage / 200;
		int nokori_stage     = (stage+1) % 200;
		// A mode index of 4 or more matches no case, so mode_str keeps "Normal".
		switch(mode_final_stage){
		case 0:mode_str = "Normal";
			break;
		case 1:mode_str = "NightMare";
			break;
		case 2:mode_str = "Hell";
			break;
		case 3:mode_str = "Inferno";
			break;
		}
		mode_str += POST_COMMON_MODE_DE;

		// Priorities 0 to 3 end with POST_URL and priority 4 omits it. Any other value logs and
		// leaves send_mes empty, so only the time and term are returned.
		switch( prio){
		case 0:	// 優先度高
			// ポストメッセージの文字列を組む
			send_mes = POST_MESSAGE_HEAD + mode_str + nokori_stage.ToString() + POST_PRIORITY_1_MESSAGE_1_2 + POST_URL;
			break;
		case 1:	// 優先度中
			// ポストメッセージの文字列を組む
			send_mes = POST_MESSAGE_HEAD + mode_str + POST_PRIORITY_2_MESSAGE_1_2 + score.ToString() + POST_PRIORITY_2_MESSAGE_1_3 + POST_URL;
			break;
		case 2:	// 優先度低（TLが空いたときに共有する）
			// ポストメッセージの文字列を組む
			send_mes = POST_MESSAGE_HEAD + mode_str + nokori_stage.ToString() + POST_PRIORITY_3_MESSAGE_1_2 + score.ToString() + POST_PRIORITY_3_MESSAGE_1_3 + POST_URL;
			break;
		case 3:	// 優先度低（TLが空いたときに共有する）
			// ポストメッセージの文字列を組む
			send_mes = POST_MESSAGE_HEAD + mode_str + POST_PRIORITY_4_MESSAGE_1_2 + score.ToString() + POST_PRIORITY_4_MESSAGE_1_3 + POST_URL;
			break;
		case 4:	// 優先度リザルト画面
			// ポストメッセージの文字列を組む
			send_mes = POST_MESSAGE_HEAD + mode_str + nokori_stage.ToString() + POST_PRIORITY_5_MESSAGE_1 + score.ToString() + POST_PRIORITY_5_MESSAGE_2;
			break;
		default:
			Debug.Log( "Not Priority!!!" );
			break;
		}
		// DateTime.Now is turned into text with the current culture's format when concatenated.
		send_mes += "【" + System.DateTime.Now + "】" + POST_URL_TERM;
		return send_mes;
	}
}
