/*
 * Builds and runs a static NGUI debug panel where numbers are stepped with left and right cursor
 * sprites and confirmed with one of three buttons. init creates every sprite under the "UI Root
 * (2D)" object, hidden, and must run before the other methods because they use the static arrays
 * it fills. wakeup shows the panel; update, called each frame from outside, reads a mouse release,
 * maps the hit object's name to a value change or a button, redraws digits through calc_num and
 * hides the panel once a button is pressed. result_table then hands the chosen mode and values to
 * the caller.
 */
using UnityEngine;
using System.Collections.Generic;

public class debug_mode : MonoBehaviour
{
	/// <summary>
	/// In each number row, index 0 is the decrease cursor, the last index the increase cursor and
	/// the indexes between them the digits.
	/// </summary>
	static GameObject[]		plate_spr;
	static GameObject[]		button_spr;
	static GameObject[]		ghost_no_spr;
	static GameObject[]		group_no_spr;
	static GameObject[]		liner_no_spr;
	static GameObject[]		count_spr;
	static GameObject[]		stage_spr;

	/// <summary>
	/// Component that init adds to the UI root and uses for every sprite it creates.
	/// </summary>
	static Ngui_Lib			ngui;

	static int		m_ghost_no;
	static int		m_group_no;
	static int		m_liner_no;
	static int		m_create_mode;
	static int		m_count;
	static int		m_stage_no;
	/// <summary>
	/// Array returned by result_table; only slots 0 to 5 are written.
	/// </summary>
	static int[]	m_result_table;
	/// <summary>
	/// True while the panel is shown; update returns at once while it is false.
	/// </summary>
	static bool		disp_flg;

	static Dictionary<string, int>	fs;

	void Start ()
	{
	}
	
	void Update ()
	{
	}

	/// <summary>
	/// Lays out the panel top-down from the origin with top-left anchoring: each row moves
	/// base_pos.y down by base_y (40, or 60 before a new section), with the title at x 0 and
	/// controls from item_x. Each sprite's object name is also the string update matches on, so
	/// these names and its case labels must stay equal.
	/// </summary>
	public static void init()
	{
		disp_flg = false;
		
		// UIRootの取得
		GameObject uiroot = (GameObject)GameObject.Find ("UI Root (2D)");
		// uirootにNGUIを初期化
		ngui = uiroot.AddComponent<Ngui_Lib> ();
		ngui.init("material/debug_parts_atlas");

		Vector3 base_pos;

		plate_spr  = new  GameObject[7];
		button_spr = new  GameObject[3];
		ghost_no_spr = new GameObject[4];
		group_no_spr = new GameObject[4];
		liner_no_spr = new GameObject[4];
		count_spr = new GameObject[4];
		stage_spr = new GameObject[5];

		m_result_table = new int[8];

		float base_y = 0.0f;
		float item_x = 300.0f;

		base_pos.x = 0.0f;
		base_pos.y = 0.0f;
		base_pos.z = 0.0f;

		plate_spr[0] = new GameObject();
		ngui.create_sprite( plate_spr[0], "plate_spr[0]", "debug_title", base_pos, 0, Ngui_Lib.POS.TL );
		base_y = -40.0f;
		base_pos.x = 0.0f;
		base_pos.y += base_y;
		plate_spr[1] = new GameObject();
		ngui.create_sprite( plate_spr[1], "plate_spr[1]", "debug_title_1", base_pos, 0, Ngui_Lib.POS.TL );
		// Number row layout: decrease cursor at item_x, tens digit 50 to the right, ones digit 30
		// further, increase cursor 40 further, e.g. x 300, 350, 380, 420. Only the two cursors get
		// a widget collider; the digits are display only.
		base_pos.x = item_x;
		ghost_no_spr[0] = new GameObject();
		ngui.create_sprite( ghost_no_spr[0], "ghost_no_spr[0]", "debug_cursor_0", base_pos, 0, Ngui_Lib.POS.TL );
		Ngui_Lib.AddWidgetCollider( ghost_no_spr[0]);
		base_pos.x += 50.0f;
		ghost_no_spr[1] = new GameObject();
		ngui.create_sprite( ghost_no_spr[1], "ghost_no_spr[1]", "debug_num_0", base_pos, 0, Ngui_Lib.POS.TL );
		base_pos.x += 30.0f;
		ghost_no_spr[2] = new GameObject();
		ngui.create_sprite( ghost_no_spr[2], "ghost_no_spr[2]", "debug_num_0", base_pos, 0, Ngui_Lib.POS.TL );
		base_pos.x += 40.0f;
		ghost_no_spr[3] = new GameObject();
		ngui.create_sprite( ghost_no_spr[3], "ghost_no_spr[3]", "debug_cursor_1", base_pos, 0, Ngui_Lib.POS.TL );
		Ngui_Lib.AddWidgetCollider( ghost_no_spr[3]);

		base_pos.x = 0.0f;
		base_y = -40.0f;
		base_pos.y += base_y;
		plate_spr[2] = new GameObject();
		ngui.create_sprite( plate_spr[2], "plate_spr[2]", "debug_title_2", base_pos, 0, Ngui_Lib.POS.TL );
		base_pos.x = item_x;
		group_no_spr[0] = new GameObject();
		ngui.create_sprite( group_no_spr[0], "group_no_spr[0]", "debug_cursor_0", base_pos, 0, Ngui_Lib.POS.TL );
		Ngui_Lib.AddWidgetCollider( group_no_spr[0]);
		base_pos.x += 50.0f;
		group_no_spr[1] = new GameObject();
		ngui.create_sprite( group_no_spr[1], "group_no_spr[1]", "debug_num_0", base_pos, 0, Ngui_Lib.POS.TL );
		base_pos.x += 30.0f;
		group_no_spr[2] = new GameObject();
		ngui.create_sprite( group_no_spr[2], "group_no_spr[2]", "debug_num_0", base_pos, 0, Ngui_Lib.POS.TL );
		base_pos.x += 40.0f;
		group_no_spr[3] = new GameObject();
		ngui.create_sprite( group_no_spr[3], "group_no_spr[3]", "debug_cursor_1", base_pos, 0, Ngui_Lib.POS.TL );
		Ngui_Lib.AddWidgetCollider( group_no_spr[3]);

		base_pos.x = 0.0f;
		base_pos.y += base_y;
		button_spr[0] = new GameObject();
		// First confirm button; releasing on it sets mode 0.
		ngui.create_sprite( button_spr[0], "button_spr[0]", "debug_button_0", base_pos, 0, Ngui_Lib.POS.TL );
		Ngui_Lib.AddWidgetCollider( button_spr[0]);

		base_pos.x = 0.0f;
		// A 60 gap instead of 40 starts the second section.
		base_y = -60.0f;
		base_pos.y += base_y;
		plate_spr[3] = new GameObject();
		ngui.create_sprite( plate_spr[3], "plate_spr[3]", "debug_title_3", base_pos, 0, Ngui_Lib.POS.TL );
		base_pos.x = item_x;
		liner_no_spr[0] = new GameObject();
		ngui.create_sprite( liner_no_spr[0], "liner_no_spr[0]", "debug_cursor_0", base_pos, 0, Ngui_Lib.POS.TL );
		Ngui_Lib.AddWidgetCollider( liner_no_spr[0]);
		base_pos.x += 50.0f;
		liner_no_spr[1] = new GameObject();
		ngui.create_sprite( liner_no_spr[1], "liner_no_spr[1]", "debug_num_0", base_pos, 0, Ngui_Lib.POS.TL );
		base_pos.x += 30.0f;
		liner_no_spr[2] = new GameObject();
		ngui.create_sprite( liner_no_spr[2], "liner_no_spr[2]", "debug_num_0", base_pos, 0, Ngui_Lib.POS.TL );
		base_pos.x += 40.0f;
		liner_no_spr[3] = new GameObject();
		ngui.create_sprite( liner_no_spr[3], "liner_no_spr[3]", "debug_cursor_1", base_pos, 0, Ngui_Lib.POS.TL );
		Ngui_Lib.AddWidgetCollider( liner_no_spr[3]);

		base_pos.x = 0.0f;
		base_y = -40.0f;
		base_pos.y += base_y;
		plate_spr[4] = new GameObject();
		ngui.create_sprite( plate_spr[4], "plate_spr[4]", "debug_title_4", base_pos, 0, Ngui_Lib.POS.TL );
		base_pos.x = item_x;
		count_spr[0] = new GameObject();
		ngui.create_sprite( count_spr[0], "count_spr[0]", "debug_cursor_0", base_pos, 0, Ngui_Lib.POS.TL );
		Ngui_Lib.AddWidgetCollider( count_spr[0]);
		base_pos.x += 50.0f;
		count_spr[1] = new GameObject();
		ngui.create_sprite( count_spr[1], "count_spr[1]", "debug_num_0", base_pos, 0, Ngui_Lib.POS.TL );
		base_pos.x += 30.0f;
		count_spr[2] = new GameObject();
		ngui.create_sprite( count_spr[2], "count_spr[2]", "debug_num_0", base_pos, 0, Ngui_Lib.POS.TL );
		base_pos.x += 40.0f;
		count_spr[3] = new GameObject();
		ngui.create_sprite( count_spr[3], "count_spr[3]", "debug_cursor_1", base_pos, 0, Ngui_Lib.POS.TL );
		Ngui_Lib.AddWidgetCollider( count_spr[3]);

		base_pos.x = 0.0f;
		base_y = -40.0f;
		base_pos.y += base_y;
		button_spr[1] = new GameObject();
		// Second confirm button, mode 1.
		ngui.create_sprite( button_spr[1], "button_spr[1]", "debug_button_0", base_pos, 0, Ngui_Lib.POS.TL );
		Ngui_Lib.AddWidgetCollider( button_spr[1]);

		//スタート地点
		base_pos.x = 0.0f;
		// Another 60 gap starts the stage section.
		base_y = -60.0f;
		base_pos.y += base_y;
		plate_spr[5] = new GameObject();
		ngui.create_sprite( plate_spr[5], "plate_spr[4]", "debug_title_5", base_pos, 0, Ngui_Lib.POS.TL );
		base_y = -40.0f;
		base_pos.y += base_y;
		plate_spr[6] = new GameObject();
		ngui.create_sprite( plate_spr[6], "plate_spr[6]", "debug_title_6", base_pos, 0, Ngui_Lib.POS.TL );
		// The stage row has three digits, so its increase cursor sits at index 4: x 300, 350, 380,
		// 410, 450.
		base_pos.x = item_x;
		stage_spr[0] = new GameObject();
		ngui.create_sprite( stage_spr[0], "stage_spr[0]", "debug_cursor_0", base_pos, 0, Ngui_Lib.POS.TL );
		Ngui_Lib.AddWidgetCollider( stage_spr[0]);
		base_pos.x += 50.0f;
		stage_spr[1] = new GameObject();
		ngui.create_sprite( stage_spr[1], "stage_spr[1]", "debug_num_0", base_pos, 0, Ngui_Lib.POS.TL );
		base_pos.x += 30.0f;
		stage_spr[2] = new GameObject();
		ngui.create_sprite( stage_spr[2], "stage_spr[2]", "debug_num_0", base_pos, 0, Ngui_Lib.POS.TL );
		base_pos.x += 30.0f;
		stage_spr[3] = new GameObject();
		ngui.create_sprite( stage_spr[3], "stage_spr[3]", "debug_num_0", base_pos, 0, Ngui_Lib.POS.TL );
		base_pos.x += 40.0f;
		stage_spr[4] = new GameObject();
		ngui.create_sprite( stage_spr[4], "stage_spr[4]", "debug_cursor_1", base_pos, 0, Ngui_Lib.POS.TL );
		Ngui_Lib.AddWidgetCollider( stage_spr[4]);

		base_pos.x = 0.0f;
		base_y = -40.0f;
		base_pos.y += base_y;
		button_spr[2] = new GameObject();
		// Third confirm button, mode 2.
		ngui.create_sprite( button_spr[2], "button_spr[2]", "debug_button_0", base_pos, 0, Ngui_Lib.POS.TL );
		Ngui_Lib.AddWidgetCollider( button_spr[2]);

		m_ghost_no = 0;
		m_group_no = 0;
		m_liner_no = 0;
		// count starts at 10, the lowest value update lets it reach; the other values start at 0.
		m_count = 10;
		m_stage_no = 0;
		disp_flg = false;
		// Digits are set before hiding so the sprites already show current values when wakeup
		// makes them visible.
		calc_num();

		// The panel stays hidden until wakeup.
		display_element( false );
	}

	/// <summary>
	/// Writes each value as two digit sprites, tens then ones, by naming the sprite "debug_num_"
	/// plus the digit; e.g. 37 gives debug_num_3 and debug_num_7. The wrapping in update keeps
	/// values within what the digits can show.
	/// </summary>
	public static void calc_num()
	{
		UISprite sprite;
		sprite = (UISprite)ghost_no_spr[1].GetComponent("UISprite");
		sprite.spriteName = "debug_num_" + m_ghost_no/10;
		sprite = (UISprite)ghost_no_spr[2].GetComponent("UISprite");
		sprite.spriteName = "debug_num_" + m_ghost_no%10;
		sprite = (UISprite)group_no_spr[1].GetComponent("UISprite");
		sprite.spriteName = "debug_num_" + m_group_no/10;
		sprite = (UISprite)group_no_spr[2].GetComponent("UISprite");
		sprite.spriteName = "debug_num_" + m_group_no%10;
		sprite = (UISprite)liner_no_spr[1].GetComponent("UISprite");
		sprite.spriteName = "debug_num_" + m_liner_no/10;
		sprite = (UISprite)liner_no_spr[2].GetComponent("UISprite");
		sprite.spriteName = "debug_num_" + m_liner_no%10;
		sprite = (UISprite)count_spr[1].GetComponent("UISprite");
		sprite.spriteName = "debug_num_" + m_count/10;
		sprite = (UISprite)count_spr[2].GetComponent("UISprite");
		sprite.spriteName = "debug_num_" + m_count%10;

		// stage number
		int num = m_stage_no;
		// Stage number in three digits: 205 gives hundreds 2, then 205%100 = 5 gives tens 0, then
		// 5%10 gives ones 5.
		sprite = (UISprite)stage_spr[1].GetComponent("UISprite");
		sprite.spriteName = "debug_num_" + num/100;
		num %= 100;
		sprite = (UISprite)stage_spr[2].GetComponent("UISprite");
		sprite.spriteName = "debug_num_" + num/10;
		num %= 10;
		sprite = (UISprite)stage_spr[3].GetComponent("UISprite");
		sprite.spriteName = "debug_num_" + num;
}

	/// <summary>
	/// Shows or hides every panel sprite; the loop bounds equal the array sizes set in init, so
	/// changing a row's length means changing both.
	/// </summary>
	public static void display_element( bool flg )
	{
		int i;
		for( i=0; i<7; ++i ){
			plate_spr[i].SetActiveRecursively( flg );
		}
		for( i=0; i<3; ++i ){
			button_spr[i].SetActiveRecursively( flg );
		}
		for( i=0; i<4; ++i ){
			ghost_no_spr[i].SetActiveRecursively( flg );
		}
		for( i=0; i<4; ++i ){
			group_no_spr[i].SetActiveRecursively( flg );
		}
		for( i=0; i<4; ++i ){
			liner_no_spr[i].SetActiveRecursively( flg );
		}
		for( i=0; i<4; ++i ){
			count_spr[i].SetActiveRecursively( flg );
		}
		for( i=0; i<5; ++i ){
			stage_spr[i].SetActiveRecursively( flg );
		}
	}

	public static void wakeup()
	{
		// Flag and visibility are set together so update starts reacting on its next call.
		disp_flg = true;
		display_element( true );
	}

	/// <summary>
	/// Lets callers tell whether the panel is still waiting for a button.
	/// </summary>
	public static bool active_flg()
	{
		return disp_flg;
	}

	/// <summary>
	/// Copies current state into the array: [0] mode, [1] ghost, [2] group, [3] liner, [4] count,
	/// [5] stage. The same array instance is returned on each call, so a held reference changes
	/// with later calls.
	/// </summary>
	public static int[] result_table()
	{
		m_result_table[0] = m_create_mode;
		m_result_table[1] = m_ghost_no;
		m_result_table[2] = m_group_no;
		m_result_table[3] = m_liner_no;
		m_result_table[4] = m_count;
		m_result_table[5] = m_stage_no;

		return m_result_table;	
	}

	/// <summary>
	/// Handles only a left mouse button release, and at most one change per call.
	/// </summary>
	public static void update()
	{
		if(!disp_flg){
			return;
		}
		bool end_pow = false;
		bool num_ch  = false;

		// Values wrap at MAX-1, so they range over 0 to 98: decreasing from 0 gives 98, increasing
		// from 98 gives 0.
		int GHOST_NO_MAX  = 99;
		int GROUP_NO_MAX  = 99;
		int LINER_NO_MAX  = 99;

		if( Input.GetMouseButtonUp(0) == true ){
			Vector3 pos = Input.mousePosition;
			// Casts a ray from the object named Camera at the release point; the hit object's name
			// is read back next and matched against the names given in init.
			Ngui_Lib.HitRayAndObject_UpTrigger( "Camera", pos );
			string resulst_name = Ngui_Lib.HitRayAndObject_Result();
			// A miss, or a name with no case, leaves everything unchanged.
			switch( resulst_name ){
			case "ghost_no_spr[0]":
				m_ghost_no--;
				if( m_ghost_no<0 ){
					m_ghost_no = GHOST_NO_MAX-1;
				}
				num_ch = true;
				break;
			case "ghost_no_spr[3]":
				m_ghost_no++;
				if( m_ghost_no>GHOST_NO_MAX-1 ){
					m_ghost_no = 0;
				}
				num_ch = true;
				break;
			case "group_no_spr[0]":
				m_group_no--;
				if(m_group_no<0){
					m_group_no = GROUP_NO_MAX-1;
				}
				num_ch = true;
				break;
			case "group_no_spr[3]":
				m_group_no++;
				if(m_group_no>GROUP_NO_MAX-1){
					m_group_no = 0;
				}
				num_ch = true;
				break;
			case "liner_no_spr[0]":
				m_liner_no--;
				if( m_liner_no<0 ){
					m_liner_no = LINER_NO_MAX-1;
				}
				num_ch = true;
				break;
			case "liner_no_spr[3]":
				m_liner_no++;
				if( m_liner_no>LINER_NO_MAX-1 ){
					m_liner_no = 0;
				}
				num_ch = true;
				break;
			case "count_spr[0]":
				// count moves in steps of 10 within 10 to 80 and wraps at both ends: 10 minus 10
				// gives 80, 80 plus 10 gives 10.
				m_count -= 10;
				if( m_count<10 ){
					m_count = 80;
				}
				num_ch = true;
				break;
			case "count_spr[3]":
				m_count += 10;
				if( m_count>80 ){
					m_count = 10;
				}
				num_ch = true;
				break;
			case "stage_spr[0]":
				// stage wraps between 0 and 999, matching the three digits calc_num draws.
				m_stage_no--;
				if( m_stage_no<0 ){
					m_stage_no = 999;
				}
				num_ch = true;
				break;
			case "stage_spr[4]":
				m_stage_no++;
				if( m_stage_no>999 ){
					m_stage_no = 0;
				}
				num_ch = true;
				break;
			case "button_spr[0]":
				// Buttons set the mode that result_table reports and close the panel without
				// touching the values.
				m_create_mode = 0;
				end_pow = true;
				break;
			case "button_spr[1]":
				m_create_mode = 1;
				end_pow = true;
				break;
			case "button_spr[2]":
				m_create_mode = 2;
				end_pow = true;
				break;
			}

		}
		// Digits are redrawn only when a value changed.
		if( num_ch == true ){
			calc_num();
		}
		if(end_pow){
			// Hiding clears disp_flg, so later update calls return early until wakeup is called
			// again.
			display_element( false );
			disp_flg = false;
		}
	}
}
