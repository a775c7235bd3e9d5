/*
 * Runs the opening of a stage before play begins. Awake plays the start jingle and camera
 * animation, deactivates the enemy generator and disables every enabled MonoBehaviour except those
 * on objects named "PriceDeactivator". It keeps itself, the UI root and the sound object running,
 * and starts a 3-second fade-in. Update then steps through states: wait for the camera while
 * brightening the background, restore scripts and show the HUD, wait for the stage telop, run the
 * tutorial on stage 0 only, and after a short delay enable enemies and destroy itself.
 */
using UnityEngine;

public class PlayStartSequence : MonoBehaviour
{
	/// <summary>
	/// Prefab cloned in state 3 to show the tutorial; it must carry an ngui_tutorial component.
	/// </summary>
	public GameObject	tutorialObject;

	private CameraAnimation cameraClass;
	private GameObject		cameraObject;
	private	float				timeScale;
	/// <summary>
	/// Indexed like the list found in Awake; only slots for scripts Awake disabled are filled, so
	/// UpdateDestroy re-enables exactly those.
	/// </summary>
	private	MonoBehaviour[]		refActiveMonoScript;
	private bool			updateFlag;
	/// <summary>
	/// Step of the start sequence, 0 to 4; stages other than 0 skip 3.
	/// </summary>
	private	int				state;
	private int				touchState;
	/// <summary>
	/// Seconds since Awake, reset to zero when the telop ends so that state 4 measures its delay
	/// from there.
	/// </summary>
	private	float			time = 0.0f;

	private GameObject				enemyGenerator;
	private Texture[]				skyTexture;

	private ngui_tutorial			m_TutorialScript = null;
	private PlayerController		m_RefPC          = null;

	private	MeshRenderer				m_bg_MeshRender    = null;
	/// <summary>
	/// Brightness and alpha of the background material, raised from 0 to at most 0.5.
	/// </summary>
	private float					m_color = 0;
	// Use this for initialization
	private void Awake()
	{
		// BannerBridgeの非表示
		AdBannerObserver.Hide_TopAd();

		MySound.Play( MySound.SOUND_LIST.JINGLE_START,MySound.SOUND_MENU.CREATE_ONCE );
		cameraObject = GameManager.GetCameraObject();
		cameraClass = (CameraAnimation)cameraObject.GetComponent("CameraAnimation");
		cameraClass.Play( CameraAnimation.ANIM.game_start_camera );

		enemyGenerator = GameObject.Find( "EnemyGenerator" );
		enemyGenerator.SetActiveRecursively( false );

		// ゲームオブジェクト一覧を取得
		MonoBehaviour[] bjList = (MonoBehaviour[])FindObjectsOfType( typeof( MonoBehaviour ));
		refActiveMonoScript = new MonoBehaviour[ bjList.Length ];

		for (int i = 0; i < bjList.Length; i++)
		{
			if( bjList[i].enabled == true ){
				// Scripts on objects with this name keep running during the sequence and are not
				// stored.
				if( bjList[i].name.Equals( "PriceDeactivator" ) == true){
					continue;
				}

				refActiveMonoScript[i] = bjList[i];
				bjList[i].enabled = false;
			}
		}

		// 自分は動かす
		MonoBehaviour myScript = (MonoBehaviour)GetComponent( "MonoBehaviour" );
		// The loop disabled this script too, so it is turned back on or Update would never run.
		myScript.enabled = true;
		updateFlag = true;

		// ゲームに関わる部分をすべて非表示にする
		ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_ALL,false );
		GameObject game_status_obj = GameObject.Find( "UI Root (2D)" );
		NguiPauseOff( game_status_obj.transform );

		GameObject snObj = GameObject.Find( "Sound(Clone)" );
		MySound mySoundClass = (MySound)snObj.GetComponent("MySound");
		mySoundClass.enabled = true;

		ngui_interface.set_telop_stage( GameManager.GetStageNumber() );

		GameObject obj_bg        = GameObject.Find( "DummySky" );
		m_bg_MeshRender = obj_bg.GetComponent<MeshRenderer>();
		m_color          = 0.0f;
		// Starts the background as fully transparent black; Update brightens it after four
		// seconds.
		m_bg_MeshRender.materials[0].color = new Color( 0.0f,0.0f,0.0f,0.0f );

		Fade.FadeRequest( EnumFade.FADE_IN,3.0f );
		m_TutorialScript = null;
		m_RefPC          = null;
	}

	private void Update()
	{
		Fade.Update();
		ngui_interface.update();
		MyInput.Update();

		time += Time.deltaTime;

		if( updateFlag == true )
		{
			if( state == 0 )
			{
				// When the camera animation ends, the skybox is cleared and the next frame runs
				// state 1.
				if( cameraClass.IsPlay() == false )
				{
					cameraClass.Stop();
					state++;
					RenderSettings.skybox    = null;
				}
				if( 4.0f < time ){
					// Adds a quarter of the frame time, capped at 0.5: from time 4 the colour
					// reaches 0.5 about two seconds later, if the camera is still playing.
					m_color += ( Time.deltaTime / 4.0f );
					if( 0.5f < m_color ){
						m_color = 0.5f;
					}
					m_bg_MeshRender.materials[ 0 ].color = new Color( m_color,m_color,m_color,m_color );
				}
			}
			else if( state == 1 )
			{
				MySound.PlayBgm_RandomPlay();	// BGM再生

				ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_ALL,true );				// 操作説明
				ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_TIME,false );			// タイム
				ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_CHARGE,false );			// チャージ
				ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_BOM,false );			// ボム

				// Restores the scripts disabled in Awake and hides the UFO once the HUD is shown.
				UpdateDestroy();
				state++;
			}
			else if( state == 2 )
			{
				// テロップ処理中待ち
				if( ngui_interface.is_telop() == false ){
					time = 0.0f;
					state++;

					m_RefPC = GameManager.GetPlayerController();
					m_RefPC.StopAttack( true );
					// ステージ1のみ
					if( GameManager.GetStageNumber() != 0 ){
						state++;
						m_RefPC.StopAttack( false );
					}
				}
			}
			else if( state == 3 )
			{
				// チュートリアル生成
				if( m_TutorialScript == null ){
					// Built on the first state-3 frame; later frames update it until exit_result
					// reports done.
					GameObject tutorialClone = ( GameObject )GameObject.Instantiate( tutorialObject );
					m_TutorialScript = tutorialClone.GetComponent<ngui_tutorial>();
					m_TutorialScript.transform.parent = this.transform;				// 親子付け
					m_TutorialScript.Init_TutorialData();
					m_RefPC.IsTutorial = true;
				}else{
					// 更新
					m_TutorialScript.update();

					// チュートリアル処理終了
					if( m_TutorialScript.exit_result() == true ){
						Destroy( m_TutorialScript.gameObject );
						m_TutorialScript = null;
						m_RefPC.IsTutorial = false;
						state++;
					}
				}
			}
			else if( state == 4 )
			{
				// 開始待ち
					if( 0.5f < time ){
						updateFlag = false;
						enemyGenerator.SetActiveRecursively( true );
						MySound.PlayVoice_Start();

						ngui_interface.disp_music_plate( true );

						// Destroy takes effect at the end of the frame, so the lines after it
						// still run.
						Destroy( gameObject );

						// The background UV scaling starts only when CAPTURE_FLG is false.
						if( GameManager.CAPTURE_FLG == false ){
							BackGroundUVAnim Couniverse_01 = ( BackGroundUVAnim )GameObject.Find( "universe_01" ).GetComponent( "BackGroundUVAnim" );
							Couniverse_01.scale_start();
						}
					}
			}
		}

	}

	/*==================================================
	* @NAME : フェードの処理
  ==================================================*/
	private void OnGUI()
	{
		Fade.DrawGUI();
		return;
	}

	// 各自に適応した処理
	private void UpdateDestroy()
	{
		// オブジェクトの復帰
		for ( int i = 0; i < refActiveMonoScript.Length; i++ )
		{
			if ( refActiveMonoScript[i] != null )
			{
				refActiveMonoScript[i].enabled = true;
			}
		}

		// アニメーション用UFO非活性化
		GameObject ufoObject = GameObject.Find( "mothership_01" );
		// The UFO is deactivated only if the lookup finds it.
		if( ufoObject != null ){
			ufoObject.SetActiveRecursively( false );
		}
		// Cleared here; state 2 fetches the player controller afresh.
		m_RefPC = null;

		return;
	}

	/*==================================================
	* @NAME : NGUIを稼働させる
	* @ARG1 : 親オブジェクト
  ==================================================*/
	protected void NguiPauseOff( Transform parent )
	{
		// Same depth-first walk as in Pause: children are enabled before their parent, one
		// MonoBehaviour per object found by name.
		int child = parent.childCount;
		if (child == 0)
		{
			MonoBehaviour go = (MonoBehaviour)parent.gameObject.GetComponent("MonoBehaviour");
			if (go != null) go.enabled = true;
			return;
		}

		for (int i = 0; i < child; i++)
		{
			NguiPauseOff( parent.GetChild( i ) );
		}

		MonoBehaviour script = (MonoBehaviour)parent.gameObject.GetComponent("MonoBehaviour");
		if (script != null) script.enabled = true;
	}
}
