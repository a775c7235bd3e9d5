/*
 * Builds and runs the in-game heads-up display through static state only: init must run once
 * first, because it creates every sprite from one atlas and stores them in the static fields that
 * all other methods read. After that the game calls update each frame, which handles capture mode,
 * pause-menu input, the experience pop-up fade and the active telop animation, while other code
 * pushes values in through setters such as update_score, update_time and set_gauge. Button presses
 * are found by Ngui_Lib ray tests and matched by GameObject name, so the names given at creation
 * are part of the input contract. The continue telop runs a step machine that can open a store
 * purchase through Stg2StoreMan before reporting the player's choice through get_continue_result.
 */
using System;

using UnityEngine;

/// <summary>
/// The class keeps no per-instance data; apart from OnClick every member is static, so the attached
/// component instance itself holds nothing.
/// </summary>
public class ngui_interface : MonoBehaviour {
	/// <summary>
	/// STAGE and WARNING telops have their own animation paths in update_telop, CONTINUE waits on
	/// the continue dialog, and the remaining kinds share one fade in, hold, fade out cycle on
	/// telop_spr.
	/// </summary>
	public enum TELOP {
		READY,
		STAGECLEAR,
		GAMEOVER,
		TIMEOUT,
		SUCCEEDED,
		FAILED,
		WARNING,
		CONTINUE,
		STAGE,
	}
	
	public enum GAUGE {
		BLUE,
		CHARGE,
	}

	/// <summary>
	/// Selects which HUD group infomation_disp switches; INFO_ALL and INFO_RETURN cover nearly
	/// everything, and INFO_RETURN also rereads the player's state afterwards.
	/// </summary>
	public enum DISP_MODE {
		INFO_ALL,
		INFO_SCORE,
		INFO_CHARGE,

		INFO_BUTTON_C,
		INFO_BUTTON_F,
		INFO_BUTTON_P,
		INFO_BUTTON_B,
		INFO_BUTTON_CHARGE,
		
		INFO_TIME,
		INFO_PAUSE,
		INFO_TELOP,
		INFO_BOM,

		INFO_RETURN,
	}

//-------------------------------------------
	
	static UIAtlas m_atlas;
	static int cnt;
	
//-------------------------------------------

	static GameObject[] score_spr;
	/// <summary>
	/// score_spr and exp_spr each hold eight digit sprites, most significant first, that
	/// update_score and update_exp rename per digit.
	/// </summary>
	static GameObject[] exp_spr;
	static GameObject plate_score_spr;

	static GameObject base_top_spr;
	static GameObject base_bottom_spr;

	static GameObject button_comb_spr;
	static GameObject button_formation_spr;
	static GameObject button_pause_spr;
	static GameObject button_bom_spr;

	static GameObject plane_shied_spr;

	static GameObject plate_charge_spr;
	static GameObject gauge_b_spr;
	static GameObject gauge_c_spr;

	static GameObject[] icon_bom;

	static GameObject time_base_spr;
	static GameObject time_apostrophe_spr;
	/// <summary>
	/// Five slots: two minute digits, a separator at index 2, then two second digits; update_time
	/// skips index 2 and keeps the separator sprite there.
	/// </summary>
	static GameObject[] time_score;

	/// <summary>
	/// init fills indices 1 to 4 (restart, title, config, status); index 0 is left null, so every
	/// loop over this array starts at 1.
	/// </summary>
	static GameObject[] pause_plane_spr;

	static GameObject telop_spr;
	static GameObject[] yes_no_spr;
	static GameObject[] stage_spr;
	static GameObject[] telop_warning_spr;
	
	static GameObject[] exp_score_spr;

	static GameObject[] sub_weapon_spr;
	/// <summary>
	/// Base x and y scale of each sub_weapon_spr, captured in init so update_powerup_gauge_scale
	/// multiplies the originals by 0.7; repeated calls give the same size instead of shrinking
	/// further each time.
	/// </summary>
	static float[,] sub_weapon_spr_scale;
	/// <summary>
	/// Three rows of four: column 0 is the skill name, columns 1 to 3 the hundreds, tens and units
	/// digits of its value.
	/// </summary>
	static GameObject[,] sub_weapon_skill_spr;
	
	static GameObject[] stage_plane_spr;
	
	/// <summary>
	/// Seven entries, zeroed at creation and set to 512 by set_telop(WARNING); update_telop_warning
	/// places the letters from its own offset table instead.
	/// </summary>
	static float[] telop_warning_x;
	
	/// <summary>
	/// Read through is_pause; update runs check_pause_menu only while this is set.
	/// </summary>
	static bool pause_menu;
	/// <summary>
	/// Pause menu choice found on this call: 0 none, 1 resume, 2 restart, 3 title, 4 config, 5
	/// status; press_menu_resume and the press_button_restart, title, config and status queries
	/// compare against these codes.
	/// </summary>
	static int press_menu;
	static bool continue_result;

	/// <summary>
	/// telop_active, telop_mode, telop_time, telop_step and telop_alpha are shared by set_telop,
	/// set_telop_stage and the update_telop methods; telop_time grows by FADE_TIME per call rather
	/// than by frame time, so telop durations are counted in calls.
	/// </summary>
	static bool telop_active;
	static TELOP telop_mode;
	static float telop_time;
	static int telop_step;
	static float telop_alpha;

	/// <summary>
	/// Mouse position taken at the top of each update; check_pause_menu and check_touch_button cast
	/// their rays from it.
	/// </summary>
	static Vector3 touch_pos; 
	/// <summary>
	/// True places the bottom panel, pad buttons and music plate on the right side.
	/// </summary>
	static bool button_pos_change_flg = false;
	
	/// <summary>
	/// Fade value of the experience pop-up; below 0.01 the pop-up counts as hidden and
	/// popup_update_exp_disp does nothing.
	/// </summary>
	static float exp_disp_alpha;

	static bool store_seq_active = false;
	/// <summary>
	/// Step of check_continue_sequence: 0 open, 1 continue choice, 5 buy choice, 10 start purchase,
	/// 20 wait for the store, 30 success, 40 failure.
	/// </summary>
	static int store_sequence;
	/// <summary>
	/// Calls left before the buy dialog reacts to taps; set to 5 on entry from the continue choice
	/// and 10 on return from a failed purchase.
	/// </summary>
	static int delay;
	/// <summary>
	/// Counts down one per check_pause_menu call; set to 30 by pause and resume presses and to 60
	/// right after a dialog closes.
	/// </summary>
	static int pause_delay;
	
	static bool retina_window_flg;
	static bool retina_window2_flg;
	static bool mini_screen_flg;

	/// <summary>
	/// Returns the Ngui_Lib component that init adds; before init runs the static field is still
	/// null.
	/// </summary>
	public static Ngui_Lib GetNgui( ) {
		return ngui;
	}
	
	static bool m_IosStore_init = false;
	static float SCREEN_SCALE = 1.3f;
	static float TOUCH_OFFSET_POS = -260.0f;
	/// <summary>
	/// init sets SCREEN_SCALE to 1.0 and TOUCH_OFFSET_POS to -30. With FADE_TIME at 0.1, a telop
	/// fade of 0.5 takes about five to six calls.
	/// </summary>
	static float FADE_TIME = 0.1f;

	static GameObject[] dlg_window_parts;
	static GameObject[] dlg_window_message_num;
	
	static bool button_disp_flg = true;
	static GameObject music_plate_spr;
	
	/// <summary>
	/// When set, set_gauge and update_time hide their sprites and return without updating them;
	/// init clears it again.
	/// </summary>
	public static void set_disable_info(bool flg) {
		disable_info = flg;
	}
	
	static bool disable_info = false;
	
	//=============================================
	
	private static void reduction_sprite( GameObject obj, float offset_pos_x, float offset_pos_y,int no ){
		// Shrinks the object to 80% of its current scale, for example a 90x60 button becomes
		// 72x48.
		Vector3 scale = obj.transform.localScale;
		scale *= 0.8f;
		obj.transform.localScale = scale;
	}
	
//=======================================================

//コールバック関数はStaticにする

	static float[] telop_warinig_alpha;
	/// <summary>
	/// Per-sprite warning telop state, indexed like telop_warning_spr: 0 is the base plate, 1 to 7
	/// the letters. A letter's mode goes 0 waiting, 1 fading in, 2 held, 3 pausing, 4 fading out, 5
	/// done.
	/// </summary>
	static float[] telop_warinig_start_delay;
	static int[] telop_warinig_mode;
	static bool m_wakeup_store_manager;

	static Ngui_Lib ngui;
	/// <summary>
	/// double_tap_cnt, double_tap_time and double_tap_string hold the first hit of a pending double
	/// tap: its object name and the seconds left for a second hit.
	/// </summary>
	static int double_tap_cnt = 0;
	static float double_tap_time = 0.0f;
	static string double_tap_string = string.Empty;
	/// <summary>
	/// Set while GameManager reports an open dialog, so check_pause_menu can tell the first call
	/// after that dialog closes.
	/// </summary>
	static bool active_dialog;
	/// <summary>
	/// Last value given to disp_music_plate; infomation_disp uses it to decide whether the music
	/// plate may be shown.
	/// </summary>
	static bool disp_music_plate_flg;
	/// <summary>
	/// While true, update_telop_warning_SetAlpha rewrites the height stored in the atlas entry of
	/// each warning sprite in step with its alpha.
	/// </summary>
	static bool m_telop_uv_anim;
	/// <summary>
	/// Recomputed on each warning step-1 call: true while any letter has not yet reached mode 2,
	/// which keeps every letter from moving on to mode 3.
	/// </summary>
	static bool m_chk_flg2;
	public static void init() {
		disable_info = false;

		// The Ngui_Lib component goes on the object named Interface; the atlas is loaded before
		// anything else because every create helper and GetSprite lookup below reads m_atlas.
		GameObject interface_obj = GameObject.Find("Interface");
		ngui = interface_obj.AddComponent<Ngui_Lib>();
		ngui.init("material/gameinfo_atlas");
		m_atlas = ngui.get_Atlas();
		Ngui_Lib.Set_AB_Texture("gameinfo_atlas");
		
		GameObject camera_obj = GameObject.Find("Camera");
		Camera ngui_camera = camera_obj.GetComponent<Camera>( );
		ngui.setGuiCamera(ngui_camera);
		
		_CYBERIA.Ngui_interface_setGUICamerea(ngui_camera);	//ゲージ制御用のカメラ情報です
		
		float title_height = PlayerData.getTitle_OffsetHeight_Top();
		mini_screen_flg = false;
		SCREEN_SCALE = 1.0f;
		TOUCH_OFFSET_POS = -30.0f;

		mini_screen_flg = true;
		// Pad side comes from PlayerData entry 42 masked with CONFIG_PAD_POSITION_MASK; a non-zero
		// result anchors the bottom panel, buttons and music plate to the right.
		button_pos_change_flg = (PlayerData.GetInstance().Get( 42 ) & PlayerData.CONFIG_PAD_POSITION_MASK) != 0;

		int i;
		float height,width,init_pos_x,init_pos_y;
		float from_pos_x = -UnityEngine.Screen.width/2.0f;
		float end_pos_x = UnityEngine.Screen.width/2.0f;
		float start_pos_y = UnityEngine.Screen.height/2.0f;
		float end_pos_y = -UnityEngine.Screen.height/2.0f;
		float offsetX = 10.0f;
		float offsetY = -10.0f;
		
		// These array sizes are fixed and every loop in the class uses the same literal bounds (8
		// score digits, 5 time slots, 3 bomb icons, 8 warning sprites, 11 dialog parts, 3x4 skill
		// sprites), so a size changed here must be changed in those loops too.
		score_spr = new GameObject[8];
		exp_spr = new GameObject[8];
		
		time_score = new GameObject[5];
		pause_plane_spr = new GameObject[5];

		yes_no_spr = new GameObject[2];
		stage_spr = new GameObject[4];
		icon_bom = new GameObject[3];
		telop_warning_spr = new GameObject[8];
		telop_warning_x = new float[7];
		
		exp_score_spr = new GameObject[2];
		
		dlg_window_parts = new GameObject[11];
		dlg_window_message_num = new GameObject[3];
		sub_weapon_spr = new GameObject[4];
		sub_weapon_spr_scale = new float[4,2];
		
		stage_plane_spr = new GameObject[4];
		
		telop_warinig_alpha = new float[8];
		telop_warinig_start_delay = new float[8];
		telop_warinig_mode = new int[8];
		
		sub_weapon_skill_spr = new GameObject[3, 4];
//----------------------------------------------------------->

		height = m_atlas.GetSprite("num_0").outer.height;
		width = m_atlas.GetSprite("num_0").outer.width-2.0f;
		init_pos_x = 100.0f;

		Vector3 pos = new Vector3();
		pos.y = -4.0f;
		pos.z = 0.0f;
		for(i = 0; i < 8; ++i){
			pos.x = init_pos_x;
			score_spr[i] = new GameObject();
			ngui.create_sprite(score_spr[i],"score_spr"+i,"num_0",pos,0,Ngui_Lib.POS.TL);
			init_pos_x += width;
		}
		
		
		init_pos_x = 100.0f;
		// The experience row sits one glyph height plus 4 below the score row and starts at the
		// same x.
		pos.y -= height+4.0f;
		for(i = 0; i < 8; ++i){
			pos.x = init_pos_x;
			exp_spr[i] = new GameObject();
			ngui.create_sprite(exp_spr[i],"exp_spr"+i,"num_0",pos,0,Ngui_Lib.POS.TL);
			init_pos_x += width;
		}
//------------------------------------------------------------>
		//上画面

		pos.x = 0.0f;
		pos.y = 0.0f;
		pos.z = 1.0f;
		base_top_spr = new GameObject();
		ngui.create_sprite(base_top_spr,"base_top_spr","bg_top",pos,-2,Ngui_Lib.POS.TOP);

		Vector3 lpos = base_top_spr.transform.localPosition;
		lpos.z = 1;
		base_top_spr.transform.localPosition= lpos;

		//下画面

		pos.z = 0.0f;
		base_bottom_spr = new GameObject();
		height = m_atlas.GetSprite("bg_bottom").outer.height;
		// The bottom panel is drawn at three quarters of its atlas width and a fixed height of
		// 634; on the right side the x scale is negated, which mirrors the sprite.
		width = m_atlas.GetSprite("bg_bottom").outer.width*0.75f;
		pos.y = -150;
		if( button_pos_change_flg ){
			pos.x = 20.0f;
			ngui.create_sprite(base_bottom_spr,"base_bottom_spr","bg_bottom",pos,-2,Ngui_Lib.POS.R);
			base_bottom_spr.transform.localScale = new Vector3(-width,634.0f,0.0f);
		}else{
			pos.x = -20.0f;
			ngui.create_sprite(base_bottom_spr,"base_bottom_spr","bg_bottom",pos,-2,Ngui_Lib.POS.L);
			base_bottom_spr.transform.localScale = new Vector3(width,634.0f,0.0f);
		}

		//ショットボタン
		float SCALE;
		float y;
		SCALE = 0.0f; y = 190.0f;
		width = 68.0f;	//offset_y
		
		height = 10.0f;
		
		// offset_y (68) is the vertical step between pad buttons: formation at 0, combination at
		// -68, bomb at -170, and pause at -262 on the right panel or at -110 under the top-left
		// anchor on the left.
		float offset_y = width;
		if( button_pos_change_flg ){
			pos.x = 10.0f;
		}else{
			pos.x = -10.0f;
		}
		
		pos.y = offset_y * 0;
		button_formation_spr = new GameObject();
		if( button_pos_change_flg )
			ngui.create_sprite(button_formation_spr,"button_formation_spr","button_f",pos,0,Ngui_Lib.POS.R);
		else
			ngui.create_sprite(button_formation_spr,"button_formation_spr","button_f",pos,0,Ngui_Lib.POS.L);
		reduction_sprite( button_formation_spr, pos.x, pos.y, 4 );
		// The collider lets Ngui_Lib ray tests hit the button and report its GameObject name,
		// which the press_button_* checks compare against.
		Ngui_Lib.AddWidgetCollider(button_formation_spr);
		
		//コンビネーションボタン
		pos.y = offset_y * -1;
		button_comb_spr = new GameObject();
		if ( button_pos_change_flg )
			ngui.create_sprite(button_comb_spr,"button_comb_spr","button_c",pos,0,Ngui_Lib.POS.R);
		else
			ngui.create_sprite(button_comb_spr,"button_comb_spr","button_c",pos,0,Ngui_Lib.POS.L);
		reduction_sprite( button_comb_spr, pos.x, pos.y, 3 );
		Ngui_Lib.AddWidgetCollider(button_comb_spr);
		
		pos.y = offset_y * -2;
		
		pos.y = offset_y * -4 + 10;
		
		button_pause_spr = new GameObject();
		if ( button_pos_change_flg ){
			ngui.create_sprite(button_pause_spr,"button_pause_spr","button_p",pos,0,Ngui_Lib.POS.R);
		}else{
			pos.y = -110.0f;
			ngui.create_sprite(button_pause_spr,"button_pause_spr","button_p",pos,0,Ngui_Lib.POS.TL);
		}
		reduction_sprite( button_pause_spr, pos.x, pos.y, 2 );
		Ngui_Lib.AddWidgetCollider(button_pause_spr);
		
		//ボム起動ボタン
		pos.y = offset_y * -2.5f;
		button_bom_spr = new GameObject();
		if ( button_pos_change_flg )
			ngui.create_sprite(button_bom_spr,"button_bom_spr","button_b",pos,0,Ngui_Lib.POS.R);
		else
			ngui.create_sprite(button_bom_spr,"button_bom_spr","button_b",pos,0,Ngui_Lib.POS.L);
		reduction_sprite( button_bom_spr, pos.x, pos.y, 1 );
		Ngui_Lib.AddWidgetCollider(button_bom_spr);
		
		
		//スコアテキスト
		pos.x = 0.0f;
		pos.y = 0.0f;
		pos.x = 10.0f;
		pos.y = -4.0f;
		plate_score_spr = new GameObject();
		ngui.create_sprite(plate_score_spr,"plate_score_spr","plate_score",pos,0,Ngui_Lib.POS.TL);

		y = 28.0f;
		float mach_pos_y = start_pos_y+height;

		pos.x = -150.0f;
		pos.y = -4.0f;
		plane_shied_spr = new GameObject();
		ngui.create_sprite(plane_shied_spr,"plane_shied_spr","plate_shield",pos,0,Ngui_Lib.POS.TR);

		//チャージレベル

		pos.x = -10.0f;
		pos.y = -30.0f;
		plate_charge_spr = new GameObject();
		ngui.create_sprite(plate_charge_spr,"plate_charge_spr","plate_charge",pos,0,Ngui_Lib.POS.TR);

//----------------------------------------------------------------------->

		pos.x = -160.0f;
		pos.y = -10.0f;
		gauge_b_spr = new GameObject();
		ngui.create_sprite(gauge_b_spr,"gauge_b_spr","guarge_b",pos,1,Ngui_Lib.POS.TOP);

		pos.x = -150.0f;
		pos.y = -34.0f;
		gauge_c_spr = new GameObject();
		ngui.create_sprite(gauge_c_spr,"gauge_c_spr","guarge_c",pos,1,Ngui_Lib.POS.TOP);

		//ボムアイコン

		pos.x = -6.0f;
		pos.y = -114.0f;
		// Three bomb icons step 32 units leftwards under the top-right anchor: x = -6, -38, -70.
		for(i = 0; i < 3; ++i){
			icon_bom[i] = new GameObject();
			ngui.create_sprite(icon_bom[i],"icon_bom"+i,"icon_bom0",pos,0,Ngui_Lib.POS.TR);
			pos.x -= 32;
		}
		
		//タイムト
		pos.x = -165.0f;
		pos.y = -52.0f;
		time_base_spr = new GameObject();
		ngui.create_sprite(time_base_spr,"time_base_spr","plate_time",pos,0,Ngui_Lib.POS.TR);
		
		//タイム　アポストロフィ
		pos.x = 6.0f;
		time_apostrophe_spr = new GameObject();
		ngui.create_sprite(time_apostrophe_spr,"time_apostrophe_spr","plate_apost",pos,0,Ngui_Lib.POS.TR);

		//タイム
		init_pos_x = -100.0f;
		for(i = 0; i < 5; ++i){
			pos.x = init_pos_x;
			time_score[i] = new GameObject();
			if(i == 2){
				ngui.create_sprite(time_score[i],"time_score"+i,"stage_plane_num_con",pos,0,Ngui_Lib.POS.TR);
			}else{
				ngui.create_sprite(time_score[i],"time_score"+i,"stage_plane_num_0",pos,0,Ngui_Lib.POS.TR);
			}
			init_pos_x += 26.0f;
			if(i==1)
				init_pos_x -= 5.0f;
		}
		//ポーズ
		height = 100.0f;
		pos.x = -133.0f;
		pos.y = 230.0f;
		pos.y -= 50;

		pause_plane_spr[2] = new GameObject();
		create_button(pause_plane_spr[2],"pause_title_spr","pause_title",pos,2);
		Ngui_Lib.AddWidgetCollider(pause_plane_spr[2]);
		Ngui_Lib.Create_AnimButton(pause_plane_spr[2],1);

		pos.y -= height;
		pos.y -= 80;

		pause_plane_spr[1] = new GameObject();
		create_button(pause_plane_spr[1],"pause_restart_spr","pause_restart",pos,2);
		
		// When PlayerData entry 46 is zero the restart button gets no collider, so no ray can
		// report its name and check_pause_menu never sets code 2 from it; it is only dimmed to 0.2
		// alpha.
		int ad = PlayerData.GetInstance().Get(46);
		if(ad == 0){
			//ボタンが押せないとき
			Ngui_Lib.change_color_alpha( pause_plane_spr[1], 0.2f);
		}else{
			//ボタンが押せるとき
			Ngui_Lib.AddWidgetCollider(pause_plane_spr[1]);
		}
		Ngui_Lib.Create_AnimButton(pause_plane_spr[1],1);

		pos.y = 50;
		pos.y -= height;
		pos.y -= 50;
		pause_plane_spr[3] = new GameObject();
		create_button(pause_plane_spr[3],"pause_config_spr","pause_config",pos,2);
		Ngui_Lib.AddWidgetCollider(pause_plane_spr[3]);
		Ngui_Lib.Create_AnimButton(pause_plane_spr[3],1);
	
		pos.y -= height;
		pause_plane_spr[4] = new GameObject();
		create_button(pause_plane_spr[4],"pause_status_spr","pause_status",pos,2);
		Ngui_Lib.AddWidgetCollider(pause_plane_spr[4]);
		Ngui_Lib.Create_AnimButton(pause_plane_spr[4],1);

		//テロップ
		pos.x = -210.0f;
		pos.y = 0.0f;
		telop_spr = new GameObject();
		create_sprite(telop_spr,"telop_spr","telop_ready",pos,2);
		
		// Stage number telop: the label at x=-200, then three digits at x=40, 80 and 120, all at
		// y=60.
		init_pos_x = -200.0f;

		pos.x = init_pos_x;
		pos.y = 60.0f;
		stage_spr[0] = new GameObject();
		create_sprite(stage_spr[0],"stage_spr"+i,"stage_num_stage",pos,2);

		init_pos_x += 240.0f;
		for(i = 1; i < 4; ++i){
			pos.x = init_pos_x;
			pos.y = 60.0f;
			stage_spr[i] = new GameObject();
			// All three digits start as stage_num_0; set_telop_stage renames them.
			create_sprite(stage_spr[i],"stage_spr"+i,"stage_num_"+((i == 3)? 0:0),pos,2);
			init_pos_x += 40.0f;			
		}

		//ワーニング

		pos.x = -182.0f;
		pos.y = 0.0f;

		pos.x = 0.0f; 
		pos.y = 20.0f;
		telop_warning_spr[0] = new GameObject();
		create_sprite(telop_warning_spr[0],"telop_warning_spr"+0,"warning_base",pos,2);
		telop_warning_spr[0].SetActiveRecursively(false);
		
		// Seven warning letters from x=-180 in 58-unit steps; the base and the letters start
		// hidden, and update_telop_warning moves them to their display offsets.
		pos.x = -180.0f; 
		pos.y = 20.0f;
		for(i = 1; i < 8; ++i){
			telop_warning_spr[i] = new GameObject();
			create_sprite(telop_warning_spr[i],"telop_warning_spr"+i,"telop_warning_"+(i-1),pos,2);
			pos.x += 58.0f;
			telop_warning_x[i-1] = 0;
			telop_warning_spr[i].SetActiveRecursively(false);
		}

		//yes
		yes_no_spr[0] = new GameObject();
		create_sprite(yes_no_spr[0],"yes_no_spr"+0,"telop_continue_yes",pos,2);

		//no
		init_pos_x += 32.0f;
		pos.x = init_pos_x + 150.0f;
		pos.y = -50.0f;
		yes_no_spr[1] = new GameObject();
		create_sprite(yes_no_spr[1],"yes_no_spr"+1,"telop_continue_no",pos,2);

		// The experience pop-up is a plus sign at x=0 with one digit 46 units to its right, both
		// under the top-left anchor and hidden until popup_set_exp_disp.
		pos.x = 0; pos.y = -66.0f;
		exp_score_spr[0] = new GameObject();
		ngui.create_sprite(exp_score_spr[0],"exp_score_spr_0_"+i,"num_plus",pos,2,Ngui_Lib.POS.TL);
		pos.x += 46;
		exp_score_spr[1] = new GameObject();
		ngui.create_sprite(exp_score_spr[1],"exp_score_spr_1_"+i,"stage_num_0",pos,2,Ngui_Lib.POS.TL);

		exp_score_spr[0].SetActiveRecursively(false);
		exp_score_spr[1].SetActiveRecursively(false);
		exp_disp_alpha = 0.0f;
		
		const float SCREEN_HEIGHT = 120.0f;
		
		// Dialog parts are laid out around init_pos_y = 120*0.5 + 30 = 90: guides at 90 and -30,
		// message at 50, yes and no at y=-30 (x=-160 and 40), back at -10, price row at 10, title
		// at 120 and the lower message at 30.
		init_pos_y = SCREEN_HEIGHT*0.5f+30.0f;
		pos.x = init_pos_x;
		pos.y = init_pos_y;
		pos.z = 0.0f;
		dlg_window_parts[0] = new GameObject();
			// create_sprite_screen_ajust stretches the base and guide strips to the full screen
			// width.
			create_sprite_screen_ajust(dlg_window_parts[0],"dlg_window_parts","message_window_base",pos,3);

		pos.x = init_pos_x;
		pos.y = init_pos_y;
		pos.z = 0.0f;
		dlg_window_parts[1] = new GameObject();
			create_sprite_screen_ajust(dlg_window_parts[1],"dlg_window_parts","message_window_guide",pos,3);

		pos.x = init_pos_x;
		pos.y = init_pos_y-SCREEN_HEIGHT;
		pos.z = 0.0f;
		dlg_window_parts[2] = new GameObject();
			create_sprite_screen_ajust(dlg_window_parts[2],"dlg_window_parts","message_window_guide",pos,3);
		
		pos.x = init_pos_x + 8.0f;
		pos.y = init_pos_y - 40.0f;
		dlg_window_parts[3] = new GameObject();
		create_sprite(dlg_window_parts[3],"message_window0","plate_message0",pos,4);
		// centering_sprite resets local x to 0, so the message, back button, title and lower
		// message sit on the panel's centre line whatever x they were created with.
		centering_sprite(dlg_window_parts[3]);

		init_pos_x = -60.0f;
		pos.x = init_pos_x - 100.0f;
		pos.y = init_pos_y-120.0f;
		dlg_window_parts[4] = new GameObject();
		create_sprite(dlg_window_parts[4],"message_window4","telop_continue_yes",pos,4);
		Ngui_Lib.AddWidgetCollider(dlg_window_parts[4]);
		
		pos.x = init_pos_x + 100.0f;
		pos.y = init_pos_y-120.0f;
		dlg_window_parts[5] = new GameObject();
		create_sprite(dlg_window_parts[5],"message_window5","telop_continue_no",pos,4);
		Ngui_Lib.AddWidgetCollider(dlg_window_parts[5]);

		pos.x = 0.0f;
		pos.y = init_pos_y-100.0f;
		dlg_window_parts[6] = new GameObject();
		create_sprite(dlg_window_parts[6],"message_window6","button_back",pos,4);
		centering_sprite(dlg_window_parts[6]);
		Ngui_Lib.AddWidgetCollider(dlg_window_parts[6]);

		pos.x = -200.0f;
		pos.y = init_pos_y-80.0f;
		dlg_window_parts[7] = new GameObject();
		create_sprite(dlg_window_parts[7],"message_window7","plate_buy100exp",pos,4);

		pos.x = 120.0f;
		pos.y = init_pos_y-80.0f;
		dlg_window_parts[8] = new GameObject();
		create_sprite(dlg_window_parts[8],"message_window8","plate_yen",pos,4);

		pos.x = 70.0f;
		for(i = 0; i < 2; ++i){
			pos.y = init_pos_y-80.0f;
			pos.z = 0.0f;
			dlg_window_message_num[i] = new GameObject();
			create_sprite(dlg_window_message_num[i],"message_window8","message_num_0",pos,4);
			pos.x += 20.0f;
		}

		pos.x = 0.0f;
		pos.y = init_pos_y+30.0f;
		dlg_window_parts[9] = new GameObject();
		create_sprite(dlg_window_parts[9],"message_window9","telop_continue",pos,4);
		centering_sprite(dlg_window_parts[9]);

		pos.x = 0.0f;
		pos.y = init_pos_y-60.0f;
		dlg_window_parts[10] = new GameObject();
		create_sprite(dlg_window_parts[10],"message_window10","plate_message4",pos,4);
		centering_sprite(dlg_window_parts[10]);

		// Every dialog part starts hidden; dialog_wakeup shows only the subset a dialog needs.
		dialog_wakeup(DIALOG.CLEAR);

//---------------------------------------------------
		height = -45.0f;
		pos.x = 0.0f;
		pos.y = height;
		sub_weapon_spr[0] = new GameObject();
		ngui.create_sprite(sub_weapon_spr[0],"sub_weapon_spr0","pw_guide",pos,4,Ngui_Lib.POS.TOP);
		
		// The item icon is shrunk to 0.8 of its atlas size before the base scales are recorded
		// below, so its stored base already includes that reduction.
		pos.x = -210.5f;
		pos.y = -52.0f;
		sub_weapon_spr[1] = new GameObject();
		ngui.create_sprite(sub_weapon_spr[1],"sub_weapon_spr1","pw_item0",pos,4,Ngui_Lib.POS.TOP);
		Vector3 lscale = sub_weapon_spr[1].transform.localScale;
		lscale *= 0.8f;
		sub_weapon_spr[1].transform.localScale = lscale;
		
		pos.x = -120.0f;
		pos.y = height-13.0f;
		sub_weapon_spr[2] = new GameObject();
		ngui.create_sprite(sub_weapon_spr[2],"sub_weapon_spr2","pw_name_0",pos,4,Ngui_Lib.POS.TOP);

		pos.x = -130.0f;
		pos.y = height-40.0f;
		sub_weapon_spr[3] = new GameObject();
		ngui.create_sprite(sub_weapon_spr[3],"sub_weapon_spr3","level0",pos,4,Ngui_Lib.POS.TOP);

		for(i = 0; i < 4; ++i){
			sub_weapon_spr_scale[i,0] = sub_weapon_spr[i].transform.localScale.x;
			sub_weapon_spr_scale[i,1] = sub_weapon_spr[i].transform.localScale.y;
		}
		
		// Skill rows start at y=-70 and move down 11 per row (-70, -81, -92); in each row the name
		// sits at x=-24 and the digits at 10, 20 and 30. All four sprites of a row share the name
		// sub_weapon_skill_spr plus the row index.
		height = -60.0f;
		for(i = 0; i < 3; ++i){
			sub_weapon_skill_spr[i, 0] = new GameObject();
			pos.x = -24.0f;
			pos.y = height-10.0f;
			ngui.create_sprite(sub_weapon_skill_spr[i,0],"sub_weapon_skill_spr"+i,"skill_name"+i,pos,4,Ngui_Lib.POS.TOP);
			pos.x = 10.0f;
			for(int j = 1; j < 4; ++j){
				sub_weapon_skill_spr[i,j] = new GameObject();
				ngui.create_sprite(sub_weapon_skill_spr[i,j],"sub_weapon_skill_spr"+i,"num_s0",pos,4,Ngui_Lib.POS.TOP);
				pos.x += 10.0f;
			}
			height -= 11.0f;
		}
		// Set_SkillParam writes into the skill and weapon sprites, so it can only run after they
		// exist.
		Set_SkillParam();

		//----------------------------------------------------------- ステージ数
		height = -98.0f;
		pos.x = -50.0f;
		pos.y = height+10.0f;
		for(i = 1; i < 4; ++i){
			stage_plane_spr[i] = new GameObject();
			ngui.create_sprite(stage_plane_spr[i],"stage_plane_spr"+i,"stage_plane_num_0",pos,0,Ngui_Lib.POS.TR);
			pos.x += 24.0f;
		}
		
		pos.x = -85.0f;
		pos.y = height;
		
		stage_plane_spr[0] = new GameObject();
		ngui.create_sprite(stage_plane_spr[0],"stage_plane_spr0","stage_plane_bg",pos,0,Ngui_Lib.POS.TR);
		pos.x = 0.0f;
		pos.y = offset_y * -4 - 30;

		music_plate_spr = new GameObject();

		// The plate sprite name comes from the number of the BGM playing now. With PlayerData
		// entry 47 non-zero the plate is anchored to a bottom corner at y=2, otherwise to the side
		// at y = 68*-4 - 30 = -302.
		int play_no = MySound.PlayBgm_GetPlayNumber();
		if( PlayerData.GetInstance().Get(47) != 0 ){
			pos.y = 2.0f;
			if( button_pos_change_flg ){
				ngui.create_sprite(music_plate_spr,"music_plate_spr","music_plate"+play_no,pos,0,Ngui_Lib.POS.BR);
			}else{
				ngui.create_sprite(music_plate_spr,"music_plate_spr","music_plate"+play_no,pos,0,Ngui_Lib.POS.BL);
			}

		}else{
			if( button_pos_change_flg ){
				ngui.create_sprite(music_plate_spr,"music_plate_spr","music_plate"+play_no,pos,0,Ngui_Lib.POS.R);
			}else{
				ngui.create_sprite(music_plate_spr,"music_plate_spr","music_plate"+play_no,pos,0,Ngui_Lib.POS.L);
			}
		}
		
		// Initial HUD state: timer and telop hidden, pause buttons shown, blue gauge at 5 and
		// charge at 100; update hides the pause buttons again on its first call while not paused.
		infomation_disp(DISP_MODE.INFO_TIME,false);
		infomation_disp(DISP_MODE.INFO_PAUSE,true);
		infomation_disp(DISP_MODE.INFO_TELOP,false);
		set_gauge(GAUGE.BLUE,5);
		set_gauge(GAUGE.CHARGE,100);
		
//-------------------------ストア

		m_IosStore_init = false;
		if(m_IosStore_init){
			store_sequence = 0;
		}

		// These fields are static and keep their values from any earlier init in the same run, so
		// the pause, store and telop state is reset here.
		pause_menu = false;
		press_menu = 0;
		store_seq_active = false;
		store_sequence = 0;
		m_wakeup_store_manager = false;
		telop_active = false;
		telop_mode = TELOP.READY;
		telop_time = 0;
		telop_step = 0;
		//----------------------------

		int buff;
		update_powerup_gauge();

		PlayerData pd = PlayerData.GetInstance();
		buff = pd.Get( 42 );
		// The pad position setting is read again here; it was already applied when the buttons were built.
		// Change_ButtonPos then reparents them to the panel on the chosen side.
		if( (buff & PlayerData.CONFIG_PAD_POSITION_MASK) != 0){
			button_pos_change_flg = true;
		}else{
			button_pos_change_flg = false;
		}
		Change_ButtonPos(button_pos_change_flg);

		//---------------------
		int bomb_type = PlayerData.GetInstance().Get( 49 );
		if(bomb_type > 4)
			bomb_type = 0;
		for( i = 0; i < 3; ++i ){
			UISprite uv = (UISprite)(object)icon_bom[i].GetComponent("UISprite");
			uv.spriteName = "icon_bom"+bomb_type;
		}
		
		// The music plate starts hidden and its stored flag cleared.
		disp_music_plate(false);
		
		AdBannerObserver.Enable();
		AdBannerObserver.Show();
		AdBannerObserver.Set_IconAd_MaskFlg(false);
		
	}
	
	/// <summary>
	/// Adds a UISprite under the object named Panel, sizes it to its atlas entry and treats vec as
	/// the top-left corner, placing the centre half a width right and half a height down. Example:
	/// a 40x20 sprite at vec (-210, 0) is centred at (-190, -10).
	/// </summary>
	private static void create_sprite(GameObject obj,string name,string spr_name,Vector3 vec,int depth){
		obj.name = name;
		obj.AddComponent<UISprite>();
		obj.transform.parent = GameObject.Find("Panel").transform;
		obj.layer = LayerMask.NameToLayer("GUI");
		UISprite sprite = (UISprite)(object)obj.GetComponent("UISprite");
		sprite.atlas = m_atlas;
		sprite.spriteName = spr_name;
		sprite.depth = depth;
		obj.transform.position  = new Vector3(0.0f,0.0f,0.0f);
		float height = m_atlas.GetSprite(spr_name).outer.height;
		float width = m_atlas.GetSprite(spr_name).outer.width;
		obj.transform.localScale = new Vector3(width,height,0.0f);
		Vector3 obj_pos = new Vector3(vec.x+width/2,vec.y-height/2,0.0f);
		obj.transform.localPosition = obj_pos;

	}

	/// <summary>
	/// Resizes a gauge bar so its left edge stays at x=99 while its width follows the value. BLUE
	/// divides num by the full life, PLAYER_LIFE_INIT plus PlayerData's LIFE_UP entry: with full
	/// life 5 and num 3 the bar is 0.6*137 = 82.2 wide and centred at 99 + 41.1 = 140.1. CHARGE
	/// treats num as a percentage: 50 gives a 68.5-wide bar centred at 133.25, y = -42.
	/// </summary>
	public static void set_gauge(GAUGE mode,int num) {
		PlayerController pl = GameManager.GetPlayerController();
		
		GameObject obj;
		UISprite sprite = null;
		float size;

		float SCREEN_WIDTH = 137.0f;
		float SCREEN_HEIGHT = 12.0f;
		float SCREEN_OFFSET_Y = UnityEngine.Screen.height/2.0f;

		float ADD_OFFSET_X = 105.0f;
		float ADD_OFFSET_Y = SCREEN_OFFSET_Y-20.0f;

		ADD_OFFSET_X = 99.0f;
		ADD_OFFSET_Y = -25.0f;
		
		float y_size = 18;
		
		// With info disabled both bars are hidden and neither scale, position nor colour is
		// touched.
		if( disable_info ){
			gauge_b_spr.SetActiveRecursively(false);
			gauge_c_spr.SetActiveRecursively(false);
			return;
		}


		
		switch(mode) {
		case GAUGE.BLUE:
			gauge_b_spr.SetActiveRecursively(true);
			obj = gauge_b_spr;
			
			int Gage_Normal = GameManager.PLAYER_LIFE_INIT + PlayerData.GetInstance().Get( (int)PlayerData.TYPE.LIFE_UP );
			
			size = ((float)(num)/Gage_Normal)*SCREEN_WIDTH;
			obj.transform.localScale = new Vector3(size,SCREEN_HEIGHT,0.0f);
			Vector3 lpos = new Vector3();
			lpos.x = ADD_OFFSET_X + size*0.5f;
			lpos.y = ADD_OFFSET_Y - y_size*0.0f;
			lpos.z = 0.0f;
			obj.transform.localPosition = lpos;

			sprite = (UISprite)(object)obj.GetComponent("UISprite");
			sprite.spriteName = "guarge_b";
			_CYBERIA.NGUI_GaugeColCtrl( sprite, num );

			
			break;
		case GAUGE.CHARGE:
			// The charge bar is visible only in slash mode, but its size and position are still
			// updated when hidden.
			if( pl.getSlashMode() == false ){
				gauge_c_spr.SetActiveRecursively(false);
			}else{
				gauge_c_spr.SetActiveRecursively(true);
			}

			obj = gauge_c_spr;
			int buff = num;
			
			size = ((float)(buff)/100f)*SCREEN_WIDTH;
			obj.transform.localScale = new Vector3(size,SCREEN_HEIGHT,0.0f);
			
			// With the retina flag the charge bar moves 3 right and 3 down.
			if( retina_window_flg  ){
				ADD_OFFSET_X += 3.0f;
				ADD_OFFSET_Y -= 3.0f;
			}
			
			Vector3 lpos2 = new Vector3();
			lpos2.x = ADD_OFFSET_X+size*0.5f;
			lpos2.y = ADD_OFFSET_Y - 17;
			lpos2.z = 0.0f;
			obj.transform.localPosition = lpos2;

			break;
		}
		
	}
	
	
	//---------------------------


	private static void create_sprite_screen_ajust(GameObject obj,string name,string spr_name,Vector3 vec,int depth){
		// Like create_sprite but as wide as the screen, and vec.y counts as the top edge only when
		// the sprite would then lie above y=0; otherwise it counts as the bottom edge. Example
		// with height 60: vec.y=100 gives a centre of 70, vec.y=20 gives 50.
		obj.name = name;
		obj.AddComponent<UISprite>();
		obj.transform.parent = GameObject.Find("Panel").transform;
		obj.layer = LayerMask.NameToLayer("GUI");
		UISprite sprite = (UISprite)(object)obj.GetComponent("UISprite");
		sprite.atlas = m_atlas;
		sprite.spriteName = spr_name;
		sprite.depth = depth;
		obj.transform.position  = new Vector3(0.0f,0.0f,0.0f);
		float height = m_atlas.GetSprite(spr_name).outer.height;
		float width = UnityEngine.Screen.width;
		obj.transform.localScale = new Vector3(width,height,0.0f);
		Vector3 obj_pos;
		if( vec.y-height/2.0f > 0)
			obj_pos = new Vector3(vec.x+width/2,vec.y-height/2,0.0f);
		else
			obj_pos = new Vector3(vec.x+width/2,vec.y+height/2,0.0f);
		obj.transform.localPosition = obj_pos;

	}

	/// <summary>
	/// Same placement rule as create_sprite_screen_ajust but with a fixed width of 100.
	/// </summary>
	private static void create_sprite_gauge(GameObject obj,string name,string spr_name,Vector3 vec,int depth){
		obj.name = name;
		obj.AddComponent<UISprite>();
		obj.transform.parent = GameObject.Find("Panel").transform;
		obj.layer = LayerMask.NameToLayer("GUI");
		UISprite sprite = (UISprite)(object)obj.GetComponent("UISprite");
		sprite.atlas = m_atlas;
		sprite.spriteName = spr_name;
		sprite.depth = depth;
		obj.transform.position  = new Vector3(0.0f,0.0f,0.0f);
		float height = m_atlas.GetSprite(spr_name).outer.height;
		float width = 100.0f;
		obj.transform.localScale = new Vector3(width,height,0.0f);
		Vector3 obj_pos;
		if( vec.y-height/2.0f > 0)
			obj_pos = new Vector3(vec.x+width/2,vec.y-height/2,0.0f);
		else
			obj_pos = new Vector3(vec.x+width/2,vec.y+height/2,0.0f);
		obj.transform.localPosition = obj_pos;
	}

	/// <summary>
	/// Reads the equipped weapon's box entry from PlayerData and shows its type icon, type name and
	/// level, then fills the skill rows. Table entries 2 to 9 hold eight skill values; each
	/// non-zero one takes the next row, the sprite name uses the skill's index while the row is the
	/// count of earlier non-zero skills, and the value is split into three digits, e.g. 125 gives
	/// 1, 2, 5 and 7 gives 0, 0, 7.
	/// </summary>
	private static void Set_SkillParam(){
		PlayerData pl = PlayerData.GetInstance();
		int no = pl.getPlayerEquipWeapon();
		Debug.Log( "weapon_no "+no);
		UISprite sprite;

		int box_no = pl.weapon_box_Contents_Get(no);
		int type = pl.weapon_getType(box_no);
		int lv = pl.weapon_getLevel( box_no );
		int[] buff = pl.weapon_getTable( box_no );
		Debug.Log("Set_SkillParam TYPE "+type+" LEVEL "+lv+" ::: "+no);
		
		sprite = (UISprite)(object)sub_weapon_spr[1].GetComponent("UISprite");
		sprite.spriteName = "pw_item"+type;

		sprite = (UISprite)(object)sub_weapon_spr[2].GetComponent("UISprite");
		sprite.spriteName = "pw_name_"+type;

		float height2 = m_atlas.GetSprite(sprite.spriteName).outer.height;
		float width2 = m_atlas.GetSprite(sprite.spriteName).outer.width;
		// The name sprite is resized to its new atlas entry, so a different name shows at its own
		// atlas size; the icon and level keep their creation scale.
		sub_weapon_spr[2].transform.localScale = new Vector3(width2,height2,0.0f);
			
		sprite = (UISprite)(object)sub_weapon_spr[3].GetComponent("UISprite");
		sprite.spriteName = "level"+lv;
			
		int i,j,cnt = 0,buff2;
		// Every row is hidden first, so rows past the number of non-zero skills stay hidden.
		for(i = 0; i < 3; ++i){
			for(j = 0; j < 4; ++j)
				sub_weapon_skill_spr[i,j].SetActiveRecursively(false);
		}

		for(i = 0; i < 8; ++i){
			buff2 = buff[i+2];
			if(buff2 == 0)
				continue;

			for(j = 0; j < 4; ++j)
				sub_weapon_skill_spr[cnt,j].SetActiveRecursively(true);

			sprite = (UISprite)(object)sub_weapon_skill_spr[cnt,0].GetComponent("UISprite");
			sprite.spriteName = "skill_name"+i;
			
			j = buff2 / 100;
			sprite = (UISprite)(object)sub_weapon_skill_spr[cnt,1].GetComponent("UISprite");
			sprite.spriteName = "num_s"+j;
			
			buff2 %= 100; j = buff2/10;
			sprite = (UISprite)(object)sub_weapon_skill_spr[cnt,2].GetComponent("UISprite");
			sprite.spriteName = "num_s"+j;

			buff2 %= 10; j = buff2;
			sprite = (UISprite)(object)sub_weapon_skill_spr[cnt,3].GetComponent("UISprite");
			sprite.spriteName = "num_s"+j;
			cnt++;
		}
	}


	/// <summary>
	/// Same placement rule as create_sprite_screen_ajust, but sized to the atlas entry; init uses
	/// it for the pause menu buttons.
	/// </summary>
	private static void create_button(GameObject obj,string name,string spr_name,Vector3 vec,int depth){
		obj.name = name;
		obj.AddComponent<UISprite>();
		obj.transform.parent = GameObject.Find("Panel").transform;
		obj.layer = LayerMask.NameToLayer("GUI");
		UISprite sprite = (UISprite)(object)obj.GetComponent("UISprite");
		sprite.atlas = m_atlas;
		sprite.spriteName = spr_name;
		sprite.depth = depth;
		obj.transform.position  = new Vector3(0.0f,0.0f,0.0f);
		float height = m_atlas.GetSprite(spr_name).outer.height;
		float width = m_atlas.GetSprite(spr_name).outer.width;
		obj.transform.localScale = new Vector3(width,height,0.0f);
		Vector3 obj_pos;
		if( vec.y-height/2.0f > 0)
			obj_pos = new Vector3(vec.x+width/2,vec.y-height/2,0.0f);
		else
			obj_pos = new Vector3(vec.x+width/2,vec.y+height/2,0.0f);
		obj.transform.localPosition = obj_pos;

	}

	/// <summary>
	/// Sets local x to width/2 - width/2, which is 0, so the sprite is centred horizontally on its
	/// panel while y and z are kept.
	/// </summary>
	private static void centering_sprite(GameObject obj) {
		// スプライトの中心位置を調整する
		Vector3 pos;
		UISprite sprite = (UISprite)(object)obj.GetComponent("UISprite");
		float width = m_atlas.GetSprite(sprite.spriteName).outer.width;
		pos = obj.transform.localPosition;
		pos.x = width/2.0f - width/2.0f;
		obj.transform.localPosition = pos;
	}
    
	/// <summary>
	/// Only clears the static pause flag, the same effect press_menu_resume has on resume.
	/// </summary>
	void OnClick ()
	{
		Debug.Log("event_tap_button");
		pause_menu = false;
    }

	/// <summary>
	/// Splits score into eight decimal digits, most significant first, by dividing by each place
	/// value and keeping the remainder. Example: 1234567 gives 0,1,2,3,4,5,6,7. Only 0 to 99999999
	/// fits, since a larger value leaves a first quotient above 9.
	/// </summary>
	public static void update_score(int score) {
		UISprite sprite;
		int i;
		int buff = score;
		int num;
		int[] deta = new int[]{10000000,1000000,100000,10000,1000,100,10,1};
		for(i = 0; i < 8; ++i){
			num = buff / deta[i];
			buff = buff % deta[i];
			sprite = (UISprite)(object)score_spr[i].GetComponent("UISprite");
			sprite.spriteName = "num_"+num;
		}
	}
	
	
	/// <summary>
	/// Same eight-digit split as update_score, written to the experience row.
	/// </summary>
	public static void update_exp(int score) {
		UISprite sprite;
		int i;
		int buff = score;
		int num;
		int[] deta = new int[]{10000000,1000000,100000,10000,1000,100,10,1};
		for(i = 0; i < 8; ++i){
			num = buff / deta[i];
			buff = buff % deta[i];
			sprite = (UISprite)(object)exp_spr[i].GetComponent("UISprite");
			sprite.spriteName = "num_"+num;
		}
	}
	
	
	/// <summary>
	/// num only chooses between hiding every icon (0) and showing; how many show comes from the
	/// player's getBomNum. Example: a non-zero num with getBomNum 2 shows icons 0 and 1 and hides
	/// icon 2.
	/// </summary>
	public static void update_bom_num(int num) {
		PlayerController pl = GameManager.GetPlayerController();
		int i;
		if(num == 0){
			for(i = 0; i < 3; ++i)
				icon_bom[i].SetActiveRecursively(false);
		}else{
			for(i = 0; i < 3; ++i){
				
				if( i < pl.getBomNum() )
					icon_bom[i].SetActiveRecursively(true);
				else
					icon_bom[i].SetActiveRecursively(false);
			}
		}
	}

	/// <summary>
	/// Splits the value by 60 and packs it as MMSS, then writes digits into slots 0, 1, 3 and 4;
	/// the place table repeats 100 for the separator slot, which is skipped. Example: 125 becomes
	/// 2*100 + 5 = 205, shown as 0 2 : 0 5.
	/// </summary>
	public static void update_time(int time) {
		int i;
		if( disable_info ){
			for(i = 0; i < 5; ++i)
				time_score[i].SetActiveRecursively(false);
			return;
		}
	
		UISprite sprite;
		int buff = time;
		int num;
		int[] deta = new int[]{1000,100,100,10,1};
		if(buff > 9999)
			buff = 9999;
		buff = buff/60*100+buff%60;
		for(i = 0; i < 5; ++i){
			if(i == 2)
				continue;

			num = buff / deta[i];
			buff = buff % deta[i];
			sprite = (UISprite)(object)time_score[i].GetComponent("UISprite");
			sprite.spriteName = "stage_plane_num_"+num;
		}
	}

	/// <summary>
	/// Writes a four-digit value into time_score slots 0 to 3, including the separator slot 2,
	/// after clamping it to 9999. The recombination by 100 leaves a non-negative value as it is, so
	/// 1234 shows as 1, 2, 3, 4.
	/// </summary>
	public static void update_fps(int time) {
		
		int i;
		UISprite sprite;
		int buff = time;
		int num;
		int[] deta = new int[]{1000,100,10,1};
		
		if(buff > 9999)
			buff = 9999;
		buff = buff/100*100+buff%100;
		for(i = 0; i < deta.Length; ++i){
			num = buff / deta[i];
			buff = buff % deta[i];
			sprite = (UISprite)(object)time_score[i].GetComponent("UISprite");
			sprite.spriteName = "stage_plane_num_"+num;
		}
}
	
	/// <summary>
	/// Sets each sub-weapon sprite to 0.7 of the base scale stored in init, so calling it more than
	/// once gives the same size.
	/// </summary>
	public static void update_powerup_gauge_scale() {
		int i;
		
		Vector3 scale;
		for(i = 0; i < 4; ++i){
			scale.x = sub_weapon_spr_scale[i,0];
			scale.y = sub_weapon_spr_scale[i,1];
			scale.z = 0.0f;
			scale *= 0.7f;
			sub_weapon_spr[i].transform.localScale = scale;
		}
	}

	public static void update_powerup_gauge() {
		int i = GameManager.GetWeapon();
		float deta = GameManager.GetWeapon_NextLevel_Ratio(i);
		deta *= 228;
	}
	
	/// <summary>
	/// Switches HUD groups by mode with SetActiveRecursively. Some sprites are forced off whatever
	/// flg is: every mode that touches the combination or bomb button hides it.
	/// </summary>
	public static void infomation_disp(DISP_MODE mode,bool flg) {
		int i;
		switch(mode){
		case DISP_MODE.INFO_ALL:
			for(i = 0; i < 8; ++i){
				score_spr[i].SetActiveRecursively(flg);
				exp_spr[i].SetActiveRecursively(flg);
			}
			plate_score_spr.SetActiveRecursively(flg);
			
			base_top_spr.SetActiveRecursively(flg);
			base_bottom_spr.SetActiveRecursively(flg);
			
				// button_disp_flg chooses between two layouts: when set, the formation and pause
				// buttons, long-tap effect and tutorial message follow flg and the bomb icons are
				// off; when clear, all four buttons and both effects are off and the bomb icons
				// follow flg.
				if(!button_disp_flg) {
				button_comb_spr.SetActiveRecursively(false);
				button_formation_spr.SetActiveRecursively(false);
				button_pause_spr.SetActiveRecursively(false);
				button_bom_spr.SetActiveRecursively(false);
				_CYBERIA.Ngui_interface_setActiveLongTapEfc( false );	//LongTapEfcを表示しないで光弾をチャージしないで打つ
				_CYBERIA.Ngui_interface_setTutorialMes( false );
				icon_bom[0].SetActiveRecursively( flg );
				icon_bom[1].SetActiveRecursively( flg );
				icon_bom[2].SetActiveRecursively( flg );
			}else {
				button_comb_spr.SetActiveRecursively(false);
				button_formation_spr.SetActiveRecursively(flg);
				button_pause_spr.SetActiveRecursively(flg);
				button_bom_spr.SetActiveRecursively(false);
				_CYBERIA.Ngui_interface_setActiveLongTapEfc(flg);
				_CYBERIA.Ngui_interface_setTutorialMes( flg );
				icon_bom[0].SetActiveRecursively( false );
				icon_bom[1].SetActiveRecursively( false );
				icon_bom[2].SetActiveRecursively( false );
			}
			plane_shied_spr.SetActiveRecursively(flg);
			
			plate_charge_spr.SetActiveRecursively(flg);
			gauge_b_spr.SetActiveRecursively(flg);
			gauge_c_spr.SetActiveRecursively(flg);
			
			time_base_spr.SetActiveRecursively(flg);
			time_apostrophe_spr.SetActiveRecursively(flg);
			for(i = 0; i < 5; ++i)
				time_score[i].SetActiveRecursively(flg);
			button_bom_spr.SetActiveRecursively(false);
			
			// The experience pop-up is always switched off here, whatever flg is.
			popup_update_exp_disp_off();

			for(i = 0; i < 4; ++i)
				sub_weapon_spr[i].SetActiveRecursively(flg);
			
			for(i = 0; i < 4; ++i)
				stage_plane_spr[i].SetActiveRecursively(flg);
			
			// Hiding turns off all twelve skill sprites; showing goes through Set_SkillParam,
			// which brings back only the rows with non-zero skills.
			if(!flg){
				for(i = 0; i < 3; ++i){
					int j;
					for(j = 0; j < 4; ++j)
						sub_weapon_skill_spr[i,j].SetActiveRecursively(flg);
				}
			}else{
				Set_SkillParam();	
			}
			
			// disp_music_plate stores flg in disp_music_plate_flg, so the check right after it
			// follows flg.
			disp_music_plate(flg);
			if( !disp_music_plate_flg )
				music_plate_spr.SetActiveRecursively(false);
			else
				music_plate_spr.SetActiveRecursively(flg);
			break;
		case DISP_MODE.INFO_SCORE:
			for(i = 0; i < 8; ++i){
				score_spr[i].SetActiveRecursively(flg);
				exp_spr[i].SetActiveRecursively(flg);
			}
			plate_score_spr.SetActiveRecursively(flg);
			break;
		case DISP_MODE.INFO_CHARGE:
			gauge_c_spr.SetActiveRecursively(flg);
			plate_charge_spr.SetActiveRecursively(flg);
			break;
		case DISP_MODE.INFO_BUTTON_C:
			
			if(!button_disp_flg) {
				button_comb_spr.SetActiveRecursively(false);
			}else {
				button_comb_spr.SetActiveRecursively(false);
			}
			
			break;
		case DISP_MODE.INFO_BUTTON_F:
			if(!button_disp_flg) {
				button_formation_spr.SetActiveRecursively(false);
			}else {
				button_formation_spr.SetActiveRecursively(flg);
			}
			break;
		case DISP_MODE.INFO_BUTTON_P:
			if(!button_disp_flg) {
				button_pause_spr.SetActiveRecursively(false);
			}else {
				button_pause_spr.SetActiveRecursively(flg);
			}
			
			break;
		case DISP_MODE.INFO_BUTTON_B:
			if(!button_disp_flg) {
				button_bom_spr.SetActiveRecursively(false);
			}else {
				button_bom_spr.SetActiveRecursively(false);
			}
		
			break;
		case DISP_MODE.INFO_BUTTON_CHARGE:
			break;
		case DISP_MODE.INFO_TIME:
			time_base_spr.SetActiveRecursively(flg);
			time_apostrophe_spr.SetActiveRecursively(flg);
			for(i = 0; i < 5; ++i)
				time_score[i].SetActiveRecursively(flg);
			break;
		case DISP_MODE.INFO_PAUSE:
			for(i = 1; i < 5; ++i)
				pause_plane_spr[i].SetActiveRecursively(flg);
			break;
		case DISP_MODE.INFO_BOM:
			icon_bom[0].SetActiveRecursively(flg);
			icon_bom[1].SetActiveRecursively(flg);
			icon_bom[2].SetActiveRecursively(flg);
			button_bom_spr.SetActiveRecursively(false);
			break;
		case DISP_MODE.INFO_TELOP:
			telop_spr.SetActiveRecursively(flg);
			for(i = 0; i < 2; ++i)
				yes_no_spr[i].SetActiveRecursively(flg);
			for(i = 0; i < 4; ++i)
				stage_spr[i].SetActiveRecursively(flg);
			
			for(i = 0; i < 8; ++i)
				telop_warning_spr[i].SetActiveRecursively(flg);
			break;
		
		// Like INFO_ALL, but the gauges, charge plate and bomb icons are then set again from the
		// player controller, and the music plate follows the flag stored by the last
		// disp_music_plate call rather than flg.
		case DISP_MODE.INFO_RETURN:
			for(i = 0; i < 8; ++i){
				score_spr[i].SetActiveRecursively(flg);
				exp_spr[i].SetActiveRecursively(flg);
			}
			plate_score_spr.SetActiveRecursively(flg);
			
			base_top_spr.SetActiveRecursively(flg);
			base_bottom_spr.SetActiveRecursively(flg);
				button_comb_spr.SetActiveRecursively(false);
			
				button_formation_spr.SetActiveRecursively(flg);
				button_pause_spr.SetActiveRecursively(flg);
			plane_shied_spr.SetActiveRecursively(flg);
			
			plate_charge_spr.SetActiveRecursively(flg);
			gauge_b_spr.SetActiveRecursively(flg);
			gauge_c_spr.SetActiveRecursively(flg);
			
			time_base_spr.SetActiveRecursively(flg);
			time_apostrophe_spr.SetActiveRecursively(flg);
			for(i = 0; i < 5; ++i)
				time_score[i].SetActiveRecursively(flg);
			
			icon_bom[0].SetActiveRecursively(flg);
			icon_bom[1].SetActiveRecursively(flg);
			icon_bom[2].SetActiveRecursively(flg);
			popup_update_exp_disp_off();
			
			for(i = 0; i < 4; ++i)
				sub_weapon_spr[i].SetActiveRecursively(flg);
			
			for(i = 0; i < 4; ++i)
				stage_plane_spr[i].SetActiveRecursively(flg);
			
			if(!flg){
				for(i = 0; i < 3; ++i){
					int j;
					for(j = 0; j < 4; ++j)
						sub_weapon_skill_spr[i,j].SetActiveRecursively(flg);
				}
			}else{
				Set_SkillParam();	
			}
				
			PlayerController pl = GameManager.GetPlayerController();
			//パーティクル用にStateで非表示を制御しているので、ここで表示するのは危険 setStatusのtrue,falseなので注意
			if(pl.getStatus() ){	//setStatusはプレイヤーを消すフラグのことです
				plate_charge_spr.SetActiveRecursively(false);
				button_bom_spr.SetActiveRecursively(false);
				gauge_b_spr.SetActiveRecursively(false);
				gauge_c_spr.SetActiveRecursively(false);
				
				plate_charge_spr.SetActiveRecursively(false);
				for(i = 0; i < 3; ++i){
					icon_bom[i].SetActiveRecursively( false );
				}
			}else{
				button_bom_spr.SetActiveRecursively(false);
				gauge_b_spr.SetActiveRecursively(true);
				gauge_c_spr.SetActiveRecursively(true);
						
				//プレイヤーの予備ボムが0の時は表示しない
				for(i = 0; i < 3; ++i){
					// Example: with getBomNum 2, icons 0 and 1 are shown and icon 2 hidden.
					if( i < pl.getBomNum() )
						icon_bom[i].SetActiveRecursively(true);
					else
						icon_bom[i].SetActiveRecursively(false);
				}

				// The charge plate is shown only in slash mode, the same condition set_gauge uses
				// for the charge bar.
				if(pl.getSlashMode()){
					plate_charge_spr.SetActiveRecursively(true);
				}else{
					plate_charge_spr.SetActiveRecursively(false);
				}
			}


			if( !disp_music_plate_flg )
				music_plate_spr.SetActiveRecursively(false);
			else
				music_plate_spr.SetActiveRecursively(flg);
			
			break;
		}
	}

	/// <summary>
	/// Moves the combination, pause and bomb buttons and the music plate under the left or right
	/// anchored panel and resets their x: ±34 for combination and bomb, ±45 for pause, and half the
	/// plate's width so its edge meets the panel origin. Example: a 200-wide plate gets x=100 on
	/// the left panel and -100 on the right. Local y is not reset here.
	/// </summary>
	public static void Change_ButtonPos( bool pos_flg ){
		Vector3 vec;
		float offset_x;
		Transform trans;
		Ngui_Lib.POS pos;
		if(!pos_flg){
			pos = Ngui_Lib.POS.L;
			trans = GameObject.Find("UI Root (2D)/Camera/Anchor_L/Panel_L").transform;
			offset_x = 34;
		}else{
			pos = Ngui_Lib.POS.R;
			trans = GameObject.Find("UI Root (2D)/Camera/Anchor_R/Panel_R").transform;
			offset_x = -34;
		}
	
		
		button_comb_spr.transform.parent = trans;
		button_pause_spr.transform.parent = trans;
		button_bom_spr.transform.parent = trans;

		vec = button_comb_spr.transform.localPosition;
		vec.x = offset_x;
		button_comb_spr.transform.localPosition = vec;
		
		vec = button_pause_spr.transform.localPosition;
		vec.x = pos_flg ? -45 : 45;
		button_pause_spr.transform.localPosition = vec;
	
		vec = button_bom_spr.transform.localPosition;
		vec.x = offset_x;
		button_bom_spr.transform.localPosition = vec;

		int play_no = MySound.PlayBgm_GetPlayNumber();
			
		string s = "music_plate"+play_no;
		float newWidth = m_atlas.GetSprite(s).outer.width;
		if( pos_flg == false ){
			offset_x = newWidth/2.0f;
		}else{
			offset_x = -newWidth/2.0f;
		}
		music_plate_spr.transform.parent = trans;
		vec = music_plate_spr.transform.localPosition;
		vec.x = offset_x;
		music_plate_spr.transform.localPosition = vec;

	}

	/// <summary>
	/// Adjusts a button's hit box for touch tests: only with the retina flag are position and size
	/// multiplied by SCREEN_SCALE after taking off TOUCH_OFFSET_POS; the box is then reduced to
	/// half width and three quarters height. Example with the flag set, scale 1 and offset -30:
	/// pos.y 100 becomes 130 and an 80x60 box becomes 40x45.
	/// </summary>
	static void Screen_Touch_Ajust_button(ref Vector3 pos,ref Vector3 scale) {
		if( retina_window_flg ){
			pos.x *= SCREEN_SCALE;
			pos.y -= TOUCH_OFFSET_POS;
			pos.y *= SCREEN_SCALE;
			scale.x *= SCREEN_SCALE;
			scale.y *= SCREEN_SCALE;
		}
		scale.x *= 0.5f;
		scale.y *= 0.75f;
		
	}
	
	/////////////////////////////
	
	public static void press_button_RayCheck() {
		// Runs the multi-touch ray test whose stored result the press_button_* checks read, so it
		// has to run before them in the same frame.
		Ngui_Lib.HitRayAndObject_MultiTouch("Camera");
	}
	
	/// <summary>
	/// Double-tap filter around the ray test. The first hit stores the hit name, starts a 0.5
	/// second window and clears the stored result. A second hit in the window ends the wait, and
	/// the stored result is cleared only when its name differs from the first. If the window runs
	/// out first, the count, timer and name are reset.
	/// </summary>
	public static void press_button_double_tap_RayCheck() {
		if(double_tap_cnt == 1 && double_tap_time > 0.0f) {
			double_tap_time -= Time.deltaTime;
			if(double_tap_time <= 0.0f) {
				Ngui_Lib.HitRayAndObject_Result();
				double_tap_cnt = 0;
				double_tap_time = 0.0f;
				double_tap_string = string.Empty;
				return;
			}
		}
		
		Ngui_Lib.HitRayAndObject_MultiTouch("Camera");
		// ダブルタップチェック
		if(Ngui_Lib.HitRayAndObject_Result() != string.Empty) {
			if(double_tap_cnt == 0) {
				double_tap_string = Ngui_Lib.HitRayAndObject_Result();
				double_tap_cnt++;
				double_tap_time = 0.5f;
				Ngui_Lib.HitRayAndObject_ResultClear();	// 一度クリアしないと文字列が新たに追加されてしまう
			}else if(double_tap_cnt == 1) {
				if(double_tap_string != Ngui_Lib.HitRayAndObject_Result()) {
					Ngui_Lib.HitRayAndObject_ResultClear();
				}
				double_tap_cnt--;
				double_tap_time = 0.0f;
				double_tap_string = string.Empty;
			}
		}
	}

	/// <summary>
	/// Reports a button release and its position in centre-origin coordinates; mouse_pos is written
	/// only when a release is found.
	/// </summary>
	private static bool press_button(ref Vector3 mouse_pos) {
		bool flg = false;
			
		if (Input.touchCount > 1) {
			for (int i = 0; i < Input.touchCount; i++) {
                // Each touch index is passed to GetMouseButtonUp as a mouse button number and the
                // matching touch's position is taken; with several matches the last one wins.
                if (Input.GetMouseButtonUp(i)) {
                    mouse_pos = Input.touches[i].position;
					flg = true;
				}
			}
		} else if (Input.GetMouseButtonUp(0)) {//左クリック
			mouse_pos = Input.mousePosition;
			// A single left release counts only between x=8 and 20 units short of the right edge.
			if(mouse_pos.x > 8 && mouse_pos.x < (Screen.width-20) ) {
				flg = true;
			}
		}

		if (flg) {
			// Example: on a 640x960 screen a release at (500, 100) becomes (180, -380).
			mouse_pos.x -= (Screen.width / 2);
			mouse_pos.y -= (Screen.height / 2);
		}

		return flg;
	}

	/// <summary>
	/// The press_button_* checks compare the name stored by the last Ngui_Lib ray test with the
	/// GameObject name given in init.
	/// </summary>
	public static bool press_button_c() {
		bool res = false;
		
		if(Ngui_Lib.HitRayAndObject_Result() == "button_comb_spr") {
			res = true;		// コンビボタンが押された
		}
		return res;
	}

	/// <summary>
	/// Besides reporting the hit it sets the pause flag, so update starts running check_pause_menu
	/// on its next call, and starts pause_delay at 30.
	/// </summary>
	public static bool press_button_p() {
		bool res = false;

		if(Ngui_Lib.HitRayAndObject_Result() == "button_pause_spr") {
			res = true;		// ポーズボタンが押された
			pause_menu = true;
			pause_delay = 30;
		}
		return res;
	}

	public static bool press_button_b() {
		bool res = false;

		if(Ngui_Lib.HitRayAndObject_Result() == "button_bom_spr") {
			res = true;		// ボムボタンが押された
		}
		return res;
	}

	public static bool press_button_charge() {
		bool res = false;

		if(Ngui_Lib.HitRayAndObject_Result() == "button_charge_spr") {
			res = true;
		}
		return res;
	}

	public static bool press_button_f() {

		bool res = false;

		if(Ngui_Lib.HitRayAndObject_Result() == "button_formation_spr") {
			res = true;		// フォーメーション変更ボタンが押された
		}
		return res;
	}

	
	/// <summary>
	/// press_menu is set by check_pause_menu inside update and cleared on the next call; resume
	/// also clears the pause flag, while the other menu queries only report.
	/// </summary>
	public static bool press_menu_resume() {

		if(press_menu == 1) {
			pause_menu = false;
			return true;		// 続行ボタンが押された
		}
		return false;
	}
	public static bool press_button_restart() {
		if(press_menu == 2) {
			return true;
		}
		return false;
	}

	public static bool press_button_title() {
		if(press_menu == 3) {
			return true;
		}
		return false;
	}

	public static bool press_button_config() {
		if(press_menu == 4) {
			return true;
		}
		return false;
	}
	
	public static bool press_button_status() {
		if(press_menu == 5) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Reads the pause menu for this call. While a GameManager dialog is open it only notes that,
	/// and on the first call after the dialog closes it sets pause_delay to 60 and returns, so the
	/// tap that closed the dialog is not read as a menu choice. It then clears press_menu, counts
	/// pause_delay down, and hides the pause buttons while the config or status menu exists;
	/// otherwise it shows them and casts a ray from touch_pos to find the choice.
	/// </summary>
	private static void check_pause_menu() {
		int i;
		string result_str;

		if( GameManager.Get_DialogActivece() ){	//強制解除対策
			active_dialog = true;
			return;
		}

		if ( active_dialog ) {	//強制解除対策
			active_dialog = false;
			pause_delay = 60;
			return;
		}
			
		active_dialog = false;

		// Clearing on every call means a press_menu code lasts only until the next call.
		press_menu = 0;
		
		if(pause_delay != 0) {
			pause_delay--;
			if(pause_delay < 0)
				pause_delay = 0;
		}

		GameObject obj = GameObject.Find("Menu_Config(Clone)");
		GameObject obj2 = GameObject.Find("Menu_Status(Clone)");

        if(obj != null  || obj2 != null ) {
            
            infomation_disp( DISP_MODE.INFO_PAUSE, false);
            return;
        }
        
        infomation_disp( DISP_MODE.INFO_PAUSE, true);


        //左クリック
		if(Input.GetMouseButtonDown(0)) {
			Ngui_Lib.HitRayAndObject_ResultClear();
			Ngui_Lib.HitRayAndObject_UpTrigger("Camera",touch_pos);
			result_str = Ngui_Lib.HitRayAndObject_Result();
			// Matching pause_plane_spr[i] gives code i+1: restart 2, title 3, config 4, status 5,
			// the codes the press_button_* queries expect.
			for(i = 1; i < 5; ++i) {
				if(result_str == pause_plane_spr[i].name) {
					press_menu = i+1;
					break;
				}
			}
			Debug.Log("result_str:"+result_str);
			if(result_str.Equals("pause_resume_spr")) {
				press_menu = 1;
				pause_delay = 30;
			}
			if(result_str == string.Empty && pause_delay == 0 && press_menu == 0) {
				if(result_str == "button_pause_spr") {
					press_menu = 1;
					pause_delay = 30;
				}
			}
		}else{

			// Without a new left press, a multi-touch hit on the pause button counts as resume.
			Ngui_Lib.HitRayAndObject_MultiTouch("Camera");
			result_str = Ngui_Lib.HitRayAndObject_Result();
			if(result_str == "button_pause_spr") {
				press_menu = 1;
				pause_delay = 30;
			}
		}
	}

	public static bool is_pause() {
		return pause_menu;
	}

	public static void set_pause(bool flg) {
		pause_menu = flg;
	}

	/// <summary>
	/// Starts the STAGE telop and sets both the telop digits and the stage counter from stage % 200
	/// + 1, so stage 0 shows 001, stage 5 shows 006, stage 199 shows 200 and stage 200 wraps to
	/// 001. The digits start transparent; update_telop_stage fades all four sprites from
	/// telop_alpha.
	/// </summary>
	public static void set_telop_stage(int stage) {

		telop_mode = TELOP.STAGE;
		telop_active = true;
		telop_time = 0;
		telop_alpha = 0.0f;
		telop_step = 0;
		
		UISprite sprite;		
		int i,num;
		int buff = stage%200+1;
		int[] deta = new int[]{100,10,1,1};
		
		stage_spr[0].SetActiveRecursively(true);
		sprite = (UISprite)(object)stage_spr[0].GetComponent("UISprite");
		sprite.spriteName = "stage_num_stage";
		
		for(i = 1; i < 4; ++i){
			stage_spr[i].SetActiveRecursively(true);
			sprite = (UISprite)(object)stage_spr[i].GetComponent("UISprite");
			
			num = buff / deta[i-1];
			sprite.spriteName = "stage_num_"+num;
			buff %= deta[i-1];
			sprite.alpha = 0.0f;
		}


		//---------------------
		deta = new int[] {100, 10, 1, 1};
		buff = stage % 200 + 1;

		for(i = 1; i < 4; ++i){
			sprite = (UISprite)(object)stage_plane_spr[i].GetComponent("UISprite");
			num = buff / deta[i-1];
			sprite.spriteName = "stage_plane_num_"+num;
			buff %= deta[i-1];
		}
	}

	/// <summary>
	/// Stores the flag that infomation_disp later consults for the music plate and applies it at
	/// once.
	/// </summary>
	public static void disp_music_plate( bool flg ){
		disp_music_plate_flg = flg;
		music_plate_spr.SetActiveRecursively(flg);
	}

	
	/// <summary>
	/// Starts a telop and resets its timer. WARNING hides the base and letters at zero alpha and
	/// hides the music plate; CONTINUE restarts the continue dialog steps; every other kind shows
	/// telop_spr with the matching sprite, sized to its atlas entry and starting transparent.
	/// </summary>
	public static void set_telop(TELOP mode) {
		telop_mode = mode;
		telop_active = true;
		telop_time = 0.0f;

		if(mode == TELOP.WARNING) {
			int i;
			for(i = 0; i < 7; ++i) {
				telop_warning_x[i] = 512.0f;
			}
			telop_alpha = 0.0f;
			telop_step = 0;
			telop_time = 0.0f;
			for(i = 0; i < 8; ++i) {
				telop_warning_spr[i].SetActiveRecursively(false);
				update_telop_warning_SetAlpha(telop_warning_spr[i],0.0f);
			}
			music_plate_spr.SetActiveRecursively(false);

		}else if(mode == TELOP.CONTINUE) {
			store_sequence = 0;
		}else{
			telop_spr.SetActiveRecursively(true);
			telop_alpha = 0;
			telop_step = 0;
	
			UISprite sprite = (UISprite)(object)telop_spr.GetComponent("UISprite");
			
			switch(telop_mode) {
			case TELOP.READY:
				sprite.spriteName = "telop_ready";
				break;
			case TELOP.STAGECLEAR:
				sprite.spriteName = "telop_stageclear";
				break;
			case TELOP.GAMEOVER:
				sprite.spriteName = "telop_gameover";
				break;
			case TELOP.TIMEOUT:
				sprite.spriteName = "telop_timeout";
				break;
			case TELOP.SUCCEEDED:
				sprite.spriteName = "telop_succeeded";
				break;
			case TELOP.FAILED:
				sprite.spriteName = "telop_failed";
				break;
			case TELOP.CONTINUE:
				sprite.spriteName = "telop_continue";
				break;
			case TELOP.WARNING:
				sprite.spriteName = "telop_warning";
				break;
			}
			sprite.alpha = 0.0f;
			
			float height = m_atlas.GetSprite(sprite.spriteName).outer.height;
			float width = m_atlas.GetSprite(sprite.spriteName).outer.width;
			telop_spr.transform.localScale = new Vector3(width,height,0.0f);
			// TIMEOUT and GAMEOVER are moved to the panel centre; other kinds keep their current
			// position.
			if(telop_mode == TELOP.TIMEOUT){
				telop_spr.transform.localPosition = new Vector3(0,0,0);
			}
			if(telop_mode == TELOP.GAMEOVER) {
				telop_spr.transform.localPosition = new Vector3(0,0,0);
			}
		}
	}

	public static bool is_telop() {
		return telop_active;
	}

	
	/// <summary>
	/// The alpha computed on one call is applied to the four stage sprites at the start of the
	/// next. With FADE_TIME 0.1 the fade in takes about six calls, the STAGE hold of 22 about 220
	/// calls and the fade out about six; at the end the stage sprites are hidden and the telop is
	/// marked inactive.
	/// </summary>
	private static void update_telop_stage() {
		UISprite sprite;
		int i;
		for(i = 0; i < 4; ++i) {	
			sprite = (UISprite)(object)stage_spr[i].GetComponent("UISprite");
			sprite.alpha = telop_alpha;
		}
		telop_time += FADE_TIME;
		
		switch(telop_step) {
		case 0:
			telop_alpha = telop_time/0.5f;
			if(telop_time > 0.5f) {
				telop_time = 0;
				telop_step = 1;
			}
			break;
		case 1:
			telop_alpha = 1;
			if(telop_mode == TELOP.STAGE){
				if(telop_time > 22) {
					telop_time = 0;
					telop_step = 2;
				}
			}
			else{
				if(telop_time > (1.8f)) {
					telop_time = 0;
					telop_step = 2;
				}
			}
			break;
		case 2:
			telop_alpha = (0.5f-telop_time)/0.5f;
			if(telop_time > 0.5f) {
				telop_time = 0;
				telop_step = 0;
				telop_active = false;
				telop_alpha = 0;
				for(i = 0; i < 4; ++i) {	
					stage_spr[i].SetActiveRecursively(false);
				}
			}
			break;
		}
		
	}

	
	/// <summary>
	/// Applies alpha to one warning sprite. While m_telop_uv_anim is set it also writes 82*alpha
	/// (base) or 110*alpha (letters) as the height in the atlas entry itself, not in a per-object
	/// value. During step 3 each call grows the base plate by 1.1, so over the 14 calls of that
	/// step it ends near 3.8 times its size.
	/// </summary>
	private static void update_telop_warning_SetAlpha(GameObject obj,float alpha) { 
		
		UISprite sprite = (UISprite)(object)obj.GetComponent("UISprite");
		
		sprite.alpha = alpha;
		
		if( m_telop_uv_anim ){
			
			float newWidth;
			if(obj.name == "telop_warning_spr0")
				newWidth = 82 * alpha;
			else
				newWidth = 110 * alpha;
		
			m_atlas.GetSprite(sprite.spriteName).outer.height = newWidth;
		}
	
		if(telop_step == 3 && obj.name == "telop_warning_spr0") {
			Vector3 scale = obj.transform.localScale;
			scale.x *= 1.1f;
            scale.y *= 1.1f;
			obj.transform.localScale = scale;
		}
	}
//---------------------
	public static void reset_telop_warning() {
		for(int i=0;i<8;i++) Destroy(telop_warning_spr[i]);
		Vector3 pos;
		pos.x = 0.0f; 
		pos.y = 20.0f;
		pos.z = 0.0f; 
		telop_warning_spr[0] = new GameObject();
		create_sprite(telop_warning_spr[0],"telop_warning_spr"+0,"warning_base",pos,2);
		telop_warning_spr[0].SetActiveRecursively(false);
		
		pos.x = -180.0f; 
		pos.y = 20.0f;
		for(int i = 1; i < 8; ++i){
			telop_warning_spr[i] = new GameObject();
			create_sprite(telop_warning_spr[i],"telop_warning_spr"+i,"telop_warning_"+(i-1),pos,2);
			pos.x += 58.0f;
			telop_warning_x[i-1] = 0;
			telop_warning_spr[i].SetActiveRecursively(false);
		}
	}	
	
	/// <summary>
	/// Drives the warning telop. Step 0 resets per-letter state and places the base at the centre
	/// and the letters at the offsets in ofs; step 1 animates the letters; step 3 fades the base
	/// plate; step 4 ends the telop. No path sets step 2.
	/// </summary>
	private static void update_telop_warning() {
		float[] ofs = new float[]{-176.0f,-113.0f,-48.0f,15.0f,66.0f,114.0f,177.0f};
		switch(telop_step) {
		case 0:
			int i;
			for(i = 0; i < 8; ++i) {
				telop_warinig_alpha[i] = 0.0f;
			}
			
			for(i = 0; i < 8; ++i) {
				// Letter i waits 0.2*i, counted down at twice frame time, so it starts fading in
				// 0.1*i seconds after the telop begins: letter 1 after 0.1 s, letter 7 after 0.7
				// s.
				telop_warinig_start_delay[i] = 0.0f+0.2f*i;
			}
			
			for(i = 0; i < 8; ++i) {
				telop_warinig_mode[i] = 0;
			}
			
			telop_warinig_alpha[0] = 0.0f;
			telop_warning_spr[0].SetActiveRecursively(true);
			update_telop_warning_SetAlpha(telop_warning_spr[0],0.0f);
			telop_warning_spr[0].transform.localPosition = new Vector3(0,0,0);
			for(i = 1; i < 8; ++i) {
				telop_warning_spr[i].SetActiveRecursively(true);
				telop_warning_spr[i].transform.localPosition = new Vector3(ofs[i-1],0,0);
			}
			
			telop_step = 1;
				m_telop_uv_anim = true;
			break;
		case 1:
			bool start_flg;
			bool disp_flg;
			
			start_flg = false;
			disp_flg = false;
			m_chk_flg2 = false;
			
			// Computed before the loop, so the letters move to mode 3 only on the call after the
			// last letter reaches mode 2.
			for(i = 1; i < 8; ++i) {
				if(telop_warinig_mode[i] != 2)
					m_chk_flg2 = true;
			}
			
			for(i = 1; i < 8; ++i) {
				if(telop_warinig_mode[i] == 0) {
					telop_warinig_start_delay[i] -= Time.deltaTime*2.0f;
					if(telop_warinig_start_delay[i] < 0.0f) {
						telop_warinig_mode[i] = 1;
					}
				}
				
				if(telop_warinig_mode[i] == 1) {
					// Fading in at twice frame time takes 0.5 s; on reaching full alpha the letter
					// holds, gets a 0.25 s pause and switches the base plate to full alpha.
					telop_warinig_alpha[i] += Time.deltaTime*2.0f;
					if(telop_warinig_alpha[i] > 1.0f) {
						telop_warinig_alpha[i] = 1.0f;
						telop_warinig_mode[i] = 2;
						telop_warinig_start_delay[i] = 0.25f;
						telop_warinig_alpha[0] = 1.0f;
					}
					start_flg = true;
				}
				
				// Once every letter is held, the base is drawn at full alpha and the atlas height
				// rewriting stops.
				if(telop_warinig_mode[i] == 2 && !m_chk_flg2) {
					update_telop_warning_SetAlpha(telop_warning_spr[0],1.0f);
					telop_warinig_mode[i] = 3;
					m_telop_uv_anim = false;
				}
				
				if(telop_warinig_mode[i] == 3) {
					telop_warinig_start_delay[i] -= Time.deltaTime;
					if(telop_warinig_start_delay[i] < 0.0f) {
						telop_warinig_mode[i] = 4;
					}
				}
				
				if(telop_warinig_mode[i] == 4) {
					// Fading out at half frame time takes 2 s from full alpha.
					telop_warinig_alpha[i] -= Time.deltaTime*0.5f;
					if(telop_warinig_alpha[i] < 0.0f) {
						telop_warinig_alpha[i] = 0.0f;
						
						telop_warinig_mode[i] = 5;
					}
				}
				
				if(telop_warinig_mode[i] != 5) {
					disp_flg = true;
				}
				
				update_telop_warning_SetAlpha(telop_warning_spr[i],telop_warinig_alpha[i]);				
			}
			// When every letter has reached mode 5, the letters are hidden and the base plate fade
			// starts.
			if(!disp_flg) {
				telop_step=3;
				for(i = 1; i < 8; ++i) {
					telop_warning_spr[i].SetActiveRecursively(false);
				}
			}
			break;
		// The base alpha shrinks by 0.8 per call; from 1 it drops below 0.05 after 14 calls
		// (0.8^14 is about 0.044), then the base is hidden.
		case 3:
			telop_warinig_alpha[0] *= 0.8f;
			if(telop_warinig_alpha[0] < 0.05f) {
				telop_warinig_alpha[0] = 0.0f;
				telop_step = 4;
				telop_warning_spr[0].SetActiveRecursively(false);
			}
			update_telop_warning_SetAlpha(telop_warning_spr[0],telop_warinig_alpha[0]);
			break;
		case 4:
			telop_time = 0.0f;
			telop_step = 0;
			telop_active = false;
			telop_alpha = 0.0f;
			break;
		}
	}
	
	/// <summary>
	/// Steps the continue and purchase dialogs one stage per call and returns true only when a
	/// final choice is made, with continue_result holding it. Yes leads either straight to
	/// continuing or to the buy dialog; buying starts a store purchase, waits for Stg2StoreMan, and
	/// on success continues after the back button, while on failure the back button returns to the
	/// buy dialog. No in either choice dialog ends with continue_result false.
	/// </summary>
	private static bool check_continue_sequence() {
		
		bool result = false;
		bool flag = false;
		bool check_flag = false;
		switch(store_sequence) {
		case 0:
			if( !m_wakeup_store_manager ){
				m_wakeup_store_manager = true;
			}
			
			store_sequence = 1;
			dialog_wakeup(DIALOG.CLEAR);
			dialog_wakeup(DIALOG.CONTINUE_CHOICE);
			break;
		case 1:	//continue
			if(check_touch_button(dlg_window_parts[4])) {
				// When GameManager.IsContinue() is true, yes continues at once without the
				// purchase dialogs.
				if(GameManager.IsContinue()) {
					continue_result = true;
					result = true;
					dialog_wakeup(DIALOG.CLEAR);
					break;
				}
			
				store_sequence = 5;	//購入確認画面はじまり
				dialog_wakeup(DIALOG.CLEAR);
				dialog_wakeup(DIALOG.BUY_CHOICE);
				// For the next 5 calls taps are ignored by the buy dialog before yes or no are
				// checked.
				delay = 5;
			} else if(check_touch_button(dlg_window_parts[5])) {
				//goto title
				continue_result = false;
				result = true;
				dialog_wakeup(DIALOG.CLEAR);
			}			
			break;
		case 5:
			if(delay > 0) {
				delay--;
			}else if(check_touch_button(dlg_window_parts[4])) {
				store_sequence = 10;
				dialog_wakeup(DIALOG.CLEAR);
				//製品購入画面へ
			} else if(check_touch_button(dlg_window_parts[5])) {
				dialog_wakeup(DIALOG.CLEAR);
				//goto title
				continue_result = false;
				result = true;
			}
			break;
		case 10:
			//新storeシステム
			string P_id = StoreData.ItemData[9].product_id;
			bool standard_mode = StoreData.ItemData[9].consume;
			MonoSingleton<Stg2StoreMan>.instance.Purchase(P_id,standard_mode);		//新storeシステム通信開始
			store_sequence = 20;
			break;
		case 20:
			// Nothing changes until the store stops waiting; IsResult then picks the success or
			// failure dialog.
			if(!MonoSingleton<Stg2StoreMan>.instance.IsWait()) {
				check_flag = true;
				
				if(MonoSingleton<Stg2StoreMan>.instance.IsResult()) {
					flag = true;
				}else {
					flag = false;
				}
			
				
			}
			
			if(check_flag) {
				if(flag) {
					store_sequence = 30;
					dialog_wakeup(DIALOG.CLEAR);
					dialog_wakeup(DIALOG.BUY_SUCCESS);
				}else {
					store_sequence = 40;
					dialog_wakeup(DIALOG.CLEAR);
					dialog_wakeup(DIALOG.BUY_FAILED);
				}
			}
			break;
		case 30:
			if(check_touch_button(dlg_window_parts[6])) {
				continue_result = true;
				result = true;
				dialog_wakeup(DIALOG.CLEAR);
			}
			break;
		case 40:
			if(check_touch_button(dlg_window_parts[6])) {
				// After a failed purchase the back button reopens the buy dialog, with a 10-call
				// delay before taps count.
				store_sequence = 5;
				dialog_wakeup(DIALOG.CLEAR);
				dialog_wakeup(DIALOG.BUY_CHOICE);
				delay = 10;
			}
			break;
		}
		return result;
	}
	
	
	/// <summary>
	/// Maps a position and size to screen space: x and y are scaled by SCREEN_SCALE, x is shifted
	/// by half the screen width, y has TOUCH_OFFSET_POS taken off before scaling, and the size is
	/// halved. Example with scale 1, offset -30 and width 640: pos (10, 100) becomes (330, 130).
	/// </summary>
	static void Screen_Touch_Ajust(ref Vector3 pos,ref Vector3 scale) {
		pos.x *= SCREEN_SCALE;
		pos.x += Screen.width/2;
		pos.y -= TOUCH_OFFSET_POS;
		pos.y *= SCREEN_SCALE;
		scale.x *= SCREEN_SCALE;
		scale.y *= SCREEN_SCALE;
		scale.x *= 0.5f;
		scale.y *= 0.5f;
	}
	
	/// <summary>
	/// True only on the frame the left button is released over obj, judged by the ray hit's name,
	/// so objects sharing a name are not told apart.
	/// </summary>
	private static bool check_touch_button(GameObject obj) {
		bool res = false;
		
		if(Input.GetMouseButtonUp(0)) {
			Ngui_Lib.HitRayAndObject_UpTrigger("Camera" , touch_pos );
			string result_str = Ngui_Lib.HitRayAndObject_Result();
			Debug.Log( "result_str "+result_str);
			if( result_str == obj.name ){
				res = true;
			}
		}
		return res;
	}

	public static bool get_continue_result() {
		return continue_result;
	}
	
	enum DIALOG {
		CLEAR,
		CONTINUE_CHOICE,
		BUY_CHOICE,
		BUY_SUCCESS,
		BUY_FAILED,
	}
	
	/// <summary>
	/// CLEAR hides every dialog part and price digit. Any other mode only switches parts on, sets
	/// the message sprite and resizes it to its atlas entry, then shows the base and guide strips,
	/// so callers clear first to remove parts of the previous dialog.
	/// </summary>
	private static void dialog_wakeup(DIALOG mode) {
		int i;
		UISprite sprite;
		
		
		float height,width;
		float y_height_base = 200;
		if(mode == DIALOG.CLEAR) {
			for(i = 0; i < 11; ++i) {
				dlg_window_parts[i].SetActiveRecursively(false);
			}
			for(i = 0; i < 2; ++i) {
				dlg_window_message_num[i].SetActiveRecursively(false);
			}
			return;
		}
		
		
		switch(mode) {
		case DIALOG.BUY_SUCCESS:
			y_height_base = 200;
			
			sprite = (UISprite)(object)dlg_window_parts[3].GetComponent("UISprite");
			sprite.spriteName = "plate_message2";
			
			width = m_atlas.GetSprite(sprite.spriteName).outer.width;
			height = m_atlas.GetSprite(sprite.spriteName).outer.height;
			dlg_window_parts[3].transform.localScale = new Vector3(width,height,0.0f);
			// 中心位置を合わせる
			centering_sprite(dlg_window_parts[3]);
			dlg_window_parts[3].SetActiveRecursively(true);
			dlg_window_parts[6].SetActiveRecursively(true);
			break;
		case DIALOG.BUY_FAILED:
			y_height_base = 200;
			
			sprite = (UISprite)(object)dlg_window_parts[3].GetComponent("UISprite");
			sprite.spriteName = "plate_message3";
			
			width = m_atlas.GetSprite(sprite.spriteName).outer.width;
			height = m_atlas.GetSprite(sprite.spriteName).outer.height;
			dlg_window_parts[3].transform.localScale = new Vector3(width,height,0.0f);
			// 中心位置を合わせる
			centering_sprite(dlg_window_parts[3]);
			dlg_window_parts[3].SetActiveRecursively(true);
			dlg_window_parts[6].SetActiveRecursively(true);
			break;
		case DIALOG.CONTINUE_CHOICE:
			y_height_base = 300;
			
			sprite = (UISprite)(object)dlg_window_parts[3].GetComponent("UISprite");
			sprite.spriteName = "plate_message0";
			
			width = m_atlas.GetSprite(sprite.spriteName).outer.width;
			height = m_atlas.GetSprite(sprite.spriteName).outer.height;
			dlg_window_parts[3].transform.localScale = new Vector3(width,height,0.0f);
			// 中心位置を合わせる
			centering_sprite(dlg_window_parts[3]);
			dlg_window_parts[3].SetActiveRecursively(true);
			dlg_window_parts[4].SetActiveRecursively(true);
			dlg_window_parts[5].SetActiveRecursively(true);
			dlg_window_parts[9].SetActiveRecursively(true);
			dlg_window_parts[10].SetActiveRecursively(true);
			break;
		case DIALOG.BUY_CHOICE:
			y_height_base = 250;
			
			sprite = (UISprite)(object)dlg_window_parts[3].GetComponent("UISprite");
			sprite.spriteName = "plate_message1";
			
			width = m_atlas.GetSprite(sprite.spriteName).outer.width;
			height = m_atlas.GetSprite(sprite.spriteName).outer.height;
			dlg_window_parts[3].transform.localScale = new Vector3(width,height,0.0f);
			// 中心位置を合わせる
			centering_sprite(dlg_window_parts[3]);
			dlg_window_parts[3].SetActiveRecursively(true);
			dlg_window_parts[4].SetActiveRecursively(true);
			dlg_window_parts[5].SetActiveRecursively(true);
			dlg_window_parts[7].SetActiveRecursively(true);
			dlg_window_parts[8].SetActiveRecursively(true);
			for(i = 0; i < 2; ++i) {
				dlg_window_message_num[i].SetActiveRecursively(true);
			}
			// Both price digits get the same fixed sprite name.
			sprite = (UISprite)(object)dlg_window_message_num[0].GetComponent("UISprite");
			sprite.spriteName = "message_num_9";
			sprite = (UISprite)(object)dlg_window_message_num[1].GetComponent("UISprite");
			sprite.spriteName = "message_num_9";
			break;
		}
		
		
		// The base strip spans the screen width and is y_height_base tall, with guide strips at
		// plus and minus half of it; for CONTINUE_CHOICE (300) the guides sit at y=150 and -150,
		// on the strip's edges.
		dlg_window_parts[0].SetActiveRecursively(true);
		dlg_window_parts[1].SetActiveRecursively(true);
		dlg_window_parts[2].SetActiveRecursively(true);

		width = (float)Screen.width;
		
		height = y_height_base/2.0f;
		
		dlg_window_parts[0].transform.localScale = new Vector3((float)Screen.width,y_height_base,0.0f);
		
		dlg_window_parts[0].transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
		dlg_window_parts[1].transform.localPosition = new Vector3(0.0f,-height,0.0f);
		dlg_window_parts[2].transform.localPosition = new Vector3(0.0f,height,0.0f);
	
	}

	/// <summary>
	/// Advances the active telop once per call. STAGE and WARNING hand off to their own routines;
	/// the rest apply last call's alpha, fade in for about six calls, hold, then fade out for about
	/// six and hide the whole telop group.
	/// </summary>
	public static void update_telop(){
		if(telop_active) {
			if(telop_mode == TELOP.STAGE) {
				update_telop_stage();
				return;
			}else if(telop_mode == TELOP.WARNING) {
				update_telop_warning();
				return;
			}
		
			UISprite sprite = (UISprite)(object)telop_spr.GetComponent("UISprite");
			sprite.alpha = telop_alpha;
			// The continue telop fades its yes and no sprites together with telop_spr.
			if(telop_mode == TELOP.CONTINUE ){
				sprite = (UISprite)(object)yes_no_spr[0].GetComponent("UISprite");
				sprite.alpha = telop_alpha;
				sprite = (UISprite)(object)yes_no_spr[1].GetComponent("UISprite");
				sprite.alpha = telop_alpha;
			}

			telop_time += FADE_TIME;
			switch(telop_step) {
			case 0:
				telop_alpha = telop_time/0.5f;
				if(telop_time > 0.5f) {
					telop_time = 0.0f;
					telop_step = 1;
				}
				break;
			case 1:
				// 継続の場合はボタン応答をまつ
				if(telop_mode == TELOP.CONTINUE){
					// CONTINUE holds until check_continue_sequence reports a final choice; no
					// timer applies, and telop_alpha is not set to 1 in this step.
					if(!store_seq_active && check_continue_sequence()) {
						telop_time = 0.0f;
						telop_step = 2;
					}
					
				}else 
				// 成功　失敗の場合は時間を長めにしておく
				if(telop_mode == TELOP.SUCCEEDED  || telop_mode == TELOP.FAILED) {
					telop_alpha = 1.0f;
					if(telop_time > 30.0f) {
						telop_time = 0.0f;
						telop_step = 2;
					}
				}else {
					telop_alpha = 1.0f;
					if(telop_time > 8) {
						telop_time = 0;
						telop_step = 2;
					}
				}
				break;
			case 2:
				telop_alpha = (0.5f-telop_time)/0.5f;
				if(telop_time > 0.5f) {
					telop_time = 0.0f;
					telop_step = 0;
					telop_active = false;
					infomation_disp(DISP_MODE.INFO_TELOP,false);
				}
				break;
			}
		}

	}
	
	/////////////////////////////////////////////////////////////////////////////

	
	
	public static void popup_set_exp_disp(int score) {
		exp_score_spr[0].SetActiveRecursively(true);
		exp_score_spr[1].SetActiveRecursively(true);
		UISprite sprite = (UISprite)(object)exp_score_spr[1].GetComponent("UISprite");
		sprite.spriteName = "stage_num_"+score;
		exp_disp_alpha = 1.0f;
	}

	/// <summary>
	/// Multiplies the fade by 0.94 per call and keeps both sprites fully opaque while it stays
	/// above 0.7, which from 1 lasts 5 calls (0.94^6 is about 0.69); below 0.01, after 75 calls,
	/// the sprites are hidden.
	/// </summary>
	private static void popup_update_exp_disp() {
		if(exp_disp_alpha < 0.01f)
			return;

		exp_disp_alpha *= 0.94f;

		if(exp_disp_alpha < 0.01f) {
			exp_score_spr[0].SetActiveRecursively(false);
			exp_score_spr[1].SetActiveRecursively(false);
		}else {
			UISprite sprite = (UISprite)(object)exp_score_spr[0].GetComponent("UISprite");
			
			if(exp_disp_alpha > 0.7f) {
				sprite.alpha = 1;
			}else {
				sprite.alpha = exp_disp_alpha;
			}
			
			sprite = (UISprite)(object)exp_score_spr[1].GetComponent("UISprite");
			
			if(exp_disp_alpha > 0.7f) {
				sprite.alpha = 1;
			}else {
				sprite.alpha = exp_disp_alpha;
			}

		}

	}

	/// <summary>
	/// Hides the pop-up at once and zeroes the fade, so popup_update_exp_disp stops touching it.
	/// </summary>
	private static void popup_update_exp_disp_off() {
		exp_disp_alpha = 0.0f;
		exp_score_spr[0].SetActiveRecursively(false);
		exp_score_spr[1].SetActiveRecursively(false);
	}
	
	//------------------------------------------------
	
	static float g_angle;
	
	public static float player_getDirection() {
		return g_angle;
	}
	
	//------------------------------------------------
	public static void update_CtrlRing( ) {
	}
	
	

	//------------------------------------------------
    public static void update() {
		// Per-frame entry. In capture mode every HUD group is hidden again on each call. The mouse
		// position is then stored for the ray tests, the pause menu is read or cleared, and the
		// pop-up and telop are advanced.
		if( GameManager.CAPTURE_FLG ){
			infomation_disp( DISP_MODE.INFO_SCORE, false );
			infomation_disp( DISP_MODE.INFO_CHARGE, false );
			infomation_disp( DISP_MODE.INFO_BUTTON_C, false );
			infomation_disp( DISP_MODE.INFO_BUTTON_F, false );
			infomation_disp( DISP_MODE.INFO_BUTTON_P, false );
			infomation_disp( DISP_MODE.INFO_BUTTON_CHARGE, false );
			infomation_disp( DISP_MODE.INFO_TIME, false );
			infomation_disp( DISP_MODE.INFO_BOM, false );

			
			base_top_spr.SetActiveRecursively(false);
			base_bottom_spr.SetActiveRecursively(false);
			plane_shied_spr.SetActiveRecursively(false);
			
			plate_charge_spr.SetActiveRecursively(false);
			gauge_b_spr.SetActiveRecursively(false);
			gauge_c_spr.SetActiveRecursively(false);
			
            int i;
			for(i = 0; i < 4; ++i)
				sub_weapon_spr[i].SetActiveRecursively(false);
			
			for(i = 0; i < 4; ++i)
				stage_plane_spr[i].SetActiveRecursively(false);
			
			
			for(i = 0; i < 3; ++i){
				for( int j = 0; j < 4; ++j)
					sub_weapon_skill_spr[i,j].SetActiveRecursively(false);
			}

			disp_music_plate( false );
		}
		
		touch_pos = Input.mousePosition;
		if(!is_pause() ) {
			// press_menu is still 1 on the first unpaused call after a resume choice, so the bomb
			// icon style is reread from PlayerData entry 49 then, with values above 4 falling back
			// to 0.
			if(press_menu == 1) {
				UISprite sprite;
				int bomb_type = PlayerData.GetInstance().Get( 49 );
				if(bomb_type > 4)
					bomb_type = 0;
				for(int i = 0; i < 3; ++i ){
					sprite = (UISprite)(object)icon_bom[i].GetComponent("UISprite");
					sprite.spriteName = "icon_bom"+bomb_type;
				}
			}
			// While not paused the menu choice is cleared and the pause buttons are hidden on
			// every call.
			press_menu = 0;
			infomation_disp( DISP_MODE.INFO_PAUSE, false );
		}else{
			check_pause_menu();
		}

		popup_update_exp_disp();
		update_telop();
		
		update_CtrlRing( );
    }
}
