/*
 * Builds and runs a title screen made of NGUI sprites that share one "Panel" parent: a logo, a
 * plate, a tap-to-start button with an animated backing, a two-column grid of six more buttons,
 * and a five-part message window. A caller runs init once and then update on each frame. Update
 * blinks the tap-to-start backing and ray-casts clicks against sprite names to record which button
 * was hit. The caller then polls exit_result and title_select, and calls reset_result to clear
 * them. When open_event_cnt is above zero, a small state machine takes over update and shows the
 * message window until it is closed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ngui_title : MonoBehaviour
{
	private static bool DEBUG_MESSAGE_TEST;

	private static GameObject Panel_Object;
	private static bool scroll_off_flg;
	private static UIAtlas m_atlas;
	private static UIAtlas m_title_button_atlas;
	private static Vector3 touch_pos;
	private static float offset_screen_x;
	private static bool exit_flg;
	private static int select_button;
	private static int open_event_flg;
	private static int open_event_cnt;
	private static int message_seq;
	private static bool wakeup_window_flg;
	private static bool retina_window_flg;
	private static bool retina_window2_flg;
	private static int message_no;
	private static int delay;
	private static int brink_timer;
	private static GameObject title_spr;
	private static GameObject bg_spr;
	private static GameObject corp_spr;
	private static GameObject tap_to_start_back_spr;
	/// <summary>
	/// Seven entries: index 0 is tap-to-start and 1 to 6 are the grid buttons; check_button turns
	/// hit names back into these indexes.
	/// </summary>
	private static GameObject[] button;
	/// <summary>
	/// Five parts: 0 backdrop, 1 and 2 guides, 3 message text, 4 back button; they are always shown
	/// or hidden together.
	/// </summary>
	private static GameObject[] message_window;
	private static float[] button_anim_timing;
	private static bool[] button_anim_timing_active;
	private static int[] button_anim_index;
	private static float button_brink_time;
	/// <summary>
	/// init overwrites this with 1.0 and TOUCH_OFFSET_POS with 0, so these initial values hold only
	/// until init runs.
	/// </summary>
	private static float SCREEN_SCALE = 1.3f;
	private static float TOUCH_OFFSET_POS = 30.0f;
	private static int button_anim_frame = 11;
	private static bool reword_disp = false;
	/// <summary>
	/// Grows by 0.1 on each update; brink_counter (0 to 7) picks the tap-to-start backing frame.
	/// </summary>
	private static float f_brink_timer;
	private static float brink_counter;
	private static Dictionary<string, int> ft;
	
	/// <summary>
	/// Needs init to have filled button first, since every one of the seven entries is read.
	/// </summary>
	public static void ChangeCollision( bool flg )
	{
		Ngui_Lib.ChangeWidgetCollider( title_spr, flg );
		for ( int i=0; i<button.Length; i++ ) {
		Ngui_Lib.ChangeWidgetCollider( button[i], flg );	
		}
	}

	/// <summary>
	/// The sprite helpers look up "Panel" by name and read m_atlas or m_title_button_atlas, so the
	/// panel must exist and both atlases must load before any sprite is made.
	/// </summary>
	public static void init ()
	{
		scroll_off_flg = false;
		retina_window2_flg = false;
		SCREEN_SCALE = 1.0f;
		TOUCH_OFFSET_POS = 0.0f;
		button = new GameObject[7];
		message_window = new GameObject[5];
		button_anim_index = new int[6];
		button_anim_timing_active = new bool[6];
		button_anim_timing = new float[6];
		
		for (int counter = 0; counter < 6; counter++) {
			button_anim_timing[counter] = UnityEngine.Random.Range(0.0f, 1.5f);
		}
		
		GameObject material =(GameObject)Instantiate(Resources.Load("material/title_atlas", typeof(GameObject)));
		m_atlas = (UIAtlas)material.GetComponent("UIAtlas");
		GameObject title_button_material =(GameObject)Instantiate(Resources.Load("material/title_button_atlas", typeof(GameObject)));
		m_title_button_atlas = (UIAtlas)title_button_material.GetComponent("UIAtlas");
		Vector3 vec;
		float start_y , space;
		float left = -Screen.width / 2.0f;
		float right = Screen.width / 2.0f;
		float TitleMax = Screen.height / 2.0f;
		float bottom = -Screen.height / 2.0f + 80.0f ;
		float mi_left, mi_right;
		float title_picture_y = 1205.0f;
		exit_flg = false;
		start_y = TitleMax - 20.0f;
		if (scroll_off_flg || retina_window_flg ) {
		}

		vec.x = 0.0f;
		vec.y = 350.0f;
		vec.z =0.0f;

		title_spr = new GameObject();			//タイトル
		// Sprite names must exist in the atlas, because create_sprite reads
		// GetSprite(spr_name).outer for the size.
		create_sprite(title_spr , "title_spr" , "title_android",vec,0);
		centering_sprite(title_spr);
		Ngui_Lib.AddWidgetCollider(title_spr);
		title_spr.SetActiveRecursively(false);
		
		start_y = bottom + 50;
		vec.x = 0.0f;
		vec.y = -280;
		vec.z =0.0f;
		corp_spr = new GameObject();				//プレート	メイン
		create_sprite(corp_spr , "corp_spr" , "plate_corp",vec,0);
		centering_sprite(corp_spr);
		Ngui_Lib.AddWidgetCollider(corp_spr);

		mi_left = 	-120.0f;
		mi_right = 120.0f;
		space = 80.0f;
		start_y = 80.0f;
		
		vec.x = 0.0f;
		vec.y = 45.0f;
		vec.z =0.0f;
		button[0] = new GameObject();				//スタートボタン
		create_sprite(button[0] , "button[0]" , "button_taptostart_new",vec,1);
		centering_sprite(button[0]);
		Ngui_Lib.AddWidgetCollider(button[0]);
		
		vec.x = -1.0f;
		vec.y = 44; //マイナス１
		vec.z =0.0f;
		// Gets depth 0 against button[0]'s depth 1, so NGUI draws it behind the tap-to-start
		// button; update swaps its sprite to animate it.
		tap_to_start_back_spr = new GameObject();				//スタートボタン
		create_sprite(tap_to_start_back_spr , "tap_to_start_back_spr" , "button_taptostart_bg_0",vec,0);

		start_y = -30;

		//各種ボタン
		
		if (scroll_off_flg) {
		}

		// These buttons are not centred, so the grid keeps x at -120 and 120, with rows at y -30,
		// -110 and -190 after each 80-unit step.
		vec.x = mi_left;
		vec.y = start_y;
		button[1] = new GameObject();
		create_sprite(button[1] , "button[1]" , "button_status",vec,0);
		Ngui_Lib.AddWidgetCollider(button[1]);
		Ngui_Lib.Create_AnimButton_ParentAtlas(button[1], 0);
		
		vec.x = mi_right;
		vec.y = start_y;
		button[2] = new GameObject();
		create_sprite(button[2] , "button[2]" , "button_tutorial",vec,0);
		Ngui_Lib.AddWidgetCollider(button[2]);
		Ngui_Lib.Create_AnimButton_ParentAtlas(button[2], 0);
		
		start_y -= space;
		
		vec.x = mi_left;
		vec.y = start_y;
		button[3] = new GameObject();
		create_sprite(button[3] , "button[3]" , "button_ranking",vec,0);
		Ngui_Lib.AddWidgetCollider(button[3]);
		Ngui_Lib.Create_AnimButton_ParentAtlas(button[3], 0);
		  
		vec.x = mi_right;
		vec.y = start_y;
		button[4] = new GameObject();
		create_sprite(button[4] , "button[4]" , "button_lanvivia_site",vec,0);
		Ngui_Lib.AddWidgetCollider(button[4]);
		Ngui_Lib.Create_AnimButton_ParentAtlas(button[4], 0);
		
		start_y -= space;

		vec.x = mi_left;
		vec.y = start_y;
		button[5] = new GameObject();
		create_sprite(button[5] , "button[5]" , "button_credit",vec,0);
		Ngui_Lib.AddWidgetCollider(button[5]);
		Ngui_Lib.Create_AnimButton_ParentAtlas(button[5], 0);
		
		vec.x = mi_right;
		vec.y = start_y;
		button[6] = new GameObject();
		// Uses the second atlas, so it must go through create_sprite_title_button;
		// centering_sprite only reads m_atlas.
		create_sprite_title_button(button[6] , "button[6]" , "button_privacy_policy",vec,0);
		Ngui_Lib.AddWidgetCollider(button[6]);
		Ngui_Lib.Create_AnimButton_ParentAtlasForTitleButton(button[6], button[5], 0);

		exit_flg = false;
		select_button = 0;
		
		//メッセージウィンドウ
		start_y = 0;
		float message_height = 180;
		vec.x = mi_left;
		vec.y = start_y + message_height/2;
		vec.z =0.0f;
		message_window[0] = new GameObject();
		create_sprite_screen_ajust(message_window[0] , "message_window[0]" , "message_window",vec, 3);
		// The backdrop is then stretched to the full screen width by 180 high and moved back to
		// the panel origin, which replaces the position the helper set.
		message_window[0].transform.localScale = new Vector3((float)Screen.width,message_height,0.0f);
		message_window[0].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		
		vec.x = mi_left;
		vec.y = 0 - message_height/2;
		vec.z =0.0f;
		message_window[1] = new GameObject();
		create_sprite_screen_ajust(message_window[1] , "message_window[1]" , "message_guide",vec, 4);
		
		vec.x = mi_left;
		vec.y = message_height/2;
		vec.z =0.0f;
		message_window[2] = new GameObject();
		create_sprite_screen_ajust(message_window[2] , "message_window[2]" , "message_guide", vec, 4);

		vec.x = mi_left;
		vec.y = start_y + message_height/2- 30.0f;
		vec.z =0.0f;
		message_window[3] = new GameObject();
		create_sprite(message_window[3] , "message_window[3]" , "message_0", vec, 4);//メッセージの内容が入ります。
		
		vec.x = right - 80.0f;
		vec.y = - message_height/2 + 80.0f;
		vec.z =0.0f;
		message_window[4] = new GameObject();
		create_sprite(message_window[4] , "message_window[4]" , "button_back",vec, 4);
		centering_sprite(message_window[4]);
		Ngui_Lib.AddWidgetCollider(message_window[4]);
		message_window[0].SetActiveRecursively(false);
		message_window[1].SetActiveRecursively(false);
		message_window[2].SetActiveRecursively(false);
		message_window[3].SetActiveRecursively(false);
		message_window[4].SetActiveRecursively(false);
		
		wakeup_window_flg = false;
		message_no = 0;
		brink_timer = 0;

		check_message_command();
		message_window_init();
		
		if (wakeup_window_flg)
		{
			message_window_wakeup(message_no);
		}
	}
	
	/// <summary>
	/// Scales the object to the sprite's pixel size and moves it down by half its height, so vec.y
	/// marks the top edge. For example, a 100-high sprite at vec.y 45 ends up centred at y -5. The
	/// GameObject name set here is what check_button and check_touch_button compare against ray
	/// hits.
	/// </summary>
	private static void create_sprite( GameObject obj , string name , string spr_name , Vector3 vec , int depth ) {
		obj.name = name;
		obj.AddComponent<UISprite>();
		obj.transform.parent = GameObject.Find("Panel").transform;
		obj.layer = LayerMask.NameToLayer("GUI");
		UISprite spr = (UISprite)obj.GetComponent("UISprite");
		spr.atlas = m_atlas;
		spr.spriteName = spr_name;
		spr.depth = depth;
		obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		var heightVal = m_atlas.GetSprite(spr_name).outer.height;
		var widthVal = m_atlas.GetSprite(spr_name).outer.width;
		obj.transform.localScale = new Vector3(widthVal, heightVal, 0.0f);
		Vector3 pos = new Vector3(vec.x,  vec.y - heightVal/2, 0.0f);
		obj.transform.localPosition = pos;
	}
	
	private static void create_sprite_title_button( GameObject obj , string name , string spr_name , Vector3 vec , int depth ) {
		obj.name = name;
		obj.AddComponent<UISprite>();
		obj.transform.parent = GameObject.Find("Panel").transform;
		obj.layer = LayerMask.NameToLayer("GUI");
		UISprite spr = (UISprite)obj.GetComponent("UISprite");
		spr.atlas = m_title_button_atlas;
		spr.spriteName = spr_name;
		spr.depth = depth;
		obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		var heightVal = m_title_button_atlas.GetSprite(spr_name).outer.height;
		var widthVal = m_title_button_atlas.GetSprite(spr_name).outer.width;
		obj.transform.localScale = new Vector3(widthVal, heightVal, 0.0f);
		Vector3 pos = new Vector3(vec.x,  vec.y - heightVal/2, 0.0f);
		obj.transform.localPosition = pos;
	}
	
	/// <summary>
	/// Works like create_sprite but always uses full screen width and x 0; only the height comes
	/// from the atlas.
	/// </summary>
	private static void create_sprite_screen_ajust( GameObject obj , string name 
	                                               , string spr_name 
	                                               , Vector3 vec , int depth ) //画面のサイズに応じてサイズを設定する（メインメッセージウィンドウで使用）
	{
		obj.name = name;
		obj.AddComponent<UISprite>();
		obj.transform.parent = GameObject.Find("Panel").transform;
		obj.layer = LayerMask.NameToLayer("GUI");
		UISprite spr = (UISprite)obj.GetComponent("UISprite");
		spr.atlas = m_atlas;
		spr.spriteName = spr_name;
		spr.depth = depth;
		obj.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		var heightVal = m_atlas.GetSprite(spr_name).outer.height;
		var widthVal = Screen.width;
		obj.transform.localScale = new Vector3(widthVal, heightVal, 0.0f);
		Vector3 pos = new Vector3(0.0f,  vec.y - heightVal/2, 0.0f);
		obj.transform.localPosition = pos;
	}

	/// <summary>
	/// (size_X/2)-(size_X/2) is always 0, so this sets local x to 0 whatever the sprite width, and
	/// leaves y as it was.
	/// </summary>
	private static void centering_sprite( GameObject obj ) {
		UISprite spr = (UISprite)obj.GetComponent("UISprite");
		float size_X = m_atlas.GetSprite(spr.spriteName).outer.width;
		Vector3 vec = obj.transform.localPosition;
		vec.x = (size_X/2)-(size_X/2);
		obj.transform.localPosition = vec;
	}
	
	/// <summary>
	/// Moves a position from centre-origin to left-origin coordinates, applying the scale and y
	/// offset, and halves the scale to get half-extents. With init's values (scale 1, offset 0), x
	/// 10 on a 640-wide screen becomes 330 and the y values are unchanged.
	/// </summary>
	private static void Screen_Touch_Ajust( ref Vector3 pos , ref Vector3 scale ) {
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
	/// Is true only if the camera ray hits something whose name equals obj.name, so sprites that
	/// share a name cannot be told apart.
	/// </summary>
	private static bool check_touch_button( GameObject obj ) {
		bool result = false;
		if ( Ngui_Lib.HitRayAndObject("Camera") ) {
			string result_str = Ngui_Lib.HitRayAndObject_Result();
			if ( result_str == obj.name ) {
				result = true;
			}
		}
		return result;
	}

	private static void check_button()
	{
		// Acts only on the frame the press starts, and names other than button[0] to button[6] are
		// ignored, so exit_flg stays as it was.
		if (Input.GetMouseButtonDown(0) && Ngui_Lib.HitRayAndObject("Camera"))
		{
			string result_str = Ngui_Lib.HitRayAndObject_Result();
			int hit_button = -1;
			Debug.Log( "result_str " + result_str );
			switch (result_str)
			{
			case "button[0]":
				hit_button = 0;
				break;
			case "button[1]":
				hit_button = 1;
				break;
			case "button[2]":
				hit_button = 2;
				break;
			case "button[3]":
				hit_button = 3;
				break;
			case "button[4]":
				hit_button = 4;
				break;
			case "button[5]":
				hit_button = 5;
				break;
			case "button[6]":
				hit_button = 6;
				break;
			default:
				break;
			}
			if ( hit_button != -1 ) {
				select_button = hit_button;
				exit_flg =true;
			}
		}
	}
	
	/// <summary>
	/// Numbers of 10 and above are written as the tens part followed by the ones digit; for
	/// example, 23 gives "message_" + 2 + 3 = "message_23", the same text as the short form.
	/// </summary>
	public static void message_window_wakeup( int message_no ) {
		for (int counter = 0; counter < 5; counter++)
		{
			message_window[counter].SetActiveRecursively(true);
		}
		UISprite disp_message = (UISprite)message_window[3].GetComponent("UISprite");
		if (message_no < 10)
		{
			disp_message.spriteName = "message_" + message_no;
		}
		else {
			disp_message.spriteName = "message_" + (message_no / 10) + (message_no % 10);
		}
		MySound.Play( MySound.SOUND_LIST.SE_SELECT , MySound.SOUND_MENU.ONCE );
	}
	
	public static void message_window_check()
	{
		if (Input.GetMouseButtonDown(0) && check_touch_button(message_window[4]))
		{
			for (int counter = 0; counter < 5; counter++)
			{
				message_window[counter].SetActiveRecursively(false);
			}
			// Turns panel colliders back on, and the 30-frame delay keeps the click that closed
			// the window from also pressing a title button.
			Ngui_Lib.sprite_BoxCollider_Active( "Panel" , true );
			wakeup_window_flg = false;
			delay = 30;
		}
	}
	
	public static bool exit_result() {
		return exit_flg;
	}
	
	public static int title_select() {
		return select_button;
	}
	
	/// <summary>
	/// Clearing this lets the caller come back to the title without acting on the previous choice
	/// again.
	/// </summary>
	public static void reset_result() {
		exit_flg = false;
		select_button = 0;
	}
	
	private static void button_brink_anim()
	{
	}
	
	public static void setReword(bool flg)
	{
		reword_disp = flg;
		if ( flg ) {
			
		}
	}
	
	/// <summary>
	/// The message sequence runs before the blink and input code and returns first, so while an
	/// event is open the tap-to-start animation stops.
	/// </summary>
	public static void update () {
		touch_pos = Input.mousePosition;
		touch_pos.y -= (Screen.height / 2);
		
		if (message_window_seq()) return;	//メッセージウィンドウが開いている間はかえる
		
		f_brink_timer+=0.1f;
		// At 0.1 per update, the frame moves on about every eighth call (0.8 > 0.75), and
		// brink_counter goes 0 to 7 and then wraps to 0.
		if (f_brink_timer > 0.75f) {
			UISprite spr = (UISprite)tap_to_start_back_spr.GetComponent("UISprite");
			spr.spriteName = "button_taptostart_bg_"+brink_counter;
			brink_counter++;
			
			if (brink_counter > 7) {
				brink_counter = 0;
			}
			f_brink_timer = 0;
		}
	
		// Input is read only after delay reaches zero; the open window gets its back-button check,
		// and otherwise the title buttons get theirs.
		if (delay > 0)
		{
			delay--;
		}
		else {
			if (wakeup_window_flg)
			{
				message_window_check();
			}
			else
			{
				check_button();
			}
		}
	}
	
	private static void message_window_init()
	{
		// Saves the player data each time the title is built, and sets the message sequence back
		// to its first step.
		PlayerData pd = PlayerData.GetInstance();

		pd.Save();
		message_seq = 0;
		wakeup_window_flg = false;
	}
	
	/// <summary>
	/// Returns true while open_event_cnt is above zero so that update skips its own work. Step 0
	/// turns off panel colliders and marks the window open. Step 1 waits for the back button. Step
	/// 2 counts down the 30-frame delay, then uses up one event and turns colliders back on when no
	/// events remain.
	/// </summary>
	private static bool message_window_seq()
	{
	
		if (open_event_cnt == 0)
		{
			return false;
		}
		switch(message_seq)
		{
		case 0:
		
			Ngui_Lib.sprite_BoxCollider_Active( "Panel" , false );
			message_seq = 1;
			wakeup_window_flg = true;
			break;
		case 1:
			if (wakeup_window_flg)
			{
				message_window_check();
			}
			else {
				message_seq = 2;
			}
			break;
		case 2:
			delay--;
			if (delay <= 0)
			{
				open_event_cnt--;
				if (open_event_cnt <= 0)
				{
					open_event_cnt = 0;
					Ngui_Lib.sprite_BoxCollider_Active( "Panel" , true );
				}
				message_seq = 0;
			}
			break;
		}
		return true;
	}
	
	private static void check_message_command() {
		return;
	}
}
