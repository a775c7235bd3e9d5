/*
 * Runs a weapon management screen made of NGUI sprites: a 12-slot drop box on top and a weapon box
 * below, shown as two 18-slot pages that slide sideways. Start builds the sprites through Ngui_Lib
 * on a 64-unit grid, and Reset_Icon repaints them from PlayerData, which holds the real box
 * contents. Each Update advances the page slide, the arrow blink and the swap animation, and reads
 * clicks only while none of these is moving. A first click marks an occupied slot, a click in the
 * other box exchanges the two entries in PlayerData, and the back button saves and tears the
 * screen down.
 */
using UnityEngine;

public class ngui_weapon_select : MonoBehaviour {
	private static UIAtlas m_atlas;
	private static GameObject Panel_Object;
	private static int seq;
	private static float offset_screen_x;
	private static float SCREEN_OFFSET_Y = 0.0f;

    private enum SCROLL {
        LEFT = 0,
        RIGHT
    }

    /// <summary>
    /// Start compares slot indices against this to choose a placeholder sprite; Reset_Icon replaces
    /// those sprite names before the screen is first shown.
    /// </summary>
    static int WEAPON_TYPE_MAX = 11;                                            // 武器のタイプ数
    /// <summary>
    /// Sizes the two weapon icon arrays, though Start creates only the first WEAPON_SELECT_DISP_NUM
    /// entries of each.
    /// </summary>
    static int WEAPON_BOX_MAX = 40;
	static int DROP_ITEM_BOX_MAX = 12;

	/// <summary>
	/// Each page is a 6-wide, 3-tall grid of 18 slots. A weapon box index is page_no * 18 + local
	/// slot, so slot 4 on page 1 is box 22.
	/// </summary>
	static int WEAPON_SELECT_SIDE_NUM = 6;
	static int WEAPON_SELECT_COLUMN_NUM = 3;
	static int WEAPON_SELECT_DISP_NUM = ( WEAPON_SELECT_SIDE_NUM * WEAPON_SELECT_COLUMN_NUM );
	
	/// <summary>
	/// Start overwrites this with -160 (half of the 6 * 64 grid width, moved in half a cell) and
	/// WEAPON_SELECT_OFFSET_Y with -30. These values are the left column centre and the top
	/// reference for both grids.
	/// </summary>
	static float WEAPON_SELECT_OFFSET_X = 10;
	static float WEAPON_SELECT_OFFSET_Y	= -320;
	static float WEAPON_SELECT_OFFSET_SIZE = 64;
	static float WEAPON_SELECT_OFFSET_HEIGHT = 64;
	
	/// <summary>
	/// Horizontal gap between page 0 and page 1: 64 * (6 + 5) = 704. This is wider than one
	/// 384-unit grid, so the page not in view sits fully off to one side.
	/// </summary>
	static float WEAPON_SCROLL_OFFSET_X = ( WEAPON_SELECT_OFFSET_SIZE * ( WEAPON_SELECT_SIDE_NUM + 5 ) );
	
	
	static GameObject[] drop_item_icon_spr;	
	static GameObject[] weapon_icon_spr;	
	static GameObject[] weapon_icon_spr2;
	static GameObject weapon_equip_spr;	
	static GameObject weapon_cursor_spr;

	static GameObject plate_weaponget_spr;
	static GameObject[] button_side;
	static GameObject[] weapon_param_spr;
	static GameObject[,] weapon_skill_spr;
	static GameObject button_next_spr;
	static GameObject cursor_down_spr;
    static GameObject drag_icon_spr;
	static Ngui_Lib ngui;
	static GameObject message_spr;	
	
	static GameObject[] window_dropitem;
	static GameObject[] window_equipitem;

	static GameObject[,] dropitem_skill_icon_spr;	
	static GameObject[,,] sub_weapon_skill_icon_spr;

	/// <summary>
	/// Page of the weapon box currently in view, 0 or 1. The arrow keys and side buttons refuse to
	/// step outside that range.
	/// </summary>
	static int page_no;

	static int drop_box_no;
	/// <summary>
	/// Read once in Start from the equipped weapon index. Set_SkillParam uses it to decide what a
	/// page change shows in the stat panel.
	/// </summary>
	static int equip_box_no;
	static float cursor_action_frame;

	bool scene_flg;
	/// <summary>
	/// One-shot flag consumed by the next Set_SkillParam call. Start sets it, and so does every
	/// finished page slide, so the stat panel follows the page.
	/// </summary>
	static bool page_change_flg;
	PlayerData pl_data;
	/// <summary>
	/// True between a mouse press that did not grab an icon and the matching release.
	/// </summary>
	static bool scroll_drag_flg = false;
	
	bool call_shop = false;
	ngui_shop shop_script;

	/// <summary>
	/// Current slide distance, from 0 to 704. It is negated to give the x offset applied to both
	/// pages.
	/// </summary>
	float weapon_scroll_x;
	bool weapon_scroll_flg;
	SCROLL weapon_scroll_dir;
	static float page_update_time = 0.0f;
				
				
	/// <summary>
	/// Set while the swap animation runs; Update blocks input until Update_IconSwap clears it.
	/// </summary>
	bool flg_IconSwap;
	float IconSwap_Time;
	int IconSwap_Seq;
	public struct SWAPDATA_PARAM {
		public int icon_type;
		public Vector3 pos;
	};
	/// <summary>
	/// Entry [0] holds the icon type and local position of the slot clicked first, and entry [1]
	/// those of the slot clicked second. Update_IconSwap flies a copy of each icon to the other's
	/// position.
	/// </summary>
	SWAPDATA_PARAM[] SwapData_Param = new SWAPDATA_PARAM[2];
	GameObject[] SwapAnim_Button_spr; 
	Vector3 touch_pos;
		
	public bool get_SceneFlg(){
		return scene_flg;
	}
	/// <summary>
	/// Used by the shop to show one weapon in the drop box. The box is reinitialised and the weapon
	/// placed in it, and call_shop makes the back button return to the shop rather than the result
	/// screen. It relies on pl_data set in Awake.
	/// </summary>
	public void SetWeapon( ngui_shop script, int weapon ){
		pl_data.weapon_dropbox_Contents_Init();
		pl_data.weapon_dropbox_Contents_Set( weapon );
		
		call_shop = true;
		shop_script = script;
	}

    /// <summary>
    /// Hides the stat panel: the name and level sprites and all 3 skill rows of 4 sprites each.
    /// </summary>
    static void Set_SkillParamClear(){
        weapon_param_spr[0].SetActiveRecursively( false ); //武器パラメータ表示
        weapon_param_spr[1].SetActiveRecursively( false ); //武器レベル表示
        for( int n = 0; n < 3; n++ ){
            for( int m = 0; m < 4; m++ ){
                weapon_skill_spr[n,m].SetActiveRecursively( false ); // スキル（名称から２桁の数字まで）
            }
		}
	}

	
	/// <summary>
	/// Fills the stat panel for weapon number weapon_no, meaning box contents and not a box index.
	/// During a slide the panel is hidden.
	/// </summary>
	void Set_SkillParam( int weapon_no ){

        

        // After a page change the argument is ignored. Example: if equip_box_no is 5, sliding to
        // page 1 gives 5 / 18 = 0, not 1, so the panel clears; sliding back to page 0 shows the
        // contents of box 5.
        if( page_change_flg ){
            page_change_flg = false;
            if( equip_box_no / ngui_weapon_select.WEAPON_SELECT_DISP_NUM == page_no ){
                weapon_no = pl_data.weapon_box_Contents_Get( equip_box_no );
            } else {
                Set_SkillParamClear();
                return;
            }
        }
        if( weapon_scroll_flg ){
            Set_SkillParamClear();
            return;
        }
        

		
		UISprite sprite;		
		float width;
		float height;
		int n, m;
		int skill_name, skill_point;
		n = weapon_no;
		int type = pl_data.weapon_getType( n );
		int level = pl_data.weapon_getLevel( n );
		int[] table = pl_data.weapon_getTable( n );
		
		sprite = (UISprite)weapon_param_spr[0].GetComponent("UISprite");
		sprite.spriteName = "weapon_name" + type;

		
		sprite = (UISprite)weapon_param_spr[1].GetComponent("UISprite");			

		sprite.spriteName = "weapon_level" + level;

		m = 0;

		weapon_param_spr[0].SetActiveRecursively( true ); //武器パラメータ表示
		weapon_param_spr[1].SetActiveRecursively( true ); //武器レベル表示

		// All rows are hidden first, so rows left over from a weapon with more skills do not stay
		// visible.
		for( n = 0; n < 3; n++ ){
			for( int j = 0; j < 4; j++ ){
				weapon_skill_spr[n,j].SetActiveRecursively( false ); // スキル（名称から２桁の数字まで）
			}
		}
		// Entries 2 to 9 of the weapon table are eight skill slots, and a zero is skipped, so rows
		// are packed. Nonzero values in table[3] and table[6] put skill_name1 in row 0 and
		// skill_name4 in row 1.
		for( n = 0; n < 8; n++ ){
			skill_point = table[n + 2];
			if( skill_point == 0 ) continue;
			for( int j = 0; j < 4; j++ ){
				weapon_skill_spr[m,j].SetActiveRecursively( true ); // スキル（名称から２桁の数字まで）
			}
			sprite = (UISprite)weapon_skill_spr[m,0].GetComponent("UISprite");
			sprite.spriteName = "skill_name" + n;
			// Skill name sprites differ in size, so each one is scaled to its outer size in the
			// atlas.
			height 	= m_atlas.GetSprite( sprite.spriteName).outer.height;
			width 	= m_atlas.GetSprite( sprite.spriteName).outer.width;
			weapon_skill_spr[m,0].transform.localScale = new Vector3( width, height, 0.0f );
				
			// The value is split into three digit sprites: 125 gives 125 / 100 = 1, then 25 / 10 =
			// 2, then 5, shown as num_1, num_2 and num_5.
			skill_name = skill_point / 100;
			sprite = (UISprite)weapon_skill_spr[m,1].GetComponent("UISprite");	
			sprite.spriteName = "num_" + skill_name;
			
			skill_point = skill_point % 100;
			skill_name = skill_point / 10;
			sprite = (UISprite)weapon_skill_spr[m,2].GetComponent("UISprite");	
			sprite.spriteName = "num_" + skill_name;
			
			skill_point = skill_point % 10;
			skill_name = skill_point;
			sprite = (UISprite)weapon_skill_spr[m,3].GetComponent("UISprite");	
			sprite.spriteName = "num_" + skill_name;
			m++;
		}
	}
	
	void Weapon_DispStatus( int item_contents ){
		Set_SkillParam( item_contents );
	}

	/// <summary>
	/// Places the equipped marker over the player's equipped weapon when that box is on the visible
	/// page. Example: equipped box 20 on page 1 gives local slot 2, so x = 2 * 64 - 160 = -32 and y
	/// = -0 * 64 - 30 - 10 = -40. On any other page the marker is hidden.
	/// </summary>
	void Weapon_DispCursor(){
		Vector3 new_pos;
		float width = WEAPON_SELECT_OFFSET_SIZE;
		float height = WEAPON_SELECT_OFFSET_HEIGHT;
		int no = equip_box_no;
		float new_x, new_y;
		
		int player_equip = pl_data.getPlayerEquipWeapon();
		if( player_equip / WEAPON_SELECT_DISP_NUM == page_no ){
			new_x = WEAPON_SELECT_OFFSET_X;
			new_y = WEAPON_SELECT_OFFSET_Y;
			no = player_equip;
			no -= WEAPON_SELECT_DISP_NUM * page_no;
			
			new_x = (no % WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_SIZE + new_x;
			new_y = -(no / WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_HEIGHT + new_y - 10;
			
			new_pos = new Vector3( new_x, new_y, 0f );
			weapon_equip_spr.transform.localPosition = new_pos;
			weapon_equip_spr.SetActiveRecursively( true );
		} else {
			weapon_equip_spr.SetActiveRecursively( false );
		}
		// The selection cursor sprite is always left hidden here.
		weapon_cursor_spr.SetActiveRecursively( false );
	}
	
	void Weapon_Status_EquipItem( int no ){
	}
	
	/// <summary>
	/// Returns the first iLength characters, or the whole string when it is shorter.
	/// </summary>
	public static string Str_Left(string stTarget, int iLength) {
		return (iLength <= stTarget.Length) ? stTarget.Substring(0, iLength) : stTarget;
	}
	
	/// <summary>
	/// Returns everything after the first iLength characters, not the last iLength. Example:
	/// ("weapon_icon_spr12", 15) gives "12". A string shorter than iLength comes back whole.
	/// </summary>
	public static string Str_Right(string stTarget, int iLength) {
    	return (iLength <= stTarget.Length) ? stTarget.Substring(iLength) : stTarget;
	}

	
	/// <summary>
	/// The result depends only on whether select_no is the equipped box index: false for the
	/// equipped box, true otherwise.
	/// </summary>
	bool check_equip_item( int select_no ){
		int contents = pl_data.weapon_box_Contents_Get( select_no );
		if( select_no == pl_data.getPlayerEquipWeapon() ) return false;
		return true;
	}
	
	/// <summary>
	/// False when the weapon box slot holds -1, the empty marker.
	/// </summary>
	bool check_drop_item( int select_no ) {
		int contents = pl_data.weapon_box_Contents_Get( select_no );
		if( contents == -1 ) return false;
		return true;
	}
	
	/// <summary>
	/// A type of -1 shows the empty frame; any other type shows "weapon_icon" plus the type number.
	/// </summary>
	void change_icon( GameObject obj, int item ){
		UISprite sprite = (UISprite)obj.GetComponent("UISprite");
		if( item == -1 ) sprite.spriteName = "weapon_icon_empty";
		else sprite.spriteName = "weapon_icon" + item;
	}
	/// <summary>
	/// A level of -1 tints the sprite white. Any other level indexes PlayerData.WEAPON_COLOR_TABLE,
	/// so it must lie within that table.
	/// </summary>
	public static void change_color_level( GameObject obj, int level ){
		if( level == -1 ){
			Ngui_Lib.change_color( obj, Color.white );
		} else {
			Ngui_Lib.change_color( obj, PlayerData.WEAPON_COLOR_TABLE[level] );
		}
	}

	/// <summary>
	/// Repaints every visible slot from PlayerData: the 12 drop icons, both 18-slot pages, and the
	/// skill stars. It then repositions the equipped marker. It is called after every selection,
	/// cancel, swap and page change, so screen state is always rebuilt from data and never patched.
	/// </summary>
	void Reset_Icon(){

        // Clearing the drag state also drops any red selection tint, because the repaint below
        // resets each colour.
        drag_flg = false;
        drag_icon_spr.SetActiveRecursively( false );
        
        int no;
		int contents;
		int type, level;
		for( no = 0; no < DROP_ITEM_BOX_MAX; no++ ){
			contents = pl_data.weapon_dropbox_Contents_Get( no );
			type = pl_data.weapon_getType( contents );
			level = pl_data.weapon_getLevel( contents );
			change_icon( drop_item_icon_spr[no], type );
			change_color_level( drop_item_icon_spr[no], level );
		}
		
		for( no = 0; no < WEAPON_SELECT_DISP_NUM; no++ ){
			// Page 0 reads boxes 0 to 17 and page 1 reads boxes 18 to 35.
			contents = pl_data.weapon_box_Contents_Get( WEAPON_SELECT_DISP_NUM * 0 + no );
			type = pl_data.weapon_getType( contents );
			level = pl_data.weapon_getLevel( contents );
			change_icon( weapon_icon_spr[no], type );
			change_color_level( weapon_icon_spr[no], level );
		}
		for( no = 0; no < WEAPON_SELECT_DISP_NUM; no++ ){
			contents = pl_data.weapon_box_Contents_Get( WEAPON_SELECT_DISP_NUM * 1 + no );
			type = pl_data.weapon_getType( contents );
			level = pl_data.weapon_getLevel( contents );
			change_icon( weapon_icon_spr2[no], type );
			change_color_level( weapon_icon_spr2[no], level );
		}
		// Stars show how many of the eight skill entries are nonzero, capped at the three star
		// sprites. Two nonzero entries light two stars; four light three.
		for( no = 0; no < DROP_ITEM_BOX_MAX; no++ ){
			contents = pl_data.weapon_dropbox_Contents_Get( no );
			int skill_num = 0;
			if(contents != -1){
				int[] table = pl_data.weapon_getTable( contents );
				for( int n = 0; n < 8; n++ ){
					if( table[n + 2] != 0 ) skill_num++;				
				}
			}
			for( int n = 0; n < 3; n++ ){
				if( n < skill_num ) dropitem_skill_icon_spr[no,n].SetActiveRecursively( true );
				else dropitem_skill_icon_spr[no,n].SetActiveRecursively( false );
			}	
		}
		for( no = 0; no < WEAPON_SELECT_DISP_NUM; no++ ){
			contents = pl_data.weapon_box_Contents_Get( no );
			int skill_num = 0;
			if(contents != -1){
				int[] table = pl_data.weapon_getTable( contents );
				for( int n = 0; n < 8; n++ ){
					if( table[n + 2] != 0 ) skill_num++;				
				}
			}
			for( int n = 0; n < 3; n++ ){
				if( n < skill_num ) sub_weapon_skill_icon_spr[0,no,n].SetActiveRecursively( true );
				else sub_weapon_skill_icon_spr[0,no,n].SetActiveRecursively( false );
			}
		}
		for( no = 0; no < WEAPON_SELECT_DISP_NUM; no++ ){
			contents = pl_data.weapon_box_Contents_Get( no + WEAPON_SELECT_DISP_NUM );
			int skill_num = 0;
			if(contents != -1){
				int[] table = pl_data.weapon_getTable( contents );
				for( int n = 0; n < 8; n++ ){
					if( table[n + 2] != 0 ) skill_num++;				
				}
			}
			for( int n = 0; n < 3; n++ ){
				if( n < skill_num ) sub_weapon_skill_icon_spr[1,no,n].SetActiveRecursively( true );
				else sub_weapon_skill_icon_spr[1,no,n].SetActiveRecursively( false );
			}
		}
        Weapon_DispCursor();
	}

	/// <summary>
	/// Repaints only the icons and level colours of both pages, leaving the stars, drag state and
	/// marker as they are.
	/// </summary>
	void Reset_Icon_EquipParts(){

		int no;
		int contents;
		int type, level;
		for( no = 0; no < WEAPON_SELECT_DISP_NUM; no++ ){
			contents = pl_data.weapon_box_Contents_Get( WEAPON_SELECT_DISP_NUM * 0 + no );
			type = pl_data.weapon_getType( contents );
			level = pl_data.weapon_getLevel( contents );
			change_icon( weapon_icon_spr[no], type );
			change_color_level( weapon_icon_spr[no], level );
		}
		for( no = 0; no < WEAPON_SELECT_DISP_NUM; no++ ){
			contents = pl_data.weapon_box_Contents_Get( WEAPON_SELECT_DISP_NUM * 1 + no );
			type = pl_data.weapon_getType( contents );
			level = pl_data.weapon_getLevel( contents );
			change_icon( weapon_icon_spr2[no], type );
			change_color_level( weapon_icon_spr2[no], level );
		}
	}
				
	/// <summary>
	/// A three-step animation driven by IconSwap_Seq. Step 0 creates two temporary icon sprites,
	/// step 1 moves them past each other over one second, and step 2 removes them. The box data has
	/// already been exchanged when the animation starts.
	/// </summary>
	void Update_IconSwap(){
		if( !flg_IconSwap ) return;
		int n;
		float max_time = 1.0f;
		float rate = 0.0f;
		Vector3 pos0, pos1;
		Vector3 new_pos;
		int num;
		switch (IconSwap_Seq) {
			case 0:
				// The copies are created at depth 2 so they draw over the grid icons.
				SwapAnim_Button_spr = new GameObject[2];
				for( n = 0; n < 2; n++ ){
					num = SwapData_Param[n].icon_type;
					new_pos = SwapData_Param[n].pos;
					Debug.Log( "ICON_TYPE " + num );
					SwapAnim_Button_spr[n] = new GameObject();
					if( num == -1 ){
						ngui.create_sprite( SwapAnim_Button_spr[n], "SwapAnim_Button_spr" + n, "weapon_icon_empty", new_pos, 2, Ngui_Lib.POS.CC );
					}else {
						ngui.create_sprite( SwapAnim_Button_spr[n], "SwapAnim_Button_spr" + n, "weapon_icon" + num, new_pos, 2, Ngui_Lib.POS.CC );
					}
				}
				IconSwap_Time = 0.0f;
				IconSwap_Seq++;
				break;
			case 1:
				// The rate runs from 0 to 1 over max_time. At 0.25 s the first copy sits at 0.75 *
				// pos0 + 0.25 * pos1, and the second copy mirrors it.
				rate = IconSwap_Time / max_time;

				pos1 = SwapData_Param[1].pos;
				pos0 = SwapData_Param[0].pos;
				new_pos = pos1 * rate + pos0 * ( 1 - rate );
				SwapAnim_Button_spr[0].transform.localPosition = new_pos;
				pos0 = SwapData_Param[0].pos;
				pos1 = SwapData_Param[1].pos;
				new_pos = pos0 * rate + pos1 * ( 1 - rate );
				SwapAnim_Button_spr[1].transform.localPosition = new_pos;
				IconSwap_Time += Time.deltaTime;
				// Time is added after positioning, so every frame that draws uses a rate of at
				// most 1.
				if( IconSwap_Time > max_time ){
					IconSwap_Time = 0.0f;
					IconSwap_Seq++;
				}
				break;
			// Reset_Icon repaints from the already exchanged data, so the grid shows the new
			// layout as the copies vanish.
			case 2:
				Destroy( SwapAnim_Button_spr[0] );
				Destroy( SwapAnim_Button_spr[1] );
				SwapAnim_Button_spr = null;
                MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
                    Reset_Icon();
				flg_IconSwap = false;
				break;
		}
	}
	
	/// <summary>
	/// True while a slot is selected. check_button does not start a scroll drag while it is set.
	/// </summary>
	bool drag_flg;
	/// <summary>
	/// Only a negative value holds off icon input; each frame then moves it further below zero.
	/// </summary>
	float drag_delay;

	/// <summary>
	/// Seconds left before check_button accepts input again. It is set to 0.5 after a page step and
	/// to 10 on exit.
	/// </summary>
	float delay;

	/// <summary>
	/// A click state machine kept in button_down_cnt. The value 0 means nothing is held, 1 means a
	/// drop slot is held in grap_drop_box_no, and 10 means a weapon box slot is held in
	/// select_item_reverse_mode. A click in the other box exchanges the two; other clicks cancel.
	/// </summary>
	void Operation_WeaopnIcon(){
	
		string camera_name;
		// The ray is cast through "EquipCamera" when that object exists, and through "Camera"
		// otherwise.
		GameObject obj = GameObject.Find( "EquipCamera" );
		if( obj == null ) obj = GameObject.Find( "Camera" );
		camera_name = obj.name;

		string get_tag, get_number;
		string btnName = string.Empty;
	
		if( drag_delay < 0 ){
			drag_delay -= Time.deltaTime;
			return;
		}
		

		if( !Input.GetMouseButtonDown(0) ){
			return;
		}
		
		Vector3 pos = Input.mousePosition;
        pos.x += 15; //中心をレイがとおるように補正
		if( Ngui_Lib.HitRayAndObject( camera_name, pos ) ){
			btnName = Ngui_Lib.HitRayAndObject_Result();
		}		
        if( btnName == string.Empty ) return;
		
		// Slot sprites are named with a 15-character prefix plus an index, for example
		// "drop___icon_spr7", which splits into the tag and "7".
		get_tag = Str_Left( btnName, 15 );
		get_number = Str_Right( btnName, 15 );
		
        Debug.Log( "===== button_down_cnt\t" + button_down_cnt );
		if( get_tag == "drop___icon_spr" ){ //ドロップボックスのアイテム
            int number = int.Parse(get_number);//選択ナンバー
            int contents = pl_data.weapon_dropbox_Contents_Get( number );//選択アイテムコンテンツ（武器ナンバー）
			
			// Nothing held yet. An empty drop slot cannot be picked up; an occupied one is tinted
			// red, its stats are shown and its position is stored as the swap source.
			if(button_down_cnt == 0){
				int box_no = pl_data.weapon_dropbox_Contents_Get( number );//クリック場所ナンバー
				
				if( contents == -1 ){
					button_down_cnt = 0;
					Reset_Icon();
					return; //何もない場所はつかめない
				}
				Reset_Icon();
				Weapon_DispStatus( contents );
				int type = pl_data.weapon_getType( contents );
				change_icon( drag_icon_spr, type );
				
				drag_flg = true;
				drop_box_no = number;
				// Kept apart from drop_box_no because a weapon box click completes the swap
				// against this index.
				grap_drop_box_no = drop_box_no;
				for( int n = 0; n < DROP_ITEM_BOX_MAX; n++ ){
					if( n == grap_drop_box_no ){
						Ngui_Lib.change_color( drop_item_icon_spr[n], Color.red );
						
						SwapData_Param[0].icon_type = type;
						SwapData_Param[0].pos = drop_item_icon_spr[n].transform.localPosition;
						
						break;
					}
				}
				button_down_cnt = 1;
				return;
				
			} else if(button_down_cnt == 1){
				Reset_Icon();
				button_down_cnt = 0;
				return;
				
			} else if(button_down_cnt == 10){	//入れ変え
				int type = pl_data.weapon_getType( contents );//武器タイプ
				
				drag_flg = true;
				drop_box_no = number;
	
				flg_IconSwap = true;
				IconSwap_Seq = 0;
				
				button_down_cnt = 0;
				
				for( int n = 0; n < WEAPON_SELECT_DISP_NUM; n++ ){
					if( n == number ){
						SwapData_Param[1].icon_type = type;
						SwapData_Param[1].pos = drop_item_icon_spr[n].transform.localPosition;

						break;
					}
				}
				MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
				// The drop slot's previous contents go to the held weapon box, and the weapon's
				// previous contents go to the drop slot. Both values are read before either call.
				int selectbox_contents = pl_data.weapon_dropbox_Contents_Get(number);
				int equip_contents = pl_data.weapon_box_Contents_Get(select_item_reverse_mode);
				pl_data.weapon_box_Contents_Swap(select_item_reverse_mode, selectbox_contents);
				pl_data.weapon_dropbox_Contents_Swap(number, equip_contents);
				button_down_cnt = 0;

				return;
			} 
		} else if( get_tag == "weapon_icon_spr" ){	//ウエポンアイテム
            int number = int.Parse(get_number);
			int select_no = number;
            // Both pages use the same sprite names, so the parsed number is the local slot. Adding
            // 18 * page_no turns it into the absolute box index.
            number += WEAPON_SELECT_DISP_NUM * page_no;
            int contents = pl_data.weapon_box_Contents_Get( number );//選択アイテムコンテンツ（武器ナンバー）
			if( contents != -1 ) Weapon_DispStatus( contents );			
	
			int type = pl_data.weapon_getType( contents );//武器タイプ
			change_icon( drag_icon_spr, type );
				
			// A drop slot is held, so this click completes the exchange with weapon box number.
			if(button_down_cnt == 1){
				
				// The equipped weapon can never be moved out of its box; the click cancels
				// instead.
				if( number == pl_data.getPlayerEquipWeapon() ){
					button_down_cnt = 0;
					MySound.Play( MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE );
					Reset_Icon();
					return;
				}
			
				for( int n = 0; n < WEAPON_SELECT_DISP_NUM; n++ ){
					if( n == select_no ){
						SwapData_Param[1].icon_type = type;
						if( page_no == 0 ){
							SwapData_Param[1].pos = weapon_icon_spr[select_no].transform.localPosition;
						} else {
							SwapData_Param[1].pos = weapon_icon_spr2[select_no].transform.localPosition;
						}
						break;
					}
				}
				
				flg_IconSwap = true;
				IconSwap_Seq = 0;
				
				button_down_cnt = 0;
					MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
				int selectbox_contents = pl_data.weapon_dropbox_Contents_Get(grap_drop_box_no);
				int equip_contents = pl_data.weapon_box_Contents_Get(number);
				pl_data.weapon_box_Contents_Swap(number, selectbox_contents);
				pl_data.weapon_dropbox_Contents_Swap(grap_drop_box_no, equip_contents);
				return;
			}else if(button_down_cnt == 10){	//取り消し。
				button_down_cnt = 0;
				MySound.Play( MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE );
				Reset_Icon();
				return;
			}else if(button_down_cnt == 0){	//マウスタッチ
				if( contents == -1 ){
					button_down_cnt = 0;
					Reset_Icon();
					return;
				}
				if( number == pl_data.getPlayerEquipWeapon() ){
					button_down_cnt = 0;
					MySound.Play( MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE );
					Reset_Icon();
					return;
				}
                drag_flg = true;
                drop_box_no = number;
                grap_drop_box_no = drop_box_no;
                for( int n = 0; n < WEAPON_SELECT_DISP_NUM; n++ ){
					if( n == select_no ){
                        SwapData_Param[0].icon_type = type; 
                        // This stores the absolute box index, so the swap in state 10 still hits
                        // the right box.
                        select_item_reverse_mode = grap_drop_box_no;
						if( page_no == 0 ){
							Ngui_Lib.change_color( weapon_icon_spr[n], Color.red );
							SwapData_Param[0].pos = weapon_icon_spr[select_no].transform.localPosition;
						} else {
							Ngui_Lib.change_color( weapon_icon_spr2[n], Color.red );
							SwapData_Param[0].pos = weapon_icon_spr2[select_no].transform.localPosition;
						}
						break;
					}
				}
				button_down_cnt = 10;
				Debug.Log( "button_down_cnt " + grap_drop_box_no + select_item_reverse_mode );
				return;
			}
		}		
	}
	
	int grap_drop_box_no;
	/// <summary>
	/// The selection state read by Operation_WeaopnIcon: 0, 1 or 10.
	/// </summary>
	int button_down_cnt;
	int select_item_reverse_mode;
	int cursor_action_cnt;
			
	void Awake(){
		// pl_data must be set before Start or SetWeapon runs, which is why it is fetched here.
		pl_data = PlayerData.GetInstance();
		call_shop = false;
		shop_script = null;			
	}

	/// <summary>
	/// Changes only z, keeping x and y. Start puts every screen element at z = -10.
	/// </summary>
	void change_ObjectDepth( GameObject obj, float depth ){
		Vector3 pos = obj.transform.localPosition;
		pos.z = depth;
		obj.transform.localPosition = pos;
	}

	/// <summary>
	/// Marks all 40 weapon box slots empty (-1), then places weapon 0 in box 0.
	/// </summary>
	void SetWeaponBox(){
		for( int n = 0; n < 40; n++ ){
			pl_data.weapon_box_Contents_Set( n, -1 );
		}
		pl_data.weapon_box_Contents_Set( 0, 0 );
	}
	
	/// <summary>
	/// Builds the whole screen once. The order matters: the grid offsets are computed first, the
	/// sprites are created, then Reset_Icon paints real contents and Set_SkillParam fills the stat
	/// panel.
	/// </summary>
	void Start () {
        page_change_flg = false;
        page_no = 0;
		seq = 0;
		scene_flg = false;
		delay = 0;
		cursor_action_frame = 0;

		Vector3 scr;
		Vector3 pos;
		float drop_height = -30;
		GameObject ui_object = GameObject.Find( "Interface" );
		
		// Captured before the panel is built, so the stat panel opens on the equipped weapon when
		// it lies on page 0.
		equip_box_no = pl_data.getPlayerEquipWeapon();
		
		ngui = ui_object.AddComponent<Ngui_Lib>();
		ngui.init( "material/result2_info" );
		m_atlas = ngui.get_Atlas();
        Ngui_Lib.Set_AB_Texture ("result2_info");

		float new_x, new_y;
		float tx, ty, px, py;
		float width;
		float height;
		
		UISprite sprite;
		int n;
		
		scr.x = -Screen.width / 2f;
		scr.y = Screen.height / 2f;
		
		float yohaku = -30;

		float drop_object_z = - 10;
		
		drop_item_icon_spr = new GameObject[DROP_ITEM_BOX_MAX];
		weapon_icon_spr = new GameObject[WEAPON_BOX_MAX];
		weapon_icon_spr2 = new GameObject[WEAPON_BOX_MAX];

		button_side = new GameObject[2];
		weapon_param_spr = new GameObject[2];
		weapon_skill_spr = new GameObject[3,4];
		window_dropitem = new GameObject[3];
		window_equipitem = new GameObject[3];

		dropitem_skill_icon_spr = new GameObject[DROP_ITEM_BOX_MAX,3];
		sub_weapon_skill_icon_spr = new GameObject[2,WEAPON_SELECT_DISP_NUM,3];
		int num = WEAPON_TYPE_MAX;
		pos.z = -10;


		float new_y2;
		
		int m;
		float x = 0, y = 0; int no = 0;
		
		// -(64 * 6 / 2) + 64 / 2 = -160, the centre of the left column of a 6-wide grid centred on
		// x = 0.
		WEAPON_SELECT_OFFSET_X = -( WEAPON_SELECT_OFFSET_SIZE * WEAPON_SELECT_SIDE_NUM / 2 );
		WEAPON_SELECT_OFFSET_X += WEAPON_SELECT_OFFSET_SIZE / 2;
		WEAPON_SELECT_OFFSET_Y = 0 + yohaku;
		new_x = WEAPON_SELECT_OFFSET_X;
		
		new_y = WEAPON_SELECT_OFFSET_Y + 200;
		new_y2 = WEAPON_SELECT_OFFSET_SIZE * 2;
		pos.x = 0;
		
		float width_work = 30;
		
		// Each window frame is built from three pieces, top, bottom and a stretched centre, scaled
		// to 500 wide. The centre piece is 140 tall.
		for( m = 0; m < 3; m++ ){
			width = 500;
			height = 40;
			window_dropitem[m] = new GameObject();
			switch( m ){
			case 0:
				pos.y = new_y + width_work + 30;
				ngui.create_sprite( window_dropitem[m], "window_dropitem", "window_top", pos, 0, Ngui_Lib.POS.CC );
				break;
			case 1:
				pos.y = new_y + width_work - new_y2 - 10;
				ngui.create_sprite( window_dropitem[m], "window_dropitem", "window_bottom", pos, 0, Ngui_Lib.POS.CC );
				break;
			case 2:
				pos.y = new_y + width_work - new_y2 * 0.5f + 15;
				ngui.create_sprite( window_dropitem[m], "window_dropitem", "window_center", pos, 0, Ngui_Lib.POS.CC );
				height = 140;
				break;
			};
			window_dropitem[m].transform.localScale = new Vector3( width, height, 0.0f );
			change_ObjectDepth( window_dropitem[m], drop_object_z );			
		}
		message_spr = new GameObject();
		pos.x = 0;
		pos.y = 200;
		ngui.create_sprite( message_spr, "message_spr", "message", pos, 0, Ngui_Lib.POS.CC );
						
		
		new_y = WEAPON_SELECT_OFFSET_Y + 170;
		
		// Drop grid of 6 by 2 cells. Slot 7 sits in column 1, row 1, so x = 64 - 160 = -96 and y =
		// -64 + 140 = 76.
		for( n = 0; n < DROP_ITEM_BOX_MAX; n++ ){
			drop_item_icon_spr[n] = new GameObject();
			pos.x = (n % WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_SIZE + new_x;
			pos.y = -(n / WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_HEIGHT + new_y;
			if( n <= WEAPON_TYPE_MAX ){			
				ngui.create_sprite( drop_item_icon_spr[n], "drop___icon_spr" + n, "weapon_icon" + no, pos, 0, Ngui_Lib.POS.CC ); 
				Ngui_Lib.AddWidgetCollider( drop_item_icon_spr[n] );
			} else {
				ngui.create_sprite( drop_item_icon_spr[n], "drop___icon_spr" + n, "weapon_icon_empty", pos, 0, Ngui_Lib.POS.CC );
			}
			Ngui_Lib.AddWidgetCollider( drop_item_icon_spr[n] );
			change_ObjectDepth( drop_item_icon_spr[n], drop_object_z );
		}
		// Three stars per slot, starting 24 left of and 13 below the slot centre, 18 units apart.
		for( n = 0; n < DROP_ITEM_BOX_MAX; n++ ){
			pos.x = (n % WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_SIZE + new_x - 24;
			pos.y = -(n / WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_HEIGHT + new_y - 13;
			for( m = 0; m < 3; m ++ ){
				dropitem_skill_icon_spr[n,m] = new GameObject();
				ngui.create_sprite( dropitem_skill_icon_spr[n,m], "dropitem_skill_icon_spr" + (n*10 + m), "icon_star", pos, 2, Ngui_Lib.POS.CC );
				pos.x += 18;
			}
		}
		
		pos.x = 0;
		pos.y = WEAPON_SELECT_OFFSET_Y + 55;
		cursor_down_spr = new GameObject();
		ngui.create_sprite( cursor_down_spr, "cursor_down_spr", "cursor_down", pos, 0, Ngui_Lib.POS.CC );	
		change_ObjectDepth( cursor_down_spr, drop_object_z );			
		
		new_x = WEAPON_SELECT_OFFSET_X;
		new_y = WEAPON_SELECT_OFFSET_Y;		

		new_y2 = WEAPON_SELECT_OFFSET_SIZE * 4 - 20;

		width_work = -40;
		// The weapon window uses the same three-piece frame at 442 wide, with a centre piece 240
		// tall.
		for( m = 0; m < 3; m++ ){
			width = 442;
			height = 40;
			window_equipitem[m] = new GameObject();
			switch( m ){
			case 0:
				pos.y = new_y + width_work + 62;
				ngui.create_sprite( window_equipitem[m], "window_equipitem", "window_top", pos, 0, Ngui_Lib.POS.CC );
				break;
			case 1:
				pos.y = new_y + width_work - new_y2 + 20;
				ngui.create_sprite( window_equipitem[m], "window_equipitem", "window_bottom", pos, 0, Ngui_Lib.POS.CC );
				break;
			case 2:
				pos.y = new_y + width_work - new_y2 * 0.5f + 40;
				ngui.create_sprite( window_equipitem[m], "window_equipitem", "window_center", pos, 0, Ngui_Lib.POS.CC );
				height = 240;
				break;
			};
			window_equipitem[m].transform.localScale = new Vector3( width, height, 0.0f );
			change_ObjectDepth( window_equipitem[m], drop_object_z );			
		}
		
		
		new_y = WEAPON_SELECT_OFFSET_Y - 10;
		
		for( n = 0; n < WEAPON_SELECT_DISP_NUM; n++ ){
			weapon_icon_spr[n] = new GameObject();
			pos.x = (n % WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_SIZE + new_x;
			pos.y = -(n / WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_HEIGHT + new_y;
			if( n <= WEAPON_TYPE_MAX ){
				ngui.create_sprite( weapon_icon_spr[n], "weapon_icon_spr" + n, "weapon_icon" + no, pos, 0, Ngui_Lib.POS.CC ); 
				Ngui_Lib.AddWidgetCollider( weapon_icon_spr[n] );
			} else {
				ngui.create_sprite( weapon_icon_spr[n], "weapon_icon_spr" + n, "weapon_icon_empty", pos, 0, Ngui_Lib.POS.CC );
			}
			Ngui_Lib.AddWidgetCollider( weapon_icon_spr[n] );			
			change_ObjectDepth( weapon_icon_spr[n], drop_object_z );
		}
		// Page 1 is created 704 units to the right, off screen until a slide brings it in.
		new_x += WEAPON_SCROLL_OFFSET_X;
		for( n = 0; n < WEAPON_SELECT_DISP_NUM; n++ ){
			weapon_icon_spr2[n] = new GameObject();
			pos.x = (n % WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_SIZE + new_x;
			pos.y = -(n / WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_HEIGHT + new_y;
			if( n <= WEAPON_TYPE_MAX ){
				// These names repeat the page 0 names, so the click handler reads only the local
				// slot and takes the page from page_no.
				ngui.create_sprite( weapon_icon_spr2[n], "weapon_icon_spr" + n, "weapon_icon" + n, pos, 0, Ngui_Lib.POS.CC ); 	
				Ngui_Lib.AddWidgetCollider( weapon_icon_spr2[n] );
			} else {
				ngui.create_sprite( weapon_icon_spr2[n], "weapon_icon_spr" + n, "weapon_icon_empty", pos, 0, Ngui_Lib.POS.CC );
			}
			Ngui_Lib.AddWidgetCollider( weapon_icon_spr2[n] );			
			change_ObjectDepth( weapon_icon_spr2[n], drop_object_z );
		}
		new_x = WEAPON_SELECT_OFFSET_X;
		
		new_y = WEAPON_SELECT_OFFSET_Y - 10;

		for( n = 0; n < WEAPON_SELECT_DISP_NUM; n++ ){
			pos.x = (n % WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_SIZE + new_x - 24;
			pos.y = -(n / WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_HEIGHT + new_y - 13;
			for( m = 0; m < 3; m ++ ){
				sub_weapon_skill_icon_spr[0,n,m] = new GameObject();
				ngui.create_sprite( sub_weapon_skill_icon_spr[0,n,m], "sub_weapon_skill_icon_spr", "icon_star", pos, 2, Ngui_Lib.POS.CC );				
				pos.x += 18;
			}
		}
		new_x += WEAPON_SCROLL_OFFSET_X;
		for( n = 0; n < WEAPON_SELECT_DISP_NUM; n++ ){
			pos.x = (n % WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_SIZE + new_x - 24;
			pos.y = -(n / WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_HEIGHT + new_y - 13;
			for( m = 0; m < 3; m ++ ){
				sub_weapon_skill_icon_spr[1,n,m] = new GameObject();
				ngui.create_sprite( sub_weapon_skill_icon_spr[1,n,m], "sub_weapon_skill_icon_spr", "icon_star", pos, 2, Ngui_Lib.POS.CC );				
				pos.x += 18;
			}
		}

		
		// Slot 1 is only a starting position. Weapon_DispCursor moves the equipped marker during
		// Reset_Icon.
		n = 1;
		weapon_equip_spr = new GameObject();
		pos.x = (n % WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_SIZE + new_x;
		pos.y = -(n / WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_HEIGHT + new_y;
		ngui.create_sprite( weapon_equip_spr, "weapon_equip_spr", "weapon_icon_equip", pos, 1, Ngui_Lib.POS.CC );
		change_ObjectDepth( weapon_equip_spr, drop_object_z );
		
		weapon_cursor_spr = new GameObject();
		pos.x = (n % WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_SIZE + new_x;
		pos.y = -(n / WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_HEIGHT + new_y;
		ngui.create_sprite( weapon_cursor_spr, "weapon_cursor_spr", "weapon_icon_cursor", pos, 1, Ngui_Lib.POS.CC );
		change_ObjectDepth( weapon_cursor_spr, drop_object_z );
		
		drag_icon_spr = new GameObject();
		pos.x = (n % WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_SIZE + new_x;
		pos.y = -(n / WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_HEIGHT + new_y;
		ngui.create_sprite( drag_icon_spr, "drag_icon_spr", "weapon_icon_empty", pos, 1, Ngui_Lib.POS.CC );
		change_ObjectDepth( drag_icon_spr, drop_object_z );
		
		n = 0;
		// The stat panel sits under the grids: name and level at y = -204, and skill rows from
		// -224 downward in steps of 18.
		float param_object_offset_y = -174;
		pos.x = -120;
		pos.y = param_object_offset_y + drop_height;
		weapon_param_spr[0] = new GameObject();
		ngui.create_sprite( weapon_param_spr[0], "weapon_param_spr[0]", "weapon_name0", pos, 0, Ngui_Lib.POS.CC );
		pos.x = 30;
		pos.y = param_object_offset_y + drop_height;
		weapon_param_spr[1] = new GameObject();
		ngui.create_sprite( weapon_param_spr[1], "weapon_param_spr[1]", "weapon_level0", pos, 0, Ngui_Lib.POS.CC );
		pos.y = param_object_offset_y - 20 + drop_height;
		for( n = 0; n < 3; n++ ){
			pos.x = -100;
			weapon_skill_spr[n,0] = new GameObject();
			ngui.create_sprite( weapon_skill_spr[n,0], "weapon_param_spr[0]", "skill_name0", pos, 0, Ngui_Lib.POS.CC );
			pos.x = 14;
			for( m = 1; m < 4; m++ ){
				weapon_skill_spr[n,m] = new GameObject();
				ngui.create_sprite( weapon_skill_spr[n,m], "weapon_param_spr[j]", "num_0", pos, 0, Ngui_Lib.POS.CC );
				pos.x += 15;
			}
			pos.y -= 18;
		}
		
		// Both side buttons share one position and differ only in their right or left anchor.
		pos.x = 0;
		pos.y = -70 + drop_height;
		pos.z = 0;
		button_side[0] = new GameObject();
		ngui.create_sprite( button_side[0], "button_side0", "cursor_right0", pos, 1, Ngui_Lib.POS.R ); 
		Ngui_Lib.AddWidgetCollider( button_side[0] );	
		change_ObjectDepth( button_side[0], drop_object_z );
		pos.x = 0;
		pos.y = -70 + drop_height;
		pos.z = 0;
		button_side[1] = new GameObject();
		ngui.create_sprite( button_side[1], "button_side1", "cursor_left0", pos, 1, Ngui_Lib.POS.L ); 
		Ngui_Lib.AddWidgetCollider( button_side[1] );	
		change_ObjectDepth( button_side[1], drop_object_z );
		
		pos.x = 130;
		pos.y = -200 + drop_height;
		button_next_spr = new GameObject();
		ngui.create_sprite( button_next_spr, "button_next_spr", "button_back", pos, 0, Ngui_Lib.POS.CC );
		Ngui_Lib.AddWidgetCollider( button_next_spr );
		change_ObjectDepth( button_next_spr, drop_object_z);
		
		Ngui_Lib.Create_AnimButton_ParentAtlas( button_next_spr, 0 );
		weapon_scroll_x = 0;
		// Replaces the placeholder sprite names with the real box contents.
		Reset_Icon();

        // Forcing the page change makes Set_SkillParam ignore the 0 and show the equipped weapon's
        // stats.
        page_change_flg = true;
		Set_SkillParam( 0 );
	}
	
	/// <summary>
	/// Hides and then destroys the screen's sprites, then releases the atlas object held by
	/// Ngui_Lib.
	/// </summary>
	void Delete(){
		int n;
		int m;
		bool disp_flg = false;		
		weapon_equip_spr.SetActiveRecursively(disp_flg);
		weapon_cursor_spr.SetActiveRecursively(disp_flg);
		cursor_down_spr.SetActiveRecursively(disp_flg);
		button_next_spr.SetActiveRecursively(disp_flg);		
		message_spr.SetActiveRecursively(disp_flg);		
		
		for( n = 0; n < DROP_ITEM_BOX_MAX; n++ ){
			drop_item_icon_spr[n].SetActiveRecursively(disp_flg);
		}
		for( n = 0; n < WEAPON_SELECT_DISP_NUM; n++ ){
			weapon_icon_spr[n].SetActiveRecursively(disp_flg);
		}
		for( n = 0; n < WEAPON_SELECT_DISP_NUM; n++ ){
			weapon_icon_spr2[n].SetActiveRecursively(disp_flg);
		}
		for( n = 0; n < 2; n++ ){
			button_side[n].SetActiveRecursively(disp_flg);
		}
		weapon_param_spr[0].SetActiveRecursively(disp_flg);
		weapon_param_spr[1].SetActiveRecursively(disp_flg);
		for( n = 0; n < 3; n++ ){
			weapon_skill_spr[n,0].SetActiveRecursively(disp_flg);
			weapon_skill_spr[n,1].SetActiveRecursively(disp_flg);
			weapon_skill_spr[n,2].SetActiveRecursively(disp_flg);
			weapon_skill_spr[n,3].SetActiveRecursively(disp_flg);
		}
		for( n = 0; n < 3; n++ ){
			window_dropitem[n].SetActiveRecursively(disp_flg);
			window_equipitem[n].SetActiveRecursively(disp_flg);
		}
		for( n = 0; n < DROP_ITEM_BOX_MAX; n++ ){
			for( m = 0; m < 3; m ++ ){
				dropitem_skill_icon_spr[n,m].SetActiveRecursively( disp_flg );				
			}
		}
		for( n = 0; n < WEAPON_SELECT_DISP_NUM; n++ ){
			for( m = 0; m < 3; m ++ ){
				sub_weapon_skill_icon_spr[0,n,m].SetActiveRecursively( disp_flg );				
				sub_weapon_skill_icon_spr[1,n,m].SetActiveRecursively( disp_flg );				
			}
		}
		
		Destroy( weapon_equip_spr );
		Destroy( weapon_cursor_spr );
		Destroy( cursor_down_spr );
		Destroy( button_next_spr );
		Destroy( message_spr );		
		for( n = 0; n < 2; n++ ){
			Destroy( button_side[n] );
		}
		
		for( n = 0; n < DROP_ITEM_BOX_MAX; n++ ){
			Destroy( drop_item_icon_spr[n] );
		}
		for( n = 0; n < WEAPON_SELECT_DISP_NUM; n++ ){
			Destroy( weapon_icon_spr[n] );
		}
		for( n = 0; n < WEAPON_SELECT_DISP_NUM; n++ ){
			Destroy( weapon_icon_spr2[n] );
		}
		Destroy( weapon_param_spr[0] );
		Destroy( weapon_param_spr[1] );
		for( n = 0; n < 3; n++ ){
			Destroy( weapon_skill_spr[n,0] );
			Destroy( weapon_skill_spr[n,1] );
			Destroy( weapon_skill_spr[n,2] );
			Destroy( weapon_skill_spr[n,3] );
		}
		for( n = 0; n < 3; n++ ){
			Destroy( window_dropitem[n] );
			Destroy( window_equipitem[n] );
		}
		for( n = 0; n < DROP_ITEM_BOX_MAX; n++ ){
			for( m = 0; m < 3; m ++ ){
				Destroy( dropitem_skill_icon_spr[n,m] );				
			}
		}
		for( n = 0; n < WEAPON_SELECT_DISP_NUM; n++ ){
			for( m = 0; m < 3; m ++ ){
				Destroy( sub_weapon_skill_icon_spr[0,n,m] );				
				Destroy( sub_weapon_skill_icon_spr[1,n,m] );				
			}
		}
	
		ngui.delete_AtlasObj();
	}

	/// <summary>
	/// Handles page steps from the arrow keys and the side buttons, tracks scroll drags, and
	/// handles the back button. While delay is positive each frame only counts it down.
	/// </summary>
	void check_button(){
		if( delay > 0 ){
			delay -= Time.deltaTime;
			return;
		}
        // An arrow key held down repeats one page step every 0.5 s.
        if( UnityEngine.Input.GetKey( KeyCode.LeftArrow ) ) {
            if( page_no == 0 ) return;
            Weapon_Scroll_Wakeup( SCROLL.LEFT );
			delay = 0.5f;
			return;
		}
		if( UnityEngine.Input.GetKey( KeyCode.RightArrow ) ) {
			if( page_no == 1 ) return;
            Weapon_Scroll_Wakeup( SCROLL.RIGHT );			
			delay = 0.5f;
			return;
		}
		
		// The press position is stored in drop_pos only when no icon is being dragged.
		if( !scroll_drag_flg ){
			if( !drag_flg && Input.GetMouseButtonDown(0) ){
				scroll_drag_flg = true;
				drop_pos = Input.mousePosition;
			}
		} else {
			if( Input.GetMouseButtonUp(0) ){
				scroll_drag_flg = false;
			}
		}
		
		if( !Input.GetMouseButtonDown(0) ){
			return;
		}

		string btnName = string.Empty;
		if( Ngui_Lib.HitRayAndObject( "Camera" ) ){
			btnName = Ngui_Lib.HitRayAndObject_Result();
		}
        if( btnName == string.Empty ) return;
		
		// button_side1 is the left arrow, which is shown on page 1; button_side0 is the right
		// arrow, which is shown on page 0.
		if( btnName == "button_side1" ) {
            if( page_no == 0 ) return;

            Weapon_Scroll_Wakeup( SCROLL.LEFT );			
			delay = 0.5f;
			MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
			return;
		} else if( btnName == "button_side0" ) {
			if( page_no == 1 ) return;
            Weapon_Scroll_Wakeup( SCROLL.RIGHT );			
			delay = 0.5f;
			MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
			return;
		} else if( btnName ==  "button_next_spr" ){
			if(call_shop){
				shop_script.set_exit_scene();
			}else{
				ngui_result.set_exit_scene();
			}
			GameManager.Save();
			MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
			delay = 10.0f;
			scene_flg = true;
			Delete();
			Destroy( gameObject );
		}
	}

    /// <summary>
    /// A rightward slide starts at 0.1 rather than 0, because the update multiplies the distance
    /// and 0 would never grow.
    /// </summary>
    void Weapon_Scroll_Wakeup( SCROLL dir ) {
        weapon_scroll_flg = true;
        weapon_scroll_dir = dir;
        if( weapon_scroll_dir == SCROLL.LEFT ) weapon_scroll_x = WEAPON_SCROLL_OFFSET_X;
        if( weapon_scroll_dir == SCROLL.RIGHT ) weapon_scroll_x = 0.1f;
    }
    
    /// <summary>
    /// The slide is frame-based, not time-based. Going right, 0.1 grows by 1.5 each frame and
    /// passes 704 on frame 22. Going left, 704 shrinks by 0.75 each frame and drops below 0.05 on
    /// frame 34.
    /// </summary>
    void Weapon_Scroll_Update() {
        if( !weapon_scroll_flg ) return;
        float offset = 0;
        if( weapon_scroll_dir == SCROLL.RIGHT ) {
            weapon_scroll_x *= 1.5f;
            // At the end point the page number changes, and the stat panel and icons are rebuilt
            // for the new page.
            if( weapon_scroll_x > WEAPON_SCROLL_OFFSET_X ) {
                weapon_scroll_x = WEAPON_SCROLL_OFFSET_X;        
                weapon_scroll_flg = false;

                page_no = 1;
                page_change_flg = true;
                Set_SkillParam( 0 );
                Reset_Icon();
                delay = 0;
            }
            offset = -weapon_scroll_x;
        }
        if( weapon_scroll_dir == SCROLL.LEFT ) {
            weapon_scroll_x *= 0.75f;
            if( weapon_scroll_x < 0.05f ) {
                weapon_scroll_x = 0;        
                weapon_scroll_flg = false;

                page_no = 0;
                page_change_flg = true;
                Set_SkillParam( 0 );
                Reset_Icon();
                delay = 0;
            }
            offset = -weapon_scroll_x;
        }

		int n; int m;
		Vector3 pos;
		// At the end of a slide to the right the offset is -704, so page 1 sits exactly where page
		// 0 was drawn. The grid's base coordinates are therefore always those of the page in view.
		float x = WEAPON_SELECT_OFFSET_X + offset;
		float y = WEAPON_SELECT_OFFSET_Y - 10;
		pos.z = 0;
		for( n = 0; n < WEAPON_SELECT_DISP_NUM; n++ ){
			pos.x = (n % WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_SIZE + x;
			pos.y = -(n / WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_HEIGHT + y;
			weapon_icon_spr[n].transform.localPosition = pos;
			
			pos.x = (n % WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_SIZE + x - 24;
			pos.y = -(n / WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_HEIGHT + y - 13;
			for( m = 0; m < 3; m ++ ){
				sub_weapon_skill_icon_spr[0,n,m].transform.localPosition = pos;				
				pos.x += 18;
			}
		}		
		x += WEAPON_SCROLL_OFFSET_X;
		for( n = 0; n < WEAPON_SELECT_DISP_NUM; n++ ){
			pos.x = (n % WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_SIZE + x;
			pos.y = -(n / WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_HEIGHT + y;
			weapon_icon_spr2[n].transform.localPosition = pos;
				
			pos.x = (n % WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_SIZE + x - 24;
			pos.y = -(n / WEAPON_SELECT_SIDE_NUM) * WEAPON_SELECT_OFFSET_HEIGHT + y - 13;
			for( m = 0; m < 3; m ++ ){
				sub_weapon_skill_icon_spr[1,n,m].transform.localPosition = pos;				
				pos.x += 18;
			}
		}		
	}

	/// <summary>
	/// Shows only the arrow that leads to the other page, and blinks it.
	/// </summary>
	void Page_Cursor_Update(){
		cursor_action_frame += 0.03f;
		if( cursor_action_frame > 2.0f ) cursor_action_frame = 0;
		if( page_no == 1 ) {
			button_side[0].SetActiveRecursively( false );
			button_side[1].SetActiveRecursively( true );
		}
		if( page_no == 0 ) {
			button_side[0].SetActiveRecursively( true );
			button_side[1].SetActiveRecursively( false );
		}
		// A triangle wave from 0 up to 1 and back over 2.0 units. At 0.03 per frame that takes
		// about 67 frames; for example, a frame value of 1.4 gives alpha 0.6.
		float alpha = cursor_action_frame;
		if( alpha > 1.0f ) alpha = 2.0f - alpha;
		if( alpha < 0.0f ) alpha = 0;
		
		Ngui_Lib.change_color_alpha( button_side[0], alpha );
		Ngui_Lib.change_color_alpha( button_side[1], alpha );
	}
		
	void Update () {
        Weapon_Scroll_Update();
		Page_Cursor_Update();
		Update_IconSwap();
		// Clicks are ignored during a slide or a swap, so box data cannot change while icons are
		// still moving.
		if( !weapon_scroll_flg && !flg_IconSwap ){
			Operation_WeaopnIcon();
			check_button();
		}
	}
	/// <summary>
	/// Mouse position recorded when a scroll drag begins.
	/// </summary>
	static Vector3 drop_pos;
}
