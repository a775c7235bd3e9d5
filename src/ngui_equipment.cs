/*
 * Runs an equipment screen showing the player's weapon box as two pages of 18 slots (6 across, 3
 * down). Tapping a filled slot equips that weapon, and the arrows or arrow keys slide between
 * pages. Start calls init, which resets the shared static state, builds the sprites through
 * Ngui_Lib and fills them from PlayerData; InitWeapon then links the preview gun and controller
 * found in the scene. Each frame, update runs the page slide, the blinking page arrows, a
 * scene-exit fade and an input delay before handling taps. Equipping writes the slot to PlayerData
 * and GameManager and switches the preview gun's type.
 */
using UnityEngine;

public class ngui_equipment : MonoBehaviour {

	

	public enum NUM_KIND{
		EXP,
		WEAPON_00,
		WEAPON_01,
		WEAPON_02,
		WEAPON_03,
		WEAPON_04,
		WEAPON_05,
		WEAPON_06,
		WEAPON_07,
		WEAPON_08,
		WEAPON_09,
	};

	public enum FONT_TYPE {
		WHITE,
		GRAY,
		YELLOW
	};

	

	/// <summary>
	/// In init, slot icons whose index is at most this value first get the matching "weapon_icon"
	/// sprite and the rest get the empty sprite; set_weapon_box then replaces all of them from the
	/// box contents.
	/// </summary>
	private const int	WEAPON_TYPE_MAX = 11;
	/// <summary>
	/// Number of box entries SetWeaponBox clears, and the exclusive upper bound update_weapon_box
	/// checks before it accepts a tapped slot; the two pages show entries 0 to 35.
	/// </summary>
	private const int	WEAPON_BOX_MAX = 40;

	/// <summary>
	/// Grid origin for slot 0 of the visible page. init overwrites X and Y before any sprite is
	/// placed: X becomes -(64*6/2) + 32 + 5 = -155 and Y becomes 20.
	/// </summary>
	private static float WEAPON_SELECT_OFFSET_X 		= 10;
	private static float WEAPON_SELECT_OFFSET_Y 		= ( -320 );
	/// <summary>
	/// Width and height of one grid cell; a slot's centre is origin + (column*64, -row*64).
	/// </summary>
	private static float WEAPON_SELECT_OFFSET_SIZE 		= 64;
	private static float WEAPON_SELECT_OFFSET_HEIGHT 	= 64;
	
	private static int WEAPON_SELECT_SIDE_NUM = 6;
	private static int WEAPON_SELECT_COLUMN_NUM = 3;
	/// <summary>
	/// Slots per page, 6 * 3 = 18. Page p shows box entries 18*p to 18*p+17, so a box index divided
	/// by this gives its page.
	/// </summary>
	private static int WEAPON_SELECT_DISP_NUM = WEAPON_SELECT_SIDE_NUM * WEAPON_SELECT_COLUMN_NUM;
	/// <summary>
	/// 64 * 11 = 704: the horizontal gap between the page 0 and page 1 grids, and the full travel
	/// of a page slide.
	/// </summary>
	private static float WEAPON_SCROLL_OFFSET_X = WEAPON_SELECT_OFFSET_SIZE * ( WEAPON_SELECT_SIDE_NUM + 5 );

	/// <summary>
	/// Current slide distance. Both grids sit this far left of their rest position, so 0 shows page
	/// 0 and 704 shows page 1.
	/// </summary>
	private static float weapon_scroll_x = 0;

	/// <summary>
	/// True while a page slide animates; update skips slot and button taps, and Set_SkillParam
	/// hides the weapon panel during it.
	/// </summary>
	private static bool weapon_scroll_flg = false;
	/// <summary>
	/// Steps 0, 1, 2 and back to 0 each time cursor_action_frame wraps in Page_Cursor_Update.
	/// </summary>
	private static int  cursor_action_cnt = 0;

	enum SCROLL {
		LEFT,
		RIGHT
	};
	/// <summary>
	/// Direction of the slide in progress, set by Weapon_Scroll_Wakeup and read each frame by
	/// Weapon_Scroll_Update.
	/// </summary>
	private static SCROLL weapon_scroll_dir;
	private static GameObject Panel_Object;
	private static GameObject Scroll_Object;
	private static Ngui_Lib ngui;
	private static UIAtlas m_atlas;
	private static GameObject			title_spr;
	private static GameObject			button_back_spr;
	/// <summary>
	/// Page 0 slot icons; index i shows box entry i.
	/// </summary>
	private static GameObject[]			weapon_icon_spr = null;
	/// <summary>
	/// Page 1 slot icons; index i shows box entry 18 + i. Both arrays name their objects
	/// "weapon_icon_spr" + i, so a tap is resolved to a box entry by adding 18 * page_no.
	/// </summary>
	private static GameObject[]			weapon_icon_spr2 = null;
	/// <summary>
	/// Element 0 is the right arrow, named "cursor_side0" and shown on page 0; element 1 is the
	/// left arrow, "cursor_side1", shown on page 1.
	/// </summary>
	private static GameObject[]			cursor_side = null;
	private static GameObject[]			weapon_param_plate_spr;
	private static GameObject			weapon_param_name_spr;
	private static GameObject			weapon_param_level_spr;
	private static GameObject[,,]		weapon_param_score_spr;
	private static GameObject			btn_stageselect_spr;

	private static GameObject 			btn_touch_spr;

	/// <summary>
	/// Blinking frame over the selected slot; shown only while box_state is non-zero.
	/// </summary>
	private static GameObject			cursor_select_spr;
	/// <summary>
	/// Frame over the equipped slot; hidden whenever the equipped entry lies on the other page.
	/// </summary>
	private static GameObject			cursor_equip_spr;
	
	/// <summary>
	/// One-shot flag read by Set_SkillParam. The next call after it is set shows the equipped
	/// weapon in place of the slot it was given, or clears the panel if the equipped entry is on
	/// the other page, and then resets the flag.
	/// </summary>
	private static bool page_change_flg = false;
	private static int weapon_type = WEAPON_TYPE_MAX + 2;

	/// <summary>
	/// The top, bottom and centre pieces of the frame behind the grid.
	/// </summary>
	private static GameObject[]			window_equipitem = null;
	
	/// <summary>
	/// Row j is one skill line: column 0 holds the skill name sprite and columns 1 to 3 the
	/// hundreds, tens and units digits; init fills only columns 0 to 3.
	/// </summary>
	private static GameObject[,]		sub_weapon_skill_spr = null;
	/// <summary>
	/// Indexed [page, slot, star]: up to three stars per slot, one per non-zero skill entry of the
	/// weapon, capped at three.
	/// </summary>
	private static GameObject[,,]		sub_weapon_skill_icon_spr = null;

	/// <summary>
	/// Absolute box index (0 to 39) of the tapped slot.
	/// </summary>
	private static int box_select_no;
	/// <summary>
	/// Box index of the equipped weapon, loaded from PlayerData in init and changed when a filled
	/// slot is tapped.
	/// </summary>
	private static int box_equip_no;
	/// <summary>
	/// 0 lets update_weapon_box take slot taps and hides the select cursor; any other value shows
	/// the blinking cursor and ignores taps.
	/// </summary>
	private static int box_state;

	/// <summary>
	/// Seconds during which update skips input; Time.deltaTime is subtracted each frame until it is
	/// no longer positive. It is set to 0.5 at start and when a slide starts, 0.1 after a
	/// selection, and 0 when a slide ends.
	/// </summary>
	private static float delay = 0;

	/// <summary>
	/// Alpha of the selected slot icon, and the phase that drives it; the phase rises 0.1 per frame
	/// and wraps back to 0 once past pi.
	/// </summary>
	private static float icon_alpha = 1;
	private static float icon_blink_time = 0;

	/// <summary>
	/// Visible page, 0 or 1; Weapon_Scroll_Update changes it only when a slide completes.
	/// </summary>
	private static int page_no = 0;

	private static PlayerData pl_data;

	/// <summary>
	/// Set on the first mouse press seen while no slide runs, with the press position kept in
	/// drop_pos; init clears it.
	/// </summary>
	private static bool scroll_drag_flg = false;
	
	/// <summary>
	/// Phase of the page-arrow fade, rising 2 per second and wrapping from above 2 back to 0.
	/// </summary>
	private static float cursor_action_frame;
	private static bool drag_flg = false;

	/// <summary>
	/// Fills the box with fixed contents. All 40 entries are set to -1 (empty); then entries 0 to
	/// 17 get j*20 for j = 0..17 (0, 20, ..., 340) and entries 18 to 35 get 5 + j*20 (5, 25, ...,
	/// 345). Entries 36 to 39 stay -1. Each value is what the rest of the screen passes to
	/// weapon_getType, weapon_getLevel and weapon_getTable.
	/// </summary>
	private void SetWeaponBox(){
		int i, j;
		int set_no = weapon_type * 20 ;
		// 初期化
		for( i = 0 ; i < WEAPON_BOX_MAX ; i++ ){
			// -1 is the empty marker that the readers below check before they look a weapon up.
			pl_data.weapon_box_Contents_Set( i, -1 );
		}
		pl_data.weapon_box_Contents_Set( 0, 0 );
		set_no = 0;
		for( i = 0 ; i < 2 ; i++ ){
			for( j = 0 ; j < 18 ; j++ ){
				pl_data.weapon_box_Contents_Set( set_no, (( i * 5 ) + ( j * 20 ))  );
				set_no++;
			}
		}
	}

	/// <summary>
	/// PlayerData is fetched and MyMath.InitMath runs before init builds the screen, and InitWeapon
	/// runs last. m_PlayerGun is needed only by select_weapon_box and update, which run from
	/// Update, not from init.
	/// </summary>
	private void Start() {

		AdBannerObserver.Enable();
		AdBannerObserver.Show();

		pl_data = PlayerData.GetInstance();
		MyMath.InitMath();



		init ();

		// Repeats init's page reset and blocks input for the first half second.
		page_no = 0;

		delay = 0.5f;

		InitWeapon();

		cursor_action_frame = 0.0f;
		cursor_action_cnt = 0;
	}

	private void Update() {
		// Unity calls this each frame; all the logic lives in the static update.
		update();
	}

	/// <summary>
	/// Redraws both pages from the box: page 0 icons from entries 0 to 17 and page 1 icons from
	/// entries 18 to 35, whichever page is visible, because both grids stay built side by side.
	/// Filled slots get "weapon_icon" + type, tinted by level, and -1 shows the empty icon. It then
	/// refreshes the skill panel for the equipped entry, the star counts and the equip marker's
	/// visibility.
	/// </summary>
	private static void set_weapon_box(){
		int i, j;
		int set_no = WEAPON_SELECT_DISP_NUM * page_no;
		for( i = 0 ; i < WEAPON_SELECT_DISP_NUM ; i++ ){
			UISprite setting_spr = ( UISprite )weapon_icon_spr[ i ].GetComponent( "UISprite" );
			j = pl_data.weapon_box_Contents_Get( ( WEAPON_SELECT_DISP_NUM * 0 ) + i );
			if( j == -1 ){
				setting_spr.spriteName = "weapon_icon_empty";
			}else{
				int num = pl_data.weapon_getType( j );
				int level = pl_data.weapon_getLevel( j );

				// Example: a weapon of type 3 shows "weapon_icon3", and its level indexes
				// WEAPON_COLOR_TABLE.
				setting_spr.spriteName = "weapon_icon" + num;

				change_color_level( weapon_icon_spr[i], level );

			}
		}

		for( i = 0 ; i < WEAPON_SELECT_DISP_NUM ; i++ ){
			UISprite setting_spr = ( UISprite )weapon_icon_spr2[ i ].GetComponent( "UISprite" );
			j = pl_data.weapon_box_Contents_Get( ( WEAPON_SELECT_DISP_NUM * 1 ) + i );
			if( j == -1 ){
				setting_spr.spriteName = "weapon_icon_empty";
			}else{
				int num = pl_data.weapon_getType( j );
				int level = pl_data.weapon_getLevel( j );
					
			setting_spr.spriteName = "weapon_icon" + num;
					
				change_color_level( weapon_icon_spr2[i], level );
			}
		}
		
		Set_SkillParam( box_equip_no );
		
		// アイコンスター
		for( i = 0 ; i < WEAPON_SELECT_DISP_NUM ; i++  ){
			// Counts the non-zero values at table indices 2 to 9 and turns on that many stars, at
			// most 3; an empty slot counts 0 and shows none. Example: non-zero values at indices
			// 2, 6, 7 and 9 give 4, so all three stars show.
			j = pl_data.weapon_box_Contents_Get( i );
			int c = 0;
			int[ ] weapon_table;
			if( j != -1 ){
				weapon_table = pl_data.weapon_getTable( j ) ;
				
				for( int k = 0 ; k < 8 ; k++ ){
					if( weapon_table[ k + 2 ] != 0 ){
						c++;
					}
				}
			}
			for( int k = 0 ; k < 3 ; k++ ){
				if( k < c ){
					sub_weapon_skill_icon_spr[ 0 , i, k ].SetActiveRecursively( true );
				}else{
					sub_weapon_skill_icon_spr[ 0 , i, k ].SetActiveRecursively( false );
				}
			}
		}

		for( i = 0 ; i < WEAPON_SELECT_DISP_NUM ; i++  ){
			// Same count for page 1, whose slot i reads box entry 18 + i.
			j = pl_data.weapon_box_Contents_Get( i + WEAPON_SELECT_DISP_NUM );
			int c = 0;
			int[ ] weapon_table;
			if( j != -1 ){
				weapon_table = pl_data.weapon_getTable( j ) ;
				
				for( int k = 0 ; k < 8 ; k++ ){
					if( weapon_table[ k + 2 ] != 0 ){
						c++;
					}
				}
			}
			for( int k = 0 ; k < 3 ; k++ ){
				if( k < c ){
					sub_weapon_skill_icon_spr[ 1 , i, k ].SetActiveRecursively( true );
				}else{
					sub_weapon_skill_icon_spr[ 1 , i, k ].SetActiveRecursively( false );
				}
			}
		}
		
		// Example: box_equip_no 20 gives 20 / 18 = 1, so the marker shows only on page 1.
		if( box_equip_no / WEAPON_SELECT_DISP_NUM == page_no ){
			cursor_equip_spr.SetActiveRecursively( true );	
			Debug.Log("11111111111111");
		}else{
			cursor_equip_spr.SetActiveRecursively( false );	
			Debug.Log("22222222222");
		}

	}
	
	/// <summary>
	/// Called on a tap, at slide start and at slide end. It writes the equipped weapon's name and
	/// 1-based level into the header, moves the equip marker and the select cursor, and lets
	/// Set_SkillParam redraw or hide the panel for the selected slot. Finally, if that slot is
	/// filled, it makes it the equipped weapon in GameManager and PlayerData and switches the
	/// preview gun.
	/// </summary>
	private static void select_weapon_box(){
		Vector3 pos;
		float box_size = WEAPON_SELECT_OFFSET_SIZE;
		float box_height = WEAPON_SELECT_OFFSET_HEIGHT;
		
		float px, py;

		
		int i = box_equip_no;


		// 上部の武器情報を更新
		UISprite weapon_spr = ( UISprite )weapon_param_name_spr.GetComponent( "UISprite" );
		UISprite level_spr = ( UISprite )weapon_param_level_spr.GetComponent( "UISprite" );
		int weapon_no = 0;
		int weapon_type = 0;
		int weapon_level = 0;
		// An empty entry shows "weapon_empty" and "level_1".
		weapon_no = pl_data.weapon_box_Contents_Get( box_equip_no );
		
		if( weapon_no == -1 ){
			weapon_spr.spriteName = "weapon_empty";
			level_spr.spriteName = "level_1";
		}else{
			weapon_type = pl_data.weapon_getType( weapon_no );
			weapon_level = pl_data.weapon_getLevel( weapon_no );
			
			weapon_spr.spriteName = "weapon_name" + weapon_type;
			// Levels are 0-based in PlayerData and 1-based in sprite names, so level 0 shows
			// "level_1".
			level_spr.spriteName = "level_" + ( weapon_level + 1 );
			
		}

		// Converts to an index within the page. No scroll term is added because the visible grid
		// rests at the origin once a slide ends. Example: box_equip_no 25 on page 1 gives i = 7,
		// column 1, row 1, so px = 64 - 155 = -91 and py = -64 + 20 - 5 = -49, matching that icon
		// once page 1 has slid in.
		i = box_equip_no;
		i -= WEAPON_SELECT_DISP_NUM * page_no;
		if( box_equip_no / WEAPON_SELECT_DISP_NUM == page_no ){
			px = ( i % WEAPON_SELECT_SIDE_NUM ) * box_size + WEAPON_SELECT_OFFSET_X ;
			py = -( i / WEAPON_SELECT_SIDE_NUM ) * box_height + WEAPON_SELECT_OFFSET_Y -5 ;
			pos = new Vector3( px, py, 0 );
			cursor_equip_spr.transform.localPosition = pos; 
			cursor_equip_spr.SetActiveRecursively( true );	
			Debug.Log("aaaaaaaaaaaaaa");
		}else{
			cursor_equip_spr.SetActiveRecursively( false );	
			Debug.Log("bbbbbbbbba");
		}
			
		i = box_select_no;
		i -= WEAPON_SELECT_DISP_NUM * page_no;
		
		
		// Same formula for the select cursor, using the selected entry.
		px = ( i % WEAPON_SELECT_SIDE_NUM ) * box_size + WEAPON_SELECT_OFFSET_X;
		py = -( i / WEAPON_SELECT_SIDE_NUM ) * box_height + WEAPON_SELECT_OFFSET_Y -5;
			
		pos = new Vector3( px, py, 0 );

		cursor_select_spr.transform.localPosition = pos; 

		// 上部の武器情報を更新
		Set_SkillParam( box_select_no );
		weapon_spr = ( UISprite )weapon_param_name_spr.GetComponent( "UISprite" );
		level_spr = ( UISprite )weapon_param_level_spr.GetComponent( "UISprite" );
		
		weapon_no = 0;
		weapon_type = 0;
		weapon_level = 0;
		// An empty selected slot changes nothing: the previously equipped weapon stays in
		// GameManager, in PlayerData and on the preview gun.
		weapon_no = pl_data.weapon_box_Contents_Get( box_select_no );
		
		if( weapon_no == -1 ){
		}else{
			weapon_type = pl_data.weapon_getType( weapon_no );
			weapon_level = pl_data.weapon_getLevel( weapon_no );

			// Stores the choice in GameManager and PlayerData, then swaps the preview gun to the
			// new type. During a slide this re-applies the already equipped slot, because
			// Weapon_Scroll_Wakeup first sets box_select_no to box_equip_no.
			GameManager.SetWeapon ( weapon_type, weapon_level );
			pl_data.setPlayerEquipWeapon ( box_select_no );

			ChangeWeapon(weapon_type);
		}
	}
	
	/// <summary>
	/// True when the box entry holds a weapon, false when it is -1; the caller checks the 0 to 39
	/// range first.
	/// </summary>
	private static bool change_status( int select_no ){
		
		int weapon_no;
		weapon_no = pl_data.weapon_box_Contents_Get( select_no );
		
		if( weapon_no == -1 ){
			return( false );
		}else{
		}
		return( true );
	}

	/// <summary>
	/// Returns the first iLength characters, or the whole string when it is shorter than iLength.
	/// Example: "weapon_icon_spr7" with 15 gives "weapon_icon_spr".
	/// </summary>
	public static string Str_Left(string stTarget, int iLength)
	{
		// 指定した長さが、文字列より短い時
		if(iLength <= stTarget.Length)
		{
			return stTarget.Substring(0, iLength);
		}
		return stTarget;
	}
	
	
	
	
	/// <summary>
	/// Returns everything after the first iLength characters (not the last iLength), or the whole
	/// string when it is shorter. Example: "weapon_icon_spr12" with 15 gives "12"; a string exactly
	/// 15 long gives "".
	/// </summary>
	public static string Str_Right(string stTarget, int iLength)
	{
		// 指定した長さが、文字列より短い時
		if(iLength <= stTarget.Length)
		{
			return stTarget.Substring(iLength);
		}
		return stTarget;
	}
	
	/// <summary>
	/// Makes all 36 slot icons opaque again, so an icon left faded by the blink does not stay faded
	/// after the selection moves.
	/// </summary>
	public static void reset_weapon_icon_alpha(){
		for( int i = 0 ; i < WEAPON_SELECT_DISP_NUM ; i++ ){
			Ngui_Lib.change_color_alpha( weapon_icon_spr[i], 1.0f );
			Ngui_Lib.change_color_alpha( weapon_icon_spr2[i], 1.0f );
		}
	}

	/// <summary>
	/// Runs each idle frame after the delay. While box_state is non-zero it blinks the selected
	/// icon. Otherwise a fresh left press on a slot icon selects and equips that slot, plays a
	/// voice for its type and level, and sets a short delay.
	/// </summary>
	private static void update_weapon_box(){
		if( box_state == 0 ){
			cursor_select_spr.SetActiveRecursively( false );
			icon_blink_time = 0;
		}else{
			cursor_select_spr.SetActiveRecursively( true );
			icon_blink_time += 0.1f ;
			if( icon_blink_time > ( 3.1415927f ) ){
				icon_blink_time = 0;
			}
			// The MyMath.t_Cos value is clamped to 0..1 before it is used as alpha.
			icon_alpha = MyMath.t_Cos( icon_blink_time );
			if( icon_alpha > 1.0f ){
				icon_alpha = 1.0f;
			}
			if( icon_alpha < 0.0f ){
				icon_alpha = 0.0f;
			}		
			
			// box_select_no % 18 gives the slot within the page, and page_no picks the array that
			// holds it.
			if( page_no == 0 ){
				Ngui_Lib.change_color_alpha( weapon_icon_spr[ box_select_no % WEAPON_SELECT_DISP_NUM ] , icon_alpha );
			}else{
				Ngui_Lib.change_color_alpha( weapon_icon_spr2[ box_select_no % WEAPON_SELECT_DISP_NUM ] , icon_alpha );
			}
		}
		
		int old_box = box_select_no;
		
		if (Input.GetMouseButtonDown(0)) {
			if (Ngui_Lib.HitRayAndObject("Camera")) {
				string result = Ngui_Lib.HitRayAndObject_Result();
				int color_val = -1;
				
				// An empty hit name means nothing was recognised on the Camera ray, so the press
				// is ignored.
				if( result == string.Empty ){
					return;
				}
				// Slot objects are named "weapon_icon_spr" + index: 15 characters, then the
				// digits. Any other hit ends the frame here. Example: "weapon_icon_spr7" on page 1
				// resolves to 7 + 18 = 25.
				string left = Str_Left( result , 15 );
				string right = Str_Right( result , 15 );
				
				if( left != "weapon_icon_spr" ){
					return;
				}
				if( box_state == 0 ){
					box_select_no = int.Parse( right );
					box_select_no += WEAPON_SELECT_DISP_NUM * page_no;
					Debug.Log( "------------------- box_select_no " + box_select_no );
					// The entry must be in 0..39 and hold a weapon; an empty slot is ignored.
					if( box_select_no < WEAPON_BOX_MAX && box_select_no >= 0 && change_status( box_select_no ) == true ){
						MySound.Stop();
						
						// Set before select_weapon_box so that the equip marker and the stored
						// equipment move to the new slot.
						box_equip_no = box_select_no;
						
						cursor_select_spr.SetActiveRecursively( true );
						
						reset_weapon_icon_alpha();
						
						icon_blink_time = 0;
						
						cursor_select_spr.SetActiveRecursively( true );
						
						int no = pl_data.weapon_box_Contents_Get( box_equip_no );
						
						
						int num = pl_data.weapon_getType( no );
						int level = pl_data.weapon_getLevel( no );
						MySound.PlayVoice_WeaponLevel( num, level );
						
						select_weapon_box();
						
						
						// Ignores input for 0.1 seconds after a selection.
						delay = 0.1f;
					}
				}
			}
		}
		return;
		
		
	}

	/// <summary>
	/// Tints an icon with PlayerData.WEAPON_COLOR_TABLE[level]; level must be a valid index into
	/// that table.
	/// </summary>
	public static void change_color_level( GameObject obj, int level ){
		Ngui_Lib.change_color( obj,PlayerData.WEAPON_COLOR_TABLE[ level ] );
	}
	
	/// <summary>
	/// Resets the shared state, starts the fade-in, scales the UI camera, fixes the grid origin and
	/// builds every sprite of the screen, then fills them from the box. It must run before update,
	/// which reads the sprites and the fade object created here.
	/// </summary>
	public static void init() {

		pl_data = PlayerData.GetInstance();
		drag_flg = false;
		exit_flg = false;

		page_change_flg = false;

		page_no = 0;

		scroll_drag_flg = false;

		weapon_scroll_x = 0;
		weapon_scroll_flg = false;
		box_state = 0;
		box_select_no = 0;
		// The equipped entry is read from PlayerData. page_no is 0 here, so the equip marker shows
		// only if this value is below 18.
		box_equip_no = PlayerData.GetInstance().getPlayerEquipWeapon();
		
		cursor_action_frame = 0;

		// A fully opaque Fade is asked to fade in.
		if ( Fade.GetAlpha () >= 1.0f ) {
			Fade.FadeRequest ( EnumFade.FADE_IN );
		}

		
		// フェード生成

		fadePrefab = (GameObject)Resources.Load("FadePrefab", typeof(GameObject));
		
		// The loaded prefab is kept in fadePrefab so set_NextScene can spawn its fade-out from it;
		// this instance fades in from black over 0.5 seconds.
		GameObject fade = (GameObject)GameObject.Instantiate( fadePrefab );
		
		fadeScript = (FadePrefab)fade.GetComponent("FadePrefab");
		
		fadeScript.RequestFadeInBlack(0.5f);
		
		
		// カメラのサイズ調整
		GameObject cam_obj;
		// Shrinks the UI camera to 95 percent on both axes.
		cam_obj = GameObject.Find( "UI Root (2D)/Camera" );
		cam_obj.transform.localScale = new Vector3( 0.95f, 0.95f, 1.0f );
		
		// With 64-wide cells and 6 columns: -(64*6/2) = -192; +32 centres the first cell, and +5
		// gives -155.
		WEAPON_SELECT_OFFSET_X 		= -( WEAPON_SELECT_OFFSET_SIZE * WEAPON_SELECT_SIDE_NUM/ 2 );
		WEAPON_SELECT_OFFSET_X		+=	WEAPON_SELECT_OFFSET_SIZE/2;
		WEAPON_SELECT_OFFSET_X		+=	5;
		
		WEAPON_SELECT_OFFSET_Y		=	20;
		
		// UIビュー作成
		GameObject parent = GameObject.Find( "Interface" );
		// Adds Ngui_Lib to "Interface" and loads the equipment atlas. m_atlas is used by the local
		// sprite helpers and by Set_SkillParam to look up sprite sizes.
		ngui = parent.AddComponent<Ngui_Lib>();
		ngui.init ( "material/equipment_atlas");
		m_atlas = ngui.get_Atlas();
		
		Ngui_Lib.Set_AB_Texture( "equipment_atlas" );
		
		{
			weapon_icon_spr = new GameObject[WEAPON_SELECT_DISP_NUM];
			weapon_icon_spr2 = new GameObject[WEAPON_SELECT_DISP_NUM];
			weapon_param_plate_spr = new GameObject[1];

			weapon_param_score_spr = new GameObject[ 3, 2, 3 ];

			cursor_side = new GameObject[2];

			window_equipitem = new GameObject[3];

			sub_weapon_skill_spr = new GameObject[3,5];

			sub_weapon_skill_icon_spr = new GameObject[ 2, WEAPON_SELECT_DISP_NUM, 3 ];
		

			Vector3  vec;
			int i, j;
			float px, py;

			float left  = -Screen.width/2f;
			float right = Screen.width/2f;
			float up = Screen.height / 2f;
			float down = -Screen.height / 2f;

			px = left;
			py = up;

			
			// Title--------------------------
			float top_offset = PlayerData.getTitle_OffsetHeight_Top();

			vec.x = 0;
			vec.y = top_offset;
			vec.z = 0;
			
			title_spr = new GameObject();
			create_sprite( title_spr, "title_spr", "title", vec, 0 );
			
			
			vec.x = 0;
			vec.y = top_offset;
			vec.z = 0;
			
			button_back_spr = new GameObject();
			ngui.create_sprite( button_back_spr, "button_back_spr", "button_back", vec, 0, Ngui_Lib.POS.TR );
			// Colliders make a sprite hittable by Ngui_Lib.HitRayAndObject; update compares the
			// hit name with the names given here.
			Ngui_Lib.AddWidgetCollider( button_back_spr );
			

			vec.x = - 5;
			vec.y = -55 ;
			cursor_side[ 0 ] = new GameObject();
			ngui.create_sprite( cursor_side[ 0 ], "cursor_side0", "cursor_right0", vec, 0, Ngui_Lib.POS.R );
			Ngui_Lib.AddWidgetCollider( cursor_side[ 0] );

			vec.x = - 5;
			vec.y = -55 ;
			cursor_side[ 1 ] = new GameObject();
			ngui.create_sprite( cursor_side[ 1 ], "cursor_side1", "cursor_left0", vec, 0, Ngui_Lib.POS.L );
			Ngui_Lib.AddWidgetCollider( cursor_side[ 1] );



			vec.x = 0;
			px = WEAPON_SELECT_OFFSET_X;
			py = WEAPON_SELECT_OFFSET_Y ;
			
			// s_y is 40 and top_off is 64*5+5 = 325. The top piece therefore sits at y = 20 + 40 =
			// 60, the bottom at 60 - 325 + 20 = -245, and the centre at 60 - 162.5 + 10 = -92.5.
			float s_y = WEAPON_SELECT_OFFSET_Y + 20 ;



			float top_off = WEAPON_SELECT_OFFSET_SIZE * 5 + 5;
			for( j = 0 ; j < 3 ; j++ ){
			float y, x;
				y = 442;
				x = 40;
				window_equipitem[ j ] = new GameObject();
				switch( j ){
				case 0:
					vec.y = py + s_y ;
					// Depth -1 draws the frame under the depth 0 icons.
					ngui.create_sprite( window_equipitem[ j ], "window_equipitem", "window_top", vec, -1, Ngui_Lib.POS.CC  );
					break;
				case 1:
				vec.y = py + s_y - top_off + 20;
					ngui.create_sprite( window_equipitem[ j ], "window_equipitem", "window_bottom", vec, -1, Ngui_Lib.POS.CC  );
					break;
				case 2:
					vec.y = py + s_y - top_off /2 + 10;
					ngui.create_sprite( window_equipitem[ j ], "window_equipitem", "window_center", vec, -1, Ngui_Lib.POS.CC  );
					x = 265;
					break;
				}

				{
					Vector3 tmp_vec = window_equipitem[ j ].transform.localPosition;
					tmp_vec.z = 1;
					window_equipitem[ j ].transform.localPosition = tmp_vec;
				}

				// Overrides the atlas size: scale is (442, 40) for the top and bottom and (442,
				// 265) for the centre. The local named y holds the width and x holds the height.
				window_equipitem[ j ].transform.localScale = new Vector3( y, x, 0  );			
			}

			// Icons sit 5 below the origin, at y = 15. Example: icon 7 is column 1, row 1, so x =
			// 64 - 155 = -91 and y = -64 + 15 = -49.
			py += -5;
			for( i = 0 ; i < WEAPON_SELECT_DISP_NUM ; i++ ){
				weapon_icon_spr[ i ] = new GameObject();


				vec.x = ( i % WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_SIZE + px;
				vec.y = - ( i / WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_HEIGHT + py;

				// Placeholder sprites; set_weapon_box overwrites every icon from the box at the
				// end of init.
				if( (i) <= WEAPON_TYPE_MAX ){
					ngui.create_sprite( weapon_icon_spr[ i ], "weapon_icon_spr" + i, "weapon_icon" +i, vec, 0, Ngui_Lib.POS.CC );	
					Ngui_Lib.AddWidgetCollider( weapon_icon_spr[ i ] );
				}else{
					ngui.create_sprite( weapon_icon_spr[ i ], "weapon_icon_spr" + i, "weapon_icon_empty", vec, 0, Ngui_Lib.POS.CC );
				}	
				
				Ngui_Lib.AddWidgetCollider( weapon_icon_spr[ i ] );
			}


			// Page 1 is built 704 to the right of page 0, off the visible grid, and slides in when
			// the page changes.
			px += WEAPON_SCROLL_OFFSET_X;
			for( i = 0 ; i < WEAPON_SELECT_DISP_NUM ; i++ ){
				weapon_icon_spr2[ i ] = new GameObject();
				
				vec.x = ( i % WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_SIZE + px;
				vec.y = - ( i / WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_HEIGHT + py;
				
				if( ( i ) <= WEAPON_TYPE_MAX ){
					ngui.create_sprite( weapon_icon_spr2[ i ], "weapon_icon_spr" + i, "weapon_icon" +i, vec, 0, Ngui_Lib.POS.CC );	
					Ngui_Lib.AddWidgetCollider( weapon_icon_spr2[ i ] );
				}else{
					ngui.create_sprite( weapon_icon_spr2[ i ], "weapon_icon_spr" + i, "weapon_icon_empty", vec, 0, Ngui_Lib.POS.CC );
				}	
				
				Ngui_Lib.AddWidgetCollider( weapon_icon_spr2[ i ] );
			}


			// アイコンスター=====================
			px = WEAPON_SELECT_OFFSET_X;
			// The three stars of each slot start 28 left of and 24 below the cell centre, 15
			// apart.
			py = WEAPON_SELECT_OFFSET_Y;

			for( i = 0 ; i < WEAPON_SELECT_DISP_NUM ; i++ ){
				vec.x = ( i % WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_SIZE + px - 28;
				vec.y = - ( i / WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_HEIGHT + py -24;
				for( j = 0 ; j < 3 ; j++ ){
					sub_weapon_skill_icon_spr[ 0, i, j ] = new GameObject();
					ngui.create_sprite( sub_weapon_skill_icon_spr[ 0, i, j ], "sub_weapon_skill_icon_spr", "icon_star", vec, 2, Ngui_Lib.POS.CC );	
					vec.x += 15;
				}
			}

			px += WEAPON_SCROLL_OFFSET_X;
			for( i = 0 ; i < WEAPON_SELECT_DISP_NUM ; i++ ){
				vec.x = ( i % WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_SIZE + px - 28;
				vec.y = - ( i / WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_HEIGHT + py -24;
				for( j = 0 ; j < 3 ; j++ ){
					sub_weapon_skill_icon_spr[ 1, i, j ] = new GameObject();
					ngui.create_sprite( sub_weapon_skill_icon_spr[ 1, i, j ], "sub_weapon_skill_icon_spr", "icon_star", vec, 2, Ngui_Lib.POS.CC );	
					vec.x += 15;
				}
			}

			// =========================

			// カーソル
			vec.x = ( 1 % WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_SIZE + px;
			// Start positions are placeholders: Init_EquipCursor places the equip marker, and
			// select_weapon_box places both cursors once a slot is chosen.
			vec.y = - ( 1 / WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_HEIGHT + py;
			cursor_select_spr = new GameObject();
			ngui.create_sprite( cursor_select_spr, "cursor_select_spr", "weapon_icon_cursor", vec, 0, Ngui_Lib.POS.CC );
			
			// カーソル
			vec.x = ( 2 % WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_SIZE + px;
			vec.y = - ( 1 / WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_HEIGHT + py;
			cursor_equip_spr = new GameObject();
			ngui.create_sprite( cursor_equip_spr, "cursor_equip_spr", "weapon_icon_cursor_now", vec, 0, Ngui_Lib.POS.CC );

			btn_stageselect_spr = new GameObject();

			vec.x = 0;
			vec.y = 85;
			// When coming from the results screen with a non-zero NORMAL_NEXTSTAGE value, the
			// bottom button shows the next-stage sprite; otherwise it shows the stage-select
			// sprite. The object name is the same either way, so update tells the two cases apart
			// by reading the same stored value.
			if ( GameManager.call_result_class == true ) {
				int next_flg = pl_data.Get ( (int)STOREDCODE.NORMAL_NEXTSTAGE );
				if ( next_flg == 0 ) {
					ngui.create_sprite( btn_stageselect_spr, "btn_stageselect_spr", "btn_stageselect", vec, 0, Ngui_Lib.POS.BTM );
				}else{
					ngui.create_sprite( btn_stageselect_spr, "btn_stageselect_spr", "btn_nextstage", vec, 0, Ngui_Lib.POS.BTM );
				}
			}else{
				ngui.create_sprite( btn_stageselect_spr, "btn_stageselect_spr", "btn_stageselect", vec, 0, Ngui_Lib.POS.BTM );
			}
			Ngui_Lib.Create_AnimButton( btn_stageselect_spr, 2 );
			// 武器名
			vec.x = -100;
			// The initial header sprites are placeholders that Set_SkillParam replaces.
			vec.y = -164;
			
			weapon_param_name_spr = new GameObject();
			ngui.create_sprite( weapon_param_name_spr, "weapon_param_name_spr", "weapon_name" + ( 3 ), vec, 0, Ngui_Lib.POS.CC );

			// 武器レベル
			vec.x = -120;
			vec.y = -184;
			
			weapon_param_level_spr = new GameObject();
			ngui.create_sprite( weapon_param_level_spr, "weapon_param_level_spr", "level_1", vec, 0, Ngui_Lib.POS.CC );


			// 武器スキル名
			py = -170 ;				
			
			// Three skill rows, 20 apart: names at x = 70 and y = -164, -184 and -204, with digits
			// at x = 150, 165 and 180.
			for( j = 0 ; j < 3 ; j++ ){
				sub_weapon_skill_spr[ j, 0 ] = new GameObject() ;
				
				vec.x = 70;
				vec.y = py + 6;
				ngui.create_sprite( sub_weapon_skill_spr[ j, 0 ], "sub_weapon_skill_spr" + j, "skill_name" + j, vec, 4, Ngui_Lib.POS.CC );
				
				vec.x = 150;
				for( i = 1 ; i < 4 ; i++ ){
					sub_weapon_skill_spr[ j, i ] = new GameObject() ;
					
					ngui.create_sprite( sub_weapon_skill_spr[ j, i ], "sub_weapon_skill_spr" + j, "num_" + 0 , vec, 4, Ngui_Lib.POS.CC );
			
					vec.x += 15;

				}
				py -= 20 ;				
			}
			
			Ngui_Lib.AddWidgetCollider( btn_stageselect_spr );
			

			// Fills the icons and places the equip marker, then sets page_change_flg so that
			// Set_SkillParam shows the equipped weapon instead of entry 0, or clears the panel if
			// that weapon is on page 1.
			set_weapon_box();

			Init_EquipCursor();

			page_change_flg = true;
			Set_SkillParam( 0 );
		}
	}

	/// <summary>
	/// Places or hides only the equip marker, using the same grid maths as select_weapon_box,
	/// without touching the selection or the equipment.
	/// </summary>
	private static void Init_EquipCursor(){
		Vector3 pos;
		float box_size = WEAPON_SELECT_OFFSET_SIZE;
		float box_height = WEAPON_SELECT_OFFSET_HEIGHT;
		
		float px, py;

		
		int i = box_equip_no;

		i = box_equip_no;
		i -= WEAPON_SELECT_DISP_NUM * page_no;
		if( box_equip_no / WEAPON_SELECT_DISP_NUM == page_no ){
			px = ( i % WEAPON_SELECT_SIDE_NUM ) * box_size + WEAPON_SELECT_OFFSET_X ;
			py = -( i / WEAPON_SELECT_SIDE_NUM ) * box_height + WEAPON_SELECT_OFFSET_Y -5 ;
			pos = new Vector3( px, py, 0 );
			cursor_equip_spr.transform.localPosition = pos; 
			cursor_equip_spr.SetActiveRecursively( true );	
		}else{
			cursor_equip_spr.SetActiveRecursively( false );	
		}
	}

	/// <summary>
	/// Hides the header name, the level and all 12 skill row sprites.
	/// </summary>
	private static void Set_SkillParamClear(){
		weapon_param_name_spr.SetActiveRecursively( false );
		weapon_param_level_spr.SetActiveRecursively( false );
		
		for( int i = 0 ; i < 3 ; i++ ){
			for( int j = 0 ; j < 4 ; j++ ){
				sub_weapon_skill_spr[ i, j ].SetActiveRecursively( false );
			}
		}
	}
	
	/// <summary>
	/// Shows one box entry's name, level and skills; weapon_no is a box index from 0 to 39. A
	/// pending page_change_flg redirects the call to the equipped entry, or clears the panel when
	/// that entry is on the other page. A running slide or an empty entry also clears the panel.
	/// </summary>
	private static void Set_SkillParam( int weapon_no ){
		
		if( page_change_flg == true ){
			page_change_flg = false;
			if( box_equip_no / WEAPON_SELECT_DISP_NUM == page_no ){
				weapon_no = box_equip_no;
			}else{
				Set_SkillParamClear();
				return;
			}
		}
		
		if( weapon_scroll_flg == true ){
			Set_SkillParamClear();
			return;
		}	
		
		
		UISprite spr;
		float sprite_height;
		float sprite_width;
		
		int table_no,j,k;
		int weapon_no_content;
		int weapon_type;
		int weapon_level;
		
		weapon_no_content = pl_data.weapon_box_Contents_Get( weapon_no );
		if( weapon_no_content == -1 ){
			Set_SkillParamClear();
			return;
		}
		
		weapon_type = pl_data.weapon_getType( weapon_no_content );
		weapon_level = pl_data.weapon_getLevel( weapon_no_content );
		int[] weapon_table = pl_data.weapon_getTable( weapon_no_content ); 
		
		spr = ( UISprite )weapon_param_name_spr.GetComponent( "UISprite" );
		spr.spriteName = "weapon_name" + weapon_type;
		spr = ( UISprite )weapon_param_level_spr.GetComponent( "UISprite" );
		spr.spriteName = "level_" + ( weapon_level + 1 );
		
		weapon_param_name_spr.SetActiveRecursively( true );
		weapon_param_level_spr.SetActiveRecursively( true );
		
		
		// スキルの表示
		j = 0;
		// Hides all rows, then fills them in order: each non-zero value at table index 2 to 9
		// takes the next row, and its name sprite is "skill_name" + its position in the table.
		table_no = 0;
		for( table_no = 0 ; table_no < 3 ; table_no++ ){
			for( k = 0 ; k < 4 ; k++ ){
				sub_weapon_skill_spr[ table_no, k ].SetActiveRecursively( false );
			}
		}
		for( table_no = 0 ; table_no < 8 ; table_no++ ){
			weapon_level = weapon_table[ table_no + 2 ];
			
			if( weapon_level == 0 ){
				continue;
			}
			for( k = 0 ; k < 4 ; k++ ){
				sub_weapon_skill_spr[ j, k ].SetActiveRecursively( true );
			}
			spr = ( UISprite )sub_weapon_skill_spr[ j, 0 ].GetComponent( "UISprite" );
			spr.spriteName = "skill_name" + table_no;
			
			
			// Name sprites differ in size, so the object is rescaled to the atlas size of the new
			// name.
			sprite_height = m_atlas.GetSprite( spr.spriteName ).outer.height;
			sprite_width =  m_atlas.GetSprite( spr.spriteName ).outer.width;
			
			sub_weapon_skill_spr[ j, 0 ].transform.localScale = new Vector3( sprite_width, sprite_height, 0 );
			
			// The value is shown as three digits. Example: 123 gives num_1, num_2, num_3, and 7
			// gives num_0, num_0, num_7.
			k = ( weapon_level / 100 );
			
			spr = ( UISprite )sub_weapon_skill_spr[ j, 1 ].GetComponent( "UISprite" );
			spr.spriteName = "num_" + k;
			weapon_level %= 100;
			k = ( weapon_level / 10 );		
			spr = ( UISprite )sub_weapon_skill_spr[ j, 2 ].GetComponent( "UISprite" );
			spr.spriteName = "num_" + k;
			weapon_level %= 10;
			k = ( weapon_level );	
			spr = ( UISprite )sub_weapon_skill_spr[ j, 3 ].GetComponent( "UISprite" );
			spr.spriteName = "num_" + k;
			j++;
		}
		
	}

	/// <summary>
	/// Builds a UISprite from the shared atlas at its atlas pixel size; "title_spr" is parented
	/// under Panel_TL and everything else under EquipPanel. vec is the top-left corner, so the
	/// centre is moved half a width right and half a height down: a 100 by 40 sprite at (0, 0) is
	/// centred at (50, -20).
	/// </summary>
	private static void create_sprite( GameObject obj, string name, string spr_name,  Vector3 vec, int depth ){
		obj.name = name;
		obj.AddComponent<UISprite>();
		if( obj.name == "title_spr" ){
			obj.transform.parent = GameObject.Find ("Camera/Anchor_TL/Panel_TL").transform;
		}else{
			obj.transform.parent = GameObject.Find ("EquipPanel").transform;
		}

		obj.layer = LayerMask.NameToLayer ( "GUI" );
		UISprite spr = ( UISprite )obj.GetComponent( "UISprite" );
		
		spr.atlas = m_atlas;
		spr.spriteName = spr_name;
		spr.depth = depth;
		
		obj.transform.position = new Vector3(0,0,0);
		
		float sprite_height = m_atlas.GetSprite (spr_name).outer.height;
		float sprite_width = m_atlas.GetSprite (spr_name).outer.width;
		obj.transform.localScale = new Vector3( sprite_width, sprite_height, 0 );
		
		Vector3 sprite_vec = new Vector3( vec.x + ( sprite_width / 2 ), vec.y - ( sprite_height / 2 ), 0 );
		obj.transform.localPosition = sprite_vec;
		
	}

	/// <summary>
	/// Like create_sprite, but stretched to the full screen width and centred at the panel origin.
	/// </summary>
	private static void create_sprite_ajust_screen( GameObject obj, string name, string spr_name,  Vector3 vec, int depth ){
		obj.name = name;
		obj.AddComponent<UISprite>();
		obj.transform.parent = GameObject.Find ("EquipPanel").transform;
		obj.layer = LayerMask.NameToLayer ( "GUI" );
		UISprite spr = ( UISprite )obj.GetComponent( "UISprite" );
		
		spr.atlas = m_atlas;
		spr.spriteName = spr_name;
		spr.depth = depth;
		
		obj.transform.position = new Vector3(0,0,0);
		
		float sprite_height = m_atlas.GetSprite (spr_name).outer.height;
		float sprite_width = Screen.width;
		obj.transform.localScale = new Vector3( sprite_width, sprite_height, 0 );
		
		Vector3 sprite_vec = new Vector3( 0,0,0 );
		obj.transform.localPosition = sprite_vec;
		
	}

	
	/// <summary>
	/// Sets the local x to w/2 - w/2, which is 0, and leaves y and z unchanged.
	/// </summary>
	private static void centering_sprite( GameObject obj ){
		Vector3 sprite_vec;
		UISprite spr = ( UISprite )obj.GetComponent( "UISprite" );
		float sprite_width = m_atlas.GetSprite ( spr.spriteName ).outer.width;
		
		sprite_vec = obj.transform.localPosition;
		sprite_vec.x = ( sprite_width / 2 ) - ( sprite_width/ 2 );
		obj.transform.localPosition = sprite_vec;
	
		return;
	}

	private static void aside_left_sprite( GameObject obj ){
		
		return;
	}

	/// <summary>
	/// Like create_sprite, but parented under ScrollPanel on the SCROLL_GUI layer.
	/// </summary>
	private static void create_scroll_sprite( GameObject obj, string name, string spr_name,  Vector3 vec, int depth ){
		obj.name = name;
		obj.AddComponent<UISprite>();
		obj.transform.parent = GameObject.Find ("ScrollPanel").transform;
		obj.layer = LayerMask.NameToLayer ( "SCROLL_GUI" );
		UISprite spr = ( UISprite )obj.GetComponent( "UISprite" );

		spr.atlas = m_atlas;
		spr.spriteName = spr_name;
		spr.depth = depth;
		
		obj.transform.position = new Vector3(0,0,0);
		
		float sprite_height = m_atlas.GetSprite (spr_name).outer.height;
		float sprite_width = m_atlas.GetSprite (spr_name).outer.width;
		obj.transform.localScale = new Vector3( sprite_width, sprite_height, 0 );
		
		Vector3 sprite_vec = new Vector3( vec.x + ( sprite_width / 2 ), vec.y - ( sprite_height / 2 ), 0 );
		obj.transform.localPosition = sprite_vec;
		
	}

	public static void set_score( NUM_KIND kind, FONT_TYPE type, int score ){
		int[] right = {1000000,
						100000,
						10000,
						1000,
						100,
						10,
						1 };
	}
	
	
	
	public static void set_buy_exp_score(){
		int[] right = {1000000,
						100000,
						10000,
						1000,
						100,
						10,
						1 };
	}


	private static void Screen_Touch_Ajust( ref Vector3 pos, ref Vector3 scale  ){
	}

	private static void check_equip_menu(){
		if (Input.GetMouseButtonUp(0)) {
		}
		return;
	}

	public static int get_weapon(){
		return ( 0 );
	}
	
	public static int get_weapon_listnumber(){
		return ( 0 );
	}
	
	public static bool get_weapon_levelup(){
		return ( false );
	}
	
	public static bool is_active(){
		
		return ( false );
		
	}



	public static void set_active( bool flg ){
	}
	
	
	
	public static bool get_return_title(){
		return( false );
	}


	
	
	public enum DIALOG{
		NO_ACTIVE,
		LEVEL_UP,
		BUY_EXP,
		CONF_LEVELUP,
		CONF_RETURN_TITLE
	};
	
	
	//---------------------------------------
	private static void dialog_wakeup( DIALOG kind){
		UISprite spr = null;
	}

	private static int dialog_check_yesno(){
		int ret = -1;
		
		return ( ret );
	}
	
	//---------------------------------------
	private static int dialog_check_ok(){
		int ret = -1;
		
		return ( ret );
	}


	private static void dialog_sequence(){
		return;
	}

	
	//----------------------------------------
	public static void update_score(){
		return;
	}
	
	//---------------------------------------------
	
	
	private static float page_update_time = 0;
	/// <summary>
	/// Set by set_NextScene; while it is true, update only waits for the fade-out and then loads
	/// next_scene_mane.
	/// </summary>
	private static bool exit_flg = false;

	private static void Save(){
		return;
	}
	

	
	/// <summary>
	/// Preview gun and controller that InitWeapon finds in the scene.
	/// </summary>
	private static EquipPlayerGun01 m_PlayerGun = null;
	private static EquipPlayerController m_PlayerController = null;
/***********************************************************************/
	private static void Weapon_Scroll_Wakeup( SCROLL dir ){
		// Starts a page slide: LEFT begins at 704 and shrinks toward 0, while RIGHT begins at 1
		// and grows toward 704. The selection is reset to the equipped entry, and
		// select_weapon_box runs with weapon_scroll_flg already set, so the panel is cleared. Both
		// cursors are then hidden until the slide ends.
		weapon_scroll_flg = true;

		weapon_scroll_dir = dir;
		
		if( weapon_scroll_dir == SCROLL.LEFT ){
			weapon_scroll_x = WEAPON_SCROLL_OFFSET_X;
		}
		if( weapon_scroll_dir == SCROLL.RIGHT ){
			weapon_scroll_x = 1;
		}

		box_state = 0;
		box_select_no = box_equip_no;
		reset_weapon_icon_alpha();
		icon_blink_time = 0;
		select_weapon_box();

		cursor_select_spr.SetActiveRecursively( false );
		cursor_equip_spr.SetActiveRecursively( false );

		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaa0000000");
	}

	/// <summary>
	/// When idle, an arrow key starts a slide unless the screen is already on that edge page, and a
	/// mouse press is recorded for dragging. During a slide, RIGHT multiplies the distance by 1.35
	/// per frame (1 to past 704 in 22 frames), and LEFT multiplies it by 0.8 per frame (704 to
	/// below 0.01 in about 51 frames). The speed is per frame, not per second. On arrival it fixes
	/// the page, sets page_change_flg, calls select_weapon_box, and then both grids and their stars
	/// are repositioned.
	/// </summary>
	private static void Weapon_Scroll_Update(){
		if( weapon_scroll_flg == false ){


			if( Input.GetKey( KeyCode.LeftArrow ) ){
				if( page_no == 0 ){
					return;
				}
				Weapon_Scroll_Wakeup( SCROLL.LEFT );
				
				delay = 0.5f;
				
				return;

			}else if( Input.GetKey( KeyCode.RightArrow ) ){
				if( page_no == 1 ){
					return;
				}
				Weapon_Scroll_Wakeup( SCROLL.RIGHT );
				
				delay = 0.5f;
				
				return;
			}

			if( scroll_drag_flg == false ){
				if (Input.GetMouseButtonDown(0)) {
					scroll_drag_flg = true;
					
					drop_pos = Input.mousePosition;
					
					return;
				}
			}
			return;
		}
		
		float px = 0;
		
		if( weapon_scroll_dir == SCROLL.RIGHT ){
			
			weapon_scroll_x *= 1.35f;
			if( weapon_scroll_x > WEAPON_SCROLL_OFFSET_X ){
				weapon_scroll_x = WEAPON_SCROLL_OFFSET_X;
				
				weapon_scroll_flg = false;

				page_no = 1;

				page_change_flg = true;
				select_weapon_box();

				delay = 0;
			}
			px = -weapon_scroll_x;
		}
		
		if( weapon_scroll_dir == SCROLL.LEFT ){
			weapon_scroll_x *= 0.8f;
			if( weapon_scroll_x < 0.01f ){
				weapon_scroll_x = 0;
				
				weapon_scroll_flg = false;

				page_no = 0;

				page_change_flg = true;
				select_weapon_box();

				delay = 0;
			}
			px = -weapon_scroll_x;
		}

		Vector3 pos;
		int i;
		int j;
		// Page 0 sits at the origin minus the slide distance, and page 1 sits 704 further right.
		// Example: at a distance of 704, page 0's first column is at -859 and page 1's is at -155.
		float x = WEAPON_SELECT_OFFSET_X + px;
		float y = WEAPON_SELECT_OFFSET_Y;

		pos.z = 0;
		y += -5;
		for( i = 0 ; i < WEAPON_SELECT_DISP_NUM ; i++ ){
			pos.x = ( i % WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_SIZE + x ;
			pos.y = - ( i / WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_HEIGHT + y ;
			weapon_icon_spr[ i ].transform.localPosition = pos;
			//=======================
			pos.x = ( i % WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_SIZE + x - 28;
			pos.y = - ( i / WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_HEIGHT + y - 18;
			
			for( j = 0 ; j < 3 ; j++ ){
				sub_weapon_skill_icon_spr[ 0, i, j ].transform.localPosition = pos;
				pos.x += 15;
			}

		}

		x += WEAPON_SCROLL_OFFSET_X;
		for( i = 0 ; i < WEAPON_SELECT_DISP_NUM ; i++ ){
			pos.x = ( i % WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_SIZE + x ;
			pos.y = - ( i / WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_HEIGHT + y ;
			weapon_icon_spr2[ i ].transform.localPosition = pos;

			pos.x = ( i % WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_SIZE + x - 28;
			pos.y = - ( i / WEAPON_SELECT_SIDE_NUM ) * WEAPON_SELECT_OFFSET_HEIGHT + y - 18;
			
			for( j = 0 ; j < 3 ; j++ ){
				sub_weapon_skill_icon_spr[ 1, i, j ].transform.localPosition = pos;
				pos.x += 15;
			}
		}
	}

	/// <summary>
	/// Fades the arrow for the other page in and out. The phase rises 2 per second up to 2, and
	/// alpha follows it up to 1 and back down, so alpha is 0.5 at phases 0.5 and 1.5; one cycle
	/// lasts one second.
	/// </summary>
	public static void Page_Cursor_Update(){
		cursor_action_frame += Time.deltaTime * 2;
		
		if( cursor_action_frame > 2.0f ){
			cursor_action_frame = 0;
			cursor_action_cnt ++;
			if( cursor_action_cnt > 2 ){
				cursor_action_cnt = 0;
			}
		}
		
		// Only the arrow that leads to the other page is shown.
		if( page_no == 1 ){
			cursor_side[ 0 ].SetActiveRecursively( false );
			cursor_side[ 1 ].SetActiveRecursively( true );
		}
		if( page_no == 0 ){
			cursor_side[ 0 ].SetActiveRecursively( true );
			cursor_side[ 1 ].SetActiveRecursively( false );
			
		}
		
		float action_result = cursor_action_frame;
		if( action_result > 1.0f ){
			action_result = 2.0f - cursor_action_frame;
		}
		
		Ngui_Lib.change_color_alpha( cursor_side[ 0 ], action_result );
		Ngui_Lib.change_color_alpha( cursor_side[ 1 ], action_result );
		
	}


	/// <summary>
	/// Hides the main camera, the UI root and the background once per exit. The flag stops a second
	/// pass, which would get null because GameObject.Find returns only active objects.
	/// </summary>
	private static void DispOff_Object() {
		
		if ( object_disp_flg ) return;
		GameObject obj;
		obj = GameObject.Find ("Main Camera");
		obj.SetActiveRecursively( false );
		
		obj = GameObject.Find ("UI Root (2D)");
		obj.SetActiveRecursively( false );
		
		obj = GameObject.Find ("BgPlane");
		obj.SetActiveRecursively( false );

		object_disp_flg = true;
		return;
	}
	
	/// <summary>
	/// Records the target scene and starts a 0.3 second fade-out from fadePrefab; update loads the
	/// scene once that fade finishes. object_disp_flg is cleared so that DispOff_Object can hide
	/// the scene objects again.
	/// </summary>
	private static void set_NextScene( string name )
	{
		next_scene_mane = name;
		exit_flg = true;
		delay = 0.5f;
		
		GameObject fade = (GameObject)GameObject.Instantiate( fadePrefab );
		
		fadeScript = (FadePrefab)fade.GetComponent("FadePrefab");
		
		fadeScript.RequestFadeOutBlack(0.3f);

		object_disp_flg = false;
		
	}

	private static GameObject fadePrefab;
	private static FadePrefab fadeScript;
	private static Vector3 drop_pos;

	private static string next_scene_mane;

	/// <summary>
	/// Resets Hit and WaveLaser, then finds the preview gun and controller in the scene and links
	/// them to each other, to GameManager and to AttackBase; both objects must exist in the scene.
	/// </summary>
	private static void InitWeapon() {
	
		Hit.InitHit();
		WaveLaser.Init();
		m_PlayerGun = (EquipPlayerGun01)GameObject.FindObjectOfType(typeof(EquipPlayerGun01));  
		m_PlayerController = (EquipPlayerController)GameObject.FindObjectOfType(typeof(EquipPlayerController));  
		
		m_PlayerController.SetGunScript ( m_PlayerGun );
		GameManager.SetPlayerController ( m_PlayerController );
		AttackBase.InitAttackBase ( m_PlayerController );
	}
	private static  void SetFalseSignalInput( bool input )
	{
		// update calls this each frame with true once the delay has passed and no exit is pending.
		m_PlayerGun.SetAttackFlag(input); 
	}


	/// <summary>
	/// Swaps the preview gun to the given weapon type.
	/// </summary>
	private static void ChangeWeapon( int type) {
	
		
		m_PlayerGun.ChangeWeapon_Type(type);
		
	}
	
	
	/// <summary>
	/// Each frame, the slide animation and the arrow fade always run. An exit in progress returns
	/// early, and so does a positive delay. Then, unless a slide runs, slot taps and button and
	/// arrow taps are handled, and finally the preview gun's attack flag is set.
	/// </summary>
	public static void update() {

		Weapon_Scroll_Update();
		Page_Cursor_Update();

		


		if( exit_flg == true ){
			
			// The scene loads only when the fade-out is done. The scene objects are hidden as soon
			// as the fade passes 0.9 alpha, or on the final frame if that was missed.
			if( fadeScript.IsRun() == false ){
				
				DispOff_Object();
				exit_flg = false;
				MySound.Stop();
				Application.LoadLevel( next_scene_mane );
			}else{
				if( fadeScript.GetAlpha() > 0.9f ){
					DispOff_Object();
				}
			}
			return;
		}
		
		if( delay > 0 ){
			delay -= Time.deltaTime;
			return;
		}


		
		if (weapon_scroll_flg == false) {
			update_weapon_box();

			if (Input.GetMouseButtonDown(0)) {
				if (Ngui_Lib.HitRayAndObject("Camera")) {
					string result = Ngui_Lib.HitRayAndObject_Result();
					// After a results screen, the buttons lead on according to the stored
					// next-stage value; otherwise both buttons return to stage select.
					if( GameManager.call_result_class == true ) {

					if ( result == "button_back_spr" ) {

						MySound.Stop();
						set_NextScene ( "stage_select" );
						GameManager.call_result_class = false;
						MySound.Play(MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE);
					}
					if( result == "btn_stageselect_spr" ){
						GameManager.call_result_class = false;
						int next_flg = pl_data.Get ( (int)STOREDCODE.NORMAL_NEXTSTAGE );
						if ( next_flg == 0 ) {
							MySound.Stop();
							set_NextScene( "stage_select" );
							MySound.Play(MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE);
						}else{
							// Consumes one next-stage step without going below 0, stores the
							// result and loads "play".
							next_flg--;
							if ( next_flg <= 0 ) next_flg = 0;
							pl_data.Set ( (int)STOREDCODE.NORMAL_NEXTSTAGE, next_flg );
							Application.LoadLevel ( "play" );
							set_NextScene ( "play" );
							MySound.Play(MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE);
						}
					}
				}else{
					if( result == "button_back_spr" ){
						
						MySound.Stop();
						set_NextScene ( "stage_select" );
						MySound.Play(MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE);
					}
					if( result == "btn_stageselect_spr" ){
						
						set_NextScene ( "stage_select" );
						MySound.Play(MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE);
					}
				}
					
					// Each arrow acts only on the page where it is shown; the 0.5 second delay
					// covers the start of the slide.
					if ( result == "cursor_side1" && page_no == 1 ) {
						MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
						Weapon_Scroll_Wakeup ( SCROLL.LEFT );
						delay = 0.5f;
						return;
					}
					if ( result == "cursor_side0" && page_no == 0 ) {
						MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
						Weapon_Scroll_Wakeup( SCROLL.RIGHT );
						delay = 0.5f;
						return;
					}
				}
			}
		}
		
		// Uses Unity's object-to-bool test, which is false for a missing or destroyed gun.
		if( m_PlayerGun ) {
			SetFalseSignalInput(true);
			
		}
		
	}

	/// <summary>
	/// Guards DispOff_Object so that it hides the scene objects only once per exit.
	/// </summary>
	private static bool object_disp_flg = false;
}
