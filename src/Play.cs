/*
 * Drives the in-game play loop through a small sequence hooked into GalaxyBaseScene's Init,
 * EachStart, UpdatePlay and DrawGUI callbacks. START waits until the play-start effect object is
 * gone. PLAY toggles the pause object on button input, runs GameManager.Update, and on player
 * death spawns the Continue object. CONTINUE then waits until that object is destroyed. Result
 * switches to RESULT and shows the result prefab; RESULT and ESCAPE have no update work, and
 * moving the app to the background opens the pause screen only during ordinary play.
 */
using UnityEngine;

public class Play : GalaxyBaseScene
{
	/// <summary>
	/// Stored in playSequence as an int, so each comparison casts back through this enum.
	/// </summary>
	private enum PLAY_SEQUENCE
	{
		START,
		PLAY,
		RESULT,
		CONTINUE,
		ESCAPE,
	}
	
	public	GameObject		playStartPrefab;
	private GameObject		playStartObject;			// プレイ開始演出.
	
	private GameObject		playerObject;				// プレイヤー.
	
	// サンドボックスでは使わない.
	public	GameObject		pausePrefab;			// ポーズ.

	protected GameObject	pauseObject;
	protected bool			pause = false;

	protected MonoBehaviour[]	refActiveMonoScript = null;		// ポーズ中に停止させる、他にアクティブだったMONOスクリプト.

	protected int			playSequence		= 0;			// プレイ中のシーケンス番号.
	protected PlayerController	refPlayerController = null;
	private GameObject	continueObject;

	protected override void EachStart()
	{
		refPlayerController = GameManager.GetPlayerController();

		// プレイ開始.
		playStartObject = (GameObject)Instantiate(
			playStartPrefab );
		playSequence =(int)PLAY_SEQUENCE.START;
	}

	protected override void Init()
	{
		// シーン遷移直前だけ、サウンド再生中断.
		MySound.Stop();

		// 開始時はfade-inさせる.
		if( Fade.GetAlpha() >= 1.0f ) {
			Fade.FadeRequest( EnumFade.FADE_IN );
		}
		
		// Playerの現在の状態になっているか確認
		playerObject = GameObject.Find("Player");
		GameManager.Init(playerObject);  //カメラが見つからないと呼び出されない
		
		playSequence =(int)PLAY_SEQUENCE.START;
	}

	protected override void UpdatePlay()
	{
		switch(playSequence){
		case (int)PLAY_SEQUENCE.START:
			UpdatePlayStart();
			break;
		case (int)PLAY_SEQUENCE.PLAY:
			UpdatePlayPlay();
			break;
		case (int)PLAY_SEQUENCE.RESULT:
			UpdatePlayResult();
			break;
		case (int)PLAY_SEQUENCE.CONTINUE:
			UpdatePlayContinue();
			break;
		}
	}
	
	protected override void DrawGUI()
	{
		// The game GUI is drawn only in PLAY and CONTINUE, and stays hidden during the start and
		// result phases.
		if(	playSequence == (int)PLAY_SEQUENCE.PLAY ||
			playSequence == (int)PLAY_SEQUENCE.CONTINUE)
		{
			GameManager.DrawGUI();
		}
	}
	
	protected void UpdatePlayStart()
	{
		// The start object is destroyed outside this class, and its absence is the signal to begin
		// play; the player controller is fetched again at that moment.
		if (playStartObject == null) {
			refPlayerController = GameManager.GetPlayerController();
			playSequence = (int)PLAY_SEQUENCE.PLAY;
		}
	}
	
	protected void UpdatePlayPlay()
	{
	// サンドボックスには関係ない.
		if(refPlayerController.InputButtonUpdate( pauseObject == null ? false : true ) == 1){
			if(pauseObject == null){
				// ポーズ生成.
				pauseObject = (GameObject)Instantiate(
					pausePrefab );
			}
			else{
				// ポーズ消滅.
				Destroy( pauseObject );
			}
		}
		
		GameManager.Update();	
		
		// Player death leaves the PLAY phase, so GameManager.Update no longer runs until the
		// Continue object is gone.
		if(GameManager.IsPlayerDeath()){
			GameObject resourceObj = (GameObject)Resources.Load("Continue");
			continueObject = (GameObject)Instantiate(resourceObj);
			playSequence = (int)PLAY_SEQUENCE.CONTINUE;
		}
	}
	
	protected void UpdatePlayResult()
	{
	}

	protected void UpdatePlayEscape()
	{
	}
	
	protected void UpdatePlayContinue()
	{
		// Returns to PLAY once the Continue object has been destroyed.
		if (continueObject == null) {
			playSequence = (int)PLAY_SEQUENCE.PLAY;
		}
	}
	
	protected void Result(bool flag)
	{
		// No state in this class leaves RESULT, so play updates stop here.
		playSequence = (int)PLAY_SEQUENCE.RESULT;

		// リザルトプレハブ生成.
		GameObject resultPrefab = ( GameObject )Resources.Load( "Prefab/Result" );
		GameObject resultObject = ( GameObject )Instantiate( resultPrefab );
		Result result = ( Result )resultObject.GetComponent( "Result" );
		result.SetResultFlag( flag );
	}

	/// <summary>
	/// OnApplicationPauseはアプリがバックグラウンドに回った時とかに
	/// 呼ばれるらしいので、ポーズ画面を出す.
	/// </summary>
	/// <param name='flag'>
	/// If set to <c>true</c> flag.
	/// </param>
	protected virtual void OnApplicationPause( bool flag ) {
		if( !flag ) {
			return;
		}
		// No pause screen is opened during escape, result or continue, when one is already open,
		// or while the start, boss-appear or boss-explosion objects exist.
		if( playSequence == (int)PLAY_SEQUENCE.ESCAPE ) {
			return;
		}
		if( playSequence == (int)PLAY_SEQUENCE.RESULT ) {
			return;
		}
		if( playSequence == (int)PLAY_SEQUENCE.CONTINUE ) {
			return;
		}
		if( pauseObject != null ) {
			return;
		}
		// プレイ開始直後と、ボス出現直後、その他演出は除外する.
		if( GameObject.Find( "PlayStartSequence(Clone)" ) != null ) {
			return;
		}
		if( GameObject.Find( "BossAppearSequence(Clone)" ) != null ) {
			return;
		}
		if( GameObject.Find( "EffectBossBakuhatu(Clone)" ) != null ) {
			return;
		}

		// ポーズ画面表示.
		ngui_interface.set_pause( true );
		pauseObject = ( GameObject )Instantiate(
			pausePrefab );
		pauseObject.GetComponent<Pause>().StartResume();
	}
	/// <summary>
	/// OnApplicationFocusはアプリがアクティブになった時とかにも呼ばれるらしいので
	/// 無効化
	/// </summary>
	protected virtual void OnApplicationFocus( bool focus ) {
	}
}
