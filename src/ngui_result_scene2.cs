/*
 * Builds and runs a Unity NGUI screen for exchanging weapons between a 12-slot drop box and the
 * player's weapon box, which is shown as two pages of 18 icons held in PlayerData. Start creates
 * every sprite through Ngui_Lib into static fields and draws them once with Reset_Icon. Each
 * frame, Update advances the page-scroll animation, blinks the page arrows and steps the icon-swap
 * animation, and it reads taps only while neither animation is running. A first tap picks a source
 * slot (button_down_cnt 1 for a drop slot, 10 for a box slot). A tap on the other box writes the
 * exchange into PlayerData at once and starts the swap animation, whose last step redraws from the
 * new data. The next button runs the exit callback of the shop or of ngui_result, then hides and
 * destroys the sprites and this component's GameObject.
 */
using UnityEngine;

public class ngui_result_scene2 : MonoBehaviour {

	/// <summary>
	/// Direction of a page scroll: RIGHT slides from page 0 to page 1, LEFT slides back to page 0.
	/// </summary>
	enum SCROLL {
		LEFT,
		RIGHT,
	}

	private static UIAtlas	m_atlas;
	private static GameObject	Panel_Object;
	private static int			seq;
	private static float			offset_screen_x;
	/// <summary>
	/// Set true when the next button is pressed, just before the screen tears itself down;
	/// get_SceneFlg exposes it.
	/// </summary>
	private	bool			scene_flg;
	private	PlayerData		pl_data;
	/// <summary>
	/// Static one-shot flag: while true, the next Set_SkillParam ignores its argument and shows the
	/// weapon at equip_box_no, or clears the panel if that index is not on the current page.
	/// </summary>
	private	static bool		page_change_flg;
    /// <summary>
    /// Chooses the exit path in check_button: shop_script.set_exit_scene when true,
    /// ngui_result.set_exit_scene otherwise.
    /// </summary>
    private bool call_shop;
    private ngui_shop shop_script;
	private	int		cursor_action_cnt;
	private	Vector3	touch_pos;

	/////　REFERENSE
	static private GameObject[]		drop_item_icon_spr;
	/// <summary>
	/// Three star sprites under each of the 12 drop slots; Set_SkillCount shows one star per
	/// non-zero skill, up to three.
	/// </summary>
	static private GameObject[,]	dropitem_skill_icon_spr;
	/// <summary>
	/// Sprites for page 0 of the weapon box; only the first WEAPON_SELECT_DISP_NUM entries are
	/// created, although the array holds WEAPON_BOX_MAX.
	/// </summary>
	static private GameObject[]		weapon_icon_spr;
	/// <summary>
	/// Sprites for page 1 of the weapon box, laid out WEAPON_SCROLL_OFFSET_X to the right of page 0
	/// and mapped to box indices 18 to 35.
	/// </summary>
	static private GameObject[]		weapon_icon_spr2;
	static private GameObject		weapon_equip_spr;
	static private GameObject		weapon_cursor_spr;
	static private GameObject		plate_weaponget_spr;
	static private GameObject[]		button_side;
    static private GameObject[] weapon_param_spr;
	static private GameObject[,]	weapon_skill_spr;
	/// <summary>
	/// Star sprites under box icons, indexed as [page, slot on page, star].
	/// </summary>
	static private GameObject[, ,]	sub_weapon_skill_icon_spr;
	static private GameObject		button_next_spr;
	static private GameObject		cursor_down_spr;
	static private GameObject		drag_icon_spr;
	static private Ngui_Lib			ngui;
	static private GameObject		message_spr;
	static private GameObject[]		window_dropitem;
	static private GameObject[]		window_equipitem;
	/// <summary>
	/// Current page, 0 or 1; a box slot on screen maps to box index slot + WEAPON_SELECT_DISP_NUM *
	/// page_no.
	/// </summary>
	static private int				page_no;
	static private int				drop_box_no;
	/// <summary>
	/// Box index of the equipped weapon, read once in Start; Set_SkillParam uses it to decide what
	/// the panel shows after a page change.
	/// </summary>
	static private int				equip_box_no;
	static private float			cursor_action_frame;
	static private	float	SCREEN_OFFSET_Y = 0.0f;
	static private	int		WEAPON_TYPE_MAX = 11;
	static private	int		WEAPON_BOX_MAX = 40;
	static private	int		DROP_ITEM_BOX_MAX = 12;
	static private	int		WEAPON_SELECT_SIDE_NUM = 6;
	static private	int		WEAPON_SELECT_COLUMN_NUM = 3;
	/// <summary>
	/// Static initializers run in text order, so this sees 6 and 3 and gives 18 icons per page: 6
	/// columns by 3 rows.
	/// </summary>
	static private	int		WEAPON_SELECT_DISP_NUM = WEAPON_SELECT_SIDE_NUM * WEAPON_SELECT_COLUMN_NUM;
	/// <summary>
	/// Start overwrites this with -(64*6/2) + 32 = -160, which centres the six columns at -160,
	/// -96, -32, 32, 96 and 160.
	/// </summary>
	static private	float WEAPON_SELECT_OFFSET_X = 10;
	/// <summary>
	/// Start overwrites this with -30.
	/// </summary>
	static private	float WEAPON_SELECT_OFFSET_Y = -320;
	static private	float WEAPON_SELECT_OFFSET_SIZE = 64;
	static private	float WEAPON_SELECT_OFFSET_HEIGHT = 64;
	/// <summary>
	/// 64 * (6 + 5) = 704: the horizontal gap between the page 0 and page 1 grids, and the end
	/// value of a scroll.
	/// </summary>
	static private	float WEAPON_SCROLL_OFFSET_X = WEAPON_SELECT_OFFSET_SIZE * (WEAPON_SELECT_SIDE_NUM + 5);
	/// <summary>
	/// One end of the swap animation: the icon type and the local position of a slot. Entry 0 is
	/// the first slot tapped and entry 1 is the second.
	/// </summary>
	public	struct	SWAPDATA_PARAM {
		public	int		icon_type;
		public	Vector3	pos;
	};
	/// <summary>
	/// Both entries are filled by Operation_WeaopnIcon before flg_IconSwap is raised, and
	/// Update_IconSwap reads them.
	/// </summary>
	private	SWAPDATA_PARAM[]	SwapData_Param = new SWAPDATA_PARAM[2];

	/// <summary>
	/// Scroll state: while weapon_scroll_flg is true, Update ignores taps and Weapon_Scroll_Update
	/// moves both grids by weapon_scroll_x.
	/// </summary>
	private	bool		weapon_scroll_flg;
	private	SCROLL		weapon_scroll_dir;
	private	float		weapon_scroll_x;
	/// <summary>
	/// Set on a mouse press when no slot is picked, and the press position is stored in drop_pos.
	/// </summary>
	private	static		bool		scroll_drag_flg = false;
	/// <summary>
	/// Icon-swap animation state: IconSwap_Seq is the step (0 create, 1 move, 2 finish) and
	/// IconSwap_Time is the 0 to 1 progress of step 1.
	/// </summary>
	private	bool	flg_IconSwap;
	private	float	IconSwap_Time;
	private	int		IconSwap_Seq;
	private	static	float page_update_time = 0;

	/// <summary>
	/// Lets the owner poll whether this screen has finished.
	/// </summary>
	public	bool	get_SceneFlg() {
		return scene_flg;
	}

	/// <summary>
	/// Rebuilds the drop box through PlayerData so that it holds the given weapon, and routes the
	/// exit through the given shop script. Awake resets call_shop, so this must be called after
	/// Awake or the shop route is lost.
	/// </summary>
	public void SetWeapon( ngui_shop script, int weapon ) {
		pl_data.weapon_dropbox_Contents_Init();
		pl_data.weapon_dropbox_Contents_Set( weapon );
		call_shop = true;
		shop_script = script;
	}

	///****************************************************************/
	///* SKILL_PARAM													*/
	///****************************************************************/
	static private void	Set_SkillParamClear()
	{
		// Hides the name and level sprites and every one of the 3 by 4 skill-row sprites, leaving
		// the parameter panel empty.
		weapon_param_spr[0].SetActiveRecursively( false );
		weapon_param_spr[1].SetActiveRecursively( false );
		for( int  i = 0; i < 3; i++ ) {
			for( int  j = 0; j < 4; j++ ) {
	            weapon_skill_spr[i, j].SetActiveRecursively( false );
			}
		}
	}
	/// <summary>
	/// Fills the parameter panel for one weapon: a name sprite chosen by type, a level sprite, then
	/// one row for each non-zero skill among table entries 2 to 9, each row made of a name sprite
	/// and three digit sprites. It ends with Set_SkillCount so the stars match the data. The panel
	/// stays cleared during a scroll, which is why Weapon_Scroll_Update lowers weapon_scroll_flg
	/// before it calls here.
	/// </summary>
	private	void	Set_SkillParam(int weapon_no)
	{
		if( page_change_flg == true) {
			page_change_flg = false;
			// Example: equip_box_no 20 gives 20 / 18 = 1, so the equipped weapon is shown only
			// while page_no is 1.
			if( (equip_box_no/WEAPON_SELECT_DISP_NUM) == page_no ) {
				weapon_no	= pl_data.weapon_box_Contents_Get(equip_box_no);
			} else {
				Set_SkillParamClear();
				return;
			}
		}
		if( weapon_scroll_flg == true ) {
			Set_SkillParamClear();
			return;
		}
		float		height, width;
		int			skill_index;
        UISprite    sprite;
		int			weapon_type	= pl_data.weapon_getType(weapon_no);
		int			weapon_level	= pl_data.weapon_getLevel(weapon_no);
		// Entries 0 and 1 of the table are not read here; entries 2 to 9 hold skill values, where
		// 0 means the skill is absent.
		int[]		weapon_table	= pl_data.weapon_getTable(weapon_no);
        sprite = (UISprite)weapon_param_spr[0].GetComponent("UISprite");
        sprite.spriteName = "weapon_name" + weapon_type;
        sprite = (UISprite)weapon_param_spr[1].GetComponent("UISprite");
        sprite.spriteName = "weapon_level" + weapon_level;
		skill_index = 0;
		weapon_param_spr[0].SetActiveRecursively(true);
		weapon_param_spr[1].SetActiveRecursively(true);

        // All rows are hidden first so that rows left from a weapon with more skills do not stay
        // on screen.
        for( int  i = 0; i < 3; i++ ) {
            for( int  j = 0; j < 4; j++ ) {
            weapon_skill_spr[i, j].SetActiveRecursively(false);
            }
        }
		// skill_index counts the rows used and i is the table slot; the two differ when a slot is
		// zero. Example: skills only in slots 1 and 4 fill rows 0 and 1, named skill_name1 and
		// skill_name4.
		for( int  i = 0; i < 8; i++ ) {
			int		skill = weapon_table[i + 2];
			if (skill == 0) continue;
			for( int  j = 0; j < 4; j++ ) {
	            weapon_skill_spr[skill_index, j].SetActiveRecursively( true );
			}
            sprite = (UISprite) weapon_skill_spr[skill_index, 0].GetComponent( "UISprite" );
			sprite.spriteName = "skill_name" + i;
			// Skill name sprites have different sizes, so each one is scaled to its outer width
			// and height in the atlas.
			height = (float) ( m_atlas.GetSprite( sprite.spriteName ).outer.height);
			width = (float) ( m_atlas.GetSprite( sprite.spriteName ).outer.width);
			weapon_skill_spr[skill_index, 0].transform.localScale = new Vector3( width, height, 0.0f );

			// The value is split into three decimal digits. Example: 125 gives num_1, num_2 and
			// num_5, and 7 gives num_0, num_0 and num_7.
			int	skill_value = skill;
			int	skill_value_100 = skill_value / 100;
            sprite = (UISprite)weapon_skill_spr[skill_index, 1].GetComponent("UISprite");
            sprite.spriteName = "num_" + skill_value_100;
			skill_value %= 100;
			int	skill_value_10 = skill_value / 10;
            sprite = (UISprite)weapon_skill_spr[skill_index, 2].GetComponent("UISprite");
            sprite.spriteName = "num_" + skill_value_10;
			skill_value %= 10;
			int	skill_value_1 = skill_value;
            sprite = (UISprite)weapon_skill_spr[skill_index, 3].GetComponent("UISprite");
            sprite.spriteName = "num_" + skill_value_1;
            skill_index++;
		}
		Set_SkillCount();
	}
	/// <summary>
	/// Shows star icons for all 12 drop slots and both pages of box slots. Each slot shows as many
	/// stars as its weapon has non-zero skill entries, up to three; for example, 4 skills show 3
	/// stars, and an empty slot (-1) shows none.
	/// </summary>
	private	void	Set_SkillCount()
	{
		int		i, j, skill;
		int		skill_count, weapon_no;
		int[]	weapon_table;
		for( i = 0; i < DROP_ITEM_BOX_MAX; i++ ) {
			weapon_no = pl_data.weapon_dropbox_Contents_Get( i );
			skill_count=0;
			if( weapon_no != -1 ) {
				weapon_table = pl_data.weapon_getTable( weapon_no );
				for( j=0;j<8;j++ ) {
					if(weapon_table[j + 2] != 0) {
						skill_count++;
					}
				}
			}
			for( j = 0; j < 3; j++ ) {
				if(j<skill_count){
					dropitem_skill_icon_spr[i, j].SetActiveRecursively( true );
				}else{
					dropitem_skill_icon_spr[i, j].SetActiveRecursively( false );
				}
			}
		}
		// Page 0 covers box indices 0 to 17.
		for( i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
			weapon_no = pl_data.weapon_box_Contents_Get( i );
			skill_count=0;
			if( weapon_no != -1 ) {
				weapon_table = pl_data.weapon_getTable( weapon_no );
				for( j=0;j<8;j++ ) {
					skill = weapon_table[j + 2];
					if( skill != 0) {
						skill_count++;
					}
				}
			}
			for( j = 0; j < 3; j++ ) {
				if(j<skill_count){
					sub_weapon_skill_icon_spr[0, i, j].SetActiveRecursively( true );
				}else{
					sub_weapon_skill_icon_spr[0, i, j].SetActiveRecursively( false );
				}
			}
		}
		// Page 1 covers box indices 18 to 35, so its loop adds WEAPON_SELECT_DISP_NUM to i.
		for( i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
			weapon_no = pl_data.weapon_box_Contents_Get( i + WEAPON_SELECT_DISP_NUM );
			skill_count=0;
			if( weapon_no != -1 ) {
				weapon_table = pl_data.weapon_getTable( weapon_no );
				for( j=0;j<8;j++ ) {
					skill = weapon_table[j + 2];
					if( skill != 0) {
						skill_count++;
					}
				}
			}
			for( j = 0; j < 3; j++ ) {
				if(j<skill_count){
					sub_weapon_skill_icon_spr[1, i, j].SetActiveRecursively( true );
				}else{
					sub_weapon_skill_icon_spr[1, i, j].SetActiveRecursively( false );
				}
			}
		}
	}

    /// <summary>
    /// Wrapper that sends the tapped weapon to the parameter panel.
    /// </summary>
    private void Weapon_DispStatus(int item_contents)
    {
        Set_SkillParam(item_contents);
    }

	///****************************************************************/
	///* CURSOR_DISP													*/
	///****************************************************************/
	private	void Weapon_DispCursor()
	{
		// Places the equip marker over the equipped weapon's grid cell when that weapon is on the
		// current page, and hides it otherwise; the selection cursor sprite is hidden in both
		// cases. The position uses the grid's resting coordinates and does not include a scroll
		// offset.
		Vector3	vec;
		float height, width;
		height = WEAPON_SELECT_OFFSET_SIZE;
		width = WEAPON_SELECT_OFFSET_HEIGHT;

		float		val_x;
		float		val_y;
		int			offset_y;
		offset_y = 0;

		int i = equip_box_no;
		int j;
		int		equip_weapon = pl_data.getPlayerEquipWeapon();
		// Example on page 0 with equip_weapon 8: i = 8, j = 1, x = (8 % 6) * 64 - 160 = -32, y =
		// -64 - 30 - 10 = -104.
		if( equip_weapon/WEAPON_SELECT_DISP_NUM == page_no ) {
			val_x = WEAPON_SELECT_OFFSET_X;
			val_y = WEAPON_SELECT_OFFSET_Y;
			i = equip_weapon;
			i -= WEAPON_SELECT_DISP_NUM*page_no;
			j = i / WEAPON_SELECT_SIDE_NUM;
			val_x = ((float)(i % WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_SIZE + (val_x);
			val_y = -((float)j) * WEAPON_SELECT_OFFSET_HEIGHT + (val_y) - 10.0f;
			vec = new Vector3( val_x, val_y, 0 );
			weapon_equip_spr.transform.localPosition = vec;
			weapon_equip_spr.SetActiveRecursively( true );
		} else {
			weapon_equip_spr.SetActiveRecursively( false );
		}
		weapon_cursor_spr.SetActiveRecursively(false);
	}
	///****************************************************************/
	///* STATUS														*/
	///****************************************************************/
	private	void Weapon_Status_EquipItem( int no )
	{
	}

	///****************************************************************/
	///* CHECK_BUTTON													*/
	///****************************************************************/
	static public	string	Str_Left( string stTarget, int iLength )
	{
		// Returns the first iLength characters, or the whole string when it is shorter. For a hit
		// name such as weapon_icon_spr12 with length 15 it returns the prefix weapon_icon_spr.
		if( iLength <= stTarget.Length ) {
			//文字列の左index=0から指定された文字数分を返します
			return stTarget.Substring( 0, iLength );
		}
		return stTarget;
	}
	/// <summary>
	/// Returns everything from index iLength to the end, not the last iLength characters; for
	/// weapon_icon_spr12 with length 15 it returns 12. A string shorter than iLength comes back
	/// whole.
	/// </summary>
	static public	string	Str_Right( string stTarget, int iLength )
	{
		if( iLength <= stTarget.Length ) {
			//文字列の指定されたindex番目から最後までの文字列を返します
			return stTarget.Substring( iLength );
		}
		return stTarget;
	}

	/// <summary>
	/// True only when the box slot holds a weapon (not -1) and that slot is not the equipped one.
	/// </summary>
	private	bool	check_equip_item( int select_no )
	{
		int	item;
		item = pl_data.weapon_box_Contents_Get( select_no );
		if( item == -1 ) return false;
		if( select_no==pl_data.getPlayerEquipWeapon() ) return false;
		return (true);
	}
	/// <summary>
	/// True when the drop slot holds a weapon, that is, when its content is not -1.
	/// </summary>
	private	bool	check_drop_item( int select_no )
	{
		int	item;
		item = pl_data.weapon_dropbox_Contents_Get( select_no );
        if( item == -1 ) return false;
        return (true);
	}
	/// <summary>
	/// drag_flg is true while a slot is picked, which stops check_button from starting a press-drag
	/// record; Reset_Icon clears it.
	/// </summary>
	private	bool	drag_flg;
	private	float	drag_delay;
	/// <summary>
	/// Cooldown in seconds for check_button: page changes set 0.5, the exit sets 10, and a finished
	/// scroll sets 0.
	/// </summary>
	private	float	delay;
	/// <summary>
	/// Index of the first-picked slot: a drop-box index after a drop pick, or a full box index
	/// after a box pick.
	/// </summary>
	private	int		grap_drop_box_no;

	/// <summary>
	/// Shows the empty icon for -1 and weapon_icon plus the number for any other type.
	/// </summary>
	private void change_icon( GameObject obj, int item ) {

        UISprite sprite = (UISprite)obj.GetComponent("UISprite");
		if( item == -1 ) {
			sprite.spriteName = "weapon_icon_empty";
		} else {
			sprite.spriteName = "weapon_icon" + item;
		}
	}
	/// <summary>
	/// Tints an icon by weapon level through PlayerData.WEAPON_COLOR_TABLE, and white for -1. It
	/// also clears the red pick tint, because Reset_Icon calls it for every slot.
	/// </summary>
	public	static void change_color_level( GameObject obj, int level ) {
		if( level == -1 ){
			Ngui_Lib.change_color( obj, Color.white );
		}else{
			Ngui_Lib.change_color( obj, PlayerData.WEAPON_COLOR_TABLE[level] );
		}
	}

	/// <summary>
	/// Ends any pick: it clears drag_flg, hides the drag icon, and redraws all 12 drop icons and 36
	/// box icons from PlayerData. Then it refreshes the equip marker and the star counts. For an
	/// empty slot the -1 weapon number goes straight to weapon_getType and weapon_getLevel; the
	/// icon shows empty only when those return -1.
	/// </summary>
	private	void Reset_Icon()
    {
		drag_flg = false;
		drag_icon_spr.SetActiveRecursively( false );
		int		weapon_no;
		int		i;
		int		level, type;

		for( i = 0; i < DROP_ITEM_BOX_MAX; i++ ) {
			weapon_no = pl_data.weapon_dropbox_Contents_Get( i );
			type = pl_data.weapon_getType(weapon_no);
			level = pl_data.weapon_getLevel(weapon_no);
			change_icon( drop_item_icon_spr[i], type );
			change_color_level( drop_item_icon_spr[i], level );
		}
		for( i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
			weapon_no = pl_data.weapon_box_Contents_Get( WEAPON_SELECT_DISP_NUM * 0 + i );
			type = pl_data.weapon_getType(weapon_no);
			level = pl_data.weapon_getLevel(weapon_no);
			change_icon( weapon_icon_spr[i], type );
			change_color_level( weapon_icon_spr[i], level );
		}

		for( i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
			weapon_no = pl_data.weapon_box_Contents_Get( WEAPON_SELECT_DISP_NUM * 1 + i );
			type = pl_data.weapon_getType(weapon_no);
			level = pl_data.weapon_getLevel(weapon_no);
			change_icon( weapon_icon_spr2[i], type );
			change_color_level( weapon_icon_spr2[i], level );
		}
		Weapon_DispCursor();
		Set_SkillCount();
	}
	/// <summary>
	/// Redraws only the two pages of box icons from PlayerData, without touching the drop icons,
	/// the equip marker, the stars or the pick state.
	/// </summary>
	private	void Reset_Icon_EquipParts()
    {
		int		weapon_no;
		int		i;
		int		level, type;

		for( i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
			weapon_no = pl_data.weapon_box_Contents_Get( WEAPON_SELECT_DISP_NUM * 0 + i );
			type = pl_data.weapon_getType(weapon_no);
			level = pl_data.weapon_getLevel(weapon_no);
			change_icon( weapon_icon_spr[i], type );
			change_color_level( weapon_icon_spr[i], level );
		}

		for( i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
			weapon_no = pl_data.weapon_box_Contents_Get( WEAPON_SELECT_DISP_NUM * 1 + i );
			type = pl_data.weapon_getType(weapon_no);
			level = pl_data.weapon_getLevel(weapon_no);
			change_icon( weapon_icon_spr2[i], type );
			change_color_level( weapon_icon_spr2[i], level );
		}
	}
	/// <summary>
	/// Runs one step of the swap animation per frame while flg_IconSwap is set. Step 0 creates two
	/// temporary sprites at the recorded slot positions, step 1 slides each toward the other's
	/// position, and step 2 destroys them and calls Reset_Icon. PlayerData is already exchanged
	/// when the animation starts, so that final redraw shows the new contents.
	/// </summary>
	private void Update_IconSwap() {
		if( flg_IconSwap == false ) return;
		int		i;
		Vector3	vec,vec_b,vec_a;
		int		icon_type;
		float	time_max = 1.0f;
		float	rate = 0.0f;

		switch( IconSwap_Seq ) {
			case	0:
				SwapAnim_Button_spr = new GameObject[2];
				for( i = 0; i < 2; i++ ) {
					icon_type = SwapData_Param[i].icon_type;
					vec = SwapData_Param[i].pos;
Debug.Log( "ICON_TYPE " + icon_type );
					SwapAnim_Button_spr[i] = new GameObject();
					if(icon_type == -1){
						ngui.create_sprite( SwapAnim_Button_spr[i], "SwapAnim_Button_spr" + i, "weapon_icon_empty", vec, 2 );
					}else{
						ngui.create_sprite( SwapAnim_Button_spr[i], "SwapAnim_Button_spr" + i, "weapon_icon" + icon_type, vec, 2 );
					}
				}
				IconSwap_Time = 0;
				IconSwap_Seq++;
				break;
			case	1:
				// Progress grows by a fixed 0.05 each frame and does not use deltaTime, so the
				// slide lasts about 20 frames whatever the frame rate.
				rate = IconSwap_Time / time_max;
				vec_b	= SwapData_Param[1].pos;
				vec_a	= SwapData_Param[0].pos;
				// Linear blend from a to b: rate 0 gives the sprite's own slot and rate 1 gives
				// the other slot, so the two icons cross over.
				vec		= vec_b * rate + vec_a * (1.0f-rate);
				SwapAnim_Button_spr[0].transform.localPosition = vec;
				vec_b	= SwapData_Param[0].pos;
				vec_a	= SwapData_Param[1].pos;
				vec		= vec_b * rate + vec_a * (1.0f-rate);
				SwapAnim_Button_spr[1].transform.localPosition = vec;
				IconSwap_Time += 0.05f;
				if( IconSwap_Time > time_max ) {
					IconSwap_Time = 0;
					IconSwap_Seq++;
				}
				break;
			case	2:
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
	/// The temporary animation pair exists only between step 0 and step 2 of Update_IconSwap.
	/// </summary>
	private GameObject[]			SwapAnim_Button_spr;
	/// <summary>
	/// Pick state: 0 means nothing is picked, 1 means a drop slot is picked and waits for a box
	/// target, 10 means a box slot is picked and waits for a drop target.
	/// </summary>
	private	int		button_down_cnt;
	/// <summary>
	/// Full box index of the slot picked from the weapon box; it is used as the box side of the
	/// exchange when a drop slot is tapped next.
	/// </summary>
	private	int		select_item_reverse_mode;
	static private	Vector3		drop_pos;
	/// <summary>
	/// Handles a tap on a drop or box icon and moves button_down_cnt between its three states. It
	/// identifies the slot by splitting the hit object's name into a 15-character prefix and a
	/// numeric suffix. A completed pair writes the exchange into PlayerData and starts the swap
	/// animation. The equipped slot can never be picked or used as a target, so the equipped weapon
	/// is never moved from this screen.
	/// </summary>
	private void Operation_WeaopnIcon()
	{
		string		tag;
		string		tag_str;
		Vector3		mousePos;
		string		hit_obj_name = string.Empty;

		// Icon handling runs only while drag_delay is zero or above.
		if( drag_delay < 0 ) {
			drag_delay -= Time.deltaTime;
return;
		}
		if( Input.GetMouseButtonDown(0) == false ) {
return;
		}
		mousePos = Input.mousePosition;
		mousePos.x += 15;
		if( Ngui_Lib.HitRayAndObject( "EquipCamera", mousePos ) )
		{
			hit_obj_name = Ngui_Lib.HitRayAndObject_Result();
		}
		if( hit_obj_name == string.Empty ) {
return;
		}
		// Both icon prefixes, drop___icon_spr and weapon_icon_spr, are exactly 15 characters long,
		// so the remainder is the slot number that int.Parse reads.
		tag_str = Str_Left( hit_obj_name,15 );
		tag = Str_Right( hit_obj_name,15 );
		if( tag_str == "drop___icon_spr" ) {
			int			item_no,index;
			index = int.Parse( tag );
			item_no = pl_data.weapon_dropbox_Contents_Get( index );
			// No pick yet: a filled drop slot becomes the source. It is tinted red, its weapon
			// goes to the panel and the drag icon, and its type and position are stored in entry
			// 0. An empty slot only resets the display.
			if( button_down_cnt == 0) {
				item_no = pl_data.weapon_dropbox_Contents_Get( index );
				if( item_no != -1 ) {
					Reset_Icon();
					Weapon_DispStatus( item_no );
					int type = pl_data.weapon_getType( item_no );
					change_icon( drag_icon_spr, type );

					drag_flg = true;
					int drag_index;
					drop_box_no = index;
					grap_drop_box_no = drop_box_no;
					for( drag_index = 0; drag_index < DROP_ITEM_BOX_MAX; drag_index++) {
						if( drag_index == grap_drop_box_no ) {
							Ngui_Lib.change_color( drop_item_icon_spr[drag_index], Color.red );
							SwapData_Param[0].icon_type = type;
							SwapData_Param[0].pos = drop_item_icon_spr[drag_index].transform.localPosition;
							break;
						}
					}
					button_down_cnt = 1;
				} else {
					button_down_cnt = 0;
					Reset_Icon();
				}
			} else if(button_down_cnt == 1 ) {
					Reset_Icon();
				button_down_cnt = 0;
			} else if(button_down_cnt == 10) {
				item_no = pl_data.weapon_dropbox_Contents_Get( index );
				int type = pl_data.weapon_getType( item_no );
				drag_flg = true;
				drop_box_no = index;
				{
					flg_IconSwap = true;
					IconSwap_Seq = 0;
					button_down_cnt = 0;
					// The loop bound is 18, but drop indices run only from 0 to 11, so the loop
					// exits at drop_item_icon_spr[index].
					for( int drag_index = 0; drag_index < WEAPON_SELECT_DISP_NUM; drag_index++) {
						if( drag_index == index ) {
							SwapData_Param[1].icon_type = type;
							SwapData_Param[1].pos = drop_item_icon_spr[drag_index].transform.localPosition;
							break;
						}
					}
						MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
						// Both contents are read before either write, so each slot receives the
						// other's earlier weapon.
						int weapon1 = pl_data.weapon_dropbox_Contents_Get( index );
						int weapon2 = pl_data.weapon_box_Contents_Get( select_item_reverse_mode );
						pl_data.weapon_box_Contents_Swap( select_item_reverse_mode , weapon1 );
						pl_data.weapon_dropbox_Contents_Swap( index , weapon2 );
						button_down_cnt = 0;
				}
			}
		} else if( tag_str == "weapon_icon_spr" ) {
			int                 item_no, index, i, j;
			index = int.Parse( tag );
			j = index;
			index += WEAPON_SELECT_DISP_NUM * page_no;
			item_no = pl_data.weapon_box_Contents_Get( index );
			int type = 0;
			if( item_no != -1 ) {
				Weapon_DispStatus( item_no );
			}
			type = pl_data.weapon_getType( item_no );
			change_icon( drag_icon_spr, type );
			// A drop slot is picked, so this box slot is the target; tapping the equipped slot
			// cancels with the cancel sound instead.
			if( button_down_cnt == 1) {
				if( index == pl_data.getPlayerEquipWeapon() ) {
					button_down_cnt = 0;
					MySound.Play( MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE );
					Reset_Icon();
				} else {
					for( i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
						if( i == j ) {
							SwapData_Param[1].icon_type = type;
							{
								// The animation end point comes from the visible page's sprite,
								// because both pages use the same slot number j.
								if( page_no == 0) {
									SwapData_Param[1].pos = weapon_icon_spr[j].transform.localPosition;
								} else {
									SwapData_Param[1].pos = weapon_icon_spr2[j].transform.localPosition;
								}
							}
							break;
						}
					}
					flg_IconSwap = true;
					IconSwap_Seq = 0;
					button_down_cnt = 0;
					MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
					int tmp, tmp2;
					// The exchange uses the drop index saved in grap_drop_box_no at pick time and
					// the full box index of this tap.
					tmp = pl_data.weapon_dropbox_Contents_Get( grap_drop_box_no );
					tmp2 = pl_data.weapon_box_Contents_Get( index );
					pl_data.weapon_box_Contents_Swap( index , tmp );
					pl_data.weapon_dropbox_Contents_Swap( grap_drop_box_no , tmp2 );
					tmp = pl_data.weapon_dropbox_Contents_Get( grap_drop_box_no );
					tmp2 = pl_data.weapon_box_Contents_Get( index );
				}
			} else if(button_down_cnt == 10 ) {
				button_down_cnt = 0;
				MySound.Play( MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE );
				Reset_Icon();
			} else if( button_down_cnt == 0 ) {
				if( item_no == -1 ) {
					button_down_cnt = 0;
					Reset_Icon();
				} else if( index == pl_data.getPlayerEquipWeapon() ) {
					button_down_cnt = 0;
					MySound.Play( MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE );
					Reset_Icon();
				} else {
					drag_flg = true;
					int drag_index;
					drop_box_no = index;
					grap_drop_box_no = drop_box_no;
					for( drag_index = 0; drag_index < WEAPON_SELECT_DISP_NUM; drag_index++) {
						if( drag_index == j ) {
							SwapData_Param[0].icon_type = type;
							select_item_reverse_mode = grap_drop_box_no;
							if( page_no == 0) {
								Ngui_Lib.change_color( weapon_icon_spr[drag_index], Color.red );
								SwapData_Param[0].pos = weapon_icon_spr[j].transform.localPosition;
							} else {
								Ngui_Lib.change_color( weapon_icon_spr2[drag_index], Color.red );
								SwapData_Param[0].pos = weapon_icon_spr2[j].transform.localPosition;
							}
							break;
						}
					}
					button_down_cnt = 10;
Debug.Log("button_down_cnt "+grap_drop_box_no+select_item_reverse_mode );
				}
			}
		}
	}

	/// <summary>
	/// Awake runs when the component is created and before Start; it caches the PlayerData instance
	/// and sets the exit route to ngui_result by default.
	/// </summary>
	void Awake() {
        pl_data = PlayerData.GetInstance();
		call_shop = false;
		shop_script = null;
	}

	/// <summary>
	/// Builds the whole screen once: it loads the atlas, creates the frames, the drop grid, both
	/// box pages with their stars, the markers, the parameter panel and the buttons, and then draws
	/// them from PlayerData. Layout depends on the rewritten WEAPON_SELECT_OFFSET_X (-160) and
	/// WEAPON_SELECT_OFFSET_Y (-30).
	/// </summary>
	void Start ()
    {
        page_change_flg = false;
		seq					= 0;
		scene_flg			= false;

		delay				= 0.0f;
		cursor_action_frame	= 0;
		page_no	= 0;
		weapon_scroll_x	= 0.0f;

        Vector3 vec;
		vec.z=0.0f;

		// Ngui_Lib is added to the Interface object, and every create_sprite call below goes
		// through it with this atlas.
		GameObject	obj	= GameObject.Find( "Interface" );
		equip_box_no=pl_data.getPlayerEquipWeapon();
		ngui = obj.AddComponent< Ngui_Lib >();
		ngui.init( "material/result2_info" );
		m_atlas	= ngui.get_Atlas();
		Ngui_Lib.Set_AB_Texture( "result2_info" );	//20220810

        UISprite	sprite;
		int i;
		float width, height, vy;
		float center_x = -(float)Screen.width / 2.0f;
		float center_y = (float)Screen.height / 2.0f;
		float offset_y = -30;
		drop_item_icon_spr = new GameObject[DROP_ITEM_BOX_MAX];
		dropitem_skill_icon_spr= new GameObject[DROP_ITEM_BOX_MAX,3];
		weapon_icon_spr = new GameObject[WEAPON_BOX_MAX];
		weapon_icon_spr2 = new GameObject[WEAPON_BOX_MAX];
		button_side = new GameObject[2];
		weapon_param_spr = new GameObject[2];
		weapon_skill_spr = new GameObject[3, 4];
		sub_weapon_skill_icon_spr = new	GameObject[ 2, WEAPON_SELECT_DISP_NUM, 3 ];
		window_dropitem = new GameObject[3];
		window_equipitem = new GameObject[3];

		int		weapon_max = WEAPON_TYPE_MAX;
		int		type;

		type=0;

		// Centres the 6-column grid: -(64 * 6 / 2) + 64 / 2 = -160.
		WEAPON_SELECT_OFFSET_X = -(WEAPON_SELECT_OFFSET_SIZE * WEAPON_SELECT_SIDE_NUM/2);
		WEAPON_SELECT_OFFSET_X += WEAPON_SELECT_OFFSET_SIZE/2;
		WEAPON_SELECT_OFFSET_Y = 0+offset_y;
		center_x	= WEAPON_SELECT_OFFSET_X;
		center_y	= WEAPON_SELECT_OFFSET_Y + 200;

		vy = WEAPON_SELECT_OFFSET_SIZE * 2.0f;

		vec.x = 0.0f;
		float	add_y = 30;
		// Three frame pieces around the drop grid. With center_y 170 and vy 128, the top sits at
		// 230, the bottom at 62, and the centre at 151, stretched to 140 high.
		for( i = 0; i < 3; i++ ) {
			width = 500;
			height = 40;
			window_dropitem[i] = new GameObject();
            switch (i)
            {
                case 0:
					vec.y=center_y+add_y+30;
					ngui.create_sprite( window_dropitem[i], "window_dropitem", "window_top", vec, 0 );
                    break;
                case 1:
					vec.y=center_y+add_y-vy-10;
					ngui.create_sprite( window_dropitem[i], "window_dropitem", "window_bottom", vec, 0 );
                    break;
                case 2:
					vec.y=center_y+add_y-vy/2.0f+15.0f;
					ngui.create_sprite( window_dropitem[i], "window_dropitem", "window_center", vec, 0 );
					height = 140;
                    break;
            }
			window_dropitem[i].transform.localScale = new Vector3( width, height, 0.0f );
		}
		message_spr = new GameObject();
		vec.x=0.0f;
		vec.y=196;
		ngui.create_sprite( message_spr, "message_spr", "message", vec, 0 );
		// Drop grid rows start at y 140 and step down by 64, so 12 slots fill two rows of six.
		center_y	= WEAPON_SELECT_OFFSET_Y+170;
		for( i = 0; i < DROP_ITEM_BOX_MAX; i++ ) {
			drop_item_icon_spr[i] = new GameObject();
			vec.x = ((float)(i % WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_SIZE + center_x;
			vec.y = -((float)(i / WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_HEIGHT + center_y;
			// Slots 0 to 11 start with weapon_icon0 and a halved collider; the others start with
			// the empty icon. Reset_Icon at the end of Start replaces every icon with the real
			// contents.
			if( i <= weapon_max ) {
				type = 0;
				ngui.create_sprite( drop_item_icon_spr[i], "drop___icon_spr" + i, "weapon_icon" + type, vec, 0 );
				Ngui_Lib.AddWidgetCollider( drop_item_icon_spr[i] );
				Ngui_Lib.ChangeWidgetColliderSize( drop_item_icon_spr[i], 0.5f );
			} else {
				ngui.create_sprite( drop_item_icon_spr[i], "drop___icon_spr" + i, "weapon_icon_empty", vec, 0 );
			}
			Ngui_Lib.AddWidgetCollider( drop_item_icon_spr[i] );
		}
		for( i = 0; i < DROP_ITEM_BOX_MAX; i++ ) {
			// Stars sit 24 left of and 13 below each icon centre, 18 apart.
			vec.x = ((float)(i % WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_SIZE + center_x -24;
			vec.y = -((float)(i / WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_HEIGHT + center_y - 13;
			for( int j = 0; j < 3; j++ ) {
				dropitem_skill_icon_spr[i, j] = new GameObject();
				ngui.create_sprite( dropitem_skill_icon_spr[i, j], "dropitem_skill_icon_spr" + (i * 10 + j), "icon_star", vec, 2 );
				vec.x += 18;
			}
		}
		vec.x=0.0f;
		vec.y=WEAPON_SELECT_OFFSET_Y+55;
        cursor_down_spr = new GameObject();
        ngui.create_sprite( cursor_down_spr, "cursor_down_spr", "cursor_down", vec, 0 );
		center_x	= WEAPON_SELECT_OFFSET_X;
		center_y	= WEAPON_SELECT_OFFSET_Y;
		vy = WEAPON_SELECT_OFFSET_SIZE * 4-20;
		offset_y = -40;
		// Three frame pieces around the box grid, with the centre piece stretched to 240 high.
		for( i = 0; i < 3; i++ ) {
			width = 442;
			height = 40;
			window_equipitem[i] = new GameObject();
            switch (i)
            {
                case 0:
					vec.y=center_y+offset_y+55+7;
					ngui.create_sprite( window_equipitem[i], "window_equipitem", "window_top", vec, 0 );
                    break;
                case 1:
					vec.y=center_y+offset_y-vy+20;
					ngui.create_sprite( window_equipitem[i], "window_equipitem", "window_bottom", vec, 0 );
                    break;
                case 2:
					vec.y=center_y+offset_y-vy/2.0f+40;
					ngui.create_sprite( window_equipitem[i], "window_equipitem", "window_center", vec, 0 );
					height = 240;
                    break;
            }
			window_equipitem[i].transform.localScale = new Vector3( width, height, 0.0f );
		}
		// Page 0 rows start at y -40.
		center_y	= WEAPON_SELECT_OFFSET_Y-10;
		for( i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
			weapon_icon_spr[i] = new GameObject();
			vec.x = ((float)(i % WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_SIZE + center_x;
			vec.y = -((float)(i / WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_HEIGHT + center_y;
			if( i <= weapon_max ) {
				type = 0;
				ngui.create_sprite( weapon_icon_spr[i], "weapon_icon_spr" + i, "weapon_icon" + type, vec, 0 );
				Ngui_Lib.AddWidgetCollider( weapon_icon_spr[i] );
				Ngui_Lib.ChangeWidgetColliderSize( weapon_icon_spr[i], 0.5f );
			} else {
				ngui.create_sprite( weapon_icon_spr[i], "weapon_icon_spr" + i, "weapon_icon_empty", vec, 0 );
			}
			Ngui_Lib.AddWidgetCollider( weapon_icon_spr[i] );
		}
		// Page 1 is built 704 to the right of page 0, so it begins off to the side until a scroll
		// brings it in.
		center_x += WEAPON_SCROLL_OFFSET_X;
		for( i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
			weapon_icon_spr2[i] = new GameObject();
			vec.x = ((float)(i % WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_SIZE + center_x;
			vec.y = -((float)(i / WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_HEIGHT + center_y;
			if( i <= weapon_max ) {
				type = i;
				// Page 1 sprites reuse the names weapon_icon_spr0 to weapon_icon_spr17, so a hit
				// on either page yields the same slot number.
				ngui.create_sprite( weapon_icon_spr2[i], "weapon_icon_spr" + i, "weapon_icon" + type, vec, 0 );
				Ngui_Lib.AddWidgetCollider( weapon_icon_spr2[i] );
				Ngui_Lib.ChangeWidgetColliderSize( weapon_icon_spr2[i], 0.5f );
			} else {
				ngui.create_sprite( weapon_icon_spr2[i], "weapon_icon_spr" + i, "weapon_icon_empty", vec, 0 );
			}
			Ngui_Lib.AddWidgetCollider( weapon_icon_spr2[i] );
		}

		center_x = WEAPON_SELECT_OFFSET_X;
		center_y = WEAPON_SELECT_OFFSET_Y-10;
		for( i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
			vec.x = ((float)(i % WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_SIZE + center_x - 24;
			vec.y = -((float)(i / WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_HEIGHT + center_y - 13;
			for( int j = 0; j < 3; j++ ) {
				sub_weapon_skill_icon_spr[0, i, j] = new GameObject();
				ngui.create_sprite( sub_weapon_skill_icon_spr[0, i, j], "sub_weapon_skill_icon_spr", "icon_star", vec, 2 );
				vec.x += 18;
			}
		}
		center_x += WEAPON_SCROLL_OFFSET_X;
		for( i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
			vec.x = ((float)(i % WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_SIZE + center_x - 24;
			vec.y = -((float)(i / WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_HEIGHT + center_y - 13;
			for( int j = 0; j < 3; j++ ) {
				sub_weapon_skill_icon_spr[1, i, j] = new GameObject();
				ngui.create_sprite( sub_weapon_skill_icon_spr[1, i, j], "sub_weapon_skill_icon_spr", "icon_star", vec, 2 );
				vec.x += 18;
			}
		}

		// center_x still includes the page 1 shift here, so these three sprites start at slot 1 of
		// the page 1 layout; Weapon_DispCursor moves the equip marker to its real cell.
		i = 1;
		weapon_equip_spr = new GameObject();
		vec.x = ((float)(i % WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_SIZE + center_x;
		vec.y = -((float)(i / WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_HEIGHT + center_y;
		ngui.create_sprite( weapon_equip_spr, "weapon_equip_spr", "weapon_icon_equip", vec, 1 );
		weapon_cursor_spr = new GameObject();
		vec.x = ((float)(i % WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_SIZE + center_x;
		vec.y = -((float)(i / WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_HEIGHT + center_y - 10;
		ngui.create_sprite( weapon_cursor_spr, "weapon_cursor_spr", "weapon_icon_cursor", vec, 1 );
		drag_icon_spr = new GameObject();
		vec.x = ((float)(i % WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_SIZE + center_x;
		vec.y = -((float)(i / WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_HEIGHT + center_y;
		ngui.create_sprite( drag_icon_spr, "drag_icon_spr", "weapon_icon_empty", vec, 1 );

        // WEPON_PARAM
        i = 0;
        // Parameter panel: name at x -100 and level at x 30, at y -174 - 40 = -214.
        float y_d = -174;
        vec.x = -100;
        vec.y = y_d + offset_y;
        weapon_param_spr[0] = new GameObject();
        ngui.create_sprite(weapon_param_spr[0], "weapon_param_spr[0]", "weapon_name0", vec, 0);
        vec.x = 30;
        vec.y = y_d + offset_y;
        weapon_param_spr[1] = new GameObject();
		ngui.create_sprite( weapon_param_spr[1], "weapon_param_spr[1]", "weapon_level0", vec, 0 );

		vec.y = y_d - 20 + offset_y;
		// Three skill rows 18 apart, each with a name at x -100 and digit sprites at x 14, 29 and
		// 44.
		for( int k = 0; k < 3; k++ ) {
		    vec.x = -100;
			weapon_skill_spr[k, 0] = new GameObject();
			ngui.create_sprite(weapon_skill_spr[k, 0], "weapon_param_spr[0]", "skill_name0", vec, 0);
			vec.x = 14;
			for (int j = 1; j < 4; j++) {
				weapon_skill_spr[k, j] = new GameObject();
				ngui.create_sprite(weapon_skill_spr[k, j], "weapon_param_spr[j]", "num_0", vec, 0);
				vec.x += 15;
			}
			vec.y -= 18;
		}


		//WEAPON_GET
		vec.x = 0;
		// Header plate at the top of the screen, at y 220.
		vec.y = 260+offset_y;
        plate_weaponget_spr = new GameObject();
		ngui.create_sprite( plate_weaponget_spr, "plate_weaponget_spr", "plate_weaponget", vec, 0 );

		vec.x = 130;
		vec.y = -200+offset_y;
		button_next_spr		= new GameObject();
		ngui.create_sprite( button_next_spr, "button_next_spr", "button_next", vec, 2 );
		Ngui_Lib.AddWidgetCollider( button_next_spr );
		Ngui_Lib.Create_AnimButton_ParentAtlas( button_next_spr, 0 );

		// The side arrows are anchored to the right and left edges and pushed to z -2.
		// button_side0 shows the right arrow and leads to page 1.
		vec.x = 0;
		vec.y = -70+offset_y;
		vec.z = -2;
		button_side[0] = new GameObject();
		ngui.create_sprite( button_side[0], "button_side0", "cursor_right0", vec, 1, Ngui_Lib.POS.R );
		Ngui_Lib.AddWidgetCollider( button_side[0] );
		change_ObjectDepth( button_side[0], -2 );

		vec.x = 0;
		vec.y = -70+offset_y;
		vec.z = -2;
		button_side[1] = new GameObject();
		ngui.create_sprite( button_side[1], "button_side1", "cursor_left0", vec, 1, Ngui_Lib.POS.L );
		Ngui_Lib.AddWidgetCollider( button_side[1] );
		change_ObjectDepth( button_side[1], -2 );

		// Drawn once so the icons show the real contents. page_change_flg is then set so that
		// Set_SkillParam ignores its 0 and shows the equipped weapon when it is on page 0.
		Reset_Icon();
		page_change_flg = true;
		Set_SkillParam(0);
	}

	/// <summary>
	/// Changes only the z of the local position, keeping x and y.
	/// </summary>
	private void change_ObjectDepth( GameObject obj, float depth ) {

		Vector3 vec = obj.transform.localPosition;
		vec.z = depth;
		obj.transform.localPosition = vec;
	}

	/// <summary>
	/// Deactivates and then destroys the sprites built in Start, and finally releases the atlas
	/// object through Ngui_Lib.
	/// </summary>
	private void Delete()
    {
		int		i, j;
		bool	flg;

		flg=false;
		plate_weaponget_spr.SetActiveRecursively( flg );
		weapon_equip_spr.SetActiveRecursively( flg );
		weapon_cursor_spr.SetActiveRecursively( flg );
		cursor_down_spr.SetActiveRecursively( flg );
		button_next_spr.SetActiveRecursively( flg );
		message_spr.SetActiveRecursively( flg );
		for( i = 0; i < DROP_ITEM_BOX_MAX; i++ ) {
			drop_item_icon_spr[i].SetActiveRecursively( flg );
		}
		for( i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
			weapon_icon_spr[i].SetActiveRecursively( flg );
		}
		for( i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
			weapon_icon_spr2[i].SetActiveRecursively( flg );
		}
		for( i = 0; i < 2; i++ ) {
    		button_side[i].SetActiveRecursively( flg );
		}
        weapon_param_spr[0].SetActiveRecursively(flg);
        weapon_param_spr[1].SetActiveRecursively(flg);
		for( i = 0; i < 3; i++ ) {
	        weapon_skill_spr[i, 0].SetActiveRecursively(flg);
	        weapon_skill_spr[i, 1].SetActiveRecursively(flg);
	        weapon_skill_spr[i, 2].SetActiveRecursively(flg);
	        weapon_skill_spr[i, 3].SetActiveRecursively(flg);
		}
		for( i = 0; i < 3; i++ ) {
			window_dropitem[i].SetActiveRecursively(flg);
			window_equipitem[i].SetActiveRecursively(flg);
		}
		for( i = 0; i < DROP_ITEM_BOX_MAX; i++ ) {
			for( j = 0; j < 3; j ++) {
				dropitem_skill_icon_spr[i, j].SetActiveRecursively(flg);
			}
		}
		for( i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
			for( j = 0; j < 3; j ++) {
				sub_weapon_skill_icon_spr[0, i, j].SetActiveRecursively(flg);
				sub_weapon_skill_icon_spr[1, i, j].SetActiveRecursively(flg);
			}
		}
		Destroy( plate_weaponget_spr );
		Destroy( weapon_equip_spr );
		Destroy( weapon_cursor_spr );
		Destroy( cursor_down_spr );
		Destroy( button_next_spr );
		Destroy( message_spr );
		for( i = 0; i < 2; i++ ) {
    		Destroy( button_side[i] );
		}
		for( i = 0; i < DROP_ITEM_BOX_MAX; i++ ) {
			Destroy( drop_item_icon_spr[i] );
		}
		for( i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
			Destroy( weapon_icon_spr[i] );
		}
		for( i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
			Destroy( weapon_icon_spr2[i] );
		}
        Destroy(weapon_param_spr[0]);
        Destroy(weapon_param_spr[1]);
		for( i = 0; i < 3; i++ ) {
	        Destroy(weapon_skill_spr[i, 0]);
	        Destroy(weapon_skill_spr[i, 1]);
	        Destroy(weapon_skill_spr[i, 2]);
	        Destroy(weapon_skill_spr[i, 3]);
		}
		for( i = 0; i < 3; i++ ) {
	        Destroy(window_dropitem[i]);
	        Destroy(window_equipitem[i]);
		}
		for( i = 0; i < DROP_ITEM_BOX_MAX; i++ ) {
			for( j = 0; j < 3; j ++) {
				Destroy( dropitem_skill_icon_spr[i, j] );
			}
		}
		for( i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
			for( j = 0; j < 3; j ++) {
				Destroy( sub_weapon_skill_icon_spr[0, i, j] );
				Destroy( sub_weapon_skill_icon_spr[1, i, j] );
			}
		}
		ngui.delete_AtlasObj();
	}

	/// <summary>
	/// Handles page changes from the arrow keys or the side buttons, and the next button, after the
	/// delay cooldown runs out. It sees the same click as Operation_WeaopnIcon but hit-tests at the
	/// plain mouse position.
	/// </summary>
	void check_button()
    {

		if( delay > 0 ) {
			delay -= Time.deltaTime;
			return;
		}

		// The arrow keys are read while held, so the 0.5-second delay keeps one press from
		// stepping every frame. Each direction stops at its last page.
		if( Input.GetKey (KeyCode.LeftArrow) ) { 
			if( page_no == 0 ) {
				return;
			}
			Weapon_Scroll_Wakeup( SCROLL.LEFT );
			delay = 0.5f;
			return;
		}
		if( Input.GetKey (KeyCode.RightArrow) ) { 
			if( page_no == 1 ) {
				return;
			}
			Weapon_Scroll_Wakeup( SCROLL.RIGHT );
			delay = 0.5f;
			return;
		}

		// A press is recorded only when no slot is picked.
		if( scroll_drag_flg == false ) {
			if( drag_flg == false ) {
				if( Input.GetMouseButtonDown(0) ) {
					scroll_drag_flg = true;
					drop_pos = Input.mousePosition;
				}
			}
		}

		if( Input.GetMouseButtonDown(0) == false ) {
			return;
		}
		string		hit_obj_name = string.Empty;
		if( Ngui_Lib.HitRayAndObject( "EquipCamera" ) )
		{
			hit_obj_name=Ngui_Lib.HitRayAndObject_Result();
		}
		if( hit_obj_name == string.Empty ) {
			return;
		}
		// button_side0 moves right to page 1 and button_side1 moves left to page 0; each is
		// ignored when already on that page.
		if( hit_obj_name == "button_side0" ) {
			if( page_no == 1 ) {
				return;
			}
			Weapon_Scroll_Wakeup( SCROLL.RIGHT );
			delay = 0.5f;
			MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
		}
		if( hit_obj_name == "button_side1" ) {
			if( page_no == 0 ) {
				return;
			}
			Weapon_Scroll_Wakeup( SCROLL.LEFT );
			delay = 0.5f;
			MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
		}
		// Runs the exit callback first, then blocks input with a 10-second delay, raises
		// scene_flg, and tears down the sprites and this GameObject.
		if( hit_obj_name == "button_next_spr" ) {
			if( call_shop == true ) {
				shop_script.set_exit_scene();
			} else {
				ngui_result.set_exit_scene();
			}
			MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
			delay = 10;
			scene_flg = true;
			Delete();
			Destroy( this.gameObject );
		}
	}

	/// <summary>
	/// Starts a scroll without checking page_no; the callers do that. RIGHT grows from 0.1 by 1.5
	/// each frame and passes 704 after about 22 frames; LEFT shrinks from 704 by 0.75 each frame
	/// and drops below 0.05 after about 34 frames.
	/// </summary>
	private void Weapon_Scroll_Wakeup( SCROLL dir ) {
		weapon_scroll_flg = true;
		weapon_scroll_dir = dir;
		if(weapon_scroll_dir == SCROLL.LEFT){
			weapon_scroll_x = WEAPON_SCROLL_OFFSET_X;
		}
		if(weapon_scroll_dir == SCROLL.RIGHT){
			weapon_scroll_x=0.1f;
		}
	}
	/// <summary>
	/// Moves both pages left by weapon_scroll_x each frame: page 0 starts at -160 - weapon_scroll_x
	/// and page 1 sits 704 further right. At the end of a scroll it snaps to the limit, sets
	/// page_no, and refreshes the panel and icons. weapon_scroll_flg is lowered before
	/// Set_SkillParam, since Set_SkillParam clears the panel while a scroll is running.
	/// </summary>
	private void Weapon_Scroll_Update() {
		if( weapon_scroll_flg == false ) return;
		float center_x = 0.0f;
		if(weapon_scroll_dir == SCROLL.RIGHT){
			weapon_scroll_x *= 1.5f;
			if(weapon_scroll_x > WEAPON_SCROLL_OFFSET_X ) {
				weapon_scroll_x = WEAPON_SCROLL_OFFSET_X;
				weapon_scroll_flg = false;
				page_no = 1;
				page_change_flg = true;
				Set_SkillParam(0);
				Reset_Icon();
				// Zero delay lets input resume on the next frame after the scroll ends.
				delay = 0;
			}
			center_x = -weapon_scroll_x;
		}
		if(weapon_scroll_dir == SCROLL.LEFT){
			weapon_scroll_x *= 0.75f;
			if(weapon_scroll_x < 0.05f ) {
				weapon_scroll_x = 0;
				weapon_scroll_flg = false;
				page_change_flg = true;
				page_no = 0;
				Set_SkillParam(0);
				Reset_Icon();
				delay = 0;
			}
			center_x = -weapon_scroll_x;
		}
		center_x += WEAPON_SELECT_OFFSET_X;
		float center_y = WEAPON_SELECT_OFFSET_Y-10;
		Vector3 vec;
		vec.z = 0.0f;
		for( int i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
			vec.x = ((float)(i % WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_SIZE + center_x;
			vec.y = -((float)(i / WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_HEIGHT + center_y;
			weapon_icon_spr[i].transform.localPosition = vec;
			vec.x = ((float)(i % WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_SIZE + center_x - 24;
			vec.y = -((float)(i / WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_HEIGHT + center_y - 13;
			for( int j = 0; j < 3; j++ ) {
				sub_weapon_skill_icon_spr[0, i, j].transform.localPosition = vec;
				vec.x += 18;
			}
		}
		center_x += WEAPON_SCROLL_OFFSET_X;
		for( int i = 0; i < WEAPON_SELECT_DISP_NUM; i++ ) {
			vec.x = ((float)(i % WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_SIZE + center_x;
			vec.y = -((float)(i / WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_HEIGHT + center_y;
			weapon_icon_spr2[i].transform.localPosition = vec;
			vec.x = ((float)(i % WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_SIZE + center_x - 24;
			vec.y = -((float)(i / WEAPON_SELECT_SIDE_NUM)) * WEAPON_SELECT_OFFSET_HEIGHT + center_y - 13;
			for( int j = 0; j < 3; j++ ) {
				sub_weapon_skill_icon_spr[1, i, j].transform.localPosition = vec;
				vec.x += 18;
			}
		}
	}
	/// <summary>
	/// Shows only the arrow that leads to the other page and blinks it: cursor_action_frame rises
	/// by 0.03 each frame and wraps after 2.0, and the fold at 1.0 turns it into alpha 0, then 1,
	/// then 0 over about 67 frames.
	/// </summary>
	public void Page_Cursor_Update() {
		cursor_action_frame += 0.03f;
		if( cursor_action_frame > 2.0f ) {
			cursor_action_frame = 0.0f;
		}
		if( page_no == 1 ) {
			button_side[0].SetActiveRecursively(false);
			button_side[1].SetActiveRecursively(true);
		}
		if( page_no == 0 ) {
			button_side[0].SetActiveRecursively(true);
			button_side[1].SetActiveRecursively(false);
		}
		float val = cursor_action_frame;
		if( val > 1.0f ) {
			val = 2.0f - val;
		}
		if( val < 0.0f ) {
			val = 0.0f;
		}

		Ngui_Lib.change_color_alpha( button_side[0], val );
		Ngui_Lib.change_color_alpha( button_side[1], val );
	}
	/// <summary>
	/// Animations advance every frame, but taps are read only when neither a page scroll nor an
	/// icon swap is running, so no second exchange can start in the middle of one.
	/// </summary>
	void Update () {
		Weapon_Scroll_Update();
		Page_Cursor_Update();
		Update_IconSwap();
		if( (weapon_scroll_flg == false)
		&&	(flg_IconSwap == false) ) {
			Operation_WeaopnIcon();
			check_button();
		}
	}
}
