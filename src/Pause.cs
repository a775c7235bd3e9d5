/*
 * Freezes the game while a pause menu is open and routes its buttons. Awake saves Time.timeScale
 * and sets it to zero. It then disables every enabled MonoBehaviour except UISprite instances and
 * remembers them. After that it re-enables itself and the NGUI trees under "UI Root (2D)" and
 * "EquipUI" so the menu keeps working. Update checks, in priority order, a pending restart dialog,
 * an open config or status sub-menu, a resume in progress, a notice message and finally the menu
 * buttons. Resume, title and a confirmed restart call PauseOff, which restores the time scale and
 * the stored scripts, and then the object destroys itself.
 */
using UnityEngine;

// Pause Script.
public class Pause : MonoBehaviour
{
	/// <summary>
	/// Button ids are compared as ints in Update: PAUSE_OFF is 0 and the others count up from it,
	/// while -1 there means no button was pressed this frame.
	/// </summary>
	private enum BUTTON_TYPE : int
	{
		PAUSE_OFF = 0,
		TITLE,
		RESTART,
		CONFIG,
		STATUS,
		MAX
	}

	/// <summary>
	/// Time scale in force when the pause began; PauseOff writes it back, so Awake must read it
	/// before setting zero.
	/// </summary>
	private float					timeScale;
	/// <summary>
	/// Same length and indexing as the MonoBehaviour list found in Awake; a slot holds a script
	/// only if Awake disabled it, so sprites and scripts that were already disabled stay null and
	/// PauseOff leaves them alone.
	/// </summary>
	private MonoBehaviour[]			refActiveMonoScript;

	/// <summary>
	/// While true, Update handles sub-menus and buttons; a closing choice sets it false, which
	/// makes Update undo the pause in the same frame.
	/// </summary>
	private bool					updateFlag;

	private GameObject 				game_config_prefab = null;
	private GameObject 				game_status_prefab = null;
	private GameObject				game_config_obj    = null;
	private GameObject				game_status_obj    = null;
	private bool					notice_message_flg = false;

	private bool					www_flag = false;
	private int						www_seq = 0;

	/// <summary>
	/// True while the restart yes/no dialog is open; Update then polls script_dialog_window before
	/// anything else.
	/// </summary>
	private bool					flg_Restart_Dialog = false;
	private GameObject				Obj_Restart_Dlalog;
	private dialog_window  			script_dialog_window;

	private bool					resume_flag = false;

	/*==================================================
	* @NAME : NGUIを稼働させる
	* @ARG1 : 親オブジェクト
  ==================================================*/
	protected void NguiPauseOff( Transform parent )
	{
		// Walks the transform tree depth first, enabling the component found by the name
		// "MonoBehaviour" on each child before its parent; a leaf is handled by the early return.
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

	/*==================================================
	* @NAME : 初期化
  ==================================================*/
	private void Awake()
	{
		// Captured before zeroing so PauseOff can restore whatever speed was active, not just 1.
		timeScale = Time.timeScale;
		Time.timeScale = 0.0f;

		// 全ての「MonoBehaviourを継承した」UnityScriptオブジェクトを取得する
		MonoBehaviour[] scriptObjList = (MonoBehaviour[])FindObjectsOfType(typeof( MonoBehaviour ));
		// UISprite components are gathered separately so the loop below can leave them enabled.
		MonoBehaviour[] excludeList  = (MonoBehaviour[])FindObjectsOfType(typeof( UISprite ));
		refActiveMonoScript = new MonoBehaviour[ scriptObjList.Length ];

		int count = scriptObjList.Length;
		int exculeteCount = excludeList.Length;

		// UISpriteは除外
		for (int i = 0; i < count; ++i)
		{
			// 念のため
			bool flg = false;

			for (int j = 0; j < exculeteCount; ++j)
			{
				// Reference comparison against each sprite; with n scripts and m sprites this
				// makes up to n times m checks.
				if (scriptObjList[i] == excludeList[j])
				{
					flg = true;
					break;
				}
			}

			// 除外対策が実行されなかったので、処理を行う
			if (!flg && scriptObjList[i].enabled)
			{
				// スクリプトバックアップ
				refActiveMonoScript[i] = scriptObjList[i];
				// スクリプトのポーズを実行
				scriptObjList[i].enabled = false;
			}
		}

		// 自分自身を動かす
		MonoBehaviour pauseScript = (MonoBehaviour)gameObject.GetComponent( "MonoBehaviour" );

		// The loop above also disabled this component, so it is switched back on here or Update
		// would never run.
		pauseScript.enabled = true;
	
		// NGUIは動かす
		GameObject obj = GameObject.Find( "UI Root (2D)" );
		// Re-enables the UI hierarchies the menu needs after the blanket disable; both named
		// objects must exist in the scene.
		NguiPauseOff( obj.transform );
		obj = GameObject.Find( "EquipUI" );
		NguiPauseOff( obj.transform );

		// Sub-menu prefabs are loaded once here and instantiated when CONFIG or STATUS is pressed.
		game_config_prefab = ( GameObject )Resources.Load( "Prefab/Menu_Config",typeof( GameObject ) );
		game_status_prefab = ( GameObject )Resources.Load( "Prefab/Menu_Status",typeof( GameObject ) );

		updateFlag = true;
		notice_message_flg = false;

		return;
	}

	/*==================================================
	* @NAME : 告知メッセージが発生するかを通知
  ==================================================*/
	private bool Check_NoticeMessage()
	{
		// When a notice is pending, marks a dialog as active in GameManager and spawns the dialog
		// prefab; Update clears the flag once GameManager reports the dialog closed.
		if( notice_message_flg == true ){
			GameManager.Set_DialogActivece( true );
			GameObject Obj_Dlalog = ( GameObject )GameObject.Instantiate( Resources.Load("material/prefab/DialogWindow") );
			dialog_window dlg_obj = ( dialog_window )Obj_Dlalog.GetComponent( "dialog_window" );
			dlg_obj.SetMessage( "メッセージテスト０１" );
		}

		return	notice_message_flg;
	}

	private void ChangeCollision_BaseButton( bool flg )
	{
		// Turns the Panel colliders off while the restart dialog is up so the base menu cannot be
		// pressed behind it, and back on when it closes.
		Ngui_Lib.sprite_BoxCollider_Active( "Panel",flg );
	}
	/*==================================================
	* @NAME : メイン処理
  ==================================================*/
	private void Update () {
		if( flg_Restart_Dialog == true ){
			// GetResult gives 0 while the player has not answered, 1 for yes, and any other value
			// is treated as no.
			int tmp = script_dialog_window.GetResult();
			if( tmp == 0 ){
				return;
			}
				
		Debug.Log( "RESULT " + tmp );
				
			if( tmp == 1 ){	// はい
				int energy = PlayerData.GetInstance().Get( (int)PlayerData.PARAM.ENERGY );
				// A restart costs one energy, clamped at zero: 3 becomes 2, while 0 would become
				// -1 and is reset to 0.
				energy--;
				if( energy <= 0 ){
					energy = 0;
				}
				PlayerData.GetInstance().Set( (int)PlayerData.PARAM.ENERGY,energy );
				MySound.Play( MySound.SOUND_LIST.SE_DECIDE,MySound.SOUND_MENU.ONCE );
				GameManager.ChangeScene( "ReadyPlay" );
				GameManager.SetRestartFlag();

				// This path returns before the button handling that normally calls PauseOff, so it
				// restores the scripts itself.
				updateFlag = false;
				PauseOff();
				Destroy( gameObject );
				return;
			}else{	// いいえ
				ChangeCollision_BaseButton( true );
				flg_Restart_Dialog = false;
			}
		}

		if( updateFlag == true )
		{
			//gameConfig
			if( ( game_config_obj != null ) )
			{
				// While the config menu exists it takes every frame; once its GetStatus reports
				// done, it is destroyed and the pause info is shown again.
				ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_PAUSE,false );
				ngui_game_config ncap = ( ngui_game_config )game_config_obj.GetComponent( "ngui_game_config" );
				if( ncap.GetStatus() == true ){
					Destroy( game_config_obj ) ;
					game_config_obj = null ;
					ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_PAUSE,true );
				}
				return;
			}
			else if( ( game_status_obj != null ) )
			{
				// The status menu hides both the full info and the pause info, and on close shows
				// the return and pause info again.
				ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_ALL,false );
				ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_PAUSE,false );
				ngui_game_status ngs = ( ngui_game_status )game_status_obj.GetComponent( "ngui_game_status" );
				if( ngs.GetStatus() == true ){
					Destroy( game_status_obj );
					game_status_obj = null;
					ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_RETURN,true );
					ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_PAUSE,true );
				}
				return;
			}

			// Input and interface state are refreshed only when no sub-menu is open.
			MyInput.Update();
			ngui_interface.update();

			int buttonType = -1;

			// リジューム実行
			if( resume_flag == true )
			{
				// 広告表示中はリジューム実行しない
				if( MonoSingleton<ResumeMan>.instance.IsResume() )
				{
					// While ResumeMan reports a resume in progress, it is advanced each frame and
					// nothing else is handled.
					MonoSingleton<ResumeMan>.instance.UpdateResume();
					return;
				}
				// リジュームステータス正常終了待ち
				else
				{	
					// Once the resume is over, a failed network state runs the error action only
					// if NetworkUtility asks to quit on error; either way the flag clears and
					// buttons are handled from the next frame.
					if( !MonoSingleton<NetworkUtility>.instance.IsSuccess() )
					{
						if( MonoSingleton<NetworkUtility>.instance.IsQuitOnError() )
						{
							MonoSingleton<NetworkUtility>.instance.ExcuteOnError();
						}
					}

					resume_flag = false;
					return;
				}
			}

			// 告知メッセージ
			if( notice_message_flg == true ){
				// 閉じられたら消失(改修)
				if( GameManager.Get_DialogActivece() == false ){
					// Button input is ignored until the notice dialog is closed.
					notice_message_flg = false;
				}
				return;
			}

			// Only the first pressed button in this order counts for the frame.
			if( ngui_interface.press_menu_resume() == true ){
				buttonType = (int)BUTTON_TYPE.PAUSE_OFF;
			}else if( ngui_interface.press_button_title() == true ){
				buttonType = (int)BUTTON_TYPE.TITLE;
			}else if( ngui_interface.press_button_restart() == true ){
				buttonType = (int)BUTTON_TYPE.RESTART;
			}else if( ngui_interface.press_button_config() == true ){
				buttonType = (int)BUTTON_TYPE.CONFIG;
			}else if( ngui_interface.press_button_status() == true ){
				buttonType = (int)BUTTON_TYPE.STATUS;
			}

			if( buttonType != -1 )
			{
				switch( buttonType )
				{
					case (int)BUTTON_TYPE.PAUSE_OFF:
						MySound.Play( MySound.SOUND_LIST.SE_DECIDE,MySound.SOUND_MENU.ONCE );
						updateFlag = false;
						break;

					case (int)BUTTON_TYPE.TITLE:
						MySound.Stop();
						MySound.Play( MySound.SOUND_LIST.SE_DECIDE,MySound.SOUND_MENU.ONCE );
						
						GameManager.ChangeScene( "stage_select" );
						updateFlag = false;
						break;
						
					case (int)BUTTON_TYPE.RESTART:
						// Restart only opens a confirmation here; the energy cost and scene change
						// happen when Update reads a yes.
						ChangeCollision_BaseButton( false );
						flg_Restart_Dialog = true;
						Obj_Restart_Dlalog = new GameObject();
						Obj_Restart_Dlalog.name = "DIALOG_RESTART";
						script_dialog_window = Obj_Restart_Dlalog.AddComponent< dialog_window >();
						script_dialog_window.SetMode_YesNo( true );
						// English text uses font size 24 and Japanese 32; both use the same
						// height.
						if( PlayerData.flg_LanguageJapanese == false )
						{
							script_dialog_window.SetMessage( "Restart will one \nconsumes energy. \nAre you sure you want?" );
							script_dialog_window.SetSize( 24.0f );
							script_dialog_window.SetPosition_Height( 30.0f );
						}else{
							script_dialog_window.SetMessage( "RESTARTは\nエナジーを１消費します。\nよろしいですか?"  );
							script_dialog_window.SetSize( 32.0f );
							script_dialog_window.SetPosition_Height( 30.0f );
						}
						MySound.Play( MySound.SOUND_LIST.SE_DECIDE,MySound.SOUND_MENU.ONCE );
						break;

					case (int)BUTTON_TYPE.CONFIG:
						MySound.Play( MySound.SOUND_LIST.SE_DECIDE,MySound.SOUND_MENU.ONCE );
						Debug.Log( "BUTTON_TYPE.CONFIG" );
						// The spawned menu is picked up by the sub-menu branch near the top of
						// this block from the next frame on.
						game_config_obj = ( GameObject )GameObject.Instantiate( game_config_prefab );
						break;
					case (int)BUTTON_TYPE.STATUS:
						MySound.Play( MySound.SOUND_LIST.SE_DECIDE,MySound.SOUND_MENU.ONCE );
						Debug.Log( "BUTTON_TYPE.STATUS" );
						game_status_obj = ( GameObject )GameObject.Instantiate( game_status_prefab );
						break;
				}

				// Resume and title end the pause: scripts and time scale are restored before the
				// object is destroyed.
				if( updateFlag == false )
				{
					PauseOff();
					Destroy( gameObject );
				}
			}
		}
		return;
	}

	/*==================================================
	* @NAME : ポーズを終了
  ==================================================*/
	private void PauseOff()
	{
		// Depends on the time scale and script list that Awake recorded.
		Time.timeScale = timeScale;

		// バックアップしたスクリプトを再生状態に戻す	
		for (int i = 0; i < refActiveMonoScript.Length; i++)
		{
			if (refActiveMonoScript[i] != null)
			{
				refActiveMonoScript[i].enabled = true;
			}
		}

		ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_RETURN,true );

		return;
	}

	/*==================================================
	* @NAME : リジューム開始
	* @RETURN1 : void
  ==================================================*/
	public void StartResume()
	{
		// PAUSE非活性化
		this.enabled = false;

		// リジュームを実行
		resume_flag = true;
		// Update is disabled above, so resume_flag is acted on only after the component is enabled
		// again, for example by OnApplicationPause(false).
		MonoSingleton<ResumeMan>.instance.ReadyResume();
	}

	/*==================================================
	* @NAME : アプリケーションの一時停止
	* @ARG1 : true = 一時停止
	* @RETURN1 : void
  ==================================================*/
	private void OnApplicationPause( bool flag )
	{
		// Stops Update while the application is paused and turns it back on when it returns.
		enabled = !flag;
	}
}
