/*
 * Runs the stage-select screen: a scrollable field of 200 numbered planet objects, a
 * difficulty-rank switcher, a life counter with an mm:ss timer, an info panel for a chosen stage,
 * and social ranking cards and friend progress icons. Init builds every object once through
 * init(); UpdatePlay then runs each frame as a chain of gates, where the login,
 * friend-registration, level-progress, request-poll and request-dialog sequences each return early
 * while busy, and only then does update_operation run. update_operation drives m_state: 0 browse
 * and drag, 1 zoom onto a planet, 2 panel open, 3 zoom back out. Saved stage data is keyed as rank
 * * 200 + stage index.
 */
using UnityEngine;

/*
 *
 *
 *  FACEBOOK
 *
 *
 */
public class StageSelect : GalaxyBaseScene
{
	/// <summary>
	/// Seconds of cooldown between request polls: once update_www_user_request sets
	/// www_user_request, a timer accumulates and the poll restarts at step 0 only after it exceeds
	/// this value.
	/// </summary>
	const float USER_REQUEST_CHECK_TIME = 20.0f;

	/// <summary>
	/// Number of ranking cards; it sizes every profile array, and SetRankingList shows only the
	/// first min(rank_user_num, RANKING_NUM) cards.
	/// </summary>
	int RANKING_NUM = 3;

	/// <summary>
	/// update_score_size_Small writes exactly eight sprites, so each profile_score row must hold at
	/// least this many digits.
	/// </summary>
	const int DIGIT_MAX = 8;	// num_s_0用の桁数
	/// <summary>
	/// Shared by the five life pips, the five mm:ss timer sprites (index 2 is the colon) and the
	/// cap of five friend progress icons in update_www_user_stage_progress.
	/// </summary>
	const int PROGRESS_NUM = 5;
	/// <summary>
	/// Planet count and rank stride: init reads children 1..200 of planet_line, and saved stage
	/// data uses rank * 200 + stage, with the literal 200 written in several places, so both values
	/// must stay equal.
	/// </summary>
	const int STAGE_AREA_MAX = 200;

	/// <summary>
	/// Depth that every camera write pins z to; visible zoom is done through orthographicSize, not
	/// by moving along z.
	/// </summary>
	float m_pinchitap_zoom = -10.0f;

	/// <summary>
	/// Compass pulse factor; update_operation_cursor_compass adds 0.04 per frame and wraps from
	/// above 1.2 back to 0.8.
	/// </summary>
	float compass_scale = 1.0f;

	// カメラ
	GameObject m_Camera_Obj;

	// ngui
	// 地球画面のスプライト貼り付け g

	Ngui_Lib	ngui;
	/// <summary>
	/// Second Ngui_Lib on the same Interface object, bound to the boss capture atlas so its texture
	/// can be swapped per stage without touching the main atlas.
	/// </summary>
	Ngui_Lib	boss_cap_ngui;
	// TOPのスプライト群
	GameObject title_spr;

	// 戻るボタン
	GameObject btn_back_spr;

	// 地球のスプライト
	GameObject[] m_planet_prefab;
	/// <summary>
	/// PlanetBox parent; create_Plane puts every planet under it, and set_select_planet and the tap
	/// handler find planets by child name.
	/// </summary>
	GameObject m_parent_obj;
	/// <summary>
	/// Planet objects indexed by stage 0..199; each object is named "Planet_" plus its index, which
	/// other methods parse back with Substring(7).
	/// </summary>
	GameObject[] planet_spr;
	int m_planet_max;

	/// <summary>
	/// Screen state: 0 browsing, 1 zooming onto a planet, 2 info panel open, 3 zooming back out;
	/// update_operation dispatches on it.
	/// </summary>
	int m_state;
	/// <summary>
	/// Copy of PLAYER_LIFE_NUM, refreshed by update_game_count each frame.
	/// </summary>
	int game_count;

	GameObject m_infomation_spr;
	GameObject m_btn_start;
	GameObject m_btn_equip;
	GameObject m_btn_shop;

	GameObject[] m_achievement_spr;
	GameObject[] m_stage_spr;
	GameObject[] m_time_spr;
	GameObject[] m_score_spr;

	// ユーザゲームデータ表示バー
	GameObject m_rank_base_spr;		// ランク左右カーソルのベース
	/// <summary>
	/// Index 0 is the left cursor, 1 the rank label and 2 the right cursor; only 0 and 2 get
	/// colliders, and their object names are matched in update_operation.
	/// </summary>
	GameObject[] m_rank_plate_spr;	// ランクの左右カーソル

	GameObject m_rank_game_count_base_spr;		// ゲームカウント数値のベース
	/// <summary>
	/// Life pips; update_game_count shows the first min(lives, 5) of them.
	/// </summary>
	GameObject[] m_rank_game_count_parts_spr;	// ゲームのカウント数値

	/// <summary>
	/// Five timer sprites laid out as mm:ss, with index 2 fixed to the colon sprite and the rest
	/// set by update_game_count.
	/// </summary>
	GameObject[] m_game_count_timer;

	// ステージ選択数
	int m_select_stage;

	// 地球座標
	Vector3[] m_planet_pos;

	// 地球にいるユーザ数
	int[] m_planet_user_num;

	/// <summary>
	/// Boss capture sprite; update_infomation_slide_wakeup swaps its texture to stage + rank * 200,
	/// and infomation_disp shows it with the panel.
	/// </summary>
	GameObject m_bosscap_spr;

	// ステージコンパス
	GameObject m_cursor_compass_obj;

	// プレイヤーアイコン
	GameObject m_player_icon_prefab;
	/// <summary>
	/// Player icon, placed 0.8 below the top unlocked planet and shown only while m_state is 0.
	/// </summary>
	GameObject m_player_icon_obj;
	GameObject m_TopPlanet;
	/// <summary>
	/// Index of the highest unlocked stage for the current rank, set by game_count_button and used
	/// as the target when the compass is tapped.
	/// </summary>
	int m_TopPlanet_no;
	// ステージ選択カーソル
	GameObject[] m_cursor;

	// メール到着アイコン
	GameObject MailIcon_spr;

	// FBプロフィール画像
	GameObject[] profile_atlas_prefab;
	/// <summary>
	/// One atlas per card, each its own instance, so each card can hold a different profile
	/// picture.
	/// </summary>
	UIAtlas[] profile_atlas;
	Ngui_Lib[]	profile_ngui;
	GameObject[] profile_pic;
	GameObject[] profile_name;
	/// <summary>
	/// Eight digit sprites per ranking card, indexed [card][digit].
	/// </summary>
	GameObject[][] profile_score;

	/// <summary>
	/// Set when the start button spends a life; update_operation then stays in state 2 until
	/// exit_delay drops below zero, and only then loads the play scene.
	/// </summary>
	bool exit_flg;
	float exit_delay;
	/// <summary>
	/// While true UpdatePlay returns at once; SetSnsDialogFlag sets it and toggles the colliders at
	/// the same time.
	/// </summary>
	bool sns_flag;


	/// <summary>
	/// Name of the planet or collider found by the last hit test, or empty when nothing was hit.
	/// </summary>
	private string m_result_string;

	private GameObject m_select_object;
	Vector3 touch_pos;						// タッチ位置
	Vector3 keep_touch_pos;					// 保存タッチ位置
	/// <summary>
	/// Previous value of move_pos; update_camera moves the camera only when move_pos is more than
	/// 23 pixels away from it.
	/// </summary>
	Vector3 befor_move_pos;					// 移動前位置	
	/// <summary>
	/// Accumulated drag in screen pixels, seeded to the planet position times 100 by
	/// set_select_planet.
	/// </summary>
	Vector3 move_pos;						// 移動位置
	/// <summary>
	/// 0 while no finger is tracked, 1 from press to release; the camera drag only runs in state 1.
	/// </summary>
	int touch_state;

	/// <summary>
	/// Largest planet x and y found in init, with y raised by 2; update_camera keeps |x| within the
	/// x value and y within 0..y.
	/// </summary>
	Vector3 scroll_limit_area;

	float m_keep_zoom;
	/// <summary>
	/// Orthographic size used during zoom in and out: it starts at 5, shrinks by 10% per frame down
	/// to 1.5, then grows by 0.25 per frame until it passes cam_size.
	/// </summary>
	float m_zoom;

	PlayerData pl_data;
	int m_game_rank;

	ngui_facebook script_facebook;

	/// <summary>
	/// Re-armed to true at the end of each UpdatePlay; the resume block clears it once ResumeMan is
	/// idle, and update_operation accepts button presses only while it is false.
	/// </summary>
	bool resume_flag;

	/// <summary>
	/// Enables update_www_stage; it is set only after the friend registration request succeeds and
	/// is cleared on a login attempt or a failed registration.
	/// </summary>
	bool www_stage_flag;
	int www_stage_seq;
	int www_fb_set_seq;
	/// <summary>
	/// Starts the friend registration sequence in UpdatePlay; Init sets it so the sequence runs on
	/// the first frame.
	/// </summary>
	bool www_fb_set_flag;
	/// <summary>
	/// Number of ranked users in the latest stage result; it sizes the rank_* arrays and limits
	/// which cards SetRankingList shows.
	/// </summary>
	int rank_user_num;
	int[] rank_score;
	string[] rank_fb_id;
	string[] rank_fb_name;
	Texture[] rank_fb_profile;
	GameObject[] rank_fb_plate;

	int progress_friend_num;
	/// <summary>
	/// Friend icons made by create_progress_friend_icon, one per matched friend, and destroyed by
	/// clear_progress_friend_icon.
	/// </summary>
	GameObject[] progress_friend_icon;
	int[] progress_friend_icon_stage_no;

	GameObject button_facebook_spr;
	GameObject button_facebook_logout_spr;
	/// <summary>
	/// Starts the login sequence in UpdatePlay; set by a press on button_facebook_spr in the
	/// confirm handler.
	/// </summary>
	bool www_fb_login_check_flg;
	int www_fb_login_seq;
	float www_delay;
	/// <summary>
	/// Set true in update_infomation_slide_display and fb_GetData_Success, and false at the first
	/// registration step.
	/// </summary>
	bool is_facebook_app_install;
	/// <summary>
	/// True while a shop or request dialog owns input; update_operation_select_planet ignores the
	/// screen while it is set.
	/// </summary>
	bool flg_wakeup_prefab;

	ngui_shop shop_script;

	/// <summary>
	/// Copied from the shop's reset request while its dialog is active; when it is true after the
	/// dialog closes, the scene reloads.
	/// </summary>
	bool flg_endup_once;
	/// <summary>
	/// Set only after registration succeeds; the level progress sequence skips to its finish while
	/// it is false.
	/// </summary>
	bool flg_facebook_login_check;


	// 画面の地球スクロール チュートリアル ------------
	// カメラ座標
	Vector3	m_keep_cam;
	/// <summary>
	/// Start point of the camera interpolation; update_camera_Interpolate overwrites it with each
	/// step, so it always holds the last position.
	/// </summary>
	Vector3	w_befor_cam_pos;
	Vector3	w_target_cam_pos;

	// 補完変数
	float	m_interpolate_time;
	/// <summary>
	/// True while the camera eases toward a planet; planet taps and dragging are ignored meanwhile.
	/// </summary>
	bool m_interpolate_flg;


	// 2本指横移動
	float backDist;	


	/// <summary>
	/// Hidden offset of the info panel; each slide-in starts from this value.
	/// </summary>
	float info_slide_pos_y = -800;

	/// <summary>
	/// Browsing orthographic size, kept within 3..8 by pinch; it is also the end size of the
	/// zoom-out and a factor in the compass scale.
	/// </summary>
	float cam_size = 5.0f;
	float info_slide_frame = 0.0f;
	/// <summary>
	/// 0 hidden, 1 sliding in, 2 fully shown, 3 sliding out; planet taps work only in 0 and the
	/// start/close handler only in 2.
	/// </summary>
	int info_slide_mode = 0;
	float info_slide_height;


	// プレイヤーアイコンアニメーション
	float m_player_icon_amim = 0.0f;


	float game_timer = 0;

	/// <summary>
	/// Set when a planet is opened so update_www_stage fetches that stage's ranking; cleared when
	/// the sequence finishes.
	/// </summary>
	bool flg_update_www_stage = false;

	// ダイアログウィンドウ表示時に、地球画面のタッチを防ぐ為に使用
	bool isDialogActive;


	// ユーザの目標ステージ情報と、フォロワーのステージプログレス
	bool www_level_progress_flag;
	/// <summary>
	/// Step of update_www_user_stage_progress; steps 100..103 are the name-matching branch and 10
	/// and 11 the shared finish.
	/// </summary>
	int www_level_progress_seq;
	string[] level_fb_name;
	/// <summary>
	/// Stage reached by each user returned by the LEVEL request, index-aligned with level_fb_name.
	/// </summary>
	int[] level_fb_stage;
	int progress_user_cnt;
	string[] progress_usr_id;
	string[] progress_usr_name;
	/// <summary>
	/// Stage indices used to place friend icons; they must lie in 0..199 because they index
	/// m_planet_pos.
	/// </summary>
	int[] progress_usr_stage_no;
	bool progress_usr_success;

	// 全体プレイヤーのステージ情報から、一致するプレイヤーを割り出す
	int check_user_num;
	string[] check_fb_user_id;
	/// <summary>
	/// Ids and names from the STAGE result; they map level results, which carry names only, back to
	/// user ids.
	/// </summary>
	string[] check_fb_user_name;

	// ユーザリクエスト取得
	bool www_user_request;
	int www_user_request_seq;
	/// <summary>
	/// Seconds since the last completed poll; reset to 0 whenever a request dialog is pending.
	/// </summary>
	float www_user_check_timer;

	/// <summary>
	/// Set by tapping the mail icon; while it is true www_Request drives the request dialog and
	/// update_www_user_request pauses.
	/// </summary>
	bool request_flg;
	/// <summary>
	/// 0 opens the dialog, 1 waits for it to close.
	/// </summary>
	int request_seq;
	int request_num;
	FacebookRequestData fb_req_data;

	// エネルギーリクエストダイアログ
	GameObject dlg_obj;
	dialog_window dlg_script;
	GameObject dlg_EnergyRequest_Obj;
	ngui_energy_request dlg_EnergyRequest_Script;

	/// <summary>
	/// Scene entry: fades in, builds the screen, then frees assets init no longer references.
	/// Setting www_fb_set_flag here makes the first UpdatePlay run the registration sequence, while
	/// stage ranking requests stay off until it succeeds.
	/// </summary>
	protected override void Init()
	{
		Fade.RequestFadeInBlack();
		init();
		Resources.UnloadUnusedAssets();


		resume_flag = ResumeMan.instance.IsResume();
		www_fb_set_flag = true;
		www_stage_flag = false;
	}

	/// <summary>
	/// Builds the whole screen in a fixed order: digit materials first, then the NGUI sprites,
	/// planets from planet_line, the player icon and the ranking cards, and finally the camera is
	/// restored to the last chosen stage. Later steps read objects built earlier, and
	/// game_count_button overwrites m_select_stage, which is why it is read again near the end.
	/// </summary>
	void init()
	{
		// Restores normal game speed in case an earlier scene left time scaled.
		Time.timeScale = 1;
		exit_flg = false;
		exit_delay = 0;

		pl_data = PlayerData.GetInstance();
		m_game_rank = pl_data.Get(PlayerData.PARAM.GAME_RANK);
		m_select_stage = pl_data.Get(PlayerData.PARAM.LAST_SELECT_STAGE);
		Debug.Log ("m_game_rank=" + m_game_rank + ";m_select_stage=" + m_select_stage);

		string result_code = PlayerData.GetInstance ().GetUser ((int)PlayerData.PARAM.RESULT_CODE);
		// デバッグ用 2014.01.13
		Debug.Log ("===================================================■");
		Debug.Log( "m_select_stage " + m_select_stage );
		Debug.Log ("===================================================■");
		Debug.Log (result_code);
		Debug.Log ("===================================================■");

		// facebook
		www_fb_login_check_flg = false;
		www_fb_login_seq = 0;
		flg_wakeup_prefab = false;
		shop_script = null;
		flg_endup_once = false;
		progress_usr_success = false;
		flg_facebook_login_check = false;

		AdBannerObserver.Show();
		AdBannerObserver.Enable();

		// Must run before create_Plane, which assigns the SS_NumMat materials whose textures are
		// bound here.
		create_Plane_Initalize();

		GameManager.call_result_class = false;

		// ユーザリクエスト
		www_user_request = false;
		www_user_request_seq = 0;

		// ユーザリクエストここまで

		m_pinchitap_zoom = -10.0f;
		// カメラ
		m_Camera_Obj = GameObject.Find( "PlanetCamera" );

		// ngui
		// 地球スプライト貼り付け
		GameObject obj = GameObject.Find ("Interface");
		// Two Ngui_Lib components share the Interface object: this one for the main atlas,
		// boss_cap_ngui for the boss capture atlas.
		ngui = obj.AddComponent<Ngui_Lib>();
		ngui.init("material/StageSelect_atlus");
		Ngui_Lib.Set_AB_Texture("StageSelect_atlus");

		boss_cap_ngui = obj.AddComponent<Ngui_Lib>();
		boss_cap_ngui.init("material/boss_capture/boss_capture");

		// コンパスのオブジェクト
		m_cursor_compass_obj = GameObject.Find ("Cursor_Compass");

		Vector3 tv;
		Vector3 ddd;
		ddd.x = -116;
		ddd.y = 0;
		ddd.z = -1;


		m_bosscap_spr = new GameObject ();

		boss_cap_ngui.create_sprite (m_bosscap_spr, "m_bosscap_spr", "boss_cap", ddd, 0, Ngui_Lib.POS.BTM );

		// 大きさ170*170
		m_bosscap_spr.transform.localScale = new Vector3( 170.0f, -170.0f, 0 );
		// The negative y scale flips the 170 by 170 sprite vertically.
		m_bosscap_spr.transform.localPosition = ddd;



		// TOP画面のスプライト群
		ddd.x = 0;
		ddd.y = 0;
		ddd.z = 0;
		// Vertical offset applied to every top-bar row below, so the whole bar shifts together.
		float height = PlayerData.getTitle_OffsetHeight_Top();
		ddd.y = height + 0.0f;
		ngui.create_sprite (title_spr = new GameObject(), "title_spr"	, "title"		, ddd, 0, 	Ngui_Lib.POS.TL);
		ngui.create_sprite (btn_back_spr = new GameObject(), "btn_back_spr", "btn_back"	, ddd, 0, 	Ngui_Lib.POS.TR);
		// A collider makes the sprite hit-testable by Ngui_Lib.HitRayAndObject; its object name is
		// what update_operation compares against.
		Ngui_Lib.AddWidgetCollider( btn_back_spr );


		// ユーザーメールのアイコン
		ddd.y = -58.0f - 102.0f + height;
		ngui.create_sprite (MailIcon_spr = new GameObject(), "MailIcon_spr", "mail_icon"	, ddd, 3, 	Ngui_Lib.POS.TL);
		Ngui_Lib.AddWidgetCollider( MailIcon_spr );

		// メールスプライトは最初は非表示状態
		MailIcon_spr.SetActiveRecursively (false);


		// ユーザーゲームの表示
		ddd.x = 15;
		ddd.y = -58.0f + height;
		ngui.create_sprite (m_rank_base_spr = new GameObject(), "m_rank_base_spr", "game_rank_base"	, ddd, 0, 	Ngui_Lib.POS.TL);


		// プレートの左右ボタン配置
		m_rank_plate_spr = new GameObject[RANKING_NUM];

		// Left cursor at x 5, rank label at 44, right cursor at 164; game_count_button replaces
		// the label's sprite name.
		ddd.x = 5;
		ddd.y = -64 + height;
		ngui.create_sprite (m_rank_plate_spr[0] = new GameObject(), "m_rank_plate_spr0", "cursor_left"	, ddd, 3, 	Ngui_Lib.POS.TL);
		Ngui_Lib.AddWidgetCollider( m_rank_plate_spr[0] );

		ddd.x =  44;
		ddd.y = -98 + height;
		ngui.create_sprite (m_rank_plate_spr[1] = new GameObject(), "m_rank_plate_spr1", "rank0_off"	, ddd, 0, 	Ngui_Lib.POS.TL);

		ddd.x += 120;
		ddd.y = -64 + height;
		ngui.create_sprite (m_rank_plate_spr[2] = new GameObject(), "m_rank_plate_spr2", "cursor_right"	, ddd, 3, 	Ngui_Lib.POS.TL);
		Ngui_Lib.AddWidgetCollider( m_rank_plate_spr[2] );

		// ゲームのカウント数値
		ddd.x = 0;
		ddd.y = -56 + height;
		ngui.create_sprite (m_rank_game_count_base_spr = new GameObject(), "m_rank_game_count_base_spr", "game_count_base", ddd, 0,	Ngui_Lib.POS.TR );
		// スプライトを最前面に表示
		tv = m_rank_game_count_base_spr.transform.localPosition;
		// Raising z to 2 keeps the count base in front of its pips.
		tv.z = 2;
		m_rank_game_count_base_spr.transform.localPosition = tv;



		// m_rank_plate_sprの座標と、m_rank_game_count_parts_sprの座標は連動している
		m_rank_game_count_parts_spr = new GameObject[PROGRESS_NUM];

		// Pips are anchored top right and step 22.2 to the left: x = -32, -54.2, -76.4, -98.6,
		// -120.8.
		ddd.x = -32;
		ddd.y = -76 + height;
		for (int i=0; i < PROGRESS_NUM; i++) {
			ngui.create_sprite (m_rank_game_count_parts_spr[i] = new GameObject(), "m_rank_plate_spr" + i, "game_count_parts", ddd, 0,	Ngui_Lib.POS.TR );	// ここはからっぽ スプライトの入れ替えが発生する
			ddd.x -= 22.2f;
		}

		// ゲームのカウント数値
		m_game_count_timer = new GameObject[PROGRESS_NUM];
		// Trace of x: digit 0 at -100, digit 1 at -78, colon at -56, digits 3 and 4 at -34 and
		// -12; the -10 after index 1 and the +10 at the colon cancel, so spacing stays 22.
		ddd.x = -100.0f;
		ddd.y = -112 + height;
		for (int i=0; i < PROGRESS_NUM; i++) {
			m_game_count_timer[i] = new GameObject();
			if(i==2){
				ddd.x += 10;
				ngui.create_sprite( m_game_count_timer[i], "m_game_count_timer" + i, "num_w_coron", ddd, 0, Ngui_Lib.POS.TR );	// ここはからっぽ スプライトの入れ替えが発生する
			}else{
				ngui.create_sprite( m_game_count_timer[i], "m_game_count_timer" + i, "num_w_0", ddd, 0, Ngui_Lib.POS.TR );	// ここはからっぽ スプライトの入れ替えが発生する
			}
			ddd.x += 22f;
			if( i == 1 ){
				ddd.x -= 10;
			}
		}


		// ステージ情報の表示
		ddd.x = 0;
		ddd.y = 100;
		ngui.create_sprite (m_infomation_spr = new GameObject(), "m_infomation_spr", "infomation", ddd, 0, 	Ngui_Lib.POS.BTM );
		Ngui_Lib.change_ObjectDepth (m_infomation_spr, -0f);
		//**** ver2.0 スタートボタン追加


		ddd.x = 146;
		ddd.y = 100;
		ddd.z = 0;
		// The start button starts hidden with the other panel parts and appears only through
		// infomation_disp(true).
		ngui.create_sprite (m_btn_start = new GameObject(), "m_btn_start", "button_start", ddd, 3, 	Ngui_Lib.POS.BTM);
		Ngui_Lib.AddWidgetCollider( m_btn_start );
		Ngui_Lib.change_ObjectDepth( m_btn_start, 0f );
		Ngui_Lib.Create_AnimButton_ParentAtlas( m_btn_start, 0);
		ddd.z = 0;



		ddd.x = 0;
		ddd.y = 80;
		ngui.create_sprite (m_btn_equip = new GameObject(), "m_btn_equip", "button_equip", ddd, 0, 	Ngui_Lib.POS.BL);
		Ngui_Lib.AddWidgetCollider( m_btn_equip );
		Ngui_Lib.Create_AnimButton_ParentAtlas( m_btn_equip, 0);

		ddd.x = 0;
		ddd.y = 80;
		ngui.create_sprite (m_btn_shop = new GameObject(), "m_btn_shop", "btn_shop", ddd, 0, 	Ngui_Lib.POS.BR);
		Ngui_Lib.AddWidgetCollider( m_btn_shop );
		Ngui_Lib.Create_AnimButton_ParentAtlas( m_btn_shop, 0);

		// 実績は地球郡のスプライトの下に配置する為、PlanetCameraのRenderQueueで表示位置を管理している為、
		// 直接触れることが出来ない。
		// ファイルの大きさをを小さくすることで、ドロー順をあげ、zで手前に表示される(10/11)
		m_achievement_spr = new GameObject[3];

		// Stars sit at x 65, 121 and 177; infomation_disp turns on as many as the stage's
		// achievement record.
		ddd.x = 65;
		for (int i=0; i < 3; i++) {
			ngui.create_sprite (m_achievement_spr[i] = new GameObject(), "m_achievement_spr" + i, "star_on", ddd, 2, 	Ngui_Lib.POS.BTM);
			ddd.x += 56;
		}

		m_stage_spr = new GameObject[3];

		ddd.x = 185;
		for (int i=0; i < 3; i++) {
			ngui.create_sprite (m_stage_spr[i] = new GameObject(), "m_stage_spr" + i, "num_i_0", ddd, 0, 	Ngui_Lib.POS.BTM);
			ddd.x += 16;
		}

		m_time_spr = new GameObject[5];
		
		// Time digits at x 141 and 159, the colon at 177, then the +3 shifts the seconds to 198
		// and 216.
		ddd.x = 141;
		for (int i=0; i < 5; i++) {
			ngui.create_sprite (m_time_spr[i] = new GameObject(), "m_time_spr" + i, "num_i_0", ddd, 0, 	Ngui_Lib.POS.BTM);
			if( i == 1 ){
				ddd.x = ddd.x;
			}
			if( i == 2 ){
				ddd.x += 3;
			}
			ddd.x += 18;	
		}

		m_score_spr = new GameObject[7];
		// Seven score digits from x 120 to 216, 16 apart.
		ddd.x = 120;
		for (int i=0; i < 7; i++) {
			ngui.create_sprite (m_score_spr[i] = new GameObject(), "m_score_spr" + i, "num_i_0", ddd, 0, 	Ngui_Lib.POS.BTM);
			ddd.x += 16;
		}


		// infomationの表示テスト
		m_btn_start.SetActiveRecursively (false);
		// achievement
		for (int i=0; i < 3; i++) {
			// Every panel sprite starts hidden; infomation_disp shows them once a planet zoom
			// completes.
			m_achievement_spr[i].SetActiveRecursively (false);
		}
		// stage
		for (int i=0; i < 3; i++) {
			m_stage_spr[i].SetActiveRecursively (false);
		}
		// time
		for (int i=0; i < 5; i++) {
			m_time_spr[i].SetActiveRecursively (false);
		}
		// score
		for (int i=0; i < 7; i++) {
			m_score_spr[i].SetActiveRecursively (false);
		}

		// 地球のスプライト準備
		m_parent_obj = GameObject.Find ("PlanetBox");
		m_planet_prefab = new GameObject[10];

		for (int i=0; i < 10; i++){
			m_planet_prefab[i] = (GameObject)Resources.Load ("Prefab/Other/Planet_" + i, typeof(GameObject));
		}

		float z = -1;

		// m_planet_pos and planet_spr both get 200 entries, one per stage index.
		int max = STAGE_AREA_MAX;
		m_planet_max = max;
		m_planet_pos = new Vector3[ m_planet_max ];
		planet_spr = new GameObject[ max ];

		// Layout source: child i+1 of planet_line gives stage i's position, so the object needs at
		// least 201 children, with child 0 skipped.
		GameObject planet_parent = GameObject.Find( "planet_line" );


		// 地球のスプライト配置
		scroll_limit_area = Vector3.zero;

		Transform tra;
		for (int i=0; i < max; i++){

			tra = planet_parent.transform.GetChild(i+1);

			// コンソールで作った値を修正する為の値を加算
			ddd.x = -tra.localPosition.x * 6;
			// Layout children lie in the x-z plane; x is negated and both are scaled by 6. A child
			// at local (-2, 0, 1) gives (12, -6) before any nudge.
			ddd.y = -tra.localPosition.z * 6;

			// Per-stage nudges as {stage, dx, dy}; stage 10 adds (0.4, -0.2), so the example above
			// ends at (12.4, -6.2).
			float[,] xy_move_num = 
				{
					{ 10,    0.4f, -0.2f},
					{ 11,    0.5f, -0.2f},

					{ 13,   -0.5f,    0.0f},
					{ 14,   -0.5f,    0.25f},
					{ 15,   -0.5f,    0.25f},
					{ 23,   -0.5f,	 -0.25f},
					{ 24,   -0.5f,	 -0.25f},

					{ 25,	-0.3f,	  0.0f},
					{ 26,   0.5f,	 0.1f},
					{ 27,   0.5f,	 0.3f},

					{ 84,	 0.2f,   0.0f},
					{ 85,	 0.2f,   0.0f},
					{ 86,	 0.5f,	-0.2f},
					{ 87,	 1.1f,	-0.2f},
					{108,	 0.25f,  0.5f},
					{109,	 0.5f,	 0.7f},
					{110,	 1.2f,	 1.0f},
					{111,	 1.8f,	 0.9f},
					{112,	 1.2f,	 0.3f},
					{126,	 1.4f,	-0.5f},
					{127,	 0.8f,	-0.5f},
					{128,	 0.6f,	-0.3f},
					{129,	 0.2f,	-0.1f},

					{184,	 0.5f,	 0.5f},
					{185,	 0.7f,	 0.75f},
					{186,	 1.2f,	 0.5f},
					{187,	 1.0f,	 0.0f},
					{189,  	-0.5f,	0.0f},
					{190,  	-0.5f,	0.0f},
					{191,  	-0.5f,	0.0f},

					{1000, 0, 0}
				};	

			// Scans until the sentinel row whose first value is 1000, so that row must stay last;
			// each stage appears at most once, so at most one row applies.
			for (int n=0; xy_move_num[n, 0] < 999; n++) {
				if ( i == (int)xy_move_num[n, 0] ) {
					ddd.x += xy_move_num[n, 1];
					ddd.y += xy_move_num[n, 2];
				}               
			}

			// Only the maximum x and y are kept; update_camera applies the x value to |x| and uses
			// 0 as the lower y bound.
			if (scroll_limit_area.x < ddd.x ) scroll_limit_area.x = ddd.x;
			if (scroll_limit_area.y < ddd.y ) scroll_limit_area.y = ddd.y;

			ddd.z = z;
			if (i == m_select_stage) {
				planet_spr[i] = create_Plane (ddd, 0, i);
			} else{
				planet_spr[i] = create_Plane (ddd, 1, i);
			}

			// The touch test compares against these stored positions, not the live objects, so
			// planets must not move after init.
			m_planet_pos[i] = ddd;
			m_planet_pos[i].z = -0.9f;
		}

		// Extra scroll room of 2 world units past the highest planet.
		scroll_limit_area.y += 2;

		// 地球にいるユーザ
		m_planet_user_num = new int[ max ];

		// Stage 3 stands in so the player icon can be placed; game_count_button below replaces it
		// with the real top stage.
		int tmp_stage = 3;
		m_TopPlanet = planet_spr[ tmp_stage ];
		m_TopPlanet_no = tmp_stage;



		// プレイヤーアイコンのプレハブ
		m_player_icon_prefab = (GameObject)Resources.Load("Prefab/Other/PlayerIcon");

		// The instance, not the prefab, is what change_player_picture later retextures.
		m_player_icon_obj = (GameObject)Instantiate(m_player_icon_prefab);

		// 画面の一番近くの地球を取得して、その近くにキャラ座標
		tv = m_TopPlanet.transform.position;
		tv.y += -0.8f;
		tv.z = -2.0f;
		m_player_icon_obj.transform.position = tv;


		// Also sets m_select_stage to the top stage and starts a camera interpolation; both are
		// overridden further down.
		game_count_button(m_game_rank);


		// 地球の色を全クリアした時点で、フラグを解除する
		GameManager.Set_GameClear_Once( true );




		/*
		 * ここからフェイスブック 
		 */
		string profile_path = "material/facebook_profilepic/facebook_profile_atlas";
		profile_atlas_prefab = new GameObject[RANKING_NUM];
		profile_atlas = new UIAtlas[RANKING_NUM];

		profile_pic = new GameObject[RANKING_NUM];
		profile_name = new GameObject[RANKING_NUM];

		float addy = -0;
		float baseY2 = 180;
		float scaleY = 64;
		ddd.x = 0;
		ddd.y = baseY2 - height;
		// One template instance of the profile atlas; each card copies it below, so change_texture
		// on one card leaves the others untouched.
		GameObject profile_prefab = (GameObject)Instantiate(Resources.Load( profile_path, typeof(GameObject) ));

		// y 下部バー
		addy = baseY2 + 183;
		// Cards form three columns at x -160, 0 and 160.
		float bar_start_x = -160;
		float bar_x_distance = 160;

		rank_fb_plate = new GameObject[RANKING_NUM];
		tv.x = bar_start_x;
		for( int num =0; num < RANKING_NUM; num ++ ){
			rank_fb_plate[num] = new GameObject();
			ngui.create_sprite(rank_fb_plate[num], "rank_fb_plate" + num, "ranking_plate_parts" + num, tv, 3, Ngui_Lib.POS.BTM );

			tv.x += bar_x_distance;
		}


		// 絵のサイズが、72で初期化されていたので、scaleX（サイズ）を変更して、表示
		tv.x = bar_start_x + 23;
		tv.y = addy;

		for (int i=0; i < RANKING_NUM; i++) {

			profile_atlas_prefab[i] = (GameObject)Instantiate(profile_prefab);
			profile_atlas[i] = (UIAtlas)profile_atlas_prefab[i].GetComponent("UIAtlas");

			profile_pic[i] = new GameObject();
			// The sprite is created with a main-atlas name and then switched to the card's own
			// atlas and its facebook_profile sprite.
			ngui.create_sprite(profile_pic[i], "profile_pic" + i, "num_0", tv, 3, Ngui_Lib.POS.BTM);

			UISprite spr = (UISprite)profile_pic[i].GetComponent("UISprite");
			spr.atlas = profile_atlas[i];
			spr.spriteName = "facebook_profile";

			// サイズ調整（72*72を64*64に縮小)
			profile_pic[i].transform.localScale = new Vector3( scaleY, scaleY, 0 );
			// The position is applied again after scaling the 72-pixel picture to 64.
			profile_pic[i].transform.localPosition = tv;

			tv.x += bar_x_distance;

		}

		// TTFフォントの初期化
		Ngui_Lib.init_uifont();

		// ユーザ名の初期化
		addy = baseY2 + 184;
		tv.x = bar_start_x;

		for (int i=0; i < RANKING_NUM; i++) {

			tv.y = addy;
			profile_name[i] = new GameObject();
			Ngui_Lib.create_uifont( profile_name[i], "profile_name" + i, "テスト", tv, 3, "Panel_BTM" );
			profile_name[i].transform.localPosition = tv;
			profile_name[i].transform.localScale = new Vector3(18,24,0);

			tv.x += bar_x_distance;

		}


		profile_score = new GameObject[RANKING_NUM][];

		addy = baseY2 + 169;
		tv.y = addy;

		for (int j=0; j < RANKING_NUM; j++) {

			// Each card's eight digits start 48 left of its column and step 14, so card 0 spans x
			// -208 to -110.
			tv.x = bar_start_x - 48;

			profile_score[j] = new GameObject[DIGIT_MAX];

			for (int i=0; i < DIGIT_MAX; i++) {
				profile_score[j][i] = new GameObject();
				ngui.create_sprite(profile_score[j][i], "profile_score" + j, "num_s_0", tv, 3, Ngui_Lib.POS.BTM);
				tv.x += 14;
			}

			// bar_start_x is advanced here, after the earlier loops used it, to reach the next
			// card's column.
			bar_start_x += bar_x_distance;
		}


		// score時間&ステージの最初を高表示にする
		update_game_count();

		// infomationの表示テスト
		infomation_disp(false);

		// ステージ情報の表示
		infomation_stage_no_disp(false);

		// 選択してある座標の星にカーソルを合わせておく
		m_select_stage = pl_data.Get(PlayerData.PARAM.LAST_SELECT_STAGE);

		// 星の位置
		w_target_cam_pos = set_select_planet(false);
		// Snaps the camera to the last chosen planet; replacing w_target_cam_pos redirects the
		// interpolation game_count_button started toward this planet.
		Camera tcam = m_Camera_Obj.GetComponent<Camera>();
		tcam.transform.localPosition = w_target_cam_pos;
		w_befor_cam_pos = w_target_cam_pos;
		// With true, set_select_planet also pins z and seeds move_pos from the planet position.
		set_select_planet(true);

		// Stage 0 centres the view on the origin rather than on the planet.
		if( m_select_stage == 0 ){
			Camera cam = m_Camera_Obj.GetComponent<Camera>();
			Vector3 cam_pos = cam.transform.localPosition;
			cam_pos = Vector3.zero;
			cam_pos.z = m_pinchitap_zoom;
			cam.transform.localPosition = cam_pos;

			w_target_cam_pos = Vector3.zero;
			w_befor_cam_pos = Vector3.zero;
		}

		// rank_user_num is still 0 here, so every ranking card starts hidden.
		SetRankingList();

		check_facebook_login();
	}

	/// <summary>
	/// Finds the PlanetBox child named "Planet_" + m_select_stage, makes it m_select_object and
	/// returns its world position. With flg true it also snaps the camera there at the pinned depth
	/// and sets move_pos to the position times 100. If no child matches it returns the zero vector
	/// and leaves m_select_object unchanged.
	/// </summary>
	Vector3 set_select_planet(bool flg){

		// 地球のスプライト配置
		int child_count = m_parent_obj.transform.GetChildCount();

		string serch_name = "Planet_" + m_select_stage;
		Vector3 d = new Vector3(0,0,0);
		for(int i=0; i < child_count; i++){

			GameObject tra = m_parent_obj.transform.GetChild(i).gameObject;

			if( tra.name == serch_name ){
				m_select_object = tra;
				d = m_select_object.transform.position;

				// 強制的に指定場所に飛ばす
				if( flg ){
					Camera cam = m_Camera_Obj.GetComponent<Camera>();
					Vector3 cc = m_select_object.transform.position;
					cc.z = m_pinchitap_zoom;
					cam.transform.localPosition = cc;

					move_pos.x = cc.x * 100;
					move_pos.y = cc.y * 100;
				}
				break;
			}
		}

		return d;

	}



	/// <summary>
	/// Returns whether a planet is unlocked for the current rank: its number, taken from the name
	/// after the 7-character "Planet_" prefix, must not exceed the rank's saved top stage. With top
	/// stage 12, Planet_12 is open and Planet_13 locked. A top stage above 199 counts as 0, and a
	/// rank outside 0..4 also leaves it at 0, so then only stage 0 is open.
	/// </summary>
	bool check_open_planet( GameObject planet_obj ){

		int top_stage = 0;
		switch( m_game_rank ){
		case 0:
			top_stage = pl_data.Get(PlayerData.PARAM.STAGE_1);
			break;
		case 1:
			top_stage = pl_data.Get(PlayerData.PARAM.STAGE_2);
			break;
		case 2:
			top_stage = pl_data.Get(PlayerData.PARAM.STAGE_3);
			break;
		case 3:
			top_stage = pl_data.Get(PlayerData.PARAM.STAGE_4);
			break;
		case 4:
			top_stage = pl_data.Get(PlayerData.PARAM.STAGE_5);
			break;
		}

		if( top_stage > (STAGE_AREA_MAX -1 ) ){
			top_stage = 0;
		}

		int open_stage = 0;
		// 名前の"Planet_"以降がステージ番号
		string tmp_name = planet_obj.name;
		tmp_name = tmp_name.Substring(7);

		Debug.Log ("*** STAGE NAME " + planet_obj.name + ":::" + tmp_name );
		Debug.Log ("*** TOP STAGE " + top_stage );


		// int.Parse throws when the name does not end in digits, so every object passed here must
		// carry a "Planet_" name.
		open_stage = int.Parse ( tmp_name );

		if( open_stage <= top_stage){
			return true;
		}

		return false;
	}



	/// <summary>
	/// Binds asset-bundle textures to the shared digit materials SS_NumMat_0..9 and to the player
	/// icon material. These are shared material assets, so every renderer that uses them shows the
	/// new texture.
	/// </summary>
	void create_Plane_Initalize( ){

		// 数字のテクスチャ初期化
		Material mat;
		Texture temp_texture;

		for (int i=0; i < 10; i++){
			mat = (Material)Resources.Load ("material/stage_select_pats/SS_NumMat_" + i, typeof(Material));
			temp_texture = Ngui_Lib.Set_AB_StageSelectNumber( "StageSelect_num" + i );
			mat.SetTexture("_MainTex", temp_texture );
		}

		Material mat2 = (Material)Resources.Load ("material/player_icon_mat", typeof(Material));
		temp_texture = Ngui_Lib.Set_AB_StageSelectNumber (  "player_icon"  );
		mat2.SetTexture("_MainTex", temp_texture);

	}


	/// <summary>
	/// Instantiates one planet under PlanetBox on the Planet layer, names it "Planet_" + index,
	/// resizes its box collider and adds a gravity-free Rigidbody. Its three digit children
	/// Planet_num0..2 get the hundreds, tens and units of index + 1; for index 104, tno 105 yields
	/// 1, then 0 with tno 5, then 5. Labels 100..199 (tno / 100 == 1) have the tens and units moved
	/// 0.03 left; label 200 is not moved.
	/// </summary>
	GameObject create_Plane(Vector3 vec, int type, int index) {

		GameObject planet_obj = (GameObject)Instantiate (m_planet_prefab[0]);

		planet_obj.transform.parent = m_parent_obj.transform;
		planet_obj.layer = LayerMask.NameToLayer("Planet");

		MeshRenderer ren ;

		Collider coll = planet_obj.GetComponent<Collider> ();		// prefab状態でのboxcollder
		// Setting a component's name renames its GameObject, which is how name lookups find the
		// planet.
		coll.name = "Planet_" + index;
		// The cast relies on the prefab's collider being a BoxCollider; otherwise box_coll is null
		// and the next line throws.
		BoxCollider box_coll = coll as BoxCollider;		// キャスト変換
		box_coll.center = new Vector3(0, 2, 0);
		box_coll.size = new Vector3(10f, 2f, 5f);

		planet_obj.transform.position = vec;

		// 球体とコライダの衝突検知の為、コンポーネントを追加する
		planet_obj.AddComponent<Rigidbody>();
		Rigidbody rigid = planet_obj.GetComponent<Rigidbody>();
		rigid.useGravity = false;

		// テクスチャ
		Vector3 t_vector;
		Material temp_mat;
		Material[] mats;
		int tno = index + 1;
		int tw = 100;
		int tn;


		GameObject temp_obj;

		bool flg_hosei = false;
		for (int i=0; i < 3; i++) {

			// 100番のテクスチャを確認し、まずflg_hoseiをオンにする
			if (i == 0) {
				if( tno/tw == 1 ){
					flg_hosei = true;
				}
			}

			temp_obj = planet_obj.transform.FindChild( "Planet_num" + i ).gameObject;

			ren = temp_obj.GetComponent<MeshRenderer> ();
			tn = tno / tw;

			tno = tno % tw;
			tw = tw / 10;

			temp_mat = (Material)Resources.Load ("material/stage_select_pats/SS_NumMat_" + tn, typeof(Material));

			mats = new Material[ 1 ];
			mats[0] = temp_mat;
			ren.materials = mats;

			if( flg_hosei && i != 0 ){
				t_vector = temp_obj.transform.position;
				t_vector.x -= 0.03f;
				temp_obj.transform.position = t_vector;
			}
		}
		return planet_obj;
	}

	/// <summary>
	/// Fills the stage number, best time and high score of the selected planet; with false it does
	/// nothing. The shown number is the index plus one as three digits, so Planet_41 shows 042.
	/// Data lookups use index + rank * 200; at rank 1 that is key 241. Best time is in seconds and
	/// shown as mm:ss, so 125 becomes 02:05, and values above 5999 show 00:00.
	/// </summary>
	void infomation_stage_no_disp( bool flg ){

		if( flg == false ) return;

		UISprite tv;
		//----------------------
		//  迷路番号
		//----------------------

		int tmp_stage = 0;
		string tmp_name = m_select_object.name;
		tmp_name = tmp_name.Substring(7);
		
		Debug.Log ("STAGE NAME " + m_select_object.name + ":::" + tmp_name );
		
		tmp_stage = int.Parse( tmp_name );
		tmp_stage++;
		
		
		int t_stage_no = tmp_stage;

		int tmp_i = 0;
		int tmp_ke = 100;
		
		// 値の初期化
		t_stage_no = tmp_stage;
		tmp_i = 0;
		tmp_ke = 100;
		
		
		
		// ステージ
		for (int i=0; i < 3; i++) {
			// Division then remainder peels one digit per pass: 42 gives 0, 4 and 2 with tmp_ke
			// 100, 10 and 1.
			tmp_i = t_stage_no / tmp_ke;
			t_stage_no = t_stage_no % tmp_ke;
			
			tv = (UISprite)m_stage_spr[i].GetComponent("UISprite");
			tv.spriteName = "num_i_" + tmp_i;
			tmp_ke = tmp_ke / 10;
		}
		
		tmp_stage--;
		// 難易度毎にステージ情報を分ける
		// 難易度*200弁で設定してある
		tmp_stage = tmp_stage + (m_game_rank * 200);
		
		//----------------------
		//  ベストタイム表示
		//----------------------
		// ミリ秒は取得せず、表示のみ対応
		int best_time = PlayerData.GetInstance().StageData_GetBestTime( tmp_stage );
		// 時間表示は99.59のリミット
		if (best_time > 5999) {
			best_time = 0;
		}
		if (best_time > 5999) {
			for (int i=0; i < 5; i++) {
				tv = (UISprite)m_time_spr[i].GetComponent("UISprite");
				tv.spriteName = "num_i_9";
			}
			
			tv = (UISprite)m_time_spr[2].GetComponent("UISprite");
			tv.spriteName = "num_i_col";
			
		} else {
			
			int t_minute = best_time / 60;
			int t_second = best_time % 60;
			
			tv = (UISprite)m_time_spr[0].GetComponent("UISprite");
			tv.spriteName = "num_i_" + (t_minute / 10);
			
			tv = (UISprite)m_time_spr[1].GetComponent("UISprite");
			tv.spriteName = "num_i_" + (t_minute % 10);
			
			tv = (UISprite)m_time_spr[2].GetComponent("UISprite");
			tv.spriteName = "num_i_col";
			
			tv = (UISprite)m_time_spr[3].GetComponent("UISprite");
			tv.spriteName = "num_i_" + (t_second / 10);
			
			tv = (UISprite)m_time_spr[4].GetComponent("UISprite");
			tv.spriteName = "num_i_" + (t_second % 10);
		}
		
		
		//----------------------
		//  ハイスコア
		//----------------------
		int hi_score = PlayerData.GetInstance().StageData_GetBestScore( tmp_stage );
		update_score(m_score_spr, hi_score);
	}


	/// <summary>
	/// Writes a score into seven num_i_ digit sprites with leading zeros by dividing through
	/// 1,000,000 down to 1, so 4520 shows as 0004520. The array must hold at least seven sprites,
	/// and the score is expected to fit in seven digits.
	/// </summary>
	public static void update_score(GameObject[] score_spr, int score) {
		UISprite tv;
		// 値の初期化
		int t_score = score;
		int tmp_score;
		int[] tmp_decimal = { 1000000, 100000, 10000, 1000, 100, 10, 1};
		
		// スコアのアップデート
		for (int i=0; i < 7; i++) {
			tmp_score = t_score / tmp_decimal[i];
			t_score = t_score % tmp_decimal[i];
			
			tv = (UISprite)score_spr[i].GetComponent("UISprite");
			tv.spriteName = "num_i_" + tmp_score;
		}
	}
	/// <summary>
	/// Same digit split as update_score, but with eight digits and the small num_s_ sprites used on
	/// the ranking cards: 1234 shows as 00001234.
	/// </summary>
	public static void update_score_size_Small(GameObject[] score_spr, int score) {
		UISprite tv;
		// 値の初期化
		int t_score = score;
		int tmp_score;
		int[] tmp_decimal = { 10000000, 1000000, 100000, 10000, 1000, 100, 10, 1};

		for (int i=0; i < 8; i++) {
			tmp_score = t_score / tmp_decimal[i];
			t_score = t_score % tmp_decimal[i];
			
			tv = (UISprite)score_spr[i].GetComponent("UISprite");
			tv.spriteName = "num_s_" + tmp_score;
		}
	}
	

	void SetRankingList(){

		// For each card below rank_user_num it loads the profile image and name from
		// FacebookDataMan.FriendData by the ranked id, writes the score and shows the card; the
		// remaining cards are hidden. rank_fb_id and rank_score must hold at least rank_user_num
		// entries, which step 2 of update_www_stage provides.
		for (int j=0; j < RANKING_NUM; j++) {

			if (j < rank_user_num) {

				Texture profile_pic = FacebookDataMan.FriendData.GetUserProfileImage (rank_fb_id [j]);
				string user_name = FacebookDataMan.FriendData.GetUserName (rank_fb_id [j]);

				int score = rank_score [j];

				Ngui_Lib.change_texture (profile_atlas [j], profile_pic);
				Ngui_Lib.setText (profile_name [j], user_name);
				update_score_size_Small (profile_score [j], score);

				rank_fb_plate[j].SetActiveRecursively (true);
				this.profile_pic[j].SetActiveRecursively (true);
				profile_name[j].SetActiveRecursively (true);
				for (int i=0; i < DIGIT_MAX; i++) {
					profile_score [j] [i].SetActiveRecursively (true);
				}
			}
				else{
				rank_fb_plate[j].SetActiveRecursively (false);
				this.profile_pic[j].SetActiveRecursively (false);
				profile_name[j].SetActiveRecursively (false);
				for (int i = 0; i < DIGIT_MAX; i++) {
					profile_score [j] [i].SetActiveRecursively (false);
				}
			}

		}

	}






	// ランキング
	void SetRankingList_Test(){

		
		// Fills all three cards with fixed names, local profile textures and scores 11111111 *
		// (card + 1), that is 11111111, 22222222 and 33333333, then shows every card.
		for (int j=0; j < RANKING_NUM; j++) {
			
			int score = 0;
			
			score = 11111111 *(j + 1);

			Texture profile_pic = (Texture)Resources.Load( "material/facebook_profilepic/facebook_profile" + (j+1) );
			string user_name = "テストの名前" + "０" + j;

			Ngui_Lib.change_texture( profile_atlas[j], profile_pic );
			Ngui_Lib.setText( profile_name[j], user_name );

			update_score_size_Small( profile_score[j], score );
		}
		
		
		for (int j=0; j < RANKING_NUM; j++) {
			rank_fb_plate[j].SetActiveRecursively (true);
			profile_pic[j].SetActiveRecursively (true);
			profile_name[j].SetActiveRecursively (true);
			for (int i=0; i < DIGIT_MAX; i++) {
				profile_score[j][i].SetActiveRecursively (true);
			}
		}
	}






	// タッチ場所を特定する
	bool Check_PlanetTouch(Vector3 touch_pos) {

		// Converts the touch to world space at depth 9 and returns the first planet, in index
		// order, inside an ellipse around its stored position, putting its name in
		// m_result_string. Only the y term is halved, so a hit reaches about 0.71 horizontally and
		// just under 1.0 vertically: dx 0.6 gives 0.36 and hits, dy 0.9 gives 0.405 and hits.
		bool hit_flg = false;
		Camera cam = m_Camera_Obj.GetComponent<Camera> ();
		
		// 画面のタッチ座標
		Vector3 tv_pos;
		Vector3 pos;
		
		// ワールド座標
		tv_pos = touch_pos;
		
		// カメラの設置座標が0,0だといいのです。
		tv_pos.z = 9;
		
		pos = cam.ScreenToWorldPoint( tv_pos );

		float dist_sq = 0;
		m_result_string = string.Empty;
		Vector3 planet_pos;

		for (int n = 0; n < STAGE_AREA_MAX; n++) {
			planet_pos = m_planet_pos[n];
			dist_sq = (planet_pos.x - pos.x) * (planet_pos.x - pos.x) + (planet_pos.y - pos.y) * (planet_pos.y - pos.y) / 2;

			if (dist_sq < 0.5f) {
				m_result_string = planet_spr[n].name;
				hit_flg = true;
				break;
			}
		}

		return hit_flg;
	}





	bool HitRayAndObject(Vector3 pos, float cam_z) {

		// Projects the screen point to depth 9 and reports the first collider within 0.5 world
		// units, storing its name in m_result_string; the order of OverlapSphere results decides
		// which of several overlapping colliders wins.
		bool hit_flg = false;
		
		// カメラの取得
		Camera cam = m_Camera_Obj.GetComponent<Camera> ();

		// 画面のタッチ座標
		Vector3 tv_pos = pos;
		tv_pos.z = cam_z;
		// カメラの設置座標が0,0だといいのです。
		tv_pos.z = 9;

		m_result_string = string.Empty;

		// ワールド座標に変換
		Vector3 pos3 = cam.ScreenToWorldPoint(tv_pos);
		Collider[] ray_list = Physics.OverlapSphere(pos3, 0.5f);

		foreach( Collider ray in ray_list ){
			m_result_string = ray.name;

			hit_flg = true;
			break;
		}
		return hit_flg;
	}


	bool HitRayAndObject_Name(Vector3 pos, float cam_z, string name) {

		// Like HitRayAndObject, but uses cam_z as the depth, a smaller 0.2 radius, and accepts
		// only a collider with the given name, so other nearby colliders do not block the match.
		bool hit_flg = false;
		
		// カメラの取得
		Camera cam = m_Camera_Obj.GetComponent<Camera> ();

		// 画面のタッチ座標
		Vector3 tv_pos = pos;
		tv_pos.z = cam_z;

		m_result_string = string.Empty;


		// ワールド座標に変換
		Vector3 pos3 = cam.ScreenToWorldPoint(tv_pos);
		Collider[] ray_list = Physics.OverlapSphere(pos3, 0.2f);

		foreach( Collider ray in ray_list ){
			if (ray.name == name) {
				m_result_string = ray.name;
				hit_flg = true;
				break;
			}
		}
		return hit_flg;
	}

	// 2つの線分の交差を調べる
	bool Cross_Check( Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4 ) {
		// Segment test: the first condition checks by the signs of two cross products that p3 and
		// p4 lie on opposite sides of line p1-p2, the second that p1 and p2 lie on opposite sides
		// of p3-p4. The strict < 0 makes touching or collinear segments return false.
		if ( ((p1.x - p2.x) * (p3.y - p1.y) + (p1.y - p2.y) * (p1.x - p3.x) ) * ((p1.x - p2.x) * (p4.y - p1.y) + (p1.y - p2.y) * (p1.x - p4.x)) < 0) {
			if ( ( ( p3.x - p4.x) * (p1.y - p3.y) + (p3.y - p4.y) * (p3.x - p1.x) ) * (( p3.x - p4.x) * (p2.y - p3.y) + (p3.y - p4.y) * (p3.x - p2.x) ) < 0) {
				return true;
			}
		}
		
		return false;
	}
	// ２直線から交点（クロス）の座標を求める
	// 直線は始点と終点を設定して長さを持たせる
	Vector3 LineIntersect( Vector3 origin1, Vector3 origin1_1, Vector3 origin2, Vector3 origin2_1)
	{
		Vector3 vector1 = origin1 - origin1_1;
		Vector3 vector2 = origin2 - origin2_1;	
		
		Vector3 crossPoint = Vector3.zero;
		float slope1 = (origin1 - vector1).y / (origin1 - vector1).x;
		float slope2 = (origin2 - vector2).y / (origin2 - vector2).x;
		
		// This solves two lines through origin1 and origin2 with slopes slope1 and slope2. Equal
		// slopes divide by zero.
		crossPoint.x = (slope1 * origin1.x - slope2 * origin2.x + origin2.y - origin1.y ) / (slope1 - slope2);
		crossPoint.y = slope1 * (crossPoint.x - origin1.x) + origin1.y;
		return crossPoint;
	}

	/// <summary>
	/// Shows a compass while the top unlocked planet is outside the visible band, turns it from the
	/// camera centre toward that planet, pulses its size and keeps it inside the screen edges.
	/// Tapping it selects the top planet and starts the camera interpolation; when the planet is
	/// visible the compass is hidden.
	/// </summary>
	void update_operation_cursor_compass () {

		// プレイヤーアイコン座標
		Vector3 tv_Player_Vec = m_TopPlanet.transform.position;
		tv_Player_Vec.z = 0;
		
		Vector3 tv_Cam_Vec;
		Camera cam = m_Camera_Obj.GetComponent<Camera> ();
		tv_Cam_Vec = cam.transform.localPosition;
		tv_Cam_Vec.z = 0;
		
		// 画面のピクセル数
		Vector2 tv_Screen_PixelV2 = new Vector2( Screen.width, Screen.height );


		// The cut bands scale with the height-to-width ratio: on a 640x1136 screen the aspect is
		// 1.775, so 177.5 pixels are cut at screen y 0 and 301.75 pixels at the top.
		float aspect = tv_Screen_PixelV2.y / tv_Screen_PixelV2.x;
		float cut_area_height = 100.0f * aspect;
		float cut_area_height_bound = 170.0f * aspect;


		// 座標値の取得*******
		// カメラの座標取得
		Vector3 cam_left_up_pos;
		Vector3 cam_right_up_pos;
		Vector3 cam_left_up_cut_pos;
		Vector3 cam_left_bottom_cut_pos;
		// Screen y 0 is the bottom edge in Unity, so the first point is the bottom-left corner and
		// the last one lies cut_area_height_bound pixels below the top.
		cam_left_up_pos = cam.ScreenToWorldPoint(new Vector3( 0  , 0				, 0));
		cam_right_up_pos = cam.ScreenToWorldPoint(new Vector3( Screen.width, 0, 0));
		cam_left_up_cut_pos = cam.ScreenToWorldPoint(new Vector3( 0           , cut_area_height	, 0));
		cam_left_bottom_cut_pos = cam.ScreenToWorldPoint(new Vector3( 0	, Screen.height - cut_area_height_bound, 0));
		

		// プレイヤーアイコンが画面から消えているかを検知
		if( ( tv_Player_Vec.x < cam_left_up_pos.x ) ||
		   ( tv_Player_Vec.x > cam_right_up_pos.x  ) ||
		   ( tv_Player_Vec.y < cam_left_up_cut_pos.y) ||
		   ( tv_Player_Vec.y > cam_left_bottom_cut_pos.y  ) ){
				m_cursor_compass_obj.SetActiveRecursively (true);

				// コライダ検知用の処理を記載
				Collider coll = m_cursor_compass_obj.GetComponent<Collider> ();
				// The collider is renamed and put on the Planet layer each frame so
				// HitRayAndObject_Name below finds it as "Cursor_Compass".
				coll.name = "Cursor_Compass";
				m_cursor_compass_obj.layer = LayerMask.NameToLayer("Planet");

				// 常にコンパスの角度を調整する
				// arctangent(x座標の差 / y座標の差)
				float tf_degree = Mathf.Atan2( tv_Player_Vec.x - tv_Cam_Vec.x , tv_Player_Vec.y - tv_Cam_Vec.y  );
				// Atan2(dx, dy) measures the angle from +y toward +x; negating it and multiplying
				// by 57.29578 (degrees per radian) gives the z rotation that turns the compass's
				// local +y axis toward the planet.
				tf_degree *= -1;
				m_cursor_compass_obj.transform.rotation = Quaternion.AngleAxis( tf_degree *  57.29578f , Vector3.forward );

				// 常にアニメーション
				float compass_scale_addvalue = 0.04f;
				
				// Size follows the browse zoom: at cam_size 5 and pulse 1.0 the scale is 0.75.
				float tv_scale = (compass_scale * ( cam_size  * 0.15f ));
				m_cursor_compass_obj.transform.localScale  = new Vector3 ( tv_scale, tv_scale, 1 );
				compass_scale += compass_scale_addvalue;
				if ( compass_scale > 1.2f )
					compass_scale = 0.8f;

				float tv_radius = 0.7f;
				float tv_height = 1.0f;

				Vector3[] tv_Line_End_Pos = new Vector3[2];
				Vector3[] tv_Player_Camera_Ang = new Vector3[2];

				tv_Line_End_Pos[0] = tv_Player_Vec;
				tv_Line_End_Pos[1] = tv_Cam_Vec;

				Vector3 tv_ball = tv_Player_Vec;
				// コンパスを画面端の内側に収める

				tv_radius = 0.4f;

				// Keeps the compass 0.4 inside the left and right edges and 0.8 inside the two cut
				// bands.
				if (tv_Player_Vec.x < (cam_left_up_pos.x + tv_radius)) {
					tv_ball.x = (cam_left_up_pos.x + tv_radius);
				}

				if (tv_Player_Vec.x > (cam_right_up_pos.x - tv_radius)) {
					tv_ball.x = (cam_right_up_pos.x - tv_radius);
				}

				if (tv_Player_Vec.y  < (cam_left_up_cut_pos.y + (tv_radius*2))) {
					tv_ball.y = (cam_left_up_cut_pos.y + (tv_radius*2));
				}

				if (tv_Player_Vec.y > cam_left_bottom_cut_pos.y - (tv_radius*2)) {
					tv_ball.y = cam_left_bottom_cut_pos.y - (tv_radius*2);
				}

				tv_ball.z = -1.1f;

				m_cursor_compass_obj.transform.position = tv_ball;

				if ( Input.GetMouseButtonDown(0) && HitRayAndObject_Name( Input.mousePosition, 9f, "Cursor_Compass" ) ){
					
					
					// m_select_stage must be set first, because update_camera_Interpolate_Start
					// looks up its target by that value.
					m_select_stage = m_TopPlanet_no;
					update_camera_Interpolate_Start();
					MySound.Play (MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
					m_cursor_compass_obj.SetActiveRecursively (false);
					return;
				}
		} else {
			m_cursor_compass_obj.SetActiveRecursively (false);
		}
	}

	

	/// <summary>
	/// Browsing input for state 0. It does nothing while the info panel is moving or shown, while
	/// the camera is interpolating or while a dialog is up. Otherwise it updates the compass,
	/// tracks drags into move_pos for update_camera, and on a fresh press in the lower part of the
	/// screen opens the touched planet if it is unlocked.
	/// </summary>
	void update_operation_select_planet()
	{

		if ( Input.GetMouseButtonDown(0) ){
			Debug.Log ("update_infomation_slide_state() " + update_infomation_slide_state () );
			Debug.Log ("m_interpolate_flg " + m_interpolate_flg);
			Debug.Log ("flg_wakeup_prefab " + flg_wakeup_prefab);
		}

		// 情報バーの表示中は画面操作を封印する
		if (update_infomation_slide_state () != 0) {
			return;
		}

		// 補完処理が動いている間は、タッチしても場面が移動しないように処理
		if (m_interpolate_flg) {
			return;
		}
		// ダイアログが出ている間は、タッチしても場面が移動しないように処理
		if (flg_wakeup_prefab) {
			return;
		}



		/*
		 * 
		 * プレイヤー操作対応
		 * コンパスモード
		 * 
		 */
		update_operation_cursor_compass ();




		touch_pos = Input.mousePosition;
		// A press starts tracking and anchors keep_touch_pos at the finger.
		if( Input.GetMouseButtonDown(0) && touch_state == 0) {
			touch_state = 1;
			keep_touch_pos = touch_pos;
			move_pos += touch_pos - keep_touch_pos;
			befor_move_pos = move_pos;
			Debug.Log ("aaaaaaaaaaaaaaaaaaaa");
		}

		if( touch_state == 1 ) {
			// Beyond 5 pixels from the anchor, the full offset from the press point is added to
			// move_pos every frame, since the anchor stays put; holding a finger 30 pixels right
			// of the press point adds 30 per frame and keeps the camera moving.
			if( Vector3.Distance(touch_pos, keep_touch_pos) > 5 ) {
				befor_move_pos = move_pos;
				// 単位: 足した値（スワイプした長さ）ぶんアイテムを準備

				move_pos += touch_pos - keep_touch_pos;
				Debug.Log ("bbbbbbbbbbbbbbbbbb");
			}
			Debug.Log ("ccccccccccccccccc");
		}

		if( Input.GetMouseButtonUp(0) ) {
			// Release ends tracking; a press whose release was not seen leaves touch_state at 1.
			touch_state = 0;
		}

		if( Input.GetMouseButtonDown(0) ) {
			Debug.Log( "TOUCH POS " + touch_pos.y);

			// 画面最上部の3/5に寄ってタッチを検知させる
			if (touch_pos.y > (Screen.height / 5f) * 3.5f  ) {
				// Presses above 70% of the screen height (3.5 fifths) are ignored; on an
				// 1136-pixel-high screen that is any y above 795.2.
				return;
			}


			// 移動量
			float tmpLength = Vector3.Distance( touch_pos, keep_touch_pos);


			// 地球を回転させ
			if( tmpLength < 2 ) {
				// On a fresh press keep_touch_pos was just set to the finger, so the distance is 0
				// and the tap is tested; a press while touch_state was still 1 is measured from
				// the old anchor and usually skipped.
				if (Check_PlanetTouch(touch_pos)) {

					int child_count = m_parent_obj.transform.GetChildCount();

					for (int i=0; i < child_count; i++){

						GameObject tra = m_parent_obj.transform.GetChild(i).gameObject;


						if (tra.name == m_result_string ) {

							// A locked planet gets the same sound, but nothing opens.
							if ( check_open_planet( tra ) == false ) {
								MySound.Play (MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
								break;
							} else {

								MySound.Play (MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
								m_select_object = tra;


								Camera cam = m_Camera_Obj.GetComponent<Camera>();
								Vector3 v = cam.transform.localPosition;
								// The camera position is saved so update_camera_zoomout can ease
								// back to it after the panel closes.
								m_keep_cam = v;
	
								m_keep_zoom = v.z;
								m_zoom = 5;
								
								// State 1 starts update_camera_zoom; flg_update_www_stage makes
								// update_www_stage fetch this stage's ranking, and
								// update_operation holds the zoom until that request finishes.
								m_state = 1;
	
								flg_update_www_stage = true;
	
							// Parses the stage number from m_select_object, so m_select_object
							// must be assigned first.
							update_infomation_slide_wakeup();
								m_cursor_compass_obj.SetActiveRecursively (false);
								touch_state = 0;
								m_btn_equip.SetActiveRecursively( false );
								m_btn_shop.SetActiveRecursively( false );
								break;

							}
						}
					}
				}
			}
		}
	}



	/// <summary>
	/// Starts a 0.4-second ease from the current camera position toward the planet for
	/// m_select_stage, and clears touch_state so a drag in progress does not resume afterwards.
	/// </summary>
	void update_camera_Interpolate_Start(){
		m_interpolate_flg = true;
		m_interpolate_time = 0.4f;
		Camera tcam = m_Camera_Obj.GetComponent<Camera>();
		w_befor_cam_pos = tcam.transform.localPosition;
		w_target_cam_pos = set_select_planet( false );
		touch_state = 0;
	}

	/// <summary>
	/// Each frame moves the camera 30% of the remaining way to the target and pins z. The step is
	/// per frame, so the path depends on frame rate: from 0 toward 10 it reaches 3, 5.1, 6.57, and
	/// at 60 fps the 0.4 seconds cover about 24 frames, leaving roughly 0.0002 of the distance.
	/// </summary>
	void update_camera_Interpolate(){
		Camera tcam = m_Camera_Obj.GetComponent<Camera>();
		Vector3 cc = tcam.transform.localPosition;
		cc = w_target_cam_pos * 0.3f + w_befor_cam_pos * 0.7f;
		cc.z = m_pinchitap_zoom;
		tcam.transform.localPosition = cc;

		w_befor_cam_pos = cc;

		m_interpolate_time -= Time.deltaTime;

		if (m_interpolate_time < 0 ) {
			m_interpolate_flg = false;
		}
		touch_state = 0;
	}


	void update_camera ()
	{
		//**** camera *********
		if( m_interpolate_flg ){
			// While an interpolation runs, pinch and drag are skipped entirely.
			update_camera_Interpolate ();
			return;
		}

		Camera cam = m_Camera_Obj.GetComponent<Camera>();
		Vector3 v = cam.transform.localPosition;
		Vector3 check_vector = m_keep_cam;

		// ピンチアウト/ピンチイン
		if (Input.touchCount >= 2) {	// 2本以上でタッチされた場合

			Touch touch1 = Input.touches[0];
			Touch touch2 = Input.touches[1];
			float push_length = 0;

			// Storing the distance when the second finger lands gives the first Moved frame a base
			// to compare with.
			if (touch2.phase == TouchPhase.Began){
				backDist = Vector2.Distance(touch1.position, touch2.position);
			} else if(touch1.phase == TouchPhase.Moved && touch2.phase == TouchPhase.Moved) {   
				
				float dist = Vector2.Distance(touch1.position, touch2.position);
				// Only the sign of push_length is used: closing fingers give a positive value and
				// add 0.2 to the size (zoom out, up to 8), spreading fingers give a negative value
				// and subtract 0.2 (down to 3), whatever the speed.
				push_length = (backDist - dist) / 10;
				// 距離を保存
				backDist = dist;  
			}


			// 移動幅に合わせてズームインアウトする

			if (push_length < 0) {
				// ピンチイン　ズームイン
				cam_size -= 0.2f;
				if( cam_size < 3 ){
					cam_size = 3;
				}
			} 
			
			if ( push_length > 0 ) {
				//　ピンチアウト　ズームアウト
				cam_size += 0.2f;
				if ( cam_size > 8) {
					cam_size = 8;
				}
			}
			
			// 求めた距離をカメラのサイズに加算
			cam.orthographicSize = cam_size;

			// A pinch frame returns here, so a pinch and a drag never apply in the same frame.
			return;
		}
		if( touch_state == 1 ) {

			float target_distance = Vector3.Distance( v, Vector3.zero );

			// Pixel change of move_pos since the last accepted step; wobbles of 23 pixels or less
			// move nothing.
			float distance = Vector3.Distance(move_pos, befor_move_pos );
			Vector3 tp = v;
			// 指をその場で動かしたりしたときの処理をキャンセルする
			if( distance > 23 ) {

				w_befor_cam_pos = v;

				// The drag direction, measured from +y, feeds MyMath.t_Sin and t_Cos; the step
				// length is 0.5 * distance / 600, so a 60-pixel change moves the camera 0.05 world
				// units.
				float rad = Mathf.Atan2( move_pos.x - befor_move_pos.x , move_pos.y - befor_move_pos.y );
				
				// 指の移動距離の計算是正
				float tt = 0.5f * (distance / 600 );
				
				v.x -= MyMath.t_Sin(rad) * tt;
				v.y -= MyMath.t_Cos(rad) * tt;

				// 画面の移動制限値
				if( scroll_limit_area.x < Mathf.Abs( v.x) ) {
					// Each axis falls back to its previous value on its own, so the camera can
					// still slide along an edge it has reached.
					v.x = tp.x;
				}

				// 下側の座標はマイナスの座標になっている
				if( v.y < 0) {
					v.y = tp.y;
				}

				if( v.y > scroll_limit_area.y ) {
					v.y = tp.y;
				}

			}
		}

		v.z = m_pinchitap_zoom;
		cam.transform.localPosition = v;
	}

	/// <summary>
	/// Shows or hides the info panel parts. On show, stars light up to the achievement record for
	/// key rank * 200 + stage: record 2 lights stars 0 and 1, record 0 lights none. Hiding always
	/// hides the ranking cards, while showing them needs stage_flg. The equip and shop buttons are
	/// always set to the opposite of flg.
	/// </summary>
	void infomation_disp( bool flg, bool stage_flg = false ){


		// infomationの表示
		m_infomation_spr.SetActiveRecursively( flg );
		m_btn_start.SetActiveRecursively( flg );
		m_bosscap_spr.SetActiveRecursively (flg);

		int child_count;
		int select_stage_no = m_select_stage;
		// Same key scheme as infomation_stage_no_disp: stage 5 at rank 2 is key 405.
		select_stage_no += m_game_rank * 200;
		if (flg == false) {
			// achievement
			child_count = 3;
			for (int i=0; i < child_count; i++) {
				m_achievement_spr [i].SetActiveRecursively (flg);
			}

		} else {
			int select_stage_time = PlayerData.GetInstance().StageData_GetBestTime( select_stage_no );
			int get_achievement = GameManager.GetAchievementRecord( select_stage_no );
			Debug.Log ("=== ACHIVEMENT " + select_stage_time + " ::: " + get_achievement );
			if( get_achievement == 0 ){
				child_count = 3;
				for (int i=0; i < child_count; i++) {
					m_achievement_spr [i].SetActiveRecursively (false);
				}
				
			} else {
				child_count = 3;
				for (int i=0; i < child_count; i++) {
					// get_achievement - 1 >= i keeps stars 0 up to record - 1 on.
					if( get_achievement -1 >= i ){
						m_achievement_spr [i].SetActiveRecursively (true);
					} else {
						m_achievement_spr [i].SetActiveRecursively (false);
					}
				}
			}
		}

		// starge
		child_count = 3;
		for (int i=0; i < child_count; i++) {
			m_stage_spr[i].SetActiveRecursively (flg);
		}
		
		// time
		child_count = 5;
		for (int i=0; i < child_count; i++) {
			m_time_spr[i].SetActiveRecursively (flg);
		}
		
		// score
		child_count = 7;
		for (int i=0; i < child_count; i++) {
			m_score_spr[i].SetActiveRecursively (flg);
		}

		if (stage_flg) {

			for( int j=0; j < 3; j++) {
				rank_fb_plate[j].SetActiveRecursively (flg);
				profile_pic[j].SetActiveRecursively (flg);
				profile_name[j].SetActiveRecursively (flg);
				for (int i=0; i < DIGIT_MAX; i++) {
					profile_score[j][i].SetActiveRecursively (flg);
				}
			}
		}


		if (flg == false) {
			for( int j=0; j < 3; j++) {
				rank_fb_plate[j].SetActiveRecursively (false);
				profile_pic[j].SetActiveRecursively (false);
				profile_name[j].SetActiveRecursively (false);
				for (int i=0; i < DIGIT_MAX; i++) {
					profile_score[j][i].SetActiveRecursively (false);
				}
			}
		
		}


		if (flg == false) {
			m_btn_equip.SetActiveRecursively( true );

			m_btn_shop.SetActiveRecursively( true );

		} else {
			m_btn_equip.SetActiveRecursively( false );
			
			m_btn_shop.SetActiveRecursively( false );
		}

		Debug.Log( "FLG " + flg );
	}





	/// <summary>
	/// Places the info panel parts at fixed heights and the ranking cards at baseY +
	/// info_slide_height, so only the cards follow the slide. Each panel part sits at its offset +
	/// 180 - 120.47: start button 123.53, stars 197.53, stage number 303.53, time 279.53, score
	/// 255.53; the boss sprite sits at 195.
	/// </summary>
	void update_infomation_slide_display(){


		float tmpH = PlayerData.getTitle_OffsetHeight_Bottom() * -1;

		float baseY = tmpH;
		// With is_facebook_app_install set true here, baseY ends as minus the bottom offset plus
		// 80 plus 10.
		is_facebook_app_install = true;
		if( is_facebook_app_install == false ){
			baseY = baseY;		// -400.0
		} else {
			baseY += 80.0f;		// -320.0
		}
		
		if (PlayerData.GetInstance ().Get (47) == 0) {
			baseY += 10;		// -390.0
		} else {
			baseY += 10;
		}


		float baseY2 = baseY - 24.0f;

		baseY2 = 0.0f;


		Vector3 tv_vec;
		float fb_height = 0;

		if (is_facebook_app_install) {
			fb_height += 86;
		}

		tv_vec = m_infomation_spr.transform.localPosition;
		tv_vec.y = info_slide_height + 150 + fb_height;
		tv_vec.y = 210;
		m_infomation_spr.transform.localPosition = tv_vec;


		float hosei_y = 180;
		float scale_y = 120.47f;

		// infomation偏差 -180
		// スタートボタン	+64
		// acheve			+138
		// stage			+244
		// time				+220
		// score			+196

		// スタートボタン	
		float tmp_w = 64;
		tv_vec = m_btn_start.transform.localPosition;
		tv_vec.y = tmp_w + hosei_y - scale_y;
		m_btn_start.transform.localPosition = tv_vec;


		// achive	+138
		tmp_w = 138;
		for (int i=0; i < 3; i++) {
			tv_vec = m_achievement_spr [i].transform.localPosition;
			tv_vec.y = tmp_w + hosei_y - scale_y ;
			m_achievement_spr [i].transform.localPosition = tv_vec;
		}


		// stage	+244
		tmp_w = 244;
		for (int i=0; i < 3; i++) {
			tv_vec = m_stage_spr [i].transform.localPosition;
			tv_vec.y = tmp_w + hosei_y - scale_y;
			m_stage_spr [i].transform.localPosition = tv_vec;
		}

		//	time
		tmp_w = 220;
		for (int i=0; i < 5; i++) {
			tv_vec = m_time_spr [i].transform.localPosition;
			tv_vec.y = tmp_w + hosei_y - scale_y;
			m_time_spr [i].transform.localPosition = tv_vec;
		}
		
		// score
		tmp_w = 196;
		for (int i=0; i < 7; i++) {
			tv_vec = m_score_spr [i].transform.localPosition;
			tv_vec.y = tmp_w + hosei_y - scale_y;
			m_score_spr [i].transform.localPosition = tv_vec;
		}

		tmp_w = 15;
		tv_vec = m_bosscap_spr.transform.localPosition;
		tv_vec.y = tmp_w + hosei_y ;
		m_bosscap_spr.transform.localPosition = tv_vec;



		// During the slide-in info_slide_height runs from -800 toward 0, so the cards rise from
		// 800 units below their resting height.
		if( is_facebook_app_install){
			baseY += info_slide_height;
		} else {
			baseY = -400;
		}

		float fb_card_y = USER_REQUEST_CHECK_TIME;
		for( int j=0; j < RANKING_NUM; j++) {

			// Card parts relative to baseY: plate -12, picture -15, name +32, score digits -58.
			fb_card_y = -12;
			tv_vec = rank_fb_plate[j].transform.localPosition;
			tv_vec.y = baseY + fb_card_y;
			rank_fb_plate[j].transform.localPosition = tv_vec;

			fb_card_y = -15;
			tv_vec = profile_pic[j].transform.localPosition;

			tv_vec.y = baseY + fb_card_y;
			profile_pic[j].transform.localPosition = tv_vec;

			fb_card_y = 32;
			tv_vec = profile_name[j].transform.localPosition;
			tv_vec.y = baseY + fb_card_y;
			profile_name[j].transform.localPosition = tv_vec;

			fb_card_y = -58;
			// Walks eight digits per card, matching DIGIT_MAX.
			for( int m=0; m < 8; m++) {
				tv_vec = profile_score[j][m].transform.localPosition;
				tv_vec.y = baseY + fb_card_y;


				profile_score[j][m].transform.localPosition = tv_vec;
			}
		}

		fb_card_y = -20;

	}



	/// <summary>
	/// Sets m_select_stage from the opened planet's name, swaps the boss capture texture to stage +
	/// rank * STAGE_AREA_MAX (stage 7 at rank 1 gives 207), and starts the slide-in from -800.
	/// </summary>
	void update_infomation_slide_wakeup(){

		string tmp_name = m_select_object.name;
		tmp_name = tmp_name.Substring(7);

		m_select_stage = int.Parse ( tmp_name );

		// BOSS CAP
		int game_level = m_game_rank;
		int ss = m_select_stage + game_level * STAGE_AREA_MAX;
		boss_cap_ngui.change_texture( ss );

		info_slide_height = info_slide_pos_y;
		info_slide_mode = 1;
		m_cursor_compass_obj.SetActiveRecursively (false);
	}

	void update_infomation_slide_close (){
		// Hides the panel state at once; the sprites themselves are hidden by the caller through
		// infomation_disp(false).
		info_slide_mode = 0;
	}


	int update_infomation_slide_state(){
		// Current slide mode, read by the input handlers as a lock: 0 allows planet taps, 2 allows
		// the start/close handler.
		return info_slide_mode;
		}



	/// <summary>
	/// Advances the slide each frame. In mode 1 the offset shrinks by 15% per frame; from -800 it
	/// passes -1 after 42 frames (800 * 0.85^42 is about 0.87), then snaps to 0 and becomes mode 2.
	/// </summary>
	void update_infomation_slide_update (){
		
		if( info_slide_mode == 0 ){
			return;
		}

		// 移動処理 
		switch( info_slide_mode ){
			
		case 1:
			info_slide_height *= 0.85f;
		
			if(info_slide_height > -1.0f ){

				Debug.Log( "<color=red>info_slide_mode </color>" + info_slide_mode);

				info_slide_height = 0;
				info_slide_mode = 2;
			}
			break;
			
		case 2:	// なにもしない
			break;

		case 3:
			if( info_slide_height > -1 ) info_slide_height = -1;
			info_slide_height *= 1.05f;
			if( info_slide_height > info_slide_pos_y ){
				info_slide_height = info_slide_pos_y;
				info_slide_mode = 0;
			}
			break;
		}

		// 画面貼り付け処理
		if (info_slide_mode != 2) {
			// Mode 2 skips the redraw, so the panel keeps the position drawn on its last moving
			// frame.
			update_infomation_slide_display();
		}
	}

	/// <summary>
	/// State 1: eases the camera 20% per frame toward a point 0.4 below the planet and shrinks the
	/// size by 10% per frame from 5. After the 12th shrink (5 * 0.9^12 is about 1.41) it clamps to
	/// 1.5, enters state 2 and fills and shows the panel.
	/// </summary>
	void update_camera_zoom ()
	{
		Camera cam = m_Camera_Obj.GetComponent<Camera>();
		Vector3 v = cam.transform.localPosition;
		Vector3 tpos = m_select_object.transform.position;
		tpos.y -= 0.4f;
		v = v*0.8f + tpos*0.2f;
		

		v.z = m_pinchitap_zoom;
		cam.transform.localPosition = v;
		
		cam.orthographicSize = m_zoom;
		m_zoom*= 0.9f;
		if( m_zoom < 1.5f ){
			
			m_state = 2;
			m_zoom = 1.5f;

			v.z = m_pinchitap_zoom;
			cam.transform.localPosition = v;
			m_zoom = 1.5f;
			cam.orthographicSize = m_zoom;
			infomation_stage_no_disp(true);
			infomation_disp(true);
			
		}
	}

	/// <summary>
	/// State 3: eases 30% per frame back toward m_keep_cam and grows the size by 0.25 per frame;
	/// from 1.5 with cam_size 5 it passes 5 at 5.25 on the 15th frame, then snaps to cam_size and
	/// returns to state 0.
	/// </summary>
	void update_camera_zoomout ()
	{
		Camera cam = m_Camera_Obj.GetComponent<Camera>();
		Vector3 v = cam.transform.localPosition;
		v = m_keep_cam * 0.3f + v * 0.7f;
		v.z = m_pinchitap_zoom;
		cam.transform.localPosition = v;
		
		m_zoom+= 0.25f;
		cam.orthographicSize = m_zoom;
		
		if(m_zoom > cam_size){
			cam.orthographicSize = cam_size;
			
			m_state = 0;
		}
	}

	void Save_Param() {
		// Persists the current rank and last stage before leaving the scene, so init can restore
		// both on return.
		pl_data.Set( PlayerData.PARAM.GAME_RANK, m_game_rank);
		pl_data.Set( PlayerData.PARAM.LAST_SELECT_STAGE, m_select_stage);
		pl_data.Save();
	}


	/// <summary>
	/// Panel input in state 2, only once the slide has finished. A press on the start button spends
	/// a life and arms the exit, or opens the out-of-lives dialog when none are left. Any other
	/// press, including one on button_facebook_spr, which first arms the login sequence, closes the
	/// panel by entering state 3 and restoring the banner.
	/// </summary>
	void update_operation_select_planet_confirm ()
	{
		// 情報バーが出ていない場合、処理しない
		if (update_infomation_slide_state() != 2) {
			return;
		}

		touch_pos = Input.mousePosition;

		if(Input.GetMouseButtonDown(0))
		{
			if (Ngui_Lib.HitRayAndObject( "Camera" ) ) {
				string test = Ngui_Lib.HitRayAndObject_Result();

				if ( test == "button_facebook_spr" ){
					www_fb_login_check_flg = true;
					www_fb_login_seq = 0;
				}


				if ( test == "m_btn_start" ) {

					int game_count = pl_data.Get( PlayerData.PARAM.PLAYER_LIFE_NUM );
					// With no lives left, SetSnsDialogFlag(true) halts UpdatePlay and disables the
					// colliders until SetSnsDialogFlag(false) is called.
					if( game_count == 0 ) {
						Debug.Log("game_cnt: 0");
						SetSnsDialogFlag(true);
						GameObject hosei = (GameObject)Instantiate(Resources.Load("material/prefab/Interface_facebook"));

						// 決定音
						MySound.Play (MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);

						// ダイアログウィンドウが出ている間は操作を禁止
						change_ButtonTrigger( false );


						return;
					} else {
						// Spends one life and stores it; update_operation then waits 0.5 seconds
						// in state 2 before leaving the scene.
						game_count--;
						pl_data.Set (PlayerData.PARAM.PLAYER_LIFE_NUM, game_count);
						TimeCtrl.instance.resetTime();
						GameManager.SetPlayerLife();
						exit_flg = true;
						exit_delay = 0.5f;

						// 決定音
						MySound.Play (MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE);

						return;
					}
				}
			} 

			m_state = 3;
			infomation_disp(false);

			infomation_stage_no_disp(false);

			update_infomation_slide_close();

			AdBannerObserver.Show();
			AdBannerObserver.Enable();
		}
	}

	void update_player_icon_anim ()
	{
		// Keeps the icon 0.8 below the top planet while browsing; any other state hides both the
		// icon and the compass.
		if (m_state == 0) {
			Vector3 tv = m_TopPlanet.transform.position;
			tv.y += -0.8f;
			tv.z = -1.5f;
			m_player_icon_obj.transform.position = tv;
			
			m_player_icon_obj.SetActiveRecursively (true);
		} else {
			m_player_icon_obj.SetActiveRecursively (false);
			m_cursor_compass_obj.SetActiveRecursively (false);
		}



	}



	/// <summary>
	/// Shows one pip per life, up to five, and writes the value from
	/// TimeCtrl.Check_RealTime_GameCount as minutes and seconds, so 754 becomes 12:34. Sprites 0,
	/// 1, 3 and 4 get the digits while sprite 2 keeps the colon.
	/// </summary>
	void update_game_count() {

		UISprite tv;

		// プレイヤーボトルのカウント数
		int tmp_ten;
		int tmp_hour;

		// ゲーム回数の測定
		game_count = pl_data.Get( PlayerData.PARAM.PLAYER_LIFE_NUM );
		if( game_count == 0 ){
			for( int i=0; i < PROGRESS_NUM; i++ ){
				m_rank_game_count_parts_spr[i].SetActiveRecursively( false );
			}
		} else {
			for( int i=0; i < PROGRESS_NUM; i++ ){
				if( game_count > i ){
					m_rank_game_count_parts_spr[i].SetActiveRecursively( true );
				} else {
					m_rank_game_count_parts_spr[i].SetActiveRecursively( false );
				}
			}
		}

		// 増加の分
		int real_game = TimeCtrl.instance.Check_RealTime_GameCount();


		
		
		tmp_ten = real_game / 60;


		tmp_hour = tmp_ten / 10;
		tv = (UISprite)m_game_count_timer[0].GetComponent("UISprite");
		tv.spriteName = "num_w_" + tmp_hour;

		tmp_hour = tmp_ten % 10;
		tv = (UISprite)m_game_count_timer[1].GetComponent("UISprite");
		tv.spriteName = "num_w_" + tmp_hour;



		tmp_ten = real_game % 60;
		
		tmp_hour = tmp_ten / 10;
		tv = (UISprite)m_game_count_timer[3].GetComponent("UISprite");
		tv.spriteName = "num_w_" + tmp_hour;

		tmp_hour = tmp_ten % 10;
		tv = (UISprite)m_game_count_timer[4].GetComponent("UISprite");
		tv.spriteName = "num_w_" + tmp_hour;



	}

	/// <summary>
	/// Applies a rank: sets its label, gives planets up to the rank's top stage the open plate
	/// texture and the rest the closed one, moves the top planet marker and icon, and selects the
	/// top stage with a camera ease toward it. A top stage above 199 counts as 0.
	/// </summary>
	void game_count_button(int no) {

		UISprite tv;
		tv = (UISprite)m_rank_plate_spr[1].GetComponent("UISprite");
		tv.spriteName = "rank" + no + "_off";


		int temp_i;
		int top_stage = 0;
		switch( no ){
		case 0:
			top_stage = pl_data.Get(PlayerData.PARAM.STAGE_1);
			break;
		case 1:
			top_stage = pl_data.Get(PlayerData.PARAM.STAGE_2);
			break;
		case 2:
			top_stage = pl_data.Get(PlayerData.PARAM.STAGE_3);
			break;
		case 3:
			top_stage = pl_data.Get(PlayerData.PARAM.STAGE_4);
			break;
		case 4:
			top_stage = pl_data.Get(PlayerData.PARAM.STAGE_5);
			break;
		}

		if(top_stage > (STAGE_AREA_MAX-1) ){
			top_stage = 0;
		}


		MeshRenderer planet_renderer;
		// Each rank has its own open texture, "Planet_" plus the rank number; locked planets share
		// "Planet_close".
		Texture temp_texture = Ngui_Lib.Set_AB_PlanetPlate( "Planet_" + no );
		Texture temp_texture2 = Ngui_Lib.Set_AB_PlanetPlate( "Planet_close" );


		for (temp_i=0; temp_i < STAGE_AREA_MAX; temp_i++) {

			planet_renderer =(MeshRenderer)planet_spr[temp_i].GetComponent<MeshRenderer>();

			if (temp_i <= top_stage) {
				// Renderer.material gives each planet its own material instance, so the texture
				// set here changes only that planet.
				planet_renderer.material.mainTexture = temp_texture;
			} else {

				planet_renderer.material.mainTexture = temp_texture2;
			}

		}

		m_TopPlanet = planet_spr[top_stage];
		m_TopPlanet_no = top_stage;

		Vector3 tv2 = m_TopPlanet.transform.position;
		tv2.y += -0.8f;
		tv2.z = -2.0f;
		m_player_icon_obj.transform.position = tv2;

		m_select_stage = m_TopPlanet_no;

		update_camera_Interpolate_Start();
	}



	//********************************************
	// 地球をタッチしてステージ選択を実装する
	void update_operation(){

		// Routes UI presses first, then runs the per-frame work. Presses count only when
		// resume_flag is false and the NGUI ray under "Camera" hits something; the back button and
		// rank cursors also need state 0, and each handled press returns for the frame.
		if (Input.GetMouseButtonDown(0) && resume_flag == false && Ngui_Lib.HitRayAndObject( "Camera" ) ) {
			string test = Ngui_Lib.HitRayAndObject_Result();

			Debug.Log("RESULT " + test);

			// Back saves the rank and stage, then returns to the title scene.
			if ( m_state == 0 && test == "btn_back_spr" ) {
				Save_Param();

				infomation_disp(false, true);
				infomation_stage_no_disp(false);
				MySound.Play (MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE);

				Application.LoadLevel ("title");
				return;
			}

			// 装備オプション追加 2013/10/04
			if ( test == "m_btn_equip" ) {
				Save_Param();
				
				infomation_disp(false, true);
				infomation_stage_no_disp(false);
				MySound.Play (MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
				
				Application.LoadLevel ("equip_new");
				return;
			}

			// ショップボタン追加
			if (test == "m_btn_shop") {
				//---開発者メモ---
				//ダイアログが開いている間はUpdate関数内を通らないようにしないとスムーズにシーン移動できなくなる

				GameObject hosei = GameObject.Find ("Interface_Shop_prefab(Clone)");
				// The shop prefab opens only if no clone exists yet; flg_wakeup_prefab and the
				// disabled colliders keep this screen inert until UpdatePlay sees the shop exit.
				if (hosei == null) {
					Save_Param ();
					// Prefab読み込み
					GameObject shop_obj = (GameObject)Instantiate (Resources.Load ("material/prefab/Interface_Shop_prefab"));
					shop_script = (ngui_shop)shop_obj.GetComponent ("ngui_shop");
					flg_wakeup_prefab = true;
					
					// 決定音
					MySound.Play (MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
					change_ButtonTrigger (false);
				}

				return;
			}

			if ( m_state == 0 ) {
				if ( test == "m_rank_plate_spr0" ) {
					// Ranks cycle through 0..3: left from 0 goes to 3 and right from 3 goes to 0.
					// The new rank repaints the planets and refetches friend progress.
					m_game_rank--;
					if ( m_game_rank < 0 ) {
						m_game_rank = 3;
					}
					
					game_count_button(m_game_rank);
					infomation_disp(false, true);
					start_www_user_stage_progress();
					
					// 決定音
					MySound.Play (MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
					return;
				}
				
				if ( test == "m_rank_plate_spr2" ) {
					m_game_rank++;
					if ( m_game_rank >= 4 ) {
						m_game_rank = 0;
					}
					
					game_count_button(m_game_rank);
					infomation_disp(false, true);
					start_www_user_stage_progress();
					
					// 決定音
					MySound.Play (MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
					return;
				}
			}


			
			// メールオブジェクトを操作した時の処理を記述
			if ( m_state == 0 && test == ("MailIcon_spr" ) ) {
				// A mail tap only raises request_flg; www_Request opens the dialog on the
				// following frames.
				request_flg = true;
				return;
			}


			
		}

		update_game_count();

		update_player_icon_anim ();

		// While the stage ranking request is busy this returns true and the state switch is
		// skipped, so the zoom of state 1 waits for the request.
		if( update_www_stage() ) {
			return;
		}


		switch (m_state) {
		case 0:
			update_operation_select_planet ();
			update_camera ();
			// Resetting the step here lets each newly opened planet start a fresh ranking request.
			www_stage_seq = 0;
			break;
		case 1:
			update_camera_zoom();
			break;
		case 2:
			if( exit_flg ){
				// Leaves once exit_delay drops below 0; the stage number handed on is rank * 200 +
				// stage, for example 205 for stage 5 at rank 1.
				if( exit_delay < 0 ){
					// ここで再確認
					Save_Param();

				// セーブしてあるボリュームを使用する為、ボリュームの上書きが無くなった
				PlayerData.bgm_no = -1;
				Score.StageSelectInit();
				GameManager.Save();
				GameManager.SetStageNumber(m_game_rank * 200 + m_select_stage);
				GameManager.SetWeapon(pl_data.Get(PlayerData.PARAM.SELECT_WEAPON_0), pl_data.Get(PlayerData.PARAM.SELECT_WEAPON_1));
				StartChangeScene("ReadyPlay");
					return;
				}
				update_game_count();
	
				exit_delay -= Time.deltaTime;
			}
			else{
				update_operation_select_planet_confirm ();
			}
			break;
		case 3:
			update_camera_zoomout ();
			break;
		}

		update_infomation_slide_update();
	}

	// 情報バーが出ている間にスクリーンタップを不能にする
	void change_ButtonTrigger( bool flg ){
		
		// Enables or disables every planet, button and cursor collider together. Profile names are
		// hidden first and shown again, up to rank_user_num, only when enabling while the info
		// panel is fully shown.
		int child_count;
		
		child_count = STAGE_AREA_MAX;
		
		for( int i=0; i < child_count; i++ ){
			Ngui_Lib.ChangeWidgetCollider( planet_spr[i], flg );
		}

		Ngui_Lib.ChangeWidgetCollider( m_btn_equip, flg );
		
		Ngui_Lib.ChangeWidgetCollider( m_btn_shop, flg );
		
		Ngui_Lib.ChangeWidgetCollider( m_rank_plate_spr[0], flg );
		Ngui_Lib.ChangeWidgetCollider( m_rank_plate_spr[2], flg );
		
		Ngui_Lib.ChangeWidgetCollider( btn_back_spr, flg);


		for (int i=0; i < RANKING_NUM; i++) {
			profile_name[i].SetActiveRecursively (false);
		}
		
		if (update_infomation_slide_state () != 2) {
			return;
		}
		
		if (flg == true) {
			for (int i=0; i < rank_user_num && i < RANKING_NUM; i++) {
				profile_name[i].SetActiveRecursively (true);
			}
		}
	}



	/// <summary>
	/// Fetches the ranking for the opened stage as a step sequence; it runs only after registration
	/// succeeded and after a planet tap. Returning true tells update_operation to skip its state
	/// switch that frame.
	/// </summary>
	bool update_www_stage() {
		if( www_stage_flag == false ) return false;
		
		if( flg_update_www_stage == false ) return false;
		
		if( www_stage_seq != 0 ){
			Debug.Log( "seq: " + m_state + " , www_stage_seq: " + www_stage_seq );
		}
		
		switch( www_stage_seq ){
		case 0:
			// Waits for state 1 so the request carries the stage just parsed by
			// update_infomation_slide_wakeup; in any other state step 0 returns false.
			if( m_state == 1 ){
				int array_num = 2;
				string[] temp = null;
				
				
				string[] fb_id = FacebookDataMan.FriendData.GetUserIds();



				if( fb_id != null ){
					array_num = 2 + fb_id.Length;
					temp = new string[array_num];

					for( int j = 0 ; j < fb_id.Length; j++ ){
						int tj = 2 + j;
						temp[tj] = fb_id[j];
					}
				} else {
					temp = new string[array_num];
				}
				
				
				// Request layout is [stage, rank, friend ids...]; stage 41 at rank 2 with two
				// friends sends ["41", "2", id0, id1].
				temp[0] = m_select_stage.ToString();
				temp[1] = m_game_rank.ToString();

				WwwStageData.instance.Init();

				NetworkUtility.instance.WwwRequest( NetworkUtility.eStub.STAGE, temp );
				
				www_stage_seq ++;
				return true;
			}
			break;
		case 1:
			if( NetworkUtility.instance.IsEnd() ){
				if( NetworkUtility.instance.IsSuccess() ){
					www_stage_seq ++;
				} else {			
					if( NetworkUtility.instance.IsQuitOnError() ){
						NetworkUtility.instance.ExcuteOnError();
					} else {
						// Errors that do not quit go to step 10, which joins the finish at 11.
						www_stage_seq = 10;
					}
				}
			}
			return true;
		case 2:
			
			rank_user_num = WwwStageData.instance.GetUserNum();
			
			if( rank_user_num != 0 ){
				
				rank_score = new int[rank_user_num];
				rank_fb_id = new string[rank_user_num];
				rank_fb_name = new string[rank_user_num];
				rank_fb_profile = new Texture[rank_user_num];
				
				for( int i = 0; i < rank_user_num; i++ ){
					rank_fb_id[i] = WwwStageData.instance.GetUserId( i );
					rank_score[i] = WwwStageData.instance.GetUserScore( i);
					rank_fb_name[i] = WwwStageData.instance.GetUserName( i );
					rank_fb_profile[i] = null;
				}
				
				Stg2FacebookMan.instance.RequestProfileImage( rank_fb_id, FacebookDataMan.FriendData );
				
				www_stage_seq ++;
			} else {
				// No ranked users skips image loading and goes through 5 to the finish.
				www_stage_seq = 5;
			}
			
			return true;
			
		case 3:
			if( Stg2FacebookMan.instance.IsWait() == false ){
				if( Stg2FacebookMan.instance.IsResult() ){
					www_stage_seq ++;
				} else {
					
					if( NetworkUtility.instance.IsQuitOnError() ){
						NetworkUtility.instance.ExcuteOnError();
					} else {
						www_stage_seq = 10;
					}
				}
			}
			return true;
		case 4:
			
			www_stage_seq ++;
			return true;
			
		case 5:
			www_stage_seq = 11;
			return true;
		case 10:
			www_stage_seq = 11;
			return true;
			
		// Step 11 applies the ranking and moves to 12, which no case handles, so the sequence
		// idles until state 0 resets the step.
		case 11:
			www_stage_seq ++;

			SetRankingList();
			flg_update_www_stage = false;
			break;
		}
		
		return false;
	}

	public void SetSnsDialogFlag(bool flag)
	{
		// Public switch for the life dialog: true halts UpdatePlay and disables the colliders,
		// false enables them again.
		sns_flag = flag;
		change_ButtonTrigger( !flag );
	}

	void check_facebook_login (){
	}

	protected override void UpdatePlay()
	{
		// Per-frame driver. The sections below run in this order and each returns early while
		// active: login, friend registration, level progress, request poll and request dialog;
		// then open-dialog handling, shop close and scene reload, the resume check and finally
		// update_operation.
		if( sns_flag) return;

		Vector2 temp_Vec2 = Input.mousePosition;


		// facebook login処理用
		#region login
		if (www_fb_login_check_flg) {
			// Login: request it, wait for the result, then restart registration either way;
			// success also starts the friend progress fetch.
			switch (www_fb_login_seq) {
			case 0:
				Stg2FacebookMan.instance.RequestLogin();

				www_fb_login_seq++;
				break;
				
			case 1:
				if (Stg2FacebookMan.instance.IsWait() == false) {
					if (Stg2FacebookMan.instance.IsResult()) {

						www_fb_set_flag = true;
						www_stage_flag = false;
						www_fb_set_seq = 0;

						start_www_user_stage_progress();
					} else {
						www_fb_set_flag = true;
						www_stage_flag = false;
						www_fb_set_seq = 0;

					}

					www_fb_login_seq++;
				}


				break;

			case 2:
				www_fb_login_check_flg = false;
				break;
			}
		}

		#endregion

		if (www_fb_set_flag) {

			// Registration: check login (else go to 10), load the friend list, load their profile
			// images, send FB_SET with [my id, "1"], then wait for it. Success turns on stage
			// ranking requests, the player picture and a level progress run after 0.5 seconds.
			switch (www_fb_set_seq) {
				
			case 0:
				flg_facebook_login_check = false;

				if( Stg2FacebookMan.instance.IsLogin() ){ 
					www_fb_set_seq++;
				} else {
					www_fb_set_seq = 10;
				}
	 

				is_facebook_app_install = false;
				
				break;
			case 1:
				Stg2FacebookMan.instance.RequestFriendsList();

				www_fb_set_seq++;
				break;
				
			case 2:
				if( Stg2FacebookMan.instance.IsWait() == false ){
					if( Stg2FacebookMan.instance.IsResult() ){

						www_fb_set_seq++;

					} else {

						www_fb_set_seq = 10;
					}
				}
				
				break;
				
			case 3:

				// Friend profile images load before step 5 so the later cards and icons have
				// textures to show.
				Stg2FacebookMan.instance.RequestProfileImage( FacebookDataMan.FriendData.GetUserIds(), FacebookDataMan.FriendData );
				
				www_fb_set_seq++;
				break;
				
			case 4:

				
				if( Stg2FacebookMan.instance.IsWait() == false ){
					if( Stg2FacebookMan.instance.IsResult() ){
						
						www_fb_set_seq++;
						
					} else {
						
						www_fb_set_seq = 10;
					}
				}
				
				break;
				
			case 5:
				// Relies on MyData holding at least one id once login succeeded.
				string my_id = FacebookDataMan.MyData.GetUserIds()[0];

				string[] temp_fb_id = {my_id, "1"};
				
				NetworkUtility.instance.WwwRequest( NetworkUtility.eStub.FB_SET, temp_fb_id );
				
				www_fb_set_seq++;
				break;
				
			case 6:
				
				if( NetworkUtility.instance.IsEnd() ){
					
					if( NetworkUtility.instance.IsSuccess() ){

						// facebook
						www_stage_flag = true;
						fb_GetData_Success();

						flg_facebook_login_check = true;
						www_level_progress_flag = true;
						www_delay = 0.5f;
					
					} else {
						
						if( NetworkUtility.instance.IsQuitOnError() ){
							NetworkUtility.instance.ExcuteOnError();
						}
					}
					
					www_fb_set_seq++;
					www_fb_set_flag = false;
				}
				
				
				break;
			case 10:
			{

				// Failure path: ranking requests stay off and FB_SET is sent with an empty id and
				// "0".
				www_stage_flag = false;

				// 登録失敗の場合、ログアウト（メールアドレス＋パスワード認証状態に戻す）する
				string[] fb_set_param = {string.Empty, "0"};
				
				NetworkUtility.instance.WwwRequest( NetworkUtility.eStub.FB_SET, fb_set_param );
				
				www_fb_set_seq ++;
			}
				break;
			case 11:
				
				if( NetworkUtility.instance.IsEnd() ){
					if( NetworkUtility.instance.IsSuccess() ){
						
					} else {
						
						if( NetworkUtility.instance.IsQuitOnError() ){
							NetworkUtility.instance.ExcuteOnError();
						}
					}
				}
				
				www_fb_set_seq ++;
				www_fb_set_flag = false;
				
				break;
			}
			// While registration runs nothing else in UpdatePlay happens, input included.
			return;
		}		
		
		#region facebook_level_progress
		// ゴーストをまとめるタグ（縦ランキング・横ランキングを一元化して、本処理を実施する為に記載）
		if (www_level_progress_flag) {
			// UpdatePlay returns after this call whatever the progress step reports.
			update_www_user_stage_progress ();
			return;
		}
		#endregion
		if (update_www_user_request ()) {
			return;
		}

		// リクエストが送れたらリクエスト送信用ダイアログを表示する
		if (www_Request ()) {
			return;
		}

		// ショップパネルを表示してるとき、ステージ選択画面の操作は全て封印
		if( GameManager.Get_DialogActivece() == true){
			// While any dialog is active, the shop's reset request is sampled and the rest of the
			// frame is skipped.
			if (shop_script != null) {
				flg_endup_once = shop_script.GetResetScene();
			}
			isDialogActive = true;


			return;
		}

		// shopPanelを閉じた
		if (shop_script != null && shop_script.GetExitSeq_Flg() == true ) {
			// Shop closed: restore the colliders and drop the script so this block runs only once.
			change_ButtonTrigger( true );
			flg_wakeup_prefab = false;

			isDialogActive = false;


			shop_script = null;

		}

		// First frame after a dialog: colliders come back, unless an open shop has not reported
		// its exit yet.
		if( isDialogActive ){
			if (flg_wakeup_prefab == true) {
				if (shop_script.GetExitSeq_Flg () == true) {
					change_ButtonTrigger (true);
					flg_wakeup_prefab = false;
				}
				
			} else {
				change_ButtonTrigger (true);
			}

			isDialogActive = false;
		}

		if( flg_endup_once == true ){
			flg_endup_once = false;
			// Reloading the scene is how the shop's reset request takes effect.
			Application.LoadLevel( "stage_select" );
		}

		// リザルト明けの処理

		if (resume_flag) {
			// While ResumeMan reports a resume it is advanced each frame; once it ends, a failed
			// network result with quit-on-error runs ExcuteOnError, and the flag clears so
			// update_operation accepts presses.
			if (ResumeMan.instance.IsResume()) {
				ResumeMan.instance.UpdateResume();
			} else {
				if (!NetworkUtility.instance.IsSuccess()) {
					if (NetworkUtility.instance.IsQuitOnError()) {
						NetworkUtility.instance.ExcuteOnError();
					}
				}
				resume_flag = false;
			}
		}


		#region facebook_update_operation
		update_operation();
		#endregion


		// Re-arming means each frame must pass the resume check again before presses count in
		// update_operation.
		resume_flag = true;
	}

	void fb_GetData_Success() {

		// Marks the social features available and swaps the player icon to the user's own picture.
		is_facebook_app_install = true;

		change_player_picture();
	}

	// ステージ選択画面を表示される時に降らせるゴーストとアイコン
	void clear_progress_friend_icon (){

		// Destroys the icons of the previous progress run and zeroes the per-planet counts; it
		// walks progress_user_cnt entries, so it must run before that count is reset.
		if( progress_user_cnt == 0 ){
			return;
		}


		for ( int i = 0; i < STAGE_AREA_MAX; i++ ){
			m_planet_user_num[i] = 0;
		}

		for (int i=0; i < progress_user_cnt; i++) {
			Destroy( progress_friend_icon[ i ] );
			progress_friend_icon[ i ] = null;
		}
	}

	// ステージ選択画面を表示される時に降らせるゴーストとアイコン
	void create_progress_friend_icon (){

		// Places one half-size icon per matched friend 0.55 above their stage's planet, spreading
		// icons on the same planet 0.5 apart starting at -0.5: three friends on stage 7 get x
		// offsets -0.5, 0 and 0.5.
		progress_friend_icon = new GameObject[ progress_user_cnt ];

		Vector3 y_t;
		int y_stage;
		Vector3 x_t;

		// stageのｘをずらす為の加算値
		float x_add_value = -0.5f;
			
		for ( int i = 0; i < STAGE_AREA_MAX; i++ ){
			m_planet_user_num[i] = 0;
		}
			
		for (int i=0; i < progress_user_cnt; i++) {

			// 同じ星にいる数の把握
			y_stage = progress_usr_stage_no[i];
			y_t = m_planet_pos[y_stage];

			x_t = y_t;
			x_t.x += m_planet_user_num[y_stage] * 0.5f + x_add_value;
			m_planet_user_num[y_stage] ++;

			x_t.y += 0.55f;
			progress_friend_icon[i] = (GameObject)Instantiate (m_player_icon_prefab);
			progress_friend_icon[i].transform.position = x_t;
			progress_friend_icon[i].transform.localScale = new Vector3( 0.5f, 0.5f, 1 );
			
			change_progress_friend_picture (i, progress_usr_id[i]);

		}
	}

	void change_progress_friend_picture (int index, string user_id) {
		// Gives one friend icon a fresh Unlit/Transparent material carrying that friend's profile
		// image from FriendData.
		Texture pic = FacebookDataMan.FriendData.GetUserProfileImage (user_id);

		Material[] mats = new Material[1];
		mats[0] = new Material( Shader.Find ("Unlit/Transparent"));
		mats[0].SetTexture("_MainTex", pic );

		MeshRenderer ren;

		ren = (MeshRenderer)progress_friend_icon[index].GetComponent<MeshRenderer>();
		ren.materials = mats;
	}

	void set_progress_friend_position (){
	}

	// 自分のプレイヤー画像を変更
	void change_player_picture () {

		// Retextures the player icon with the user's own profile picture, looked up in FriendData
		// by the first MyData id; clamped wrapping stops the picture's edges from sampling the
		// opposite side.
		string my_id = FacebookDataMan.MyData.GetUserIds()[0];

		Texture pic = FacebookDataMan.FriendData.GetUserProfileImage( my_id );

		pic.filterMode = FilterMode.Bilinear;
		pic.wrapMode = TextureWrapMode.Clamp;


		Material[] mats = new Material[1];
		mats[0] = new Material( Shader.Find ("Unlit/Transparent"));
		mats[0].SetTexture("_MainTex", pic );
		
		
		
		MeshRenderer ren;
		
		ren = (MeshRenderer)m_player_icon_obj.GetComponent<MeshRenderer>();
		ren.materials = mats;
	}


	// ユーザ情報取得して、フレンドのステージ情報を取得してプログレス情報表示
	void start_www_user_stage_progress () {
		// Restarts the friend progress fetch after 0.2 seconds, and only while logged in; called
		// after a rank change or a successful login.
		if( Stg2FacebookMan.instance.IsLogin() ) {
			www_level_progress_flag = true;
			www_level_progress_seq = 0;
			www_delay = 0.2f;
		}
	}

	bool update_www_user_stage_progress ()
	{
		
		// Friend progress in two requests: LEVEL returns names and stages reached for the current
		// rank, and STAGE returns ids and names, so names link stages to ids. Up to five matched
		// friends get profile images and icons. Every path ends at step 11, which creates the
		// icons and clears the flag.
		if( www_level_progress_flag == false ) return false;
		
		int array_num = 2;				// 前後に"0"をつけて送っているから
		string[] temp = null;
		
		switch( www_level_progress_seq ) {
			
		case 0:
			// ストップ時間設定がある場合、待機する
			if( www_delay > 0 ){
				www_delay -= Time.deltaTime;
			} else {

				// Old icons are destroyed before the count is reset below.
				clear_progress_friend_icon();
					
				progress_usr_success = false;
				progress_user_cnt = 0;
				// ログインしていない場合はスルー
				if( flg_facebook_login_check == false ){
					// Registration has not succeeded, so go straight to the finish.
					www_level_progress_seq = 10;
					break;
				}
					
				// ログインしていない場合はスルー
				if( Stg2FacebookMan.instance.IsLogin() == false ){
					www_level_progress_seq = 10;
					break;
				}
					
				string[] fb_id = FacebookDataMan.FriendData.GetUserIds();
					
				if( fb_id != null ){
					array_num += fb_id.Length;
					temp = new string[array_num];
						
					for( int j = 0 ; j < fb_id.Length; j++ ){
						// LEVEL layout: rank in slot 0, friend ids in slots 1..n, and the last
						// slot left null; with two friends that is ["rank", id0, id1, null].
						int tj = 1 + j;
						temp[tj] = fb_id[j];
						Debug.Log("FACEBOOK ID " + j + " : " + fb_id[j]);
					}
				} else {
					temp = new string[array_num];
				}
					
					
				temp[0] = m_game_rank.ToString();
					


				// ユーザの到達ステージを取得
				WwwLevel.instance.Init();
					
				NetworkUtility.instance.WwwRequest( NetworkUtility.eStub.LEVEL, temp );
					
				www_level_progress_seq ++;
				return true;
			}

			break;
		case 1:
			if( NetworkUtility.instance.IsEnd() ){
				if( NetworkUtility.instance.IsSuccess() ){
					www_level_progress_seq ++;
				} else {			
					if( NetworkUtility.instance.IsQuitOnError() ){
						NetworkUtility.instance.ExcuteOnError();
					} else {
						www_level_progress_seq = 10;
					}
				}
			}
			return true;
		case 2:
			
			int level_user_num = WwwLevel.instance.GetUserNum();
			
			if( level_user_num != 0 ){

				level_fb_name = new string[level_user_num];
				level_fb_stage = new int[level_user_num];
		
				for( int i = 0; i < level_user_num; i++ ){
					level_fb_name[i] = WwwLevel.instance.GetUserName( i );
					level_fb_stage[i] = WwwLevel.instance.GetUserProgress( i );

					Debug.Log ("*** ======== NAME " + level_fb_name[i] + " STAGE " + level_fb_stage[i] );
					
				}

				// Users found go to the matching branch at 100; none goes through 5 to 11.
				www_level_progress_seq = 100;
				
			} else {
				// コネクトが成功したけど、ユーザがいなくて何も表示されない
				www_level_progress_seq = 5;
			}
			
			return true;

		case 100:
			string[] fb_id2 = FacebookDataMan.FriendData.GetUserIds();
			array_num += fb_id2.Length;
			temp = new string[array_num];
			
			for( int j = 0 ; j < fb_id2.Length; j++ ){
				int tj = 2 + j;
				temp[tj] = fb_id2[j];
			}

			temp[0] = "0";
			temp[1] = "0";
			// ユーザの到達ステージを取得
			WwwStageData.instance.Init();

			// STAGE with "0", "0" and the friend ids returns the id and name list used for
			// matching in step 103.
			NetworkUtility.instance.WwwRequest( NetworkUtility.eStub.STAGE, temp );
			
			check_fb_user_name = null;
			check_fb_user_name = null;
			
			www_level_progress_seq ++;
			break;
			
		case 101:
			if( NetworkUtility.instance.IsEnd() ){
				if( NetworkUtility.instance.IsSuccess() ){
					www_level_progress_seq ++;
				} else {			
					if( NetworkUtility.instance.IsQuitOnError() ){
						NetworkUtility.instance.ExcuteOnError();
					} else {
						www_level_progress_seq = 10;
					}
				}
			}
			break;
		case 102:

			check_user_num = WwwStageData.instance.GetUserNum();
				
			if( check_user_num != 0 ){
					
				check_fb_user_id = new string[check_user_num];
				check_fb_user_name = new string[check_user_num];
				
				for( int i = 0; i < check_user_num; i++ ){
					check_fb_user_id[i] = WwwStageData.instance.GetUserId( i );
					check_fb_user_name[i] = WwwStageData.instance.GetUserName( i );
				}
				www_level_progress_seq ++;
			} else {
				www_level_progress_seq = 10;
			}
			break;
		case 103:

			progress_user_cnt = 0;

			// 最大5人
			string[] match_user_id = new string[PROGRESS_NUM];
			string[] match_user_name = new string[PROGRESS_NUM];
			int[] match_stage = new int[PROGRESS_NUM];

			// Each level entry takes the first STAGE entry with the same name; once five are found
			// both loop counters are pushed to their ends so the loops stop.
			for( int i = 0; i < level_fb_name.Length; i++ ){

				for( int j = 0; j < check_fb_user_name.Length; j++ ){

					if( check_fb_user_name[j] == level_fb_name[i] ){
						// 一致したユーザのステージを確定する
						match_user_id[progress_user_cnt] = check_fb_user_id[j];
						match_user_name[progress_user_cnt] = check_fb_user_name[j];
						match_stage[progress_user_cnt] = level_fb_stage[i];
						progress_user_cnt ++;
						
						if( progress_user_cnt >= PROGRESS_NUM ){
							j = check_fb_user_name.Length;
							i = level_fb_name.Length;
						}
						break;
					}
				}
			}
			
			progress_usr_id = new string[progress_user_cnt];
			progress_usr_name = new string[progress_user_cnt];
			progress_usr_stage_no = new int[progress_user_cnt];
			
			for( int i = 0; i < progress_user_cnt; i++ ){
				progress_usr_id[i] = match_user_id[i];
				progress_usr_name[i] = match_user_name[i];
				progress_usr_stage_no[i] = match_stage[i];
				Debug.Log("======= PROGRESS USER " + progress_usr_id[i] + " ::: " + progress_usr_name[i] + " stage " + progress_usr_stage_no[i] );
			}
			
			if( progress_user_cnt != 0 ){
				// Images load before the icons so create_progress_friend_icon finds textures; step
				// 3 waits for them and then jumps to 11.
				Stg2FacebookMan.instance.RequestProfileImage( progress_usr_id, FacebookDataMan.FriendData );
				www_level_progress_seq = 3;
				progress_usr_success = true;
			} else {
				www_level_progress_seq = 10;
				progress_usr_success = false;
			}
			break;
		case 3:
			if( Stg2FacebookMan.instance.IsWait() == false ){
				if( Stg2FacebookMan.instance.IsResult() ){
					www_level_progress_seq = 11;
				} else {
					
					if( NetworkUtility.instance.IsQuitOnError() ){
						NetworkUtility.instance.ExcuteOnError();
					} else {
						www_level_progress_seq = 10;
					}
				}
			}
			return true;
		case 4:
			
			www_level_progress_seq ++;
			return true;
			
		case 5:
			www_level_progress_seq = 11;
			return true;
		case 10:
			www_level_progress_seq = 11;
			return true;
			
		case 11:
				
			if( progress_usr_success ){
				Debug.Log("IsResult ====================================-- 3  ");
			}
			// フレンドのアイコンを表示する
			create_progress_friend_icon();

			
			www_level_progress_seq ++;
		
			// Clearing the flag lets UpdatePlay continue to the request poll on the next frame.
			www_level_progress_flag = false;
			
			break;
		}
		
		return false;		
	}



	// ユーザのリクエスト情報を取得
	//----------------------------

	bool update_www_user_request ()
	{
		// Polls pending requests: after a completed check it waits USER_REQUEST_CHECK_TIME seconds
		// before checking again, and while logged out it keeps taking that wait. A check sends a
		// STAGE request and RequestCheckRequestData, then shows the mail icon when
		// RequestData_GetNum is above 0. Returning true blocks the rest of UpdatePlay while a
		// check is in flight.
		if ( request_flg ) {
			www_user_check_timer = 0;
			return false;
		}

		if (www_user_request) {
			www_user_check_timer += Time.deltaTime;

			if ( www_user_check_timer > USER_REQUEST_CHECK_TIME ) {
				www_user_request = false;
				www_user_request_seq = 0;
				www_user_check_timer = 0;
			}
			return false;
		}

		// Logged out: enter the cooldown, so login is checked again about 20 seconds later.
		if( Stg2FacebookMan.instance.IsLogin() == false ) {
			request_flg = false;
			www_user_request = true;
			return false;
		}
		
		int array_num = 2;				// 前後に"0"をつけて送っているから
		string[] temp = null;

		switch (www_user_request_seq) {

		case 0:
			// リクエスト送信中（リクエスト画面表示中）は処理を行わない
			request_flg = false;

			// ユーザリクエスト情報取得

			string[] fb_id2 = FacebookDataMan.FriendData.GetUserIds();
			// No friend list yet: wait a full cooldown before trying again.
			if( fb_id2 == null ){
				www_user_request = true;
				return false;
			}
			array_num += fb_id2.Length;
			temp = new string[array_num];

			for( int j = 0 ; j < fb_id2.Length; j++ ){
				int tj = 2 + j;
				temp[tj] = fb_id2[j];
			}

			temp[0] = "0";
			temp[1] = "0";

			// ユーザの到達ステージを取得
			WwwStageData.instance.Init();

			NetworkUtility.instance.WwwRequest( NetworkUtility.eStub.STAGE, temp );
			
			Debug.Log("--------------------------------------------------------update_www_user_request start ");
			Stg2FacebookMan.instance.RequestCheckRequestData();
				
			www_user_request_seq++;
				
			return true;

		case 1:
			if( Stg2FacebookMan.instance.IsWait() == false ){
				if( Stg2FacebookMan.instance.IsResult() ){
					// Only a successful check enters the cooldown; the mail icon then mirrors
					// whether any request is pending.
					www_user_request = true;

					Debug.Log("--------------------------------------------------------update_www_user_request end");

					request_seq = 0;
					// リクエストが存在する場合、表示をオンにする
					int num =  FacebookPostMan.instance.RequestData_GetNum();
					if( num == 0 ) {
						MailIcon_spr.SetActiveRecursively(false);
					} else {
						MailIcon_spr.SetActiveRecursively(true);
					}
				}
			}
			return true;

		default:
			return false;
		}
	}

	// リクエストが存在する場合、エネルギーリクエスト情報を表示する
	bool www_Request () {

		// リクエスト情報がない場合は何もしない
		if( request_flg == false ){
			// Runs the request dialog while request_flg is set and returns true on every such
			// frame, so UpdatePlay stops after it. Step 0 opens the prefab and disables the
			// colliders; step 1 waits for its exit flag, then restores input, hides the mail icon
			// and restarts polling at once by clearing www_user_request.
			request_seq = 0;
			return false;
		}
			
		bool next = true;
			
		switch (request_seq) {

		case 0:
			// リクエスト送信ダイアログを呼び出す
			dlg_EnergyRequest_Obj = (GameObject)Instantiate ( Resources.Load ("material/prefab/Interface_energy_request"));
			dlg_EnergyRequest_Script = (ngui_energy_request)dlg_EnergyRequest_Obj.GetComponent ("ngui_energy_request");
			
			
			MySound.Play (MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
			
			// ダイアログウィンドウが出ている間は操作を禁止
			change_ButtonTrigger (false);
			
			flg_wakeup_prefab = true;
			request_seq ++;
			break;
		case 1:
			if( dlg_EnergyRequest_Script.GetExitFlg() != 0 ){
				// 閉じ処理をする

				change_ButtonTrigger( true );
				flg_wakeup_prefab = false;
				request_flg = false;
				request_seq = 0;
				MailIcon_spr.SetActiveRecursively(false);
				www_user_request = false;
				www_user_request_seq = 0;
				www_user_check_timer = 0;
			}
			break;
		}
		
		return next;
	}



}
