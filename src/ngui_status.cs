/*
 * Builds and drives a status screen out of NGUI sprites taken from one atlas, all held in static
 * fields. init must run first: it loads the atlas, creates fixed header sprites under "Panel" and
 * a scrollable column of stat rows and per-weapon gauge rows under "ScrollPanel". It then fills
 * them from PlayerData and GameManager through set_level, set_username and
 * change_subweapon_powerup_gauge. Each frame, update feeds the pointer into drag_scroll, which
 * moves ScrollPanel and its clip window, and handles taps on the back and shop buttons. Callers
 * poll return_title to learn the back button was pressed.
 */
using UnityEngine;

/**
 * ステータスNGUIコンポーネント部品モジュールクラス
 * @file ngui_status.cs
 * @brief ステータスNGUI
 */
public class ngui_status : MonoBehaviour
{
	/// <summary>
	/// Number of weapon rows in the item map; every per-weapon array and the gauge loop use this
	/// count.
	/// </summary>
	static int SUB_WEAPON_NUM = 11;
	/// <summary>
	/// Digit sprites per number row; set_score's divisor table also has seven entries, from 1000000
	/// down to 1.
	/// </summary>
	static int DIGIT_MAX = 7;
	
	/// <summary>
	/// When true, drag_scroll skips vertical dragging and aside_left_sprite widens the measured
	/// sprite. init sets it to false.
	/// </summary>
	static bool scroll_off_flg;

	static float SCROLL_WINDOW_RECT_HEIGHT = 440;	//スクロールウィンドウの高さ
	/// <summary>
	/// These starting values are replaced in init, which sets the top limit to 0 and the bottom
	/// limit to 400.
	/// </summary>
	static float SCROLL_LIMIT_TOP = -30;	//スクロールウィンドウの位置
	static float SCROLL_LIMIT_BOTTOM = 500;	//スクロールウィンドウの位置
	/// <summary>
	/// drag_flg is false until the first held frame of a drag has stored its start point; both
	/// flags are cleared when the button is released.
	/// </summary>
	static bool drag_flg, flick_flg;		//ドラッグスクロールフラグ
	static float SCREEN_SCALE = 1.3f;	//1300x780の表示に変更する

	static float scroll_offset_x, scroll_offset_y;	//スクロールボタンのオフセット値
	static float drag_pos_y;		//ドラッグスクロールの位置

	static bool page_update_flg;	//ページアップデート実行フラグ
	static bool page_change_flg;	//ページ切り替えスクロール中フラグ

	static bool config_return_title;	//タイトルに戻るフラグ

	static bool retina_window_flg;	//retina windows ページ切り替えフラグ
	static bool retina_window2_flg;	//retina windows ページ切り替えフラグ

	static UIAtlas m_atlas;
/// <summary>
/// Pointer position from update, with y shifted so 0 is the vertical centre of the screen; x keeps
/// Unity's screen value.
/// </summary>
static Vector3 touch_pos;		//タップ座標格納域


	//オフセット値
	static float offset_screen_x;

	static int cnt;		//カウンタ
	/// <summary>
	/// Decremented only while the mouse button is held in drag_scroll, and only down to zero.
	/// </summary>
	static int delay;		//次のタップまで操作を受け付けない

	static float drag_start_pos;		//ドラッグスタート

	static int val_exp;
	static int val_total_exp;		//アイテム取得数最終値保持
	static int val_stage_num;
	static int val_high_score;
	static int val_time_hour;
	static int val_time_min;
	static int val_times;
	static int val_enemys;
	static int[] val_weapon_level;		//現在武器

	static GameObject title_spr;
	static GameObject back_button_spr;
	static GameObject shop_spr;

	/// <summary>
	/// Label sprites for the eight stat rows, in order: exp, total exp, stage, high score, hours,
	/// times, enemies, weapons.
	/// </summary>
	static GameObject[] plate_spr;
	static GameObject[] total_exp_spr;
	static GameObject[] exp_spr;
	static GameObject[] stage_spr;
	static GameObject[] high_score_spr;
	static GameObject[] hours_spr;
	static GameObject[] times_spr;
	static GameObject[] enemys_spr;
	static GameObject[,] weapons_spr;
	static GameObject username_spr;
	static GameObject[] username_num_spr;

	static Ngui_Lib ngui;
	static GameObject[] item_guage_spr;
	static GameObject[] item_spr;
	static GameObject[] item_name_spr;
	static GameObject[] item_level_bar_spr;
	static GameObject[] item_level_bar_base_spr;
	static GameObject[,] item_level_spr;
	static GameObject[,] item_level_now_point_spr;
	static GameObject[,] item_level_next_point_spr;
	static GameObject[] point_slash_spr;

	/// <summary>
	/// Must run before update or set_level, because every other method reads the sprite arrays and
	/// m_atlas that it fills. It expects scene objects named "Interface", "Panel" and
	/// "ScrollPanel".
	/// </summary>
	public static void init()
	{
		GameObject obj;

		Vector3 vec;

		float offset, left, right, top, bottom;

		float offset_y;

		int i;
		float offset_x;
		float step_x;


		//============================================================
		//Interfaceオブジェクトのスプライトデータ取得
		//============================================================
		obj = GameObject.Find("Interface");

		//スプライト管理用クラスセット
		ngui = obj.AddComponent<Ngui_Lib>();

		//フォルダ名は最後に「/」つけて
		ngui.init("material/status_atlas");
		// create_sprite and create_scroll_sprite read m_atlas for sprite sizes, so it must be set
		// before any sprite is created.
		m_atlas = ngui.get_Atlas();

		//============================================================
		//スクロールウィンドウのドラッグスクロール
		//============================================================
		scroll_offset_y = 0;
		scroll_off_flg = false;
		// Vertical drag is clamped by drag_scroll to the range 0 to 1.5 times the bottom limit, so
		// 0 to 600 after this point.
		SCROLL_LIMIT_TOP = 0;
		SCROLL_LIMIT_BOTTOM = 400;
		scroll_offset_y = SCROLL_LIMIT_TOP;


		//============================================================
		//画面位置取得
		//============================================================
		//ゲームキャンバスの四隅の座標セット
		left = -Screen.width / 2f;
		right = Screen.width / 2f;
		top = (Screen.height / 2f);
		bottom = -Screen.height / 2f;

		// Array sizes must match the loops below. For example, hours_spr holds four hour digits,
		// an hour mark, two minute digits and a minute mark.
		val_weapon_level = new int[9];
		plate_spr = new GameObject[8];
		total_exp_spr = new GameObject[DIGIT_MAX];
		exp_spr = new GameObject[DIGIT_MAX];
		stage_spr = new GameObject[4];
		high_score_spr = new GameObject[DIGIT_MAX];
		hours_spr = new GameObject[8];
		times_spr = new GameObject[4];
		enemys_spr = new GameObject[8];
		weapons_spr = new GameObject[11, 2];
		item_guage_spr = new GameObject[SUB_WEAPON_NUM];
		item_spr = new GameObject[SUB_WEAPON_NUM];
		item_name_spr = new GameObject[SUB_WEAPON_NUM];
		item_level_bar_spr = new GameObject[SUB_WEAPON_NUM];
		item_level_bar_base_spr = new GameObject[SUB_WEAPON_NUM];
		item_level_spr = new GameObject[SUB_WEAPON_NUM, 2];
		item_level_now_point_spr = new GameObject[SUB_WEAPON_NUM, 3];
		item_level_next_point_spr = new GameObject[SUB_WEAPON_NUM, 3];
		point_slash_spr = new GameObject[SUB_WEAPON_NUM];

		//数値の配列をセット
		val_time_hour = 10;
		// These seed values are overwritten when set_level runs at the end of init and reloads
		// every counter from PlayerData.
		val_time_min = 25;
		val_stage_num = 6;
		val_enemys = 87654;
		val_times = 990;
		val_high_score = 98765;
		val_total_exp = 98765;
		val_exp = 98765;
		val_weapon_level[0] = 0;
		val_weapon_level[1] = 1;
		val_weapon_level[2] = 2;
		val_weapon_level[3] = 3;
		val_weapon_level[4] = 4;
		val_weapon_level[5] = 0;
		val_weapon_level[6] = 1;
		val_weapon_level[7] = 2;
		val_weapon_level[8] = 3;

		//****  内部処理データセット   *********************************
		offset_y = top;

		//----  オフセット座標セット  ------------------
		vec.x = 0;
		vec.y = 0;
		vec.z = 0;

		title_spr = new GameObject();
		ngui.create_sprite(title_spr, "title_spr", "title", vec, 0, Ngui_Lib.POS.TL);

		vec.x = 0;
		vec.y = 0;
		back_button_spr = new GameObject();
		ngui.create_sprite(back_button_spr, "back_button_spr", "back_button", vec, 0, Ngui_Lib.POS.TR);
		Ngui_Lib.AddWidgetCollider(back_button_spr);
		
		vec.x = 0;
		vec.y = 150;
		shop_spr = new GameObject();
		ngui.create_sprite(shop_spr, "shop_spr", "btn_shop", vec, 0, Ngui_Lib.POS.TR);
		Ngui_Lib.AddWidgetCollider(shop_spr);


		//============================================================
		//
		//	縦並び
		//
		//============================================================
		float font_width = 80;
		offset_x = -50;
		offset = -80;
		if (scroll_off_flg){
			font_width = 90;
			offset_x = -50;
			offset = -80;
			offset_y = offset_y - 150;
		}
		if (retina_window_flg){
			font_width = 90;
			offset_x = -50;
			offset = -80;
			offset_y = offset_y - 550;
		}
		//============================================================
		//
		//	username
		//
		//============================================================
		offset_y = 400;
		// The rows below are stacked from y = 400 downward. Username sits at 320, exp at 293,
		// total exp at 266, stage at 206, high score at 166, hours at 126, times at 86, enemies at
		// 46, the weapons label at 6 and the first weapon row at -30.
		username_num_spr = new GameObject[6];

		font_width = 27;
		offset_y = offset_y - 80;
		step_x = 24;

		vec.x = offset_x - 100;
		vec.y = offset_y;
		username_spr = new GameObject();
		create_sprite(username_spr, "username_plane", "username_plane", vec, 0);

		//スコア数字を並べて表示
		vec.x = offset + 150;
		// Six username digits start at x = 70 and step 24 to the right. set_username later swaps
		// each sprite to the matching "username_" digit.
		for (i = 0; i < 6; i++)
		{
			vec.y = offset_y;
			username_num_spr[i] = new GameObject();
			create_sprite(username_num_spr[i], "exp_spr_" + i, "username_0", vec, 0);
			vec.x += step_x;
		}

		set_username();


		//============================================================
		//
		//	exp
		//
		//============================================================
		offset_y = offset_y - font_width;
		// Positions passed to the create helpers are top-left corners. The helpers shift them by
		// half the sprite size to get the centre.
		step_x = 24;
		vec.x = offset_x - 74;
		vec.y = offset_y;
		plate_spr[0] = new GameObject();
		create_sprite(plate_spr[0], "plate_exp_spr", "plate_exp", vec, 0);

		//スコア数字を並べて表示
		vec.x = offset + 60;
		for (i = 0; i < DIGIT_MAX; i++)
		{
			vec.y = offset_y;
			exp_spr[i] = new GameObject();
			create_sprite(exp_spr[i], "exp_spr_" + i, "num_0", vec, 0);
			vec.x += step_x;
		}

		//============================================================
		//
		//	total_exp
		//
		//============================================================
		offset_y = offset_y - font_width;
		vec.x = offset_x - 175 + 5;
		vec.y = offset_y;
		plate_spr[1] = new GameObject();
		create_sprite(plate_spr[1], "plate_total_exp_spr", "plate_total_exp", vec, 0);

		//スコア数字を並べて表示
		vec.x = offset + 60;
		for (i = 0; i < DIGIT_MAX; i++)
		{
			vec.y = offset_y;
			total_exp_spr[i] = new GameObject();
			create_sprite(total_exp_spr[i], "total_exp_spr_" + i, "num_0", vec, 0);
			vec.x += step_x;
		}

		//============================================================
		//
		//	stage
		//
		//============================================================
		offset_y = offset_y - 60;
		// These two assignments are replaced before use: the stage block below sets vec again at
		// the same offset_y.
		vec.x = offset + 60;
		vec.y = offset_y;


		//============================================================
		//
		//	stage
		//
		//============================================================
		font_width = 40;
		vec.x = offset_x - 118 + 14;
		vec.y = offset_y;
		plate_spr[2] = new GameObject();
		create_scroll_sprite(plate_spr[2], "plate_spr2", "plate_stage", vec, 0);

		//スコア数字を並べて表示
		step_x = 24;
		// The stage number shows four digit sprites. set_score writes only the middle two,
		// stage_spr[1] for tens and stage_spr[2] for ones, so the outer two keep "num_0".
		vec.x = offset - 10;
		vec.x += 70;
		vec.y = offset_y;
		stage_spr[0] = new GameObject();
		create_scroll_sprite(stage_spr[0], "stage_spr0", "num_0", vec, 0);
		vec.x += step_x;
		stage_spr[1] = new GameObject();
		create_scroll_sprite(stage_spr[1], "stage_spr0", "num_0", vec, 0);
		vec.x += step_x;
		stage_spr[2] = new GameObject();
		create_scroll_sprite(stage_spr[2], "stage_spr0", "num_0", vec, 0);
		vec.x += step_x;
		stage_spr[3] = new GameObject();
		create_scroll_sprite(stage_spr[3], "stage_spr0", "num_0", vec, 0);


		//============================================================
		//
		//	high_score
		//
		//============================================================
		offset_y = offset_y - font_width;
		vec.x = offset_x - 174 + 16;
		vec.y = offset_y;
		plate_spr[3] = new GameObject();
		create_scroll_sprite(plate_spr[3], "plate_spr3", "plate_hiscore", vec, 0);

		//スコア数字を並べて表示
		vec.x = offset + 60;
		for (i = 0; i < DIGIT_MAX; i++)
		{
			vec.y = offset_y;
			high_score_spr[i] = new GameObject();
			create_scroll_sprite(high_score_spr[i], "high_score_spr" + i, "num_0", vec, 0);
			vec.x += step_x;
		}


		//============================================================
		//
		//	hours
		//
		//============================================================
		offset_y = offset_y - font_width;
		// The hours row is laid out as four hour digits, an hour mark, two minute digits and a
		// minute mark, each 24 apart. set_score relies on indices 0 to 3 for hours and 5 to 6 for
		// minutes.
		vec.x = offset_x - 144 + 29;
		vec.y = offset_y;
		plate_spr[4] = new GameObject();
		create_scroll_sprite(plate_spr[4], "plate_spr4", "plate_hours", vec, 0);

		//スコア数字を並べて表示
		step_x = 24;
		vec.x = offset + 60;
		vec.y = offset_y;
		hours_spr[0] = new GameObject();
		create_scroll_sprite(hours_spr[0], "hours_spr0", "num_0", vec, 0);
		vec.x += step_x;
		vec.y = offset_y;
		hours_spr[1] = new GameObject();
		create_scroll_sprite(hours_spr[1], "hours_spr1", "num_0", vec, 0);
		vec.x += step_x;
		vec.y = offset_y;
		hours_spr[2] = new GameObject();
		create_scroll_sprite(hours_spr[2], "hours_spr2", "num_0", vec, 0);
		vec.x += step_x;
		vec.y = offset_y;
		hours_spr[3] = new GameObject();
		create_scroll_sprite(hours_spr[3], "hours_spr3", "num_0", vec, 0);
		vec.x += step_x;
		vec.y = offset_y;
		hours_spr[4] = new GameObject();
		create_scroll_sprite(hours_spr[4], "hours_spr4", "num_hour", vec, 0);
		vec.x += step_x;
		vec.y = offset_y;
		hours_spr[5] = new GameObject();
		create_scroll_sprite(hours_spr[5], "hours_spr5", "num_0", vec, 0);
		vec.x += step_x;
		vec.y = offset_y;
		hours_spr[6] = new GameObject();
		create_scroll_sprite(hours_spr[6], "hours_spr6", "num_0", vec, 0);
		vec.x += step_x;
		vec.y = offset_y;
		hours_spr[7] = new GameObject();
		create_scroll_sprite(hours_spr[7], "hours_spr7", "num_min", vec, 0);
		vec.x += step_x;


		//============================================================
		//
		// 	times
		//
		//============================================================
		offset_y = offset_y - font_width;
		vec.x = offset_x - 144 + 48;
		vec.y = offset_y;
		plate_spr[5] = new GameObject();
		create_scroll_sprite(plate_spr[5], "plate_spr5", "plate_times", vec, 0);

		//スコア数字を並べて表示
		step_x = 24;
		vec.x = offset + 60;
		for (i = 0; i < 4; i++)
		{
			vec.y = offset_y;
			times_spr[i] = new GameObject();
			create_scroll_sprite(times_spr[i], "times_spr" + i, "num_0", vec, 0);
			vec.x += step_x;
		}

		//============================================================
		//
		//	enemys
		//
		//============================================================
		offset_y = offset_y - font_width;
		vec.x = offset_x - 180 + 41;
		vec.y = offset_y;
		plate_spr[6] = new GameObject();
		create_scroll_sprite(plate_spr[6], "plate_spr6", "plate_enemys", vec, 0);

		//スコア数字を並べて表示
		step_x = 24;
		vec.x = offset + 60;
		for (i = 0; i < DIGIT_MAX; i++)
		{
			vec.y = offset_y;
			enemys_spr[i] = new GameObject();
			create_scroll_sprite(enemys_spr[i], "enemys_spr" + i, "num_0", vec, 0);
			vec.x += step_x;
		}

		//============================================================
		//
		// 	weapons
		//
		//============================================================
		font_width = 40;
		offset_y = offset_y - font_width;
		vec.x = offset_x - 180 + 41;
		vec.y = offset_y;
		plate_spr[7] = new GameObject();
		create_scroll_sprite(plate_spr[7], "plate_spr7", "plate_weapons", vec, 0);

		step_x = 24;

		//============================================================
		//
		//	武器アイテムマップ
		//
		//============================================================
		offset = 36;
		offset_x = 30;

		// Leaves a 36-unit gap under the weapons label. offset is then reused as -80, the x shift
		// applied to every item-map sprite.
		offset_y = offset_y - offset;

		int j;
		PlayerData player = PlayerData.GetInstance();
		float local_y;
		local_y = offset_y;

		Vector3 tmp_vec = new Vector3();

		tmp_vec.z = 0;
		offset = -80;

		// Each weapon row holds these sprites: guide frame, icon, gauge base, gauge bar, name,
		// "Lv" label and level digit. It also holds three current-point digits, a separator sprite
		// and three next-point digits. The sprite names are built from the row index.
		for (i = 0; i < SUB_WEAPON_NUM; i++)
		{

			tmp_vec.x = -130 + offset;
			tmp_vec.y = 0 + local_y;
			item_guage_spr[i] = new GameObject();
			create_scroll_sprite(item_guage_spr[i], "item_guage_spr" + i, "pw_guide", tmp_vec, 0);

			tmp_vec.x = -116 + offset;
			tmp_vec.y = local_y - 3;
			item_spr[i] = new GameObject();
			create_scroll_sprite(item_spr[i], "item_spr" + i, "pw_item" + i, tmp_vec, 0);

			tmp_vec.x = -40 + offset;
			tmp_vec.y = local_y + 4;
			item_level_bar_base_spr[i] = new GameObject();
			create_scroll_sprite(item_level_bar_base_spr[i], "item_level_bar_base_spr" + i, "pw_gauge_base", tmp_vec, 0);

			tmp_vec.x = 43 + offset;
			tmp_vec.y = -2 + local_y;
			item_level_bar_spr[i] = new GameObject();
			create_scroll_sprite(item_level_bar_spr[i], "item_level_bar_spr" + i, "pw_gauge_bar_" + i, tmp_vec, 0);

			tmp_vec.x = -40 + offset;
			tmp_vec.y = local_y + 3;
			item_name_spr[i] = new GameObject();
			create_scroll_sprite(item_name_spr[i], "item_name_spr" + i, "pw_name_" + i, tmp_vec, 0);

			tmp_vec.x = 190 + offset;
			tmp_vec.y = local_y + 14;
			item_level_spr[i,0] = new GameObject();
			create_scroll_sprite(item_level_spr[i,0], "item_level_spr" + i, "num_lv_lv", tmp_vec, 0);

			tmp_vec.x += 32;
			item_level_spr[i,1] = new GameObject();

			// The level digit comes from integer division i/2, so rows 0 and 1 show "num_lv_0",
			// rows 2 and 3 show "num_lv_1", and row 10 shows "num_lv_5".
			create_scroll_sprite(item_level_spr[i, 1], "item_level_spr" + i, "num_lv_" + (i/2), tmp_vec, 0);

			tmp_vec.x = 120 + offset;
			tmp_vec.y = -26 + local_y;
			for (j = 0; j < 3; j++)
			{
				item_level_now_point_spr[i,j] = new GameObject();
				create_scroll_sprite(item_level_now_point_spr[i, j], "item_level_now_point_spr" + j, "num_s_0", tmp_vec, 0);
				tmp_vec.x += 16;
			}

			// Current-point digits run from x = 40 to 72 in steps of 16. The separator sits at 94,
			// and next-point digits start at 120.
			tmp_vec.x = 174 + offset;
			point_slash_spr[i] = new GameObject();
			create_scroll_sprite(point_slash_spr[i], "point_slash_spr" + i, "num_s_9", tmp_vec, 0);
			tmp_vec.x = 200 + offset;
			for (j = 0; j < 3; j++)
			{
				item_level_next_point_spr[i,j] = new GameObject();
				create_scroll_sprite(item_level_next_point_spr[i, j], "item_level_next_point_spr" + j, "num_s_0", tmp_vec, 0);
				tmp_vec.x += 16;
			}

			// Rows are 64 apart, so with a first row at -30 the eleventh row lands at -670.
			local_y -= 64;
		}

		// Must follow the loop, since it resizes and repositions the item_level_bar_spr objects
		// just created; its placement replaces the one given above.
		change_subweapon_powerup_gauge();

		scroll_offset_x = 0;
		// The argument 1 places ScrollPanel at the current scroll_offset_y and sets its clip
		// window without reading input.
		drag_scroll(1);

		// Reloads every counter from PlayerData and rewrites the digit sprites; the argument is
		// not read by set_level.
		set_level(0);

		config_return_title = false;
		isDialogActive = false;
	}


	//=============================================================================
	//スプライト作成
	//=============================================================================
	static void create_sprite(GameObject obj, string name, string spr_name, Vector3 vec, int depth)
	{
		// Adds a UISprite under "Panel" on the GUI layer, so the sprite stays put when ScrollPanel
		// moves. Local scale is set to the atlas sprite's pixel size, and vec is taken as the
		// top-left corner. For example, a 100x40 sprite at (-50, 320) gets its centre at (0, 300).
		UISprite sp;
		float tmp_y, tmp_x;
		Vector3 tmp_vec;

		obj.name = name;
		obj.AddComponent<UISprite>();
		obj.transform.parent = GameObject.Find("Panel").transform;
		obj.layer = LayerMask.NameToLayer("GUI");
		sp = (UISprite)obj.GetComponent("UISprite");
		sp.atlas = m_atlas;
		sp.spriteName = spr_name;
		sp.depth = depth;

		obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		tmp_y = m_atlas.GetSprite(spr_name).outer.height;
		tmp_x = m_atlas.GetSprite(spr_name).outer.width;
		obj.transform.localScale = new Vector3(tmp_x, tmp_y, 0);	//大きさXY
		tmp_vec = new Vector3(vec.x + tmp_x / 2, vec.y - tmp_y / 2, 0);
		obj.transform.localPosition = tmp_vec;
	}

	//=============================================================================
	//スクロールスプライト作成
	//=============================================================================
	static void create_scroll_sprite(GameObject obj, string name, string spr_name, Vector3 vec, int depth)
	{
		// Same as create_sprite, except the parent is "ScrollPanel" and the layer is SCROLL_GUI.
		// These sprites move with drag_scroll and are clipped by the panel's clipRange.
		UISprite sp;
		float tmp_y, tmp_x;
		Vector3 tmp_vec;

		obj.name = name;
		obj.AddComponent<UISprite>();
		obj.transform.parent = GameObject.Find("ScrollPanel").transform;
		obj.layer = LayerMask.NameToLayer("SCROLL_GUI");
		sp = (UISprite)obj.GetComponent("UISprite");
		sp.atlas = m_atlas;
		sp.spriteName = spr_name;
		sp.depth = depth;

		obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		tmp_y = m_atlas.GetSprite(spr_name).outer.height;
		tmp_x = m_atlas.GetSprite(spr_name).outer.width;
		obj.transform.localScale = new Vector3(tmp_x, tmp_y, 0);	//大きさXY
		tmp_vec = new Vector3(vec.x + tmp_x / 2, vec.y - tmp_y / 2, 0);
		obj.transform.localPosition = tmp_vec;
	}

	//=============================================================================
	//画像をセンタリングする
	//=============================================================================
	static void centering_sprite(GameObject obj)
	{
		// Leaves y as it is and sets local x to half the width minus half the width, which is
		// always 0, the parent's centre.
		UISprite sp;
		Vector3 tmp_vec;
		float tmp_x;

		sp = (UISprite)obj.GetComponent("UISprite");
		tmp_x = m_atlas.GetSprite(sp.spriteName).outer.width;
		tmp_vec = obj.transform.localPosition;
		tmp_vec.x = (tmp_x / 2) - (tmp_x / 2);

		obj.transform.localPosition = tmp_vec;
	}

	//=============================================================================
	//画像をアサイドセットする
	//=============================================================================
	static void aside_left_sprite(GameObject obj)
	{
		// Places the sprite so its left edge is 10 units right of -Screen.width/2. For example,
		// width 100 on a 1136-wide screen gives x = -568 + 50 + 10 = -508.
		UISprite sp;
		Vector3 tmp_vec;
		float tmp_x;

		sp = (UISprite)obj.GetComponent("UISprite");
		tmp_x = m_atlas.GetSprite(sp.spriteName).outer.width;
		// Either flag multiplies the measured width by 1.3 * 1.2 = 1.56; with both set, the factor
		// is 2.4336.
		if (scroll_off_flg){
			tmp_x = tmp_x * SCREEN_SCALE * 1.2f;
		}
		if (retina_window_flg){
			tmp_x = tmp_x * SCREEN_SCALE * 1.2f;
		}
		tmp_vec = obj.transform.localPosition;
		tmp_vec.x = -(Screen.width / 2f) + (tmp_x / 2) + 10;

		obj.transform.localPosition = tmp_vec;
	}
	//=============================================================================
	//レベル最終値セット
	//=============================================================================
	public static void set_level(int level)
	{
		// Reads the counters from PlayerData by numeric key and pushes each one through set_score.
		// set_score types 2 and 4 read val_stage_num, val_time_hour and val_time_min directly, so
		// these fields must be assigned before those calls.
		PlayerData player;

		player = PlayerData.GetInstance();

		val_exp = player.Get(3);	//現在所持EXP_YUM値取得
		val_total_exp = player.Get(4);	//現在所持アイテム取得数
		val_stage_num = player.Get(25);
		val_high_score = player.Get(5);
		val_time_hour = player.Get(10);	//プレイ時間
		// The stored play time is split as minutes. For example, 625 becomes 10 hours and 25
		// minutes, and the hours are what set_score type 4 draws.
		val_time_min = val_time_hour % 60;
		val_time_hour = val_time_hour / 60;
		val_times = player.Get(15);	//タイトルリセット回数
		val_enemys = player.Get(20);	//倒した敵の数
		val_stage_num = player.Get(25);	//最後に訪れたステージ

		set_score(0, val_exp);
		set_score(1, val_total_exp);
		set_score(2, val_stage_num);
		set_score(3, val_high_score);
		set_score(4, val_time_hour);
		set_score(5, val_times);
		set_score(6, val_enemys);

	}
	//=============================================================================
	//数値分解スコア表示
	//=============================================================================
	static void set_score(int type, int score)
	{
		// Splits a number into decimal digits and sets each digit sprite to "num_" plus that
		// digit. type picks the sprite row. j is the first divisor index, so j = 3 draws only the
		// last four digits.
		UISprite sp;
		int i, j, num;
		int tmp_score = score;


		// Divisors for seven digits, most significant first. For example, 98765 with j = 0 gives
		// 0,0,9,8,7,6,5.
		int[] digit_num = { 1000000, 100000, 10000, 1000, 100, 10, 1 };
		GameObject[] spr = null;
		int j_offset, b;


		j_offset = 0;
		j = 0;
		num = 0;

		//---------------------------------------------
		//	レベル
		//---------------------------------------------
		if (tmp_score >= 99999999)
		{
			tmp_score = 99999999;
		}

		// Types match set_level's calls: 0 exp, 1 total exp, 2 stage, 3 high score, 4 play time, 5
		// title resets, 6 enemies defeated.
		switch (type)
		{
			case 0:
				spr = exp_spr;
				j_offset = 0;
				break;
			case 1:
				spr = total_exp_spr;
				j_offset = 0;
				break;
			case 2:
				{
					// The stage number is written straight from val_stage_num rather than from
					// score. For example, 6 yields "num_0" then "num_6", and j_offset -1 skips the
					// generic digit loop.
					sp = (UISprite)stage_spr[1].GetComponent("UISprite");
					sp.spriteName = "num_" + val_stage_num / 10;
					sp = (UISprite)stage_spr[2].GetComponent("UISprite");
					sp.spriteName = "num_" + val_stage_num % 10;
					j_offset = -1;
					break;
				}
			case 3:
				spr = high_score_spr;
				j_offset = 0;
				break;
			case 4:
				// Minutes go to the two minute sprites first. The hours then go through the loop
				// from j = 3, so 10 hours fills hours_spr[0..3] with 0,0,1,0.
				sp = (UISprite)hours_spr[5].GetComponent("UISprite");
				sp.spriteName = "num_" + val_time_min / 10;
				sp = (UISprite)hours_spr[6].GetComponent("UISprite");
				sp.spriteName = "num_" + val_time_min % 10;

				j_offset = 0;
				spr = hours_spr;
				tmp_score = val_time_hour;
				j = 3;
				break;
			case 5:
				// Four digits only, capped at 9999. For example, 990 is drawn as 0,9,9,0.
				j = 3;
				spr = times_spr;
				j_offset = 0;
				if (tmp_score >= 9999)
				{
					tmp_score = 9999;
				}
				break;
			case 6:
				j = 0;
				spr = enemys_spr;
				j_offset = 0;
				break;
			case 7:
				break;
		}
		switch (j_offset)
		{
			default:
			case 0:
				// num counts sprites from 0 while i walks the divisors from j, so the digits fill
				// the row from its first sprite.
				for (i = j; i < DIGIT_MAX; i++)
				{
					b = tmp_score / digit_num[i];
					tmp_score = tmp_score % digit_num[i];

					sp = (UISprite)spr[num].GetComponent("UISprite");
					sp.spriteName = "num_" + b;
					num++;

				}
				break;
			case -1:
				break;
		}
		return;
	}

	//=============================================================================
	//武器アイテム進捗ゲージ表示切り替え
	//=============================================================================
	static void change_subweapon_powerup_gauge()
	{
		// For each weapon row, this turns GameManager's next-level ratio into a bar length. A
		// ratio of 1 gives 234 units. The bar is then stretched and placed so that its left edge
		// stays at x = -120.
		int i;

		float tmp_gauge_ratio = 0;
		UISprite sp;
		float tmp_gauge_length;
		Vector3 tmp_vec;

		float sub_x_offset = -120;
		float sub_y_offset = -64;
		UIAtlas atlas;
		atlas = ngui.get_Atlas();

		sub_y_offset = -45;
		for(i = 0; i < SUB_WEAPON_NUM; i++)
		{
			tmp_gauge_ratio = GameManager.GetWeapon_NextLevel_Ratio(i);

			//クリスタル数でのゲージ最大時の全長調整
			tmp_gauge_ratio = tmp_gauge_ratio * 234.0f;

			//０だとサイコロの様になるため、最低を0.01にする
			if (tmp_gauge_ratio <= 0.01f)
			{
				tmp_gauge_ratio = 0.01f;
			}

			sp = (UISprite)item_level_bar_spr[i].GetComponent("UISprite");

			tmp_gauge_length = tmp_gauge_ratio;
			// Writes the length into the atlas entry for this row's bar. Each row has its own
			// "pw_gauge_bar_" name, so only that bar's atlas rect changes.
			atlas.GetSprite("pw_gauge_bar_" + i).outer.width = tmp_gauge_length;

			item_level_bar_spr[i].transform.localScale = new Vector3(tmp_gauge_length, 50, 0);	//大きさXY
			// Centre = left edge + half length. For example, a ratio of 0.5 gives length 117 and
			// centre x -61.5. Rows start at y = -45, with row 0 sitting 6 lower, and step down 64
			// each.
			tmp_vec.x = sub_x_offset + tmp_gauge_length / 2;
			tmp_vec.y = sub_y_offset;
			if (i == 0)tmp_vec.y += -6;
			tmp_vec.z = 0;
			item_level_bar_spr[i].transform.localPosition = tmp_vec;

			int num = GameManager.GetWeapon_ItemNum(i);
			int level = GameManager.GetWeapon_NextLevel_Table(i);
			sub_y_offset = sub_y_offset - 64;
		}
	}

	//=============================================================================
	//暫定
	//=============================================================================
	static void set_username()
	{
		// Reads the user value from PlayerData and draws it as six digits on username_num_spr. For
		// example, "123456" draws 1,2,3,4,5,6.
		string username;
		username = PlayerData.GetInstance().GetUser(2);
		UISprite sp;
		int i, j, num;
		int tmp_score = 0;

		int[] digit_num = { 100000, 10000, 1000, 100, 10, 1 };
		GameObject[] spr = null;
		int b;


		j = 0;

		if (username == null)
		{
			tmp_score = 0;
		}
		else
		{
			// int.Parse throws on text that is not a whole number; a null value is drawn as
			// 000000.
			tmp_score = int.Parse(username);
		}

		num = 0;

		spr = username_num_spr;

		for (i = j; i < 6; i++)
		{
			b = tmp_score / digit_num[i];
			tmp_score = tmp_score % digit_num[i];
			sp = (UISprite)spr[num].GetComponent("UISprite");
			sp.spriteName = "username_" + b;
			num++;
		}
	}
	//=============================================================================
	//スプライト表示切り替え
	//=============================================================================
	public static void drag_scroll(int update)
	{
		// Moves ScrollPanel vertically by the pointer's drag and keeps its clip rect aligned.
		// update calls it every frame with 0, and init calls it once with 1 to place the panel
		// without reading input.
		GameObject status_swf_scroll;

		UIPanel panel;
		Vector3 tmp_pos;

		status_swf_scroll = GameObject.Find("ScrollPanel");
		panel = (UIPanel)status_swf_scroll.GetComponent("UIPanel");

		//初回はアップデート
		if (update == 1)
		{
			// The clip centre is set to minus the panel offset, so as the panel moves up by 100
			// the 440x440 window stays where it was on screen.
			tmp_pos = new Vector3(0, scroll_offset_y, 0);
			status_swf_scroll.transform.localPosition = tmp_pos;
			panel.clipRange = new Vector4(0, -scroll_offset_y, SCROLL_WINDOW_RECT_HEIGHT, SCROLL_WINDOW_RECT_HEIGHT);

			page_change_flg = false;
			return;
		}
		else
		{
			//通常時は移動しない
			if (Input.GetMouseButton(0) == false || page_change_flg == true)
			{
				// On release, or while page_change_flg is set, the drag restarts from scratch on
				// the next press. Vertical position stays where the drag left it.
				drag_flg = false;
				flick_flg = false;
				status_swf_scroll = GameObject.Find("ScrollPanel");
				// Horizontal offset decays by 0.86 per call, for example 50 to 43 to about 37.
				// Once it is under 1 in magnitude, page_change_flg clears.
				scroll_offset_x = scroll_offset_x * 0.86f; 	//*(n) に近づけるほど留まり時間がなくなる=スクロールスピードが鈍くなる
				if (Mathf.Abs(scroll_offset_x) < 1.0f)
				{
					page_change_flg = false;
				}
				status_swf_scroll.transform.localPosition = new Vector3(scroll_offset_x, scroll_offset_y, 0);
				return;
			}

			if (delay != 0)
			{
				delay--;
			}
		}



		//retinaの時は上下スクロールはしない。
		if (scroll_off_flg == false && retina_window_flg == false)
		{
			//ドラッグ初回移動量格納、フリック値の算出
			if (drag_flg == false)
			{
				// The first held frame only records where the finger is, so the panel does not
				// jump on touch.
				drag_flg = true;
				drag_pos_y = touch_pos.y;
				drag_start_pos = touch_pos.y;
			}
			else
			{
				//移動量算出
				scroll_offset_y = scroll_offset_y - (drag_pos_y - touch_pos.y);
					// Adds the finger's movement since the last frame. For example, moving from y
					// = 10 to y = 40 raises the offset by 30, clamped to between the top limit and
					// 1.5 times the bottom limit.
					if (scroll_offset_y > SCROLL_LIMIT_BOTTOM * 1.5f){
						scroll_offset_y = SCROLL_LIMIT_BOTTOM * 1.5f;
					}
					if (scroll_offset_y < SCROLL_LIMIT_TOP){
						scroll_offset_y = SCROLL_LIMIT_TOP;
					}

				

				// Storing the current position makes the next frame apply only the new movement.
				drag_pos_y = touch_pos.y;
			}

			// Both the panel position and its clip rect are updated, in the same way as the update
			// == 1 path.
			tmp_pos = new Vector3(scroll_offset_x, scroll_offset_y, 0);
			status_swf_scroll.transform.localPosition = tmp_pos;
			panel.clipRange = new Vector4(0, -scroll_offset_y, SCROLL_WINDOW_RECT_HEIGHT, SCROLL_WINDOW_RECT_HEIGHT);

		}
	}

	/// <summary>
	/// Always returns false.
	/// </summary>
	public static bool exit_result()
	{
		return false;
	}

	/// <summary>
	/// True once the back button has been tapped; init resets it to false.
	/// </summary>
	public static bool return_title()
	{
		return config_return_title;
	}
	
	/// <summary>
	/// Turns the back button's collider on or off, so taps on it can be blocked while the shop is
	/// open.
	/// </summary>
	private static void change_ButtonTrigger(bool flg){
		Ngui_Lib.ChangeWidgetCollider(back_button_spr, flg);
	}

	/// <summary>
	/// Remembers that a dialog was active, so the back button can be re-enabled once, on the first
	/// frame after it closes.
	/// </summary>
	private static bool isDialogActive = false;
	
	//=============================================================================
	//更新
	//=============================================================================
	public static void update()
	{
		// Runs once per frame after init. It refreshes touch_pos, updates dragging, then handles
		// taps unless a dialog is open.
		touch_pos = Input.mousePosition;
		touch_pos.y = touch_pos.y - Screen.height / 2;

		// ドラッグスクロール制御
		drag_scroll(0);
		
		// Dragging is handled before this check, so the list still scrolls while a dialog is open;
		// only button taps are skipped.
		if (GameManager.Get_DialogActivece()) {
			isDialogActive = true;
			return;
		} else {
			if (isDialogActive==true) {
				change_ButtonTrigger(true);
				isDialogActive=false;
			}
		}

		//通常スクロール
		//カメラからのRayとモデルが当たっていたら
		if( Input.GetMouseButtonDown(0) )
		{
			// Hit names are compared with the GameObject names given in init, so renaming those
			// sprites breaks these branches.
			if(Ngui_Lib.HitRayAndObject("Camera"))
			{
				string hit_name = Ngui_Lib.HitRayAndObject_Result();

				if (hit_name == "back_button_spr")
				{
					// Returns at once; the caller picks this up through return_title.
					config_return_title = true;
					return;
				}

				if (hit_name == "shop_spr")
				{
					// Opens the shop from its prefab and disables the back button. It stays
					// disabled until GameManager reports a dialog open and then closed, which
					// triggers the re-enable branch above.
					GameObject obj = (GameObject)Object.Instantiate((GameObject)Resources.Load("material/prefab/Interface_Shop_prefab"));
					MySound.Play(MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE);
					change_ButtonTrigger(false);

					return;
				}
			}
		}

	}
}
