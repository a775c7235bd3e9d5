/*
 * Builds and runs an in-game shop screen out of NGUI sprites. After a frame countdown, Update
 * creates the background, the header buttons, eight goods panels with price digits, two stock
 * counters and a hidden confirmation dialog, then slides the shop panel in from x = 1500.
 * check_button maps a raycast hit name either to opening the dialog or to starting StoreUpdate,
 * which then owns Update until the purchase or restore ends and BuyItem_Setting writes the result
 * to PlayerData. Gacha goods hand control to a gacha prefab and then a weapon-select prefab before
 * the shop resumes. Leaving slides the panel out, destroys the sprites, saves PlayerData and
 * destroys this GameObject.
 */
using UnityEngine;

public class ngui_shop:MonoBehaviour
{
	/// <summary>
	/// The static fields are shared by every instance and outlive it; Set_InterFace reassigns them
	/// each time the shop is built.
	/// </summary>
	private static UIAtlas			m_atlas;

	private static GameObject		Panel_Object;
	
	/// <summary>
	/// Step of the Update state machine: 0 slide in, 1 take clicks, 2 slide out and delete, 3 wait,
	/// 4 save, 5 destroy.
	/// </summary>
	private static int				seq = 0;
	private static float			offset_screen_x;
	private static Ngui_Lib			ngui;

	private static GameObject		btn_restore_spr;
	private static GameObject		bg_spr;
	private static GameObject		title_spr;
	private static GameObject		backbtn_spr;

	private static GameObject[]		window_spr;
	private static GameObject[]		goods_window_spr;
	/// <summary>
	/// For each goods slot: four price digits followed by a yen sprite. The row for
	/// DISABLE_ITEM_INEX is never allocated.
	/// </summary>
	private static GameObject[][]	goods_price_spr;
	/// <summary>
	/// Two rows of five sprites each: two count digits, a separator, then a fixed two-digit
	/// maximum.
	/// </summary>
	private static GameObject[][]	goods_num_spr;

	private static GameObject		conf_window_spr;
	private static GameObject		conf_goods_name_spr;
	private static GameObject[]		conf_button_spr;
	private static GameObject[]		conf_price_spr;
	private static bool				conf_dialog_active = false;	
	/// <summary>
	/// Indexed by goods slot and also by select_no for the dialog. Every value is below 10000, so
	/// Calc_Price's four digit sprites can hold it.
	/// </summary>
	private static int[]			PRICE_TABLE = { 120,120,120,600,3600,120,240,360,480};
	/// <summary>
	/// Every loop skips this slot, so goods_window_spr[5] stays null and no panel or collider
	/// exists for it.
	/// </summary>
	private static int				DISABLE_ITEM_INEX = 5;
	private static int				GOODS_NUM = 9;
	private static GameObject		Object_PanelShop;

	private static float			SCREEN_OFFSET_Y = 0;
	/// <summary>
	/// X offset where the panel starts offscreen; slide-out ends once Scroll_Panel passes it.
	/// </summary>
	private static float			SCREEN_OUT_POS = 1500;
	private static float			Scroll_Panel;
	private static ngui_gacha		gacha_script;
	/// <summary>
	/// While set, Update does nothing but poll the gacha prefab.
	/// </summary>
	private static bool				call_gacha_script = false;

	private bool					scene_gameplay;
	private bool					buy_advertise = false;
	/// <summary>
	/// True once the ad-removal item (index 3) has been applied.
	/// </summary>
	public bool	GetResetScene(){ return( buy_advertise ); }
	private bool					scene_flg = false;
	public bool get_SceneFlg(){ return( scene_flg ); }

	private bool					InitFlg = false;
	/// <summary>
	/// Counted down by 0.1 per Update call, so the delay is measured in frames, not seconds.
	/// </summary>
	private float					InitDelay = 2.0f;	

	/// <summary>
	/// Goods slot chosen for the dialog and purchase, or 999 to mark a restore request for
	/// StoreUpdate.
	/// </summary>
	private int						select_no;
	private bool					exit_flg;

	private bool					m_destroy_flg = false;

	private float					delay;

	private bool					call_weaponselect_script = false;
	/// <summary>
	/// Set through set_exit_scene; Update waits for it before it shows the shop again.
	/// </summary>
	private bool					check_exit_weaponselect_script = false;
	private ngui_weapon_select		weaponselect_script;

	/// <summary>
	/// Changes only the local z, keeping x and y.
	/// </summary>
	private static void change_ObjectDepth( GameObject obj, float depth ){
		Vector3 buf = obj.transform.localPosition;
		buf.z = depth;
		obj.transform.localPosition = buf;
	}

	/// <summary>
	/// Sets the UISprite draw order; the object must carry a UISprite.
	/// </summary>
	private static void change_ObjectGuiDepth( GameObject obj, int depth ){
		UISprite 		_sprite;
		_sprite = (UISprite) obj.GetComponent( "UISprite" );
		_sprite.depth = depth;
	}

	private void Awake(){
		InitFlg = false;
		InitDelay = 2.0f;
	}

	/// <summary>
	/// Adds the sprite helper to the "Interface" object and loads the shop atlas. The sprites
	/// themselves are built later by Update, after InitDelay (reset here to 3.0) runs out.
	/// </summary>
	private void Start(){
		GameObject root = GameObject.Find( "Interface" );
		ngui = root.AddComponent<Ngui_Lib>();
		ngui.init( "material/shop_atlas" );
		m_atlas = ngui.get_Atlas();
		Ngui_Lib.Set_AB_Texture("shop_atlas");
		InitFlg = false;
		InitDelay = 3.0f;
	}

	/// <summary>
	/// Creates every shop sprite and resets the screen state; Update calls it once when the init
	/// countdown ends.
	/// </summary>
	private void Set_InterFace(){
		string		_name;

		// In the "play" scene, Decision_MainParts greys out goods 0 and 5 to 8.
		if( Application.loadedLevelName == "play" ){
			scene_gameplay = true;
		}else{
			scene_gameplay = false;
		}
		

		// Paired with Set_DialogActivece(false) in Update step 4.
		GameManager.Set_DialogActivece( true );

		seq = 0;
		exit_flg = false;
		scene_flg = false;

		Vector3			scale = new Vector3( 0,0,0 );
		Vector3			pos = new Vector3( 0,0,0 );

		GameObject		root = GameObject.Find( "Interface" );
		Object_PanelShop = GameObject.Find( "Panel_Shop" );

		Object_PanelShop.transform.localScale = new Vector3( 1.0f, 0.9f, 1 );


		int				i,j;
		float			interval;
		float			offset,_ofx_interval;
		float			front_y;
		float			dragon_panel;
		float			offset_y_width;
		float			con_cell_w,con_cell_h;

		UISprite		sprite;

		front_y = Screen.width * -0.5f;
		offset_y_width = Screen.height*0.5f;
		

		con_cell_w = 0;
		offset = 0;

		// Price rows are allocated for every slot except the disabled one, so later loops must
		// skip that index as well.
		window_spr = new GameObject[3];
		goods_window_spr = new GameObject[GOODS_NUM];
		goods_price_spr = new GameObject[GOODS_NUM][];
		for( i=0; i<GOODS_NUM; i++ ){
			if( i == DISABLE_ITEM_INEX ){
				continue;
			}
			goods_price_spr[i] = new GameObject[5];
		}
		goods_num_spr = new GameObject[2][];
		for( i=0; i<2; i++ ){
			goods_num_spr[i] = new GameObject[5];
		}
		// Header layout from 550 / 2 - 30: the title and buttons sit at y 225, window top at 240,
		// window bottom at -300.
		float		interval_width = 550;
		offset = -30;

		pos.x = 0;
		pos.y = 0;
		pos.z = 0;
		bg_spr = new GameObject();
		ngui.create_sprite( bg_spr, "bg_spr", "bg_plane", pos, 0, Ngui_Lib.POS.CC );
		// Scaled to 1000 and drawn at 65% alpha as a dim backdrop.
		bg_spr.transform.localScale = new Vector3( 1000, 1000, 0 );
		Ngui_Lib.change_color_alpha( bg_spr, 0.65f );
		change_ObjectDepth( bg_spr, -0.15f );


		pos.x = -100;
		pos.y = interval_width / 2 + offset-20;
		pos.z = 0;
		title_spr = new GameObject();
		ngui.create_sprite( title_spr, "title_spr", "title", pos, 2, Ngui_Lib.POS.CC_SHOP );

		
		pos.x = 180;
		pos.y = interval_width / 2 + offset-20;
		pos.z = 0;
		backbtn_spr = new GameObject();
		ngui.create_sprite( backbtn_spr, "backbtn_spr", "button_back", pos, 2, Ngui_Lib.POS.CC_SHOP );
		Ngui_Lib.AddWidgetCollider( backbtn_spr );

		pos.x = 60;
		pos.y = interval_width / 2 + offset-20;
		pos.z = 0;
		btn_restore_spr = new GameObject();
		ngui.create_sprite( btn_restore_spr, "btn_restore_spr", "btn_restore", pos, 2, Ngui_Lib.POS.CC_SHOP );
		Ngui_Lib.AddWidgetCollider( btn_restore_spr );
		
		Collider 			s_collider;
		BoxCollider			b_collider;
		// The cast assumes AddWidgetCollider gave a BoxCollider; if it did not, b_collider is null
		// and the next line throws.
		s_collider = btn_restore_spr.GetComponent<Collider>();
		b_collider = s_collider as BoxCollider;
		b_collider.size = new Vector3( 1, 1, 1 );

		
		pos.x = 0;
		pos.y = interval_width / 2 + offset-5;
		pos.z = 0;
		window_spr[0] = new GameObject();
		ngui.create_sprite( window_spr[0], "window_spr[0]", "window_top", pos, 1, Ngui_Lib.POS.CC_SHOP );
		change_ObjectDepth( window_spr[0], -0.5f );

		pos.x = 0;
		pos.y = -interval_width / 2 + offset+5;
		window_spr[1] = new GameObject();
		ngui.create_sprite( window_spr[1], "window_spr[1]", "window_bottom", pos, 1, Ngui_Lib.POS.CC_SHOP );
		change_ObjectDepth( window_spr[0], -0.5f );

		float		sx,sy;
		pos.x = 0;
		pos.y = offset;
		window_spr[2] = new GameObject();
		ngui.create_sprite( window_spr[2], "window_spr[0]", "window_center", pos, 1, Ngui_Lib.POS.CC_SHOP );
		sx = 470;
		// The center window stretches to 470 x 506 (550 * 0.92).
		sy = interval_width*0.92f;
		window_spr[2].transform.localScale = new Vector3( sx, sy, 0 );
		change_ObjectDepth( window_spr[0], -0.5f );


		con_cell_h = -60;
		con_cell_w = 100;

		front_y = 88;

		// Goods panels start at y 165 (275 - 30 - 80). The per-item offset is -62.
		pos.y = interval_width / 2 + offset-80;
		offset = -62;

		for( j=0; j<GOODS_NUM; j++ ){
			if( j == DISABLE_ITEM_INEX ){
				continue;
			}
			pos.x = 0;

			goods_window_spr[j] = new GameObject();
			ngui.create_sprite( goods_window_spr[j], "goods_window_spr"+j , "panel_on_"+j, pos, 2, Ngui_Lib.POS.CC_SHOP );

			change_ObjectDepth( goods_window_spr[j], 0.03f );
			Ngui_Lib.AddWidgetCollider( goods_window_spr[j] );
			s_collider = goods_window_spr[j].GetComponent<Collider>();
			b_collider = s_collider as BoxCollider;
			b_collider.size = new Vector3( 1, 1, 1 );


			// Price column x: 88 for Japanese, 120 otherwise. The digits step 16, and the yen
			// sprite gets an extra 20, so in Japanese the digits are at 88 to 136 and the yen at
			// 172.
			if( PlayerData.flg_LanguageJapanese ){
				pos.x = front_y;
			}else{
				pos.x = 120;
			}
			pos.y -= 10;
			for( i=0; i<5; i++ ){
				goods_price_spr[j][i] = new GameObject();
				if( i == 4 ){
					pos.x += 20;
					if( PlayerData.flg_LanguageJapanese ){
						ngui.create_sprite( goods_price_spr[j][i], "goods_price_spr", "num_yen", pos, 3, Ngui_Lib.POS.CC_SHOP );
					}else{
						ngui.create_sprite( goods_price_spr[j][i], "goods_price_spr", "num_yen_space", pos, 3, Ngui_Lib.POS.CC_SHOP );
					}
				}else{
					ngui.create_sprite( goods_price_spr[j][i], "goods_price_spr", "num_d_0", pos, 3, Ngui_Lib.POS.CC_SHOP );
				}
				pos.x += 16;
			}

			pos.y += offset+10;
			// Mode 0 writes the list-style digits; the yen sprite at index 4 is left alone.
			Calc_Price( goods_price_spr[j], PRICE_TABLE[j],0 );
		}

		conf_button_spr = new GameObject[2];
		conf_price_spr = new GameObject[5];

		pos.x = 0;
		pos.y = 0;
		conf_window_spr = new GameObject();
		ngui.create_sprite( conf_window_spr, "conf_window_spr", "dialog", pos, 1, Ngui_Lib.POS.CC_SHOP );
		change_ObjectDepth( conf_window_spr, -0.75f );

		pos.y = 80;
		conf_goods_name_spr = new GameObject();
		ngui.create_sprite( conf_goods_name_spr, "conf_goods_name_spr", "goods_name0" , pos, 2, Ngui_Lib.POS.CC_SHOP );

		// Dialog price digits at x -40, -14, 12, 38, with the yen sprite at 88 (38 + 26 + 24).
		pos.x = -40;	
		pos.y = 40;
		for( i=0; i<4; i++ ){
			conf_price_spr[i] = new GameObject();
			ngui.create_sprite( conf_price_spr[i], "conf_price_spr"+i, "num0", pos, 2, Ngui_Lib.POS.CC_SHOP );
			pos.x += 26;
		}
		pos.x += 24;
		conf_price_spr[4] = new GameObject();
		if( PlayerData.flg_LanguageJapanese ){
			ngui.create_sprite( conf_price_spr[4], "conf_price_spr"+i, "num_yen", pos, 2, Ngui_Lib.POS.CC_SHOP );
		}else{
			ngui.create_sprite( conf_price_spr[4], "conf_price_spr"+i, "num_yen_space", pos, 2, Ngui_Lib.POS.CC_SHOP );
		}

		pos.y = -64;

		pos.x = -130;
		conf_button_spr[0] = new GameObject();
		ngui.create_sprite( conf_button_spr[0], "conf_button_spr[0]", "button_yes", pos, 3, Ngui_Lib.POS.CC_SHOP );
		Ngui_Lib.AddWidgetCollider( conf_button_spr[0] );
		// Yes and No sit at x -130 and 130, y -64. Their object names are what check_button
		// compares against.
		Ngui_Lib.Create_AnimButton_ParentAtlas( conf_button_spr[0], 0 );

		pos.x = 130;
		conf_button_spr[1] = new GameObject();
		ngui.create_sprite( conf_button_spr[1], "conf_button_spr[1]", "button_no", pos, 3, Ngui_Lib.POS.CC_SHOP );
		Ngui_Lib.AddWidgetCollider( conf_button_spr[1] );
		Ngui_Lib.Create_AnimButton_ParentAtlas( conf_button_spr[1], 0 );

		// Count rows at y 117 and 53, each with five sprites 18 apart starting at x 0.
		for( i=0; i<2; i++ ){
			pos.x = 0;	
			if( i == 0 ){
				pos.y = 117;
			}else{
				pos.y = 53;
			}
			for( j=0; j<5; j++ ){
				goods_num_spr[i][j] = new GameObject();
				ngui.create_sprite( goods_num_spr[i][j], "goods_num_spr"+i*j, "num_d_0" , pos, 2, Ngui_Lib.POS.CC_SHOP );
				pos.x += 18;
			}
		}

		conf_dialog_active = false;

		// Starts offscreen; the ScrollWindow(false) call below places the panel there and begins
		// shrinking the offset.
		Scroll_Panel = SCREEN_OUT_POS;

		call_gacha_script = false;

		Disp_MainParts( true );
		ScrollWindow( false );
		Disp_DialogParts( false );
		Update_Goods_Num();
	}


	/// <summary>
	/// Row 0 shows min(5 + ITEM_RECOVERY, 10) against a fixed 10, for example recovery 2 gives "07"
	/// then 10. Row 1 shows min(WEAPON_04UNLOCK + 1, 5) against 05, for example unlock 1 gives
	/// "02".
	/// </summary>
	private void Update_Goods_Num(){
		UISprite 		_sprite;
		int				num, num1;

		num1 = PlayerData.GetInstance().Get( PlayerData.WEAPON_04UNLOCK ) +1;
		num = 5+PlayerData.GetInstance().Get( PlayerData.ITEM_RECOVERY );
		if( num1 >= 5 ){
			num1 = 5;
		}
		if( num >= 10 ){
			num = 10;
		}

		_sprite = (UISprite) goods_num_spr[0][0].GetComponent( "UISprite" );		
		_sprite.spriteName = "num_d_" + num/10;
		_sprite = (UISprite) goods_num_spr[0][1].GetComponent( "UISprite" );		
		_sprite.spriteName = "num_d_" + num%10;
		_sprite = (UISprite) goods_num_spr[0][2].GetComponent( "UISprite" );		
		_sprite.spriteName = "num_d_s";
		_sprite = (UISprite) goods_num_spr[0][3].GetComponent( "UISprite" );		
		_sprite.spriteName = "num_d_1";
		_sprite = (UISprite) goods_num_spr[0][4].GetComponent( "UISprite" );		
		_sprite.spriteName = "num_d_0";

		_sprite = (UISprite) goods_num_spr[1][0].GetComponent( "UISprite" );		
		_sprite.spriteName = "num_d_" + num1/10;
		_sprite = (UISprite) goods_num_spr[1][1].GetComponent( "UISprite" );		
		_sprite.spriteName = "num_d_" + num1%10;
		_sprite = (UISprite) goods_num_spr[1][2].GetComponent( "UISprite" );		
		_sprite.spriteName = "num_d_s";
		_sprite = (UISprite) goods_num_spr[1][3].GetComponent( "UISprite" );		
		_sprite.spriteName = "num_d_0";
		_sprite = (UISprite) goods_num_spr[1][4].GetComponent( "UISprite" );		
		_sprite.spriteName = "num_d_5";
	}

	/// <summary>
	/// Greys out bought goods first, then shows or hides the main sprites. It resets draw depth to
	/// 2 for panels and 3 for digits, so they draw above the windows.
	/// </summary>
	private void Disp_MainParts( bool flg ){
		int				i,j;

		Decision_MainParts();

		title_spr.SetActiveRecursively( flg );
		backbtn_spr.SetActiveRecursively( flg );
		btn_restore_spr.SetActiveRecursively( flg );

		for( i=0; i<3; i++ ){
			window_spr[i].SetActiveRecursively( flg );
		}

		for( i=0; i<GOODS_NUM; i++ ){
			if( i == DISABLE_ITEM_INEX ){
				continue;
			}
			goods_window_spr[i].SetActiveRecursively( flg );
			change_ObjectGuiDepth( goods_window_spr[i], 2 );
			for( j=0; j<5; j++ ){
				goods_price_spr[i][j].SetActiveRecursively( flg );
				change_ObjectGuiDepth( goods_price_spr[i][j], 3 );
			}
		}

		for( i=0; i<2; i++ ){
			 for( j=0; j<5; j++ ){
				goods_num_spr[i][j].SetActiveRecursively( flg );
				change_ObjectGuiDepth( goods_num_spr[i][j], 3 );
			}
		}
		Update_Goods_Num();
	}

	/// <summary>
	/// Switches the panel to its "panel_off_" sprite and disables its collider so it can no longer
	/// be clicked. The null check returns early for the never-created slot 5.
	/// </summary>
	private void Purchased_Item( int panel_no ){
		UISprite 		_sprite;
		int				i;
		float			alpha = 1.0f;

		if( goods_window_spr[panel_no] == null ){
			return;
		}
		_sprite = (UISprite) goods_window_spr[panel_no].GetComponent( "UISprite" );
		_sprite.spriteName = "panel_off_"+panel_no;
		Ngui_Lib.ChangeWidgetCollider( goods_window_spr[panel_no], false );
		Ngui_Lib.change_color_alpha( goods_window_spr[panel_no], alpha );
		for( i=0; i<5; i++ ){
			Ngui_Lib.change_color_alpha( goods_price_spr[panel_no][i], alpha );
		}
	}


	/// <summary>
	/// Items count as bought by PlayerData thresholds: ITEM_INFINITE equal to 5, recovery 5 or
	/// more, weapon unlock 4 or more, ad removal or random unlock nonzero. In the play scene, slots
	/// 0 and 5 to 8 are always disabled.
	/// </summary>
	private void Decision_MainParts(){
		int				count;

		if( scene_gameplay ){
			Purchased_Item( 5 );
			Purchased_Item( 6 );
			Purchased_Item( 7 );
			Purchased_Item( 8 );
			Purchased_Item( 0 );
		}

		count = PlayerData.GetInstance().Get( PlayerData.ITEM_INFINITE );
		if( count == 5 ){
			Purchased_Item( 0 );
		}
		count = PlayerData.GetInstance().Get( PlayerData.ITEM_RECOVERY );
		if( count >= 5 ){
			Purchased_Item( 1 );
		}
		count = PlayerData.GetInstance().Get( PlayerData.WEAPON_04UNLOCK );
		if( count >= 4 ){
			Purchased_Item( 2 );
		}
		count = PlayerData.GetInstance().Get( PlayerData.AD_DELETE );
		if( count != 0 ){
			Purchased_Item( 3 );
		}
		count = PlayerData.GetInstance().Get( PlayerData.RANDOM_00UNLOCK );
		if( count != 0 ){
			Purchased_Item( 4 );
		}
	}

	/// <summary>
	/// Shows or hides the whole confirmation dialog.
	/// </summary>
	private void Disp_DialogParts( bool flg ){
		conf_window_spr.SetActiveRecursively( flg );
		conf_goods_name_spr.SetActiveRecursively( flg );
		for( int i=0; i<5; i++ ){
			conf_price_spr[i].SetActiveRecursively( flg );
		}

		conf_button_spr[0].SetActiveRecursively( flg );
		conf_button_spr[1].SetActiveRecursively( flg );
	}

	/// <summary>
	/// Swaps the main sprites for the dialog. The name sprite is destroyed and recreated instead of
	/// renamed, so it picks up the "goods_name" + select_no art, with "_en" outside Japanese.
	/// </summary>
	private void Conf_Dialog_Wakeup(){
		conf_dialog_active = true;
		Disp_MainParts( false );
		Disp_DialogParts( true );
		Object.Destroy( conf_goods_name_spr );

		UISprite		_sprite;
		Vector3			pos = new Vector3( 0,0,0 );

		pos.x = 0;
		pos.z = 0;
		pos.y  = 80;
		conf_goods_name_spr = new GameObject();
		if( !PlayerData.flg_LanguageJapanese ){
			ngui.create_sprite( conf_goods_name_spr, "conf_goods_name_spr", "goods_name"+select_no+"_en" , pos, 2, Ngui_Lib.POS.CC_SHOP );
		}else{
			ngui.create_sprite( conf_goods_name_spr, "conf_goods_name_spr", "goods_name"+select_no , pos, 2, Ngui_Lib.POS.CC_SHOP );
		}
		Calc_Price( conf_price_spr, PRICE_TABLE[select_no],1 );
	}
	
	/// <summary>
	/// Splits price into thousands, hundreds, tens and units and names each sprite prefix + digit.
	/// For example, 3600 gives 3, 6, 0, 0 and 120 gives 0, 1, 2, 0. Mode 0 uses "num_d_" and any
	/// other mode uses "num".
	/// </summary>
	void Calc_Price( GameObject[] obj, int price, int mode ){
		UISprite 		_sprite;
		int				count = price;
		string			sp_name;

		if( mode == 0 ){
			sp_name = "num_d_";
		}else{
			sp_name = "num";
		}

		_sprite = (UISprite) obj[0].GetComponent( "UISprite" );		
		_sprite.spriteName = sp_name + count/1000;
		count %= 1000;
		_sprite = (UISprite) obj[1].GetComponent( "UISprite" );		
		_sprite.spriteName = sp_name + count/100;
		count %= 100;
		_sprite = (UISprite) obj[2].GetComponent( "UISprite" );		
		_sprite.spriteName = sp_name + count/10;
		count%=10;
		_sprite = (UISprite) obj[3].GetComponent( "UISprite" );		
		_sprite.spriteName = sp_name + count;

	}

	/// <summary>
	/// Deactivates and destroys each sprite created by Set_InterFace, then releases the font and
	/// atlas. After this the static sprite fields refer to destroyed objects until Set_InterFace
	/// runs again.
	/// </summary>
	private void Delete(){
		int				i,j;
		bool			flg = false;

		bg_spr.SetActiveRecursively( flg );
		Object.Destroy( bg_spr );
		title_spr.SetActiveRecursively( flg );
		Object.Destroy( title_spr );
		backbtn_spr.SetActiveRecursively( flg );
		Object.Destroy( backbtn_spr );
		btn_restore_spr.SetActiveRecursively( flg );
		Object.Destroy( btn_restore_spr );

		for( i=0; i<3; i++ ){
			window_spr[i].SetActiveRecursively( flg );
			Object.Destroy( window_spr[i] );
		}

		for( i=0; i<GOODS_NUM; i++ ){
			if( i == DISABLE_ITEM_INEX ){
				continue;
			}
			goods_window_spr[i].SetActiveRecursively( flg );
			Object.Destroy( goods_window_spr[i] );
			for( j=0; j<5; j++ ){
				goods_price_spr[i][j].SetActiveRecursively( flg );
				Object.Destroy( goods_price_spr[i][j] );
			}
		}
		for( i=0; i<2; i++ ){
			 for( j=0; j<5; j++ ){
				Object.Destroy( goods_num_spr[i][j] );
			}
		}

		Object.Destroy( conf_window_spr );
		Object.Destroy( conf_goods_name_spr );
		for( i=0; i<5; i++ ){
			Object.Destroy( conf_price_spr[i] );
		}
		Object.Destroy( conf_button_spr[0] );
		Object.Destroy( conf_button_spr[1] );

		Ngui_Lib.delete_uifont();
		ngui.delete_AtlasObj();
	}

	/// <summary>
	/// Applies an item to PlayerData after a confirmed purchase, or for each restored product when
	/// restore_flg is true. Indices with no case, including -1 from ProductIdToIndex, change
	/// nothing but still refresh the panels.
	/// </summary>
	private void BuyItem_Setting( int index, bool restore_flg = false ){
		int				count;

		switch( index ){
		case	0:	// 00
			// Writes exactly 5, the value Decision_MainParts treats as bought.
			PlayerData.GetInstance().Set( PlayerData.ITEM_INFINITE, 5 );
			break;
		
		case	1:	// 01
			count = PlayerData.GetInstance().Get( PlayerData.ITEM_RECOVERY );
			count++;
			PlayerData.GetInstance().Set( PlayerData.ITEM_RECOVERY, count );
			break;

		case	2:	// 02
			count = PlayerData.GetInstance().Get( PlayerData.WEAPON_04UNLOCK );
			count++;
			PlayerData.GetInstance().Set( PlayerData.WEAPON_04UNLOCK, count );
			break;

		case	3:	// 03
			PlayerData.GetInstance().Set( PlayerData.AD_DELETE, 1 );
			AdBannerObserver.setAdvertisingFlg( false );
			// Read by callers through GetResetScene.
			buy_advertise = true;
			break;

		case	4:	// 04
			PlayerData.GetInstance().Set( PlayerData.RANDOM_00UNLOCK, 1 );
			break;

		case	5:
			break;
		case	6:
			break;
		case	7:
			break;
		case	8:
			break;

		}
		// Gacha items store nothing here. Only a live purchase, not a restore, opens the gacha
		// prefab, with a level of index - 5.
		if( !restore_flg ){
			if( ( index == 5	) || ( index == 6	) || ( index == 7	)  || ( index == 8	) ){
				Disp_DialogParts( false );
				GameObject		prefab_obj = (GameObject) Object.Instantiate( Resources.Load( "material/prefab/Interface_Gacha_prefab"  ) );
				gacha_script = (ngui_gacha) prefab_obj.GetComponent( "ngui_gacha" );
				gacha_script.Set_GachaLevel( index-5 );
				call_gacha_script = true;

				MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
				// Blocks goods clicks while the gacha and weapon-select prefabs run; Update turns
				// them back on afterwards.
				change_ButtonTrigger( false );
			}
		}

		// Re-greys bought panels and redraws the counters so the new PlayerData shows at once.
		Decision_MainParts();
		Update_Goods_Num();
	}

	/// <summary>
	/// Turns the goods panel colliders on or off, skipping the disabled slot.
	/// </summary>
	private void change_ButtonTrigger( bool flg ){
		int				i;

		for( i=0; i<GOODS_NUM; i++ ){
			if( i == DISABLE_ITEM_INEX ){
				continue;
			}
			Ngui_Lib.ChangeWidgetCollider( goods_window_spr[i], flg );
		}
	}

	/// <summary>
	/// Acts only on the frame the mouse button goes down. The name of the hit object picks the
	/// action, and an empty result means nothing was hit.
	/// </summary>
	private void check_button(){
		string		unity_chan_result;

		if( !Input.GetMouseButtonDown(0) ){
			return;
		}
		unity_chan_result = string.Empty;
		Ngui_Lib.HitRayAndObject_ResultClear();
		if( Ngui_Lib.HitRayAndObject( "Camera" ) ){
			unity_chan_result = Ngui_Lib.HitRayAndObject_Result();
		}

		if( unity_chan_result == string.Empty ){
			return;
		}
		Debug.Log( "SHOP RESULT "+unity_chan_result );

		exit_flg = false;
		// While the dialog is open, it is modal: only Yes or No act, and any other hit is ignored.
		if( conf_dialog_active ){
			if( unity_chan_result == "conf_button_spr[0]" ){
				MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
				// Only sets seq_store, so billing starts on the next Update; select_no still holds
				// the chosen slot.
				StartStore();	// Start billing
				Ngui_Lib.HitRayAndObject_ResultClear();
				conf_dialog_active = false;
				Disp_DialogParts( false );
				Disp_MainParts( true );
				return;
			}else if( unity_chan_result == "conf_button_spr[1]" ){
				MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
				Ngui_Lib.HitRayAndObject_ResultClear();
				conf_dialog_active = false;
				Disp_DialogParts( false );
				Disp_MainParts( true );
				return;
			}
			return;
		}

		int				j;

		for( j=0; j<GOODS_NUM; j++ ){
			if( j == DISABLE_ITEM_INEX ){
				continue;
			}
			if( unity_chan_result == "goods_window_spr"+j ){
				MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
				select_no = j;
				Conf_Dialog_Wakeup();
				return;
			}
		}

		// StartStore runs before select_no becomes 999. That order is fine because StoreUpdate
		// reads select_no only on a later Update.
		if( unity_chan_result == "btn_restore_spr" ){
			StartStore();	// Start Restore
			select_no = 999;
			MySound.Play( MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE );
		}else if( unity_chan_result == "backbtn_spr" ){
			MySound.Play( MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE );
			// Step 1 of Update moves to the slide-out step when it sees this flag.
			exit_flg = true;
		}
		
	}

	/// <summary>
	/// Places the panel at the current offset, then updates it, so a change shows on the next call.
	/// Sliding in multiplies by 0.8: from 1500 it drops below 0.1 after 44 calls and snaps to 0.
	/// Sliding out multiplies by 1.4, starting from at least 3, and passes 1500 after 19 calls.
	/// Returns true when the slide has finished.
	/// </summary>
	private bool ScrollWindow( bool flg ){
		bool		flag = false;

		Vector3				window_pos = new Vector3( Scroll_Panel, 0, 0);
		Object_PanelShop.transform.localPosition = window_pos;

		if( !flg ){
			Scroll_Panel *= 0.8f;
			if( Scroll_Panel < 0.1f ){
				Scroll_Panel = 0;
				flag = true;
			}
		}else{
			if( Scroll_Panel < 1.0f ){
				Scroll_Panel = 3.0f;
			}
			Scroll_Panel *= 1.4f;
			if( Scroll_Panel > SCREEN_OUT_POS ){
				flag = true;
			}
		}
		return( flag );
	}

	/// <summary>
	/// True from the end of the slide-out until just before the GameObject is destroyed.
	/// </summary>
	public bool destroy_flg(){ return( m_destroy_flg ); }

	/// <summary>
	/// Sets the flag that Update waits for before it restores the shop after weapon select.
	/// </summary>
	public void set_exit_scene(){ check_exit_weaponselect_script = true; }

	/// <summary>
	/// The checks run in priority order: init countdown, store sequence, gacha, weapon select, then
	/// the seq state machine. Each earlier check returns early while it is active.
	/// </summary>
	private void Update(){
		int				i;

		// From Start's 3.0, the build happens after roughly thirty frames.
		if( !InitFlg ){
			InitDelay -= 0.1f;
			if( InitDelay < 0 ){
				Set_InterFace();
				InitFlg = true;
				InitDelay = 0.1f;
			}else{
				return;
			}
		}

		if( StoreUpdate() ){
			return;
		}

		if( call_gacha_script ){
			if( gacha_script.Check_Exit() ){
				call_gacha_script = false;
				call_weaponselect_script = true;
				// Cleared before the weapon-select prefab exists, so only a set_exit_scene call
				// made after this point ends the wait.
				check_exit_weaponselect_script = false;

				int					get_weapon;

				get_weapon = gacha_script.GetWeapon();

				GameObject		prefab_obj = (GameObject) Object.Instantiate( Resources.Load( "material/prefab/Interface_WeaponSelect_prefab"  ) );
				weaponselect_script = (ngui_weapon_select) prefab_obj.GetComponent( "ngui_weapon_select" );
				weaponselect_script.SetWeapon( this, get_weapon );
				Object_PanelShop.SetActiveRecursively( false );
			}
			return;
		}

		// After weapon select exits, the panel comes back with the dialog hidden and goods clicks
		// re-enabled.
		if( call_weaponselect_script ){
			if( check_exit_weaponselect_script ){
				Object_PanelShop.SetActiveRecursively( true );
				Disp_DialogParts( false );
				change_ButtonTrigger( true );
				call_weaponselect_script = false;
				check_exit_weaponselect_script = false;
			}
			return;
		}

		switch( seq ){
		case	0:
			m_destroy_flg = false;
			if( ScrollWindow( false ) ){
				seq++;
			}
			break;

		case	1:
			check_button();
			if( exit_flg ){
				seq++;
			}
			break;

		case	2:
			if( ScrollWindow( true ) ){
				seq++;
				delay = 0;
				Delete();
				System.GC.Collect();
				m_destroy_flg = true;
				Debug.Log( "SHOP DESTROY 0" );
			}
			break;

		case	3:
			// Waits more than 20 frames after Delete before saving.
			delay++;
			if( delay > 20 ){
				Debug.Log( "SHOP DESTROY 1" );
				seq++;
			}
			break;

		case	4:
			// Saves the purchases and frees the dialog-active state set in Set_InterFace.
			PlayerData.GetInstance().Save();
			GameManager.Set_DialogActivece( false );
			m_destroy_flg = true;
			seq++;
			break;

		case	5:
			Debug.Log( "SHOP DESTROY 2" );
			m_destroy_flg = false;
			Destroy( gameObject );
			break;


		case	1000:
			break;
		case	1010:
			break;

		}
	}

	/// <summary>
	/// True once the shop has been deleted and the post-delete wait is over.
	/// </summary>
	public bool GetExitSeq_Flg(){
		if( seq < 4 ){
			return( false );
		}
		return( true );
	}

	/// <summary>
	/// Store sequence state. 0 means idle, and any other value makes StoreUpdate take over Update.
	/// </summary>
	private int				seq_store = 0;
	private void StartStore(){	seq_store = 1; }
	private string[]		restore_list;

	/// <summary>
	/// Advances the purchase or restore by at most one state per frame. Dialogs wait until IsEnd
	/// reports the player has closed them. It returns true for every nonzero state, including the
	/// frame it finishes, so the rest of Update resumes on the next frame.
	/// </summary>
	private bool StoreUpdate(){
		if( seq_store == 0 ){
			return( false );
		}

		// Finish
		const int ST_FINISH		= 0;

		// Purchase
		const int ST_PURCHASE	= 1;	// Send Purchase request
		const int ST_PUR_STEP	= 5;	// wait for receive
		const int ST_PUR_SUCC	= 6;	// success
		const int ST_PUR_SUC_ST	= 7;	// success & wait for message
		const int ST_PUR_FAIL	= 20;	// fail
		const int ST_PUR_FAI_ST	= 21;	// fail & wait for message

		// Restore
		const int ST_RESTORE	= 10;	// wait for receive
		const int ST_RES_SUCC	= 11;	// success
		const int ST_RES_SUC_ST	= 12;	// success & set data
		const int ST_RES_SUC_FA	= 13;	// success & wait for message
		const int ST_RES_FAIL	= 25;	// fail
		const int ST_RES_FAI_ST	= 26;	// fail & wait for message

		switch( seq_store ){
		case 	ST_PURCHASE:
			int			restore_key = 999;
			if( select_no != restore_key ){
				// Product id and consume flag come from StoreData.ItemData at the same index as
				// the goods slot.
				MonoSingleton<Stg2StoreMan>.instance.Purchase( StoreData.ItemData[select_no].product_id, StoreData.ItemData[select_no].consume );
				seq_store = ST_PUR_STEP;
			}else{
				MonoSingleton<Stg2StoreMan>.instance.Restore();
				seq_store = ST_RESTORE;
			}
			break;
		case	ST_PUR_STEP:
			// Polls until the store stops waiting, then branches on IsResult.
			if( !MonoSingleton<Stg2StoreMan>.instance.IsWait() ){
				if( MonoSingleton<Stg2StoreMan>.instance.IsResult() ){
					seq_store = ST_PUR_SUCC;
				}else{
					seq_store = ST_PUR_FAIL;
				}
			}
			break;

		// Purchase (Success only)
		case	ST_PUR_SUCC:
			MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog( Stg2DialogMan.MES_BUY_SUCCESS, 30.0f );
			seq_store++;
			break;
		case	ST_PUR_SUC_ST:
			if( MonoSingleton<Stg2DialogMan>.instance.IsEnd() ){
				// The item is applied only after the success message is closed.
				BuyItem_Setting( select_no );
				seq_store = ST_FINISH;
			}
			break;
		
		case	ST_RESTORE:
			if( !MonoSingleton<Stg2StoreMan>.instance.IsWait() ){
				if( MonoSingleton<Stg2StoreMan>.instance.IsResult() ){
					seq_store++;
				}else{
					seq_store = ST_RES_FAIL;
				}
			}
			break;

		// Restore (Success only)
		case	ST_RES_SUCC:
			restore_list = MonoSingleton<Stg2StoreMan>.instance.GetRestoreList();
			seq_store++;
			break;
		// Same value as ST_RES_SUC_ST (12). Each restored id is mapped to its slot and applied
		// without launching the gacha.
		case	ST_RES_SUCC+1:
			for( int index=0; index<restore_list.Length; index++ ){
				BuyItem_Setting( ProductIdToIndex( restore_list[index] ), true );
			}
			MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog( Stg2DialogMan.MES_RESTORE_SUCCESS, 30.0f );
			seq_store++;
			break;

		case	ST_RES_SUC_FA:
			if( MonoSingleton<Stg2DialogMan>.instance.IsEnd() ){
				seq_store = ST_FINISH;
			}
			break;


		case	ST_PUR_FAIL:
			MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog( Stg2DialogMan.MES_BUY_FAIL, 30.0f );
			seq_store++;
			break;
		case	ST_PUR_FAI_ST:
			if( MonoSingleton<Stg2DialogMan>.instance.IsEnd() ){
				seq_store = ST_FINISH;
			}
			break;

		case	ST_RES_FAIL:
			MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog( Stg2DialogMan.MES_RESTORE_FAIL, 30.0f );
			seq_store++;
			break;
		case	ST_RES_FAI_ST:
			if( MonoSingleton<Stg2DialogMan>.instance.IsEnd() ){
				seq_store = ST_FINISH;
			}
			break;

		default:break;
		}
		return( true );
	}

	/// <summary>
	/// Linear search over the first 10 StoreData.ItemData entries; the first match wins and an
	/// unknown id gives -1.
	/// </summary>
	private int ProductIdToIndex( string product_id ){
		int			index = -1;

		for( int i=0; i<10; i++ ){
			if( product_id == StoreData.ItemData[i].product_id ){
				index = i;
				break;
			}
		}
		return( index );
	}
}
