/*
 * Builds and runs a scrolling credits screen from one NGUI atlas. A title and a back button sit on
 * the fixed "Panel", and nine text-line sprites sit on the clipped "ScrollPanel". init must run
 * first: it creates the sprites and resets the shared static state. update is then called once per
 * frame; it turns the mouse position into a centre-relative y, checks for a back-button hit, and
 * drags the scroll panel. A back hit hides every sprite and sets the flag that exit_result returns
 * to the caller.
 */
using UnityEngine;
using jp.co.lanvivia.ggg.ad;

public class ngui_credit : MonoBehaviour {
    private static GameObject Panel_Object;
    private static GameObject Scroll_Object;
    private static UIAtlas	m_atlas;

	private static Vector3	touch_pos;
	private static bool 	exit_flg;

	private static GameObject title_spr;
	private static GameObject button_back;
	
	/// <summary>
	/// Sizes line_spr and must match the nine entries of the spacing array in init and the sprite
	/// names string_0 to string_8 in the atlas.
	/// </summary>
	private static int		LINE_MAX = 9;
	private static GameObject[] line_spr;


	private static Ngui_Lib ngui;

    private static bool retina_window_flg = false;

	private static bool		drag_flg;			// ドラッグ許可フラグ
	private static float	drag_pos_y;			// ドラッグ座標

    /// <summary>
    /// Total drag distance, clamped to 0..840 (bottom minus top limit); only used to shift the clip
    /// centre slightly as the content moves.
    /// </summary>
    private static float	scroll_offset_work = 0.0f;
    private static float	SCREEN_SCALE = 1.0f;							// 画面スケール


    /// <summary>
    /// Static initialisers run in text order, so SCROLL_LIMIT_TOP is still 0 here; init assigns the
    /// real starting value of -70 before any scrolling happens.
    /// </summary>
    private static float scroll_offset_y = SCROLL_LIMIT_TOP;	// 移動用y座標
    private static float SCROLL_WINDOW_RECT_HEIGHT = 580.0f;	// クリッピング高さ
    private static float	TOUCH_OFFSET_POS = 60.0f;			// タップ判定補正値

    /// <summary>
    /// Content y offset range. The panel moves between -70 and 770, so 840 units of text can pass
    /// through the 580-high clip window.
    /// </summary>
    private static float	SCROLL_LIMIT_TOP = -70.0f;			// スクロール限界値上側
    private static float	SCROLL_LIMIT_BOTTOM = 770.0f;			// スクロール限界値下側

	// 	スプライト初期化＆設定
    public static void init(){
		int i;
		Vector3 vec;

		float w,h;

  		float y;

		float	scrool_y;

		Debug.Log("nguicredit init");

        ngui = new Ngui_Lib();
        ngui.init( "material/credit_atlas" );
        m_atlas = ngui.get_Atlas();

        Ngui_Lib.Set_AB_Texture("credit_atlas");

        Panel_Object = GameObject.Find("Panel");
        Scroll_Object = GameObject.Find("ScrollPanel");

        // Read on every init, so a change in screen scale between visits is picked up.
        SCREEN_SCALE = AdUtilityScript.GetScreenScale();

        TOUCH_OFFSET_POS = 0.0f;

        Debug.Log("SCREEN_SCALE="+SCREEN_SCALE);
        //		スクロール系位置初期化
        scroll_offset_y = SCROLL_LIMIT_TOP;
        // Resetting both offsets matters because all fields are static and keep their values from
        // the previous visit.
        scroll_offset_work = 0.0f;
        //		タッチ情報初期化
        touch_pos.x = 0.0f;
        touch_pos.y = 0.0f;
        touch_pos.z = 0.0f;

        drag_pos_y = 0.0f;
        drag_flg = false;

		w = Screen.width / 2f;
		h = Screen.height / 2f;
		
		
		exit_flg = false;

        line_spr = new GameObject[LINE_MAX];



//		-----------------------------------

 		y = h;

//		背景フレーム
		float title_y = PlayerData.getTitle_OffsetHeight_Top();
		vec.x = 0;
		vec.y = title_y;
        vec.z = 0;
        title_spr = new GameObject();
        ngui.create_sprite(title_spr, "title_spr", "title", vec, 0, Ngui_Lib.POS.TL);

//		戻るボタンスプライト
		vec.x =   0;
		vec.y = title_y;
        vec.z = 0;
        button_back = new GameObject();
        ngui.create_sprite(button_back, "back_button_spr", "back_button", vec, 0, Ngui_Lib.POS.TR);
        Ngui_Lib.AddWidgetCollider(button_back);

		// The first text line's top edge starts at 340; each later line moves down by the gap that
		// follows the line above it.
		y = 400 ;

		y -= 60;
		
		float[] temp = new float[]{ 80, 100, 370, 140, 190, 190, 80, 120, 120 };

		for( i = 0; i < LINE_MAX; i++ ){
			vec.x = 0;
			vec.y = y;

			line_spr[i] = new GameObject();
			// Sprite names are line_spr0..8 and atlas images string_0..8, so the loop index must
			// stay within the atlas's string images.
			create_scroll_sprite( line_spr[i], "line_spr"+i, "string_"+i, vec, 0 );
			// Needed because create_scroll_sprite shifted the sprite right by half its width; this
			// puts every line's centre back on x = 0.
			centering_sprite( line_spr[i] );

			y -= temp[i];
		}

	    // The update flag 1 path only places the panel and clip window once, with no input checks,
	    // so the first frame already shows the top of the credits.
	    drag_scroll( 1 );

		
        AdBannerObserver.Show();

        AdBannerObserver.Enable();
    }

// 	スプライト生成
    private static void create_sprite( GameObject obj, string name, string spr_name, Vector3 vec, int depth ){
        int i;
        float	w,h;
		Vector3 work;

        obj.name = name;
        obj.AddComponent<UISprite>();
        obj.transform.parent = GameObject.Find("Panel").transform;
        obj.layer = LayerMask.NameToLayer( "GUI" );

		UISprite sprite = (UISprite)obj.GetComponent("UISprite");
		sprite.atlas = m_atlas;   
		sprite.spriteName = spr_name;
        sprite.depth = depth;

		obj.transform.position = new Vector3( 0,0,0 );
        h = m_atlas.GetSprite(spr_name).outer.height;
        w = m_atlas.GetSprite(spr_name).outer.width;
		
        obj.transform.localScale = new Vector3( w, h, 0 );

		work.x = vec.x + (w / 2);
		work.y = vec.y - (h / 2);
		work.z = 0;
		obj.transform.localPosition = work;
	}
	    /// <summary>
	    /// Treats vec as the sprite's top-left corner. The scale is set to the atlas outer size in
	    /// pixels, and the position is then moved right by half the width and down by half the
	    /// height. For example, a 200x40 image at (0, 340) ends centred at (100, 320).
	    /// </summary>
	    private static void create_scroll_sprite( GameObject obj, string name, string spr_name, Vector3 vec, int depth ){
        int i;
        float	w, h;
		Vector3 work;

        obj.name = name;
        obj.AddComponent<UISprite>();
        // Needs an object named ScrollPanel in the scene; the SCROLL_GUI layer keeps these sprites
        // apart from the fixed GUI ones.
        obj.transform.parent = GameObject.Find("ScrollPanel").transform;
        obj.layer = LayerMask.NameToLayer( "SCROLL_GUI" );

		UISprite sprite = (UISprite)obj.GetComponent("UISprite");
		sprite.atlas = m_atlas;   
		sprite.spriteName = spr_name;
        sprite.depth = depth;

		obj.transform.position = new Vector3( 0,0,0 );
	    h = m_atlas.GetSprite(spr_name).outer.height;
		w = m_atlas.GetSprite(spr_name).outer.width;

        obj.transform.localScale = new Vector3( w, h, 0 );

		work.x = vec.x + (w / 2);
		work.y = vec.y - (h / 2);
		work.z = 0;

		obj.transform.localPosition = work;
	}


// 	スプライト回り込み（センタリング）
	private static void centering_sprite( GameObject obj ){
		Vector3 work;
	    float w;

		UISprite sprite = (UISprite)obj.GetComponent("UISprite");
		w = m_atlas.GetSprite(sprite.spriteName).outer.width;
		
		work = obj.transform.localPosition;
		// Always yields 0, so the sprite is centred horizontally whatever its width.
		work.x = (w/2) - (w/2);
		obj.transform.localPosition = work;
	}	

// 	スプライト回り込み（カメラ端ぎりぎり）
	private static void aside_left_sprite( GameObject obj ){
		Vector3 work;
	    float w;

		UISprite sprite = (UISprite)obj.GetComponent("UISprite");
		w = m_atlas.GetSprite(sprite.spriteName).outer.width;

		if( retina_window_flg == true ){
			w = w * SCREEN_SCALE * 1.2f;
		}
		w = w * SCREEN_SCALE;

		work = obj.transform.localPosition;
		work.x = -(Screen.width / 2f) + (w/2) + 10;
		obj.transform.localPosition = work;

	}

	private static void Screen_Touch_Ajust( ref Vector3 pos, ref Vector3 scale ){
		pos.x *= SCREEN_SCALE;
		pos.x += Screen.width / 2;

		pos.y -= TOUCH_OFFSET_POS;
		pos.y *= SCREEN_SCALE;

		scale.x *= SCREEN_SCALE;
		scale.y *= SCREEN_SCALE;

		scale.x *= 0.5f;
		scale.y *= 0.5f;
	}

// 	タッチ判定
	private static bool check_touch_button( GameObject obj ){
		bool flg;
		Vector3 scale, pos;

		flg = false;

		scale = obj.transform.localScale;
		pos = obj.transform.localPosition;

		Screen_Touch_Ajust( ref pos, ref scale );


		if( touch_pos.x > (pos.x - scale.x) && touch_pos.x < (pos.x + scale.x) &&
		   	touch_pos.y > (pos.y - scale.y) && touch_pos.y < (pos.y + scale.y) ){
			 flg = true;
		}

		return flg;

	}
	
// 	ボタンの判定
	private static void check_button(){
		int i;
		string	str;

		// Uses the press-down frame only, so holding the button triggers the back action once.
		if( Input.GetMouseButtonDown( 0 ) == true ){
			if( Ngui_Lib.HitRayAndObject( "Camera" ) == true ){
				str = Ngui_Lib.HitRayAndObject_Result();

	   			// Matches the object name given to the back button in init, not its atlas image
	   			// name.
	   			if( str == "back_button_spr" ){		// 戻る
	            	MySound.Play(MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE );

					// Sprites are hidden rather than destroyed; the caller is expected to poll
					// exit_result and leave the screen.
					title_spr.SetActiveRecursively( false );
					button_back.SetActiveRecursively( false );
					for( i = 0; i < LINE_MAX; i++ ){
						line_spr[i].SetActiveRecursively( false );
					}

					exit_flg = true;
				}
			}
		}
	}


// 	スクロール
	public static void drag_scroll( int update ){
        UIPanel panel;

        GameObject target = GameObject.Find("ScrollPanel");
		panel = target.GetComponent<UIPanel>();

		// 初期化時１回のみ更新
		if( update == 1 ){
			// The clip centre is set to the negative of the panel offset, so the visible window
			// stays fixed on screen while the content moves.
			target.transform.localPosition = new Vector3( 0.0f, scroll_offset_y, 0.0f );
	        panel.clipRange = new Vector4( 0.0f, (-scroll_offset_y), 0.0f, SCROLL_WINDOW_RECT_HEIGHT );

			return;
		}

		if( Input.GetMouseButton(0) == true ){
            // ドラッグ処理
            if( drag_flg == false ){
                // On the first pressed frame only the anchor is recorded, so the jump from the
                // last touch position does not scroll the content.
                drag_flg = true;
                drag_pos_y = touch_pos.y;
            }else{									// ドラッグ中はスクロール座標を入力座標を用いて加算
                // The content moves with the finger. With the anchor at 100 and the touch now at
                // 130, the offset rises by 30.
                scroll_offset_y -= (drag_pos_y - touch_pos.y);
				scroll_offset_work -= (drag_pos_y - touch_pos.y);

				// Both accumulators are clamped separately: work to 0..840 and the offset to
				// -70..770.
				if( scroll_offset_work < 0.0f ){
					scroll_offset_work = 0.0f;
				}
				if( scroll_offset_work > (SCROLL_LIMIT_BOTTOM-SCROLL_LIMIT_TOP) ){
					scroll_offset_work = (SCROLL_LIMIT_BOTTOM-SCROLL_LIMIT_TOP);
				}
				if( scroll_offset_y > SCROLL_LIMIT_BOTTOM ){
					scroll_offset_y = SCROLL_LIMIT_BOTTOM;
				}
				if( scroll_offset_y < SCROLL_LIMIT_TOP ){
					scroll_offset_y = SCROLL_LIMIT_TOP;
				}
            }
            // Re-anchoring every frame makes each move a per-frame delta rather than a distance
            // from where the press started.
            drag_pos_y = touch_pos.y;


			target.transform.localPosition = new Vector3( 0.0f, scroll_offset_y, 0.0f );
			// The clip centre is pulled back by a small fraction of the total drag, 2% or 2.5%.
			// With work at 400 and the 2.5% branch, the centre is 10 units below -offset.
			if( retina_window_flg == true ){
			    panel.clipRange = new Vector4( 0.0f, (-scroll_offset_y - (scroll_offset_work * 0.02f)), 0.0f, SCROLL_WINDOW_RECT_HEIGHT );
			}else{
			    panel.clipRange = new Vector4( 0.0f, (-scroll_offset_y - (scroll_offset_work * 0.025f)), 0.0f, SCROLL_WINDOW_RECT_HEIGHT );
			}
		}else{
            // Releasing clears the drag state, so the next press re-anchors instead of scrolling
            // by the gap between the two touches.
            drag_flg = false;
		}	

	}


	public static bool exit_result(){
		return exit_flg;
	}

// 	毎フレーム実行アップデート
    public static void update(){
		// Converts the mouse y to be relative to the screen centre; the x value stays in raw
		// pixels and is not used by drag_scroll.
		touch_pos = Input.mousePosition;
		touch_pos.y -= Screen.height / 2;

		// The back check runs before the drag, so a tap on back is handled even though the same
		// press also starts a drag.
		check_button();
        drag_scroll( 0 );
	}
}
