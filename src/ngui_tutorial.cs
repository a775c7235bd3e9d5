/*
 * Runs a tutorial screen of five sliding picture panels built with NGUI. init builds the two arrow
 * sprites and the panel prefabs, and public update must then be called repeatedly for anything to
 * run. update stays idle until init sets Startup_Flg; after that it pulses the arrow alpha and
 * either reads clicks and horizontal drags through check_button or advances the running slide. A
 * page change updates m_TutorialNowPage and records start positions in StartAnimation, and
 * Animation then moves each panel to its new slot over MOVE_BASETIME. Init_Data can instead
 * download a page count and per-page pictures before calling init, and exit_result reports when
 * the close button was hit.
 */
using UnityEngine;
using System.Collections;

public class ngui_tutorial : MonoBehaviour
{
    /// <summary>
    /// Number of tutorial panels; it sizes page_spr and m_StartPosition, sets the wrap-around of
    /// m_TutorialNowPage, and TUTORIAL_PANEL_POS must hold this many slots.
    /// </summary>
    const int TUTORIAL_MAX_PAGE = 5;

	string	MANUAL_URL = "http://manual-host.example/asset/";
	/// <summary>
	/// Multiplies touch boxes and left-aligned widths; init resets it to 1, so 1.3 only applies
	/// before init runs.
	/// </summary>
	float SCREEN_SCALE = 1.3f;
	float TOUCH_OFFSET_POS = 30.0f;								//タッチ座標の上下オフセット位置


	public void Init_TutorialData()
	{
		init();
	}

	public IEnumerator Init_Data()
	{
		yield return StartCoroutine(Load_ManualNum());
	}

	IEnumerator Load_ManualNum()
	{
		// Keeps update idle until init, called at the end, sets the flag again.
		Startup_Flg = false;

		string url = MANUAL_URL + "manual_page.txt";
		
		WWW www = new WWW(url);
		
		while (!www.isDone)
		{
			yield return null;
		}

		Debug.Log("LOAD PAGE ");
		
		if (www.error == null)
		{

			ExternalText = www.text;
			Debug.Log("READ TEXT " + ExternalText);
		}
		www.Dispose();

		// ExternalText keeps its earlier value when the download fails (initially "0"), so the
		// count falls back to 0 on failure and also when the text is not a non-negative integer.
		if (!int.TryParse(ExternalText, out page_max) || page_max < 0)
		{
			page_max = 0;
		}
		page_count	= 0;

		System.Collections.Generic.List<Texture> tex_list = new System.Collections.Generic.List<Texture>();

		// The file index is page_count, which only advances on a successful download, so after a
		// failure the next pass requests the same index again; with a count of 3 and picture 1
		// failing once, the requests are 0, 1, 1 and two textures are kept.
		for(int i=0;i<page_max;i++)
		{
			string data_url;
			if(PlayerData.flg_LanguageJapanese == true)
			{
				data_url = MANUAL_URL + "manual_pic" +page_count + ".png";
			}
			else
			{
				data_url = MANUAL_URL + "manual_en_pic" +page_count + ".png";
			}

			WWW www_data = new WWW(data_url);
			
			while (!www_data.isDone)
			{
				yield return null;
			}

			Debug.Log("LOAD DATA " + page_count);
			
			if (www_data.error == null)
			{
				tex_list.Add(www_data.texture);
				page_count ++;
			}
			www_data.Dispose();
		}

		// manual_tex holds only successful downloads, so its length equals page_count and may be
		// less than the count read from the text.
		manual_tex	= tex_list.ToArray();

		init();
	}


	// 初期セットアップ
	public void init()
	{

		float title_height = PlayerData.getTitle_OffsetHeight_Top();

		//---------------------------------------
		GameObject cam = GameObject.Find("Interface");
		// Adds a new Ngui_Lib to the Interface object on each call; its atlas is what
		// create_sprite, centering_sprite and aside_left_sprite read sizes from.
		ngui = cam.AddComponent<Ngui_Lib>();

		ngui.init("material/tutorial_mat");
		m_atlas = ngui.get_Atlas();

		Ngui_Lib.Set_AB_Texture("tutorial_mat");

		Vector3 vec = Vector3.zero;

		scroll_off_flg = false;

		cursor_action_frame = 0;
		cursor_action_cnt = 0;

        SCREEN_SCALE = 1;

		//---------------------------------------
		int i;
		float	left,right,top,bottom;

		left	= -Screen.width/2f;
		right	=  Screen.width/2f;

		top		=  Screen.height/2f;
        bottom	= -Screen.height / 2f + 80;



		exit_flg = false;

		page_spr = new GameObject[TUTORIAL_MAX_PAGE];

		cursor_side = new GameObject[2];


		float scr_top = top;
		vec.x = 0;
		vec.y = 160;
		cursor_side[0] = new GameObject();
		ngui.create_sprite(cursor_side[0], "cursor_side0","cursor_right0", vec,0,Ngui_Lib.POS.BR);
		Ngui_Lib.AddWidgetCollider(cursor_side[0]);

		vec.x = 0;
		vec.y = 160;
		cursor_side[1] = new GameObject();
		ngui.create_sprite(cursor_side[1], "cursor_side1","cursor_left0", vec,0,Ngui_Lib.POS.BL);

		Ngui_Lib.AddWidgetCollider(cursor_side[1]);

		cursor_side[0].SetActive(true);
		// Only the right arrow starts visible, but Page_Cursor_Update activates both on its first
		// call.
		cursor_side[1].SetActive(false);

		int j = 0;
		for (i = TUTORIAL_MAX_PAGE - 1; i >= 0 ; --i)
		{
			Material mat_tmp;

			mat_tmp = (Material)Resources.Load("material/Tutorial/Tutorial_" + i, typeof(Material));
			Texture texture	= Ngui_Lib.Set_AB_TutorialPicture("Tutorial_" + i);
			mat_tmp.SetTexture("_MainTex", texture);
			
			GameObject obj = (GameObject)Resources.Load("Prefab/Tutorial/Tutorial_Panel_" + i, typeof(GameObject));
			GameObject spr_obj = GameObject.Instantiate(obj) as GameObject;
			spr_obj.transform.parent = this.transform;

			// Panels are instantiated from index 4 down to 0 into slots 0, 1, 2, 3 and then 3
			// again, because j is held at 3; list entry k therefore holds panel 4-k, and entry 4
			// (panel 0) starts on slot 3 until the opening animation slides it to slot 4.
			if( j == 4 )
			{
				j--;
			}

			spr_obj.transform.localPosition = TUTORIAL_PANEL_POS[j];

			m_TutorialObjectList.Add(spr_obj);
			j++;
		}
		// Page 0 maps list entry i to slot i, which matches the layout above once entry 4 reaches
		// slot 4.
		m_TutorialNowPage = 0;
		StartInitAnimation();

		// ページ見本表示
		picture_spr = new GameObject();
		picture_spr.AddComponent<UISprite>();
		picture_spr.name = "picture";
		picture_spr.layer = LayerMask.NameToLayer("GUI");
		picture_spr.transform.parent = GameObject.Find("Panel").transform;
		float _width = 480;
		float _height = 480;

		picture_spr.transform.position = new Vector3(0,0,0);
			picture_spr.transform.localScale = new Vector3(_width, _height,0);
			picture_spr.transform.localPosition = new Vector3(0,0,0);

		page = 0;
		// Overwrites any count read by Load_ManualNum.
		page_max = TUTORIAL_MAX_PAGE;

		set_page();

		// Set last so update never touches cursor_side or the panel list before they exist.
		Startup_Flg = true;
	}


	// スプライト設定
	private void create_sprite(GameObject obj,string name,string spr_name,Vector3 vec,int depth)
	{
		// Treats vec as the top-left corner: the sprite is scaled to its atlas outer size and its
		// centre is placed half a size right and down, so a 100x40 sprite at (0,160) ends up
		// centred at (50,140).
		obj.name = name;

		obj.AddComponent<UISprite>();
		obj.transform.parent = GameObject.Find("Panel").transform;
		obj.layer = LayerMask.NameToLayer("GUI");

		UISprite tmp = (UISprite)obj.GetComponent("UISprite");
		tmp.atlas = m_atlas;
		tmp.spriteName = spr_name;
		tmp.depth = depth;

		obj.transform.position = new Vector3(0,0,0);

		float _height	= m_atlas.GetSprite(spr_name).outer.height;
		float _width	= m_atlas.GetSprite(spr_name).outer.width;

		obj.transform.localScale = new Vector3(_width, _height,0);
		Vector3 vec_tmp = new Vector3(vec.x + _width/2, vec.y - _height/2,0);
		obj.transform.localPosition = vec_tmp;
	}



	// スプライト中央揃え
	private void centering_sprite(GameObject obj)
	{

		Vector3 vec;

		UISprite tmp = (UISprite)obj.GetComponent("UISprite");

			float _width = m_atlas.GetSprite(tmp.spriteName).outer.width;

			vec = obj.transform.localPosition;
			// The expression reduces to 0, so x is set to the panel centre while y and z are kept.
			vec.x = _width/2 - (_width)/2;
			obj.transform.localPosition = vec;

	}

	private void aside_left_sprite(GameObject obj)
	{
		Vector3 vec;

		UISprite tmp = (UISprite)obj.GetComponent("UISprite");

		float _width = m_atlas.GetSprite(tmp.spriteName).outer.width;

			// Each set flag widens the width by SCREEN_SCALE*1.2; with both set and a scale of 1
			// the width becomes 1.44 times the atlas width.
			if(scroll_off_flg == true)
			{
				 _width *= (SCREEN_SCALE * 1.2f);
			}

			if(retina_window_flg == true)
			{
				 _width *= (SCREEN_SCALE *1.2f);
			}

				vec = obj.transform.localPosition;
			// 画面の一番左に移動する
			vec.x= - Screen.width/2f + _width/2;
			obj.transform.localPosition = vec;
	}

	#region //ページの変更をする
	private void set_page()
	{
	}
	#endregion

	

	private void Screen_Touch_Ajust(ref Vector3 pos,ref Vector3 scale)
	{
		// Turns a centred local position and size into a hit box: x is scaled and shifted by half
		// the screen width, y is lowered by TOUCH_OFFSET_POS and scaled, and the scale is later
		// used as half-extents; with SCREEN_SCALE 1 and a 1280-wide screen, pos (0,160) and scale
		// (100,40) become (640,130) and (50,40).
		pos.x *= SCREEN_SCALE;

		pos.x += Screen.width/2;
		pos.y -= TOUCH_OFFSET_POS;

		pos.y *= SCREEN_SCALE;

		scale.x *= SCREEN_SCALE;
		scale.y *= SCREEN_SCALE;

		scale.x *= 0.5f;
	}
	// ボタンチェック
	private bool check_touch_button(GameObject obj)
	{
		// Because the half-extents are half the width but the full height, the box spans the
		// sprite's width and twice its height; the comparisons are strict, so points exactly on an
		// edge miss.
		bool ret = false;

		Vector3 _scale = obj.transform.localScale;
		Vector3 _pos = obj.transform.localPosition;

			Screen_Touch_Ajust(ref _pos, ref _scale);
			// ボタンの上にある？
			if(touch_pos.x > (_pos.x - _scale.x) 
				&& touch_pos.x < (_pos.x + _scale.x) 
				&& touch_pos.y > (_pos.y - _scale.y) 
				&& touch_pos.y < (_pos.y + _scale.y))
			{
				ret = true;
			}

		return ret;
	}



    #region //ページ操作
    private void check_button()
    {
		// Buttons are only tested when no drag is in progress; a hit on the close button or an
		// arrow returns before the drag code, so that click never starts a drag.
		if(scroll_drag_flg == false)
		{
			if(Input.GetMouseButtonDown(0))
			{
				// ボタン処理
				if ( Ngui_Lib.HitRayAndObject("CameraGroup/Tutorial") )
				{
					string name = Ngui_Lib.HitRayAndObject_Result();

					if ( name == "button" )
					{
						// The flag is only reported through exit_result; the cursors are found by
						// the names init gave them, and Page_Cursor_Update reactivates both on the
						// next update.
						exit_flg = true;
						GameObject.Find( "cursor_side0" ).SetActive( false );
						GameObject.Find( "cursor_side1" ).SetActive( false );

						MySound.Play( MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE );
						return;
					}
				}


				if ( Ngui_Lib.HitRayAndObject("Camera") )
				{
					string name = Ngui_Lib.HitRayAndObject_Result();

					// cursor_side1 is the left arrow sprite and steps back, wrapping from 0 to
					// TUTORIAL_MAX_PAGE-1; cursor_side0 steps forward, wrapping back to 0.
					if ( name == "cursor_side1" )
					{
						Debug.Log("cursor_side0");
						m_TutorialNowPage--;
						if( 0 > m_TutorialNowPage )
						{
							m_TutorialNowPage = TUTORIAL_MAX_PAGE - 1;
						}
						m_IsNext = false;
						StartAnimation();
						MySound.Play( MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE );
						return;
					}
					else if( name == "cursor_side0")
					{
						Debug.Log("cursor_side1");
						m_TutorialNowPage++;
						if( (TUTORIAL_MAX_PAGE - 1) < m_TutorialNowPage )
						{
							m_TutorialNowPage = 0;
						}
						m_IsNext = true;
						StartAnimation();
						MySound.Play( MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE );
						return;
					}
				}
			}
		}


		#region //左右スクロール
		if(scroll_drag_flg == false)
		{
			if(Input.GetMouseButtonDown(0))
			{
				scroll_drag_flg = true;
				drop_pos = Input.mousePosition;
			}
		}
		else 
		{
			if(Input.GetMouseButtonUp(0))
			{
				scroll_drag_flg = false;

				// len is start minus end, so a leftward drag is positive and goes to the next
				// page: pressing at x 500 and releasing at 450 gives 50, above the 20-pixel
				// threshold. Drags of 20 pixels or less change nothing.
				float len = drop_pos.x - Input.mousePosition.x;

				if(Mathf.Abs(len) > 20)
				{
					if(len < 0)
					{
						m_TutorialNowPage--;
						if( 0 > m_TutorialNowPage )
						{
							m_TutorialNowPage = TUTORIAL_MAX_PAGE - 1;
						}
						m_IsNext = false;
						StartAnimation();
						MySound.Play( MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE );

					}
					else
					{
						m_TutorialNowPage++;
						if( (TUTORIAL_MAX_PAGE - 1) < m_TutorialNowPage )
						{
							m_TutorialNowPage = 0;
						}
						m_IsNext = true;
						StartAnimation();
						MySound.Play( MySound.SOUND_LIST.SE_SELECT, MySound.SOUND_MENU.ONCE );
					}
				}
			}
		}
		#endregion
    }
	#endregion


	// ページカーソルの動き
	public void Page_Cursor_Update()
	{
		// The phase grows by 0.03 per call and resets after passing 2, about 67 calls per cycle;
		// alpha rises from 0 to 1 and falls back, so a phase of 1.3 gives 0.7.
		cursor_action_frame += 0.03f;

		if(cursor_action_frame >2)
		{
			cursor_action_frame = 0;
		}

		
		cursor_side[0].SetActive(true);
		cursor_side[1].SetActive(true);

		float alpha = cursor_action_frame;

		if(alpha > 1)
		{
			alpha = 2 - alpha;
		}
		
		if(alpha<0)
		{
			alpha = 0;
		}

		Ngui_Lib.change_color_alpha(cursor_side[0],alpha);
		Ngui_Lib.change_color_alpha(cursor_side[1],alpha);

	}
	
	/****************************************************
  * Description：外部から終了を検知させる
  ***************************************************/
	public bool exit_result()
	{
		return exit_flg;
	}


	/****************************************************
  * Description：更新処理
  ***************************************************/
	public void update()

	{
		if( Startup_Flg == false )
		{
			return;
		}

		Page_Cursor_Update();
		// Input is ignored while any slide runs, so a page change cannot start mid-animation.
		if( m_ScrollAnimation == false )
		{
			check_button();	
		}
		else
		{
			if( m_InitAnimation )
			{
				InitAnimation();
			}
			else
			{
				Animation();
			}
		}
	}
	
	private void StartInitAnimation()
	{
		m_ScrollAnimation = true;
		m_AnimationTime = 0;
		m_StartTime = Time.timeSinceLevelLoad;
		m_InitAnimation = true;
		// Only list entry 4 (panel 0) moves in the opening animation, from slot 3 to slot 4.
		int i = 4;
		
		m_StartPosition[i] = m_TutorialObjectList[i].transform.localPosition;
	}
	
	private void InitAnimation()
	{
		float crrentTime = Time.timeSinceLevelLoad - m_StartTime;
		
		float time = crrentTime / MOVE_BASETIME;
		
		int i = 4;
		m_TutorialObjectList[i].transform.localPosition = Vector3.Lerp( m_StartPosition[i], TUTORIAL_PANEL_POS[i], time );

		// Vector3.Lerp clamps its factor at 1, so the panel rests on the target from 0.4 s; the
		// extra 0.1 s before snapping and clearing both flags keeps input blocked for about 0.5 s.
		if( MOVE_BASETIME + 0.1f < crrentTime )
		{
			m_TutorialObjectList[i].transform.localPosition = TUTORIAL_PANEL_POS[i];
			m_ScrollAnimation = false;
			m_InitAnimation = false;
		}
		
	}
	
	private void StartAnimation()
	{
		// Animation recomputes each target from m_TutorialNowPage, so callers must change the page
		// before calling this.
		m_ScrollAnimation = true;
		m_AnimationTime = 0;
		m_StartTime = Time.timeSinceLevelLoad;


		for( int i = 0; i < TUTORIAL_MAX_PAGE; ++i )
		{
			int j = i + m_TutorialNowPage;

			if( j != 0 )
			{
				j %= TUTORIAL_MAX_PAGE;
			}
			
			m_StartPosition[i] = m_TutorialObjectList[i].transform.localPosition;
		}
	}
	
	private void Animation()
	{
		float crrentTime = Time.timeSinceLevelLoad - m_StartTime;
		
		float time = crrentTime / MOVE_BASETIME;

		for( int i = 0; i < TUTORIAL_MAX_PAGE; ++i )
		{
			// List entry i goes to slot (i + page) mod 5; the j != 0 test does not change the
			// result, because 0 mod 5 is 0.
			int j = i + m_TutorialNowPage;

			if( j != 0 )
			{
				j %= TUTORIAL_MAX_PAGE;
			}
			
			// The panel whose slot wraps around is not interpolated and jumps at the end instead:
			// going forward it is the one arriving at slot 1 (x 6) from slot 0 (x -2), going back
			// the reverse, so it never slides across the others; moving from page 0 to 1, entry 0
			// stays put until the snap.
			if( m_IsNext )
			{
				if( j != 1 )
				{
					m_TutorialObjectList[i].transform.localPosition = Vector3.Lerp( m_StartPosition[i], TUTORIAL_PANEL_POS[j], time );
				}
			}
			else
			{
				if( j != 0 )
				{
					m_TutorialObjectList[i].transform.localPosition = Vector3.Lerp( m_StartPosition[i], TUTORIAL_PANEL_POS[j], time );
				}
			}
		}
		
		if( MOVE_BASETIME + 0.1f < crrentTime )
		{
			// After 0.5 s every panel is placed exactly on its slot and input is released.
			for( int i = 0; i < TUTORIAL_MAX_PAGE; ++i )
			{
				int j = i + m_TutorialNowPage;
				
				if( j != 0 )
				{
					j %= TUTORIAL_MAX_PAGE;
				}
				
				m_TutorialObjectList[i].transform.localPosition = TUTORIAL_PANEL_POS[j];
			}
			m_ScrollAnimation = false;
		}
		
	}

	#region //変数
	GameObject	Panel_Object;
	bool	scroll_off_flg;
	UIAtlas m_atlas;
	Vector3	touch_pos;
	float	offset_screen_x;
	bool	exit_flg = false;
	
	int page;
	int page_max;
	
	GameObject title_spr;
	GameObject button_back;
	GameObject button_prev;
	GameObject button_next;

	GameObject tutorial_plane;

	GameObject[] page_spr;

	GameObject picture_spr;


	bool retina_window_flg;
	bool retina_window2_flg;

	GameObject[] cursor_side;

	Ngui_Lib ngui;

	float cursor_action_frame;
	int cursor_action_cnt;

	const float MOVE_BASETIME = 0.4f;

	/// <summary>
	/// Slot positions by index; x runs -2, 6, 4, 2, 0, so slots 0 and 1 are the two ends and panels
	/// step along them as the page changes.
	/// </summary>
	Vector3[] TUTORIAL_PANEL_POS = new Vector3[]
	{
		new Vector3(-2.0f, 42.6f, 20),
		new Vector3(6.0f, 42.6f, 20),
		new Vector3(4.0f, 42.6f, 20),
		new Vector3(2.0f, 42.6f, 20),
		new Vector3(0.0f, 42.6f, 20)
	};

	/// <summary>
	/// The default "0" makes the page count parse to zero when the first download fails.
	/// </summary>
	string ExternalText ="0";	//テキスト(数値)
	Texture[] manual_tex;
int page_count;

    private int m_TutorialNowPage;
    private System.Collections.Generic.List<GameObject> m_TutorialObjectList = new System.Collections.Generic.List<GameObject>();
    private bool m_ScrollAnimation;
    private int m_AnimationTime;
    private bool m_IsNext;
    
    /// <summary>
    /// Indexed by list entry, not by slot.
    /// </summary>
    private Vector3[] m_StartPosition = new Vector3[TUTORIAL_MAX_PAGE];
    private float m_StartTime;
    private bool m_InitAnimation;

	bool	Startup_Flg = false;

	private bool scroll_drag_flg		= false;
	private Vector3 drop_pos;

	#endregion
}
