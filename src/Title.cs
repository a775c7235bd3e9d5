/*
 * The title scene is driven as a state machine stepped once per frame: UpdatePlay dispatches on
 * m_Phase, and each phase method either sends a NetworkUtility request and moves to a wait phase,
 * or polls for completion and picks the next phase. The sequence is init, then prize and present
 * commits (each skipped when its count is zero), then a news dialog, gift handling and a save. The
 * title menu comes last. A failed request leads to QUIT, which waits for the dialog to close and
 * then runs the error action or falls back to TITLE. From the menu, a ranking overlay can block
 * title input until it exits.
 */
using UnityEngine;

/// <summary>
/// タイトルシーン
/// </summary>
public class Title : GalaxyBaseScene
{
	public enum ePhase
	{
		WWW_INIT,
		WWW_INIT_WAIT,
		WWW_PRIZE_COMMIT,
		WWW_PRIZE_COMMIT_WAIT,
		WWW_PRESENT_COMMIT,
		WWW_PRESENT_COMMIT_WAIT,
		WWW_RANKING,
		NEWS,
		NEWS_WAIT,
		GIFT,
		SAVE,
		TITLE,
		QUIT,
		MAX
	}
	private MyButton[] menuButtons;		//ボタン

	//選択ボタン取得用
	private int menuSelectBefore;		//前回選択値

	protected Texture menuTexture;		//デカールテクスチャへの参照

	//デカールテクスチャのUV座標郡
	protected Rect[] menuTexCoords;

	private ngui_ranking script_ranking;	//rankingスクリプト退避用

	/// <summary>
	/// True while the ranking overlay is open; phaseTitle then only polls script_ranking and
	/// ignores the menu.
	/// </summary>
	private bool dialog_active;

	private ePhase m_Phase = ePhase.WWW_INIT;
	private Gift m_Gift;

	private GameObject SwfPlayerObj;
	private SwfPlayerSimple LwfScript;

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Init()
	{
		// フェードをかけるための処理
		Fade.RequestFadeInBlack();

		//テスト
		string id = SystemInfo.deviceUniqueIdentifier;
		Debug.Log("id: " + id);
		// LanviviaAd Initialize
		AdBannerObserver.Initialize("YOUR_AD_APP_ID", id, 60f);
		AdBannerObserver.Enable();
		AdBannerObserver.Show();

		ngui_title.init();
		dialog_active = false;

		GameManager.TitleInit();
		// Resetting the phase means each entry into the scene restarts the whole network sequence.
		m_Phase = ePhase.WWW_INIT;
		m_Gift = new Gift();
	}

	/// <summary>
	/// 演算処理
	/// </summary>
	protected override void UpdatePlay()
	{
		// Phases advance only when a phase method assigns m_Phase, so a wait phase repeats every
		// frame until its condition holds.
		switch (m_Phase)
		{
		case ePhase.WWW_INIT:
			phaseWwwInit();
			break;
		case ePhase.WWW_INIT_WAIT:
			phaseWwwInitWait();
			break;
		case ePhase.WWW_PRIZE_COMMIT:
			phaseWwwPrizeCommit();
			break;
		case ePhase.WWW_PRIZE_COMMIT_WAIT:
			phaseWwwPrizeCommitWait();
			break;
		case ePhase.WWW_PRESENT_COMMIT:
			phaseWwwPresentCommit();
			break;
		case ePhase.WWW_PRESENT_COMMIT_WAIT:
			phaseWwwPresentCommitWait();
			break;
		case ePhase.NEWS:
			phaseNews();
			break;
		case ePhase.NEWS_WAIT:
			phaseNewsWait();
			break;
		case ePhase.GIFT:
			phaseGift();
			break;
		case ePhase.SAVE:
			phaseSave();
			break;
		case ePhase.TITLE:
			phaseTitle();
			break;
		case ePhase.QUIT:
			phaseQuit();
			break;
		}
	}

	/// <summary>
	/// ＧＵＩ表示
	/// </summary>
	protected override void DrawGUI()
	{
	}

	/// <summary>
	/// フェーズ: 通信初期化
	/// </summary>
	void	phaseWwwInit()
	{
		MonoSingleton<NetworkUtility>.instance.Init();
		MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.INIT, new string[0]);
		m_Phase = ePhase.WWW_INIT_WAIT;
	}

	/// <summary>
	/// フェーズ: 通信初期化待ち
	/// </summary>
	void	phaseWwwInitWait()
	{
		// An init failure goes to QUIT without opening a dialog, unlike the commit failures below.
		if(MonoSingleton<NetworkUtility>.instance.IsEnd()) {
			if(MonoSingleton<NetworkUtility>.instance.IsSuccess()) {
				WwwInitResult();
				m_Phase = ePhase.WWW_PRIZE_COMMIT;
			} else {
				m_Phase = ePhase.QUIT;
			}
		}
	}

	void	WwwInitResult()
	{
		// The time is set only after a successful init response.
		MonoSingleton<TimeCtrl>.instance.setTime();
	}

	/// <summary>
	/// フェーズ: プライズコミット
	/// </summary>
	void	phaseWwwPrizeCommit()
	{
		// With no pending prizes, both the request and its wait phase are skipped.
		if(0 != MonoSingleton<WwwPrizeData>.instance.GetPrizeCount()) {
			MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.PRIZE_RETURN, new string[0]);
			m_Phase = ePhase.WWW_PRIZE_COMMIT_WAIT;
		} else {
			m_Phase = ePhase.WWW_PRESENT_COMMIT;
		}
	}

	void	phaseWwwPrizeCommitWait()
	{
		if(MonoSingleton<NetworkUtility>.instance.IsEnd()) {
			if(MonoSingleton<NetworkUtility>.instance.IsSuccess()) {
				m_Phase = ePhase.WWW_PRESENT_COMMIT;
			} else {
				// 通信エラーダイアログ
				MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog(Stg2DialogMan.MES_NETWORK_ERROR, 30f);
				m_Phase = ePhase.QUIT;
			}
		}
	}

	/// <summary>
	/// フェーズ: プレゼントコミット
	/// </summary>
	void	phaseWwwPresentCommit()
	{
		if(0 != MonoSingleton<WwwPrizeData>.instance.GetPresentCount()) {
			MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.PRESENT_RETURN, new string[0]);
			m_Phase = ePhase.WWW_PRESENT_COMMIT_WAIT;
		} else {
			m_Phase = ePhase.NEWS;
		}
	}

	/// <summary>
	/// フェーズ: プレゼントコミット待ち
	/// </summary>
	void	phaseWwwPresentCommitWait()
	{
		if(MonoSingleton<NetworkUtility>.instance.IsEnd()) {
			if (MonoSingleton<NetworkUtility> .instance.IsSuccess()) {
				m_Phase = ePhase.NEWS;
			} else {
				// 通信エラーダイアログ
				MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog(Stg2DialogMan.MES_NETWORK_ERROR, 30f);
				m_Phase = ePhase.QUIT;
			}
		}
	}

	/// <summary>
	/// フェーズ: ニュース
	/// </summary>
	void	phaseNews()
	{
		string news = MonoSingleton<WwwInitData>.instance.GetNews();
		// A null or empty news string skips the dialog and goes straight to GIFT.
		if(false == string.IsNullOrEmpty(news)) {
			m_Phase = ePhase.NEWS_WAIT;
			MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog(news, 30f);
		} else {
			m_Phase = ePhase.GIFT;
		}
	}

	/// <summary>
	/// フェーズ: ニュース待ち
	/// </summary>
	void	phaseNewsWait()
	{
		if(MonoSingleton<Stg2DialogMan>.instance.IsEnd()) {
			m_Phase = ePhase.GIFT;
		}
	}

	/// <summary>
	/// フェーズ: ギフト
	/// </summary>
	void	phaseGift()
	{
		// m_Gift is stepped once per frame until it reports the end.
		if(m_Gift.IsEnd()) {
			m_Phase = ePhase.SAVE;
		} else {
			m_Gift.Update();
		}
	}

	/// <summary>
	/// フェーズ; セーブ
	/// </summary>
	void	phaseSave()
	{
		string user_id = PlayerData.GetInstance().GetUser(1);
		// The user id from the init response is stored only when slot 1 is empty, so an id that
		// already exists is kept.
		if(true == string.IsNullOrEmpty(user_id)) {
			user_id = MonoSingleton<WwwInitData>.instance.GetUserId();
			PlayerData.GetInstance().SetUser(1, user_id);
		}
		MonoSingleton<ResumeMan>.instance.OffResume();
		PlayerData.setRaidBoss_Param();
		// The save runs once per pass through this phase, before the menu is shown.
		PlayerData.GetInstance().Save();

		// Any nonzero reward value turns the reward flag on.
		if(0 != MonoSingleton<WwwInitData>.instance.GetReward()) {
			ngui_title.setReword(true);
		} else {
			ngui_title.setReword(false);
		}
		m_Phase = ePhase.TITLE;
	}

	/// <summary>
	/// フェーズ: クイット
	/// </summary>
	void	phaseQuit()
	{
		Debug.Log("通信エラー");
		if(true == MonoSingleton<Stg2DialogMan>.instance.IsEnd()) {
			// On this path m_Phase is left as QUIT, so ExcuteOnError runs again on every later
			// frame while the dialog stays ended.
			if(true == MonoSingleton<NetworkUtility>.instance.IsQuitOnError()) {
				MonoSingleton<NetworkUtility>.instance.ExcuteOnError();
			} else {
				m_Phase = ePhase.TITLE;
			}
		}
	}

	/// <summary>
	/// フェーズ: タイトル
	/// </summary>
	void	phaseTitle()
	{
		// ランキング表示中
		if (true == dialog_active) {
			//ngui_ranking終了待ち
			if(true == script_ranking.GetExitFlg()){
				//ngui_titleのet_Collision_Enable
				ngui_title.ChangeCollision(true);
				// Title input was turned back on just above, and the menu is handled from the next
				// frame.
				dialog_active = false;
			}
		}					
		else{	//ランキング終了後
			//シーン部分配列
			string[] button_list = new string[]{"stage_select","soundroom","tutorial","gamecenter","lanvivia_site","credit","privacy_policy"};
			//uity画面更新
			ngui_title.update();
					
			//uityを出始めが終了したら
			if(true == ngui_title.exit_result()){
				//選択値取得
				int result_data = ngui_title.title_select();
				//取得前に質飽和しておく
				ngui_title.reset_result();
						
				Debug.Log("result " + result_data);
						
				//時限
				if(0 != result_data) {
					// Every choice except 0 plays the decide sound; choice 0 plays the start call
					// after starting the scene change.
					MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
				}
						
				// For choices 0, 1 and 5 the value also indexes button_list, giving
				// "stage_select", "soundroom" and "credit" as scene names.
				switch (result_data) {
				case 0:
					StartChangeScene(button_list[result_data]);
					MySound.Play(MySound.SOUND_LIST.SE_START_CALL, MySound.SOUND_MENU.ONCE);
							break;
							
						case 1:
							StartChangeScene(button_list[result_data]);
							break;
							
						case 2:
							// url is declared in this case but also assigned in cases 4 and 6,
							// which works because all sections of a C# switch share one scope.
							string url;
							// The language flag decides which manual page opens.
							if(PlayerData.flg_LanguageJapanese) {
								url = "http://manual.example/asset/jp/manual.html";
							} else {
								url = "http://manual.example/asset/en/manual.html";
							}
							Application.OpenURL(url);

							//取得前に質飽和しておく
							ngui_title.reset_result();
							break;
						case 5:
							StartChangeScene(button_list[result_data]);
							break;
						case 3:
							//ランキングへ
							WakeupRanking_Dialog();
							break;
						case 4:
							//宣材ページ
							url = "http://catalog.example/";
							Application.OpenURL(url);
							
							//取得前に質飽和しておく
							ngui_title.reset_result();
							break;
						case 6:
							//プライバシー
							url = "http://www.privacy.example/pp/";
							Application.OpenURL(url);
							
							//取得前に質飽和しておく
							ngui_title.reset_result();
							break;
						default:
							break;
					}
				}
			}
	}

	// ランキング表示
	private void WakeupRanking_Dialog()
	{
		//plefabで読み込み先のパスを取得
		GameObject Ranking_ui_obj = (GameObject)Instantiate(Resources.Load("material/prefab/Interface_ranking"));

		//スクリプト退避
		script_ranking = (ngui_ranking)Ranking_ui_obj.GetComponent("ngui_ranking");

		// Setting this flag makes phaseTitle wait on the overlay's exit flag instead of reading
		// menu results.
		dialog_active = true;	//ランキング表示中

		//ngui_titleのset_Collision_False
		ngui_title.ChangeCollision(false);	//uity入力ふさぐ
	}
}


// ----------------------------------------- [ End of File ] ---------------------------------------------------- //
