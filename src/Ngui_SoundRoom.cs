/*
 * Builds a scrollable sound-room screen of 14 plates, each with a two-digit number, a title sprite
 * and a play button, then handles drag scrolling and taps every frame. Awake creates every sprite
 * under the "ScrollPanel" object through create_sprite, then calls Update_Infomation to light or
 * dim plates and drag_scroll(1) to place and clip the panel. Update runs drag_scroll(0) before
 * CheckButton. A tap on a play button toggles playback through MySound and PlayerData.bgm_no and
 * refreshes the plates, while a tap on the back button sets exit_flg so Update loads the "title"
 * scene.
 */
using UnityEngine;

public class ngui_soundroom : MonoBehaviour
{
	/// <summary>
	/// scroll_offset_y is clamped between these two limits (-60 to 660), and the clip window shown
	/// through the panel is 470 units tall.
	/// </summary>
	private static float SCROLL_LIMIT_TOP	   	  = -60.0f;
	private static float SCROLL_LIMIT_BOTTOM 		  = 660.0f;
	private static float SCROLL_WINDOW_RECT_HEIGHT	  = 470.0f;

	private UIAtlas  m_atlas;
	private Ngui_Lib ngui;

	/// <summary>
	/// -1 means no plate is selected; otherwise it holds the plate index whose play button shows
	/// "btn_play" and that a second tap will stop.
	/// </summary>
	private int sound_select_no = -1;
	private int PLATE_NUM = 14;
	
	GameObject title_spr;
	GameObject back_button_spr;

	GameObject[] bg_plate_spr;
	GameObject[,] number_spr;
	GameObject[] music_title_spr;
	GameObject[] button_play_spr;
	
	/// <summary>
	/// Starting at the top limit opens the list at its first plate.
	/// </summary>
	private float scroll_offset_y	   	  = SCROLL_LIMIT_TOP;
	private float scroll_window_offse_pos_y;
	
	private float delay;
	private bool button_select_flg;
	
	private bool drag_flg;
	private float drag_pos_y;
	private float scroll_offset_work;
	
	private bool screen_wide;
	private bool retina_window_flg	= false;	// ウインドウサイズがレティーナサイズの時にtrue
	private Vector3 drag_start_pos;
	
	private bool exit_flg = false;
	
	private void Awake()
	{
		// The title logo and back button are shifted down by this offset, while the plates are
		// not.
		float offset = PlayerData.getTitle_OffsetHeight_Top();

		sound_select_no = -1;
		
		// インターフェース作成
		GameObject obj1 = GameObject.Find( "Interface" );
		ngui = obj1.AddComponent< Ngui_Lib >();
		ngui.init( "material/soundroom_atlas" );
		m_atlas = ngui.get_Atlas();
		Ngui_Lib.Set_AB_Texture( "soundroom_atlas" );
	
		bg_plate_spr 	 = new GameObject[PLATE_NUM];
		number_spr		 = new GameObject[PLATE_NUM,2];
		music_title_spr  = new GameObject[PLATE_NUM];
		button_play_spr  = new GameObject[PLATE_NUM];
		
		int num;
		Vector3 vec;
		float space_y = 82.0f;
		
		// titleロゴ
		vec.x = 0;
		vec.y = 0 + offset;
		vec.z = 0;
		title_spr = new GameObject();
		ngui.create_sprite( title_spr, "title_spr", "title",  vec, 0 , Ngui_Lib.POS.TL);

		// もどるボタン
		vec.x = 0;
		vec.y = 0 + offset;
		back_button_spr = new GameObject();
		ngui.create_sprite( back_button_spr, "back_button_spr", "btn_back",  vec, 0, Ngui_Lib.POS.TR);
		Ngui_Lib.AddWidgetCollider( back_button_spr );	// collider追加
		
		// Plates run downward from y=220 in steps of 82, so the last plate (num 13) sits at 220 -
		// 13*82 = -846.
		float spr_pos_y = 220.0f;
		for ( num = 0 ; num < PLATE_NUM ; num++ )
		{
			vec.y = spr_pos_y;
			vec.x = 10.0f;
			bg_plate_spr[num] = new GameObject();
			create_sprite( bg_plate_spr[num], "bg_plate_spr" + num, "plate_base", vec, 0 );
			vec.y += 20.0f;
			vec.x = -190.0f;
			number_spr[num,0] = new GameObject();
			// Splits the 1-based plate number into digits; num 11 gives plate 12, so the tens
			// sprite is "num_1" and the ones sprite is "num_2".
			int number = (num+1)/ 10;
			create_sprite( number_spr[num,0], "number_spr[0]", "num_" + number, vec, 1 );
			vec.x += 24.0f;
			number_spr[num,1] = new GameObject();
			number = (num+1) % 10;
			create_sprite( number_spr[num,1], "number_spr[1]", "num_" + number, vec, 1 );
			
			vec.x = 10.0f;
			vec.y = spr_pos_y;
			music_title_spr[num] = new GameObject();
			create_sprite( music_title_spr[num], "music_title_spr" + num, "music_title" + num, vec, 1 );
			
			vec.y = spr_pos_y - 3.0f;
			vec.x = 200.0f;
			button_play_spr[num] = new GameObject();
			create_sprite( button_play_spr[num], "button_play_spr" + num, "btn_play", vec, 1 );
			// The collider lets the ray hit test in CheckButton find this object, and its name
			// "button_play_spr"+num is what CheckButton matches against.
			Ngui_Lib.AddWidgetCollider( button_play_spr[num] );	// collider追加
			spr_pos_y -= space_y;
		}
		
		// Must run after the arrays are filled, because it reads bg_plate_spr and button_play_spr
		// by index.
		Update_Infomation();
		drag_scroll( 1 );	// init
	}
	
	/*
	 *	objをベースにしてスプライト作成
	 */
	private void create_sprite( GameObject obj, string name, string spr_name, Vector3 vec, int depth )
	{
		obj.name = name;
		obj.AddComponent< UISprite >();
		obj.layer = LayerMask.NameToLayer( "SCROLL_GUI" );
		
		UISprite sprite = ( UISprite )obj.GetComponent( "UISprite" );
		sprite.atlas = m_atlas;
		sprite.spriteName = spr_name;
		sprite.depth = depth;
		
		// The transform scale is set to the atlas entry's outer width and height, which sizes the
		// widget to its atlas rect.
		float height = m_atlas.GetSprite( spr_name ).outer.height;
		float width  = m_atlas.GetSprite( spr_name ).outer.width;
		
		// Parenting under ScrollPanel makes every plate move together when drag_scroll repositions
		// the panel.
		obj.transform.parent 	  = GameObject.Find( "ScrollPanel" ).transform;
		obj.transform.position 	  = new Vector3( 0, 0, 0 );
		obj.transform.localScale  = new Vector3( width , height, 0 );
	
		vec = new Vector3( vec.x, vec.y , 0 );
		obj.transform.localPosition  = vec;
	}
	
	/*
	 * 	スクロールウインドウのドラッグ処理
	 *  arg1=1	初期化フラグ
	 *  arg2=0	ドラッグでスクロール(毎フレーム更新)
	 */
	private void drag_scroll( int update )
    {
    	Vector3 mousePos = Input.mousePosition;
    	UIPanel panel;
    	
   		GameObject obj = GameObject.Find( "ScrollPanel" );
		panel = ( UIPanel )obj.GetComponent( "UIPanel" );

		// init
    	if ( update == 1 )
    	{
   			// The panel moves by +scroll_offset_y while the clip centre moves by -scroll_offset_y,
   			// so the visible window stays put on screen as the content slides; at offset 100 the
   			// panel sits at y=100 and clips around y=-100 in its own space.
   			obj.transform.localPosition = new Vector3( 0, scroll_offset_y + scroll_window_offse_pos_y, 0 );
   			panel.clipRange = new Vector4( 0, -scroll_offset_y, 0.0f, SCROLL_WINDOW_RECT_HEIGHT );
   			button_select_flg = false;
    		return;
    	}
    	
    	// 毎フレーム更新部
    	if ( delay != 0 )
    	{
    		delay--;
    	}
    	
    	if ( Input.GetMouseButton( 0 ) )
		{
			// The first pressed frame only records the anchor point, so no scroll happens on
			// touch-down.
			if ( drag_flg == false )	// ドラッグ開始の初回のみ
			{
				drag_flg = true;
				drag_pos_y = mousePos.y;
				drag_start_pos = mousePos;
				
				if ( delay == 0 )
				{
					button_select_flg = true;	// ボタンを有効にしとく
				}
			}
			else
			{
				// ドラッグした距離が20以上だったらボタンの選択を無効にしとく
				if ( Mathf.Abs( drag_start_pos.y - mousePos.y ) > 20 )
				{
					button_select_flg = false;	// ボタンを無効にしとく
				}
					
				// The offset grows by the pointer's upward movement since last frame; moving from
				// y=100 to y=130 adds 30.
				scroll_offset_y -= ( drag_pos_y - mousePos.y);
				scroll_offset_work -= ( drag_pos_y - mousePos.y);	// スクロールウインドウの下限調整用
			
				if ( scroll_offset_work < 0 )
				{
					scroll_offset_work = 0;
				}
				if ( scroll_offset_work > ( SCROLL_LIMIT_BOTTOM - SCROLL_LIMIT_TOP ) )
				{
					scroll_offset_work = (SCROLL_LIMIT_BOTTOM - SCROLL_LIMIT_TOP);
				}
		
				// 座標の上限チェック
				if ( scroll_offset_y > SCROLL_LIMIT_BOTTOM )
				{
					scroll_offset_y = SCROLL_LIMIT_BOTTOM;	
				}
				if ( scroll_offset_y < SCROLL_LIMIT_TOP )
				{
					scroll_offset_y = SCROLL_LIMIT_TOP;	
				}
				
				// Resetting the anchor means the next frame adds only new movement rather than the
				// total distance dragged.
				drag_pos_y = mousePos.y;
			}
			obj.transform.localPosition = new Vector3( 0, scroll_offset_y + scroll_window_offse_pos_y , 0 );
			panel.clipRange = new Vector4( 0, -scroll_offset_y , 0.0f,SCROLL_WINDOW_RECT_HEIGHT );
		}
		else
		{
			// Releasing ends the drag so the next press records a fresh anchor.
			drag_flg = false;
		}
    }
	
    private void Update_Infomation(){
    	UISprite sprite;
    	int num;

		PlayerData player = PlayerData.GetInstance();
		
		// Plates 0 to 10 are lit only if Check_BgmOpen reports them open, except plate 10
		// (PLATE_NUM-4), which is always lit.
		for ( num = 0 ; num < (PLATE_NUM-3) ; num ++ ){
			sprite = ( UISprite )bg_plate_spr[num].GetComponent( "UISprite" );

			bool flag = player.Check_BgmOpen( num );
			if ( flag == true || num == (PLATE_NUM-4) )	// 曲が開いたかどうか
			{
				sprite.spriteName = "plate_base" ;
				button_play_spr[num].SetActiveRecursively( true );
				sprite = ( UISprite )button_play_spr[num].GetComponent( "UISprite" );
				if ( num == sound_select_no )
				{
					sprite.spriteName = "btn_play";	// 選択中
				}
				else
				{
					sprite.spriteName = "btn_play_off";	// 非選択中
				}
			}else{
				// A locked plate shows the off base, and its play button is deactivated so it is
				// hidden.
				sprite.spriteName = "plate_base_off" ;
				button_play_spr[num].SetActiveRecursively( false );
			}
		}
		
		// The last three plates are always lit and playable.
		for ( num = (PLATE_NUM-3) ; num < (PLATE_NUM) ; num ++ ){
			sprite = ( UISprite )bg_plate_spr[num].GetComponent( "UISprite" );
			sprite.spriteName = "plate_base" ;
			button_play_spr[num].SetActiveRecursively( true );
			sprite = ( UISprite )button_play_spr[num].GetComponent( "UISprite" );
			if ( num == sound_select_no )
			{
				sprite.spriteName = "btn_play";	// 選択中
			}
			else
			{
				sprite.spriteName = "btn_play_off";	// 非選択中
			}
		}
	}
		
    /*
   	 * 選曲再生時の処理
   	 */
    private void CheckButton()
    {
		// No Inputdata
		if ( !Input.GetMouseButtonDown( 0 ) )
		{
			return;
		}
		
		string obj_name = string.Empty;

		if ( Ngui_Lib.HitRayAndObject( "Camera" ) )
		{
			obj_name = Ngui_Lib.HitRayAndObject_Result();
		}

		// No Touch Object
		if ( obj_name == string.Empty )
		{
			return;
		}
		
		Debug.Log("RESULT "+obj_name );
		
		// Cleared on every tap that hits an object, so only a back-button tap leaves it set for
		// Update.
		exit_flg = false;
		
		if ( obj_name == "back_button_spr"){
			MySound.Stop();
			MySound.Play( MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE );
			exit_flg = true;
			return ;
			
		}
		// 選曲ボタン
		int num;

		Vector3 vec = Input.mousePosition;
		// Only taps in the middle band of the screen reach the play buttons; with integer division
		// a 768-pixel screen gives 76*2=152 to 76*8=608.
		if ( vec.y < Screen.height / 10 * 2 ){ return; }
		if ( vec.y > Screen.height / 10 * 8 ){ return; }
			
		for ( num = 0 ; num < PLATE_NUM ; num++ )
		{
			if ( obj_name == "button_play_spr" + num )
			{
				// Tapping the selected button again clears the selection and stops playback.
				if ( sound_select_no == num )
				{
					sound_select_no = -1;		// 再度ボタンが押された場合は停止処理
					PlayerData.bgm_no = -1;		// 再度ボタンが押された場合は停止処理
					MySound.Stop();
				}
				else
				{
					sound_select_no = num;
					
					// Plates 0 to 9 set bgm_no and play through PlayBgm_RandomPlay, while plates
					// 10 to 13 map to cases 0 to 3 in the switch.
					if ( num < PLATE_NUM-4 )
					{
						PlayerData.bgm_no = sound_select_no;
						MySound.PlayBgm_RandomPlay();
					}
					else
					{
						switch ( num - (PLATE_NUM-4) )
						{
						case 0:
							MySound.Play( MySound.SOUND_LIST.BGM_02, MySound.SOUND_MENU.LOOP );
							break;
						case 1:
							MySound.Play( MySound.SOUND_LIST.JINGLE_START, MySound.SOUND_MENU.ONCE );
							break;
						case 2:
							MySound.Play( MySound.SOUND_LIST.JINGLE_CLEAR, MySound.SOUND_MENU.ONCE );
							break;
						case 3:
							MySound.Play( MySound.SOUND_LIST.JINGLE_GAME_OVER, MySound.SOUND_MENU.ONCE );
							break;
						default  :
							break ;
						}
						
					}
				}
				// Refreshes the button sprites so only the newly selected one shows "btn_play".
				Update_Infomation();
				return;
			}				
		}
	}
	
	void Update()
	{
		drag_scroll( 0 );
		CheckButton();
		
		if ( exit_flg ){

			// Clears the chosen track before leaving for the title scene.
			PlayerData.bgm_no = -1;
			Application.LoadLevel( "title" );
			
		}
	}
}
