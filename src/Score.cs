/*
 * Score state is kept in static fields shared across scenes, so every method here reads and writes
 * the same values. The running score is clamped to 0..99999999, while the per-stage score for the
 * result scene takes each raw addition. The high score is reloaded from PlayerData slot 2 on title
 * or stage start and raised by AddScore. The total builds up through SetTotalScore and is cleared
 * only by StageSelectInit.
 */
using UnityEngine;

//スコアクラス
public class Score{
	static int score;
	//リザルトシーンへ渡すあや
	static int stage_score;	
	static int total_score;	//トータルスコア
	
	//ハイスコア
	static int hiScore;
	
	//デカールテクスチャ
	static Texture numTexture;
	
	//コンストラクタ
	public Score(){
	}

	/// <summary>
	/// タイトルから開始
	/// </summary>
	public static void Init()
	{
		score = 0;
		stage_score = 0;

		//セーブから再開
		PlayerData data = PlayerData.GetInstance ();
		// hiScore is reloaded from the save here, so a high score reached in an earlier run
		// carries over.
		hiScore = data.Get (2);
	}

	/// <summary>
	/// ステージセレクトから開始
	/// </summary>
	public static void StageSelectInit()
	{
		score = 0;
		stage_score = 0;
		// Only this reset clears total_score; Init and StageInit leave it as it is.
		total_score = 0;
	}

	/// <summary>
	/// ステージセレクトからステージに進む
	/// </summary>
	public static void StageInit()
	{
		score = 0;
		stage_score = 0;

		//セーブから再開
		PlayerData data = PlayerData.GetInstance ();
		hiScore = data.Get (2);
	}
	
	//スコア加算
	public static void AddScore(int score){

		//Score加算
		Score.score += score;

		//リザルトシーンに渡す
		stage_score += score;

		//Score値チェック
		if(Score.score > 99999999){
			// Example: 99999990 + 20 gives 100000010, which is cut to 99999999.
			Score.score = 99999999;
		}
		
		else if(Score.score < 0){
			Score.score = 0;
		}

		// This check runs after clamping, so hiScore never goes above 99999999 and never goes down
		// here.
		if(Score.score > hiScore){
			hiScore = Score.score;
		}
	}
	
	//得点取得
	public static int GetScore(){
		return score;
	}
	
	/// <summary>
	/// ハイスコア取得
	/// </summary>
	/// <returns>ハイスコア.</returns>
	public static int GetHiScore()
	{
		return hiScore;
	}
	
	// リザルトシーンで獲得したスコアを表示する
	public static int StageScore() {
		return stage_score;
	}

	//ポーズ中に変更した得点を戻す用
	public static void SetScore(int tempScore)
	{
		// Only score is restored; stage_score and hiScore keep any change made during pause.
		score = tempScore;
	}

	//トータルスコア
	public static void SetTotalScore(int Score){
		total_score += Score;
	}
	public static int GetTotalScore(){
		return total_score;
	}
}
