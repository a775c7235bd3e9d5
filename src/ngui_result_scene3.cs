/*
 * Builds the result screen's UI under the "EquipPanel" object: a random tip banner, a framed
 * window, shop and navigation buttons whose layout depends on whether the stage was cleared, and a
 * play-count and timer readout. Start creates every sprite through the Ngui_Lib taken from
 * ngui_result and fills the readout. Update then polls each frame, yielding first to an open
 * facebook dialog, then to the global dialog flag, then to the shop, before it reads clicks. A
 * navigation click reports the next mode to ngui_result and sets exit_flg, after which Update
 * tears down all the sprites and destroys this object.
 */
using System;
using UnityEngine;

public class ngui_result_scene3 : MonoBehaviour {
	/// <summary>
	/// Becomes true only on the exit path in Update, just before Delete and Destroy run.
	/// </summary>
	public bool get_SceneFlg()
	{
		return(scene_flg);
	}

	private static UIAtlas m_atlas = null;
	
	private static GameObject Panel_Object = null;
	private static int seq = 0;
	private static float offset_screen_x = 0;
	private static float SCREEN_OFFSET_Y = 0;//リザルトは上付き
	/// <summary>
	/// The sprite references are static, so every instance shares them, and a second instance's
	/// Start would overwrite them.
	/// </summary>
	static GameObject[] tips_dialog_spr = null;
	static GameObject button_spr = null;
	static GameObject[] button_mini_spr = null;
	static GameObject button_shop = null;
	static Ngui_Lib	ngui;
	static GameObject time_message_spr = null;
	static GameObject[] gamecount_spr = null;
	static GameObject[] time_spr = null;
	static GameObject[] window_spr = null;

	bool scene_flg;
	/// <summary>
	/// Non-null while a shop this screen opened is running; Update ignores clicks until the shop
	/// reports that it has exited.
	/// </summary>
	private ngui_shop shop_script;
	/// <summary>
	/// Holds the dialog created when the play count is zero; while it is set, Update does nothing
	/// else.
	/// </summary>
	GameObject facebook_object;
	/// <summary>
	/// Set by a navigation click in check_button; Update reads it in the same frame to leave the
	/// scene.
	/// </summary>
	bool exit_flg;
	/// <summary>
	/// Set on every frame a global dialog is active, so the first frame after the dialog closes
	/// logs the current count once.
	/// </summary>
	bool dlg_exit_flg;

//スタート
	void Start()
	{
		seq = 0;
		exit_flg = false;
		scene_flg = false;
		facebook_object = null;
		

		//親オブジェクトの設定
		GameObject interface_obj = GameObject.Find("Interface");
		Panel_Object = GameObject.Find("EquipPanel");	//親オブジェクトの取得
		Vector3 pos;
		pos.x = offset_screen_x;
		pos.y = SCREEN_OFFSET_Y;
		pos.z = 0;
		// Both offsets are 0, so the panel sits at its parent's origin.
		Panel_Object.transform.localPosition = pos;	//親オブジェクトの設定
		 
		//Lib
		ngui = ngui_result.GetNgui();
		m_atlas = ngui.get_Atlas();
		Debug.Log(m_atlas);
		
		
		//スクリーン解像度
		float scene_x_half;
		float scene_y_half;

		scene_x_half=-UnityEngine.Screen.width/2f;
		scene_y_half=UnityEngine.Screen.height/2f;

//バナーヘルプ
		tips_dialog_spr = new GameObject[2];
		button_mini_spr = new GameObject[2];
		float banner_y=80;
		pos.x = 0;
		pos.y = banner_y+40;
		tips_dialog_spr[0] = new GameObject();
		ngui.create_sprite(tips_dialog_spr[0], "tips_dialog_spr[0]", "tips_mess_bg", pos, Ngui_Lib.POS.CC);

		pos.x = 0;
		pos.y = banner_y+10;
		tips_dialog_spr[1] = new GameObject();
		// Range with int bounds excludes the upper one and gives 0 to 9, which picks one of ten
		// tip sprites; the "_en" suffix selects the non-Japanese set.
		int num_tips = UnityEngine.Random.Range(0,10);
		if(PlayerData.flg_LanguageJapanese==false)ngui.create_sprite(tips_dialog_spr[1], "tips_dialog_spr[1]", "tips_mess"+num_tips+"_en", pos, Ngui_Lib.POS.CC);
		else ngui.create_sprite(tips_dialog_spr[1], "tips_dialog_spr[1]", "tips_mess"+num_tips+"", pos, Ngui_Lib.POS.CC);
//ウィンドウ
		window_spr = new GameObject[3];
		float window_x = 250;
		float window_y = -60;
		// pos.x is still 0 from the tip banner. The top piece is placed at -60+62 = 2, the bottom
		// at -60-250+20 = -290 and the centre at -60-125+40 = -145. The centre is stretched to 265
		// high between the two 40-high caps, and all three pieces are 470 wide.
		for(int i=0;i<3;i++)
		{
			float sx=470;
			float sy=40;
			window_spr[i] = new GameObject();
			switch(i)
			{
				case 0:
					pos.y = window_y+62;
					ngui.create_sprite(window_spr[i], "window_spr0", "window_top", pos, Ngui_Lib.POS.CC);
					break;
				case 1:
					pos.y = window_y-window_x+20;
					ngui.create_sprite(window_spr[i], "window_spr1", "window_bottom", pos, Ngui_Lib.POS.CC);
					break;
				case 2:
					pos.y = window_y-window_x*0.5f+40;
					ngui.create_sprite(window_spr[i], "window_spr2", "window_center", pos, Ngui_Lib.POS.CC);
					sy=265;
					break;
			}
			window_spr[i].transform.localScale = new Vector3(sx, sy, 0);
		}
//ボタン
		pos.x = 0;
		// A clear leaves room for the mini buttons at -173, so the shop button moves up to -95 and
		// the main button moves down to -248.
		if(ngui_result.get_ClearFlg()==true)
		{
			pos.y = -95;
		}else{
			pos.y = -120;
		}
		button_shop = new GameObject();
		ngui.create_sprite(button_shop, "button_shop", "button_shop", pos, 2, Ngui_Lib.POS.CC);
		Ngui_Lib.AddWidgetCollider(button_shop);
		Ngui_Lib.Create_AnimButton_ParentAtlas(button_shop,3);
//ネクストステージ
		pos.x = 0;
		if(ngui_result.get_ClearFlg()==true)
		{
			pos.y = -248;
		}else{
			pos.y = -215;
		}
		button_spr = new GameObject();
		// Both variants carry the name "button_spr", so check_button handles them as one button
		// and branches on the clear flag there.
		if(ngui_result.get_ClearFlg()==true)
		{
			ngui.create_sprite(button_spr, "button_spr","button_nextstage", pos, 2, Ngui_Lib.POS.CC);
		}else{
			ngui.create_sprite(button_spr, "button_spr","button_title", pos, 2, Ngui_Lib.POS.CC);
		}
		Ngui_Lib.AddWidgetCollider(button_spr);
		Ngui_Lib.Change_WidgetColliderSize(button_spr,0.8f);
		Ngui_Lib.Create_AnimButton_ParentAtlas(button_spr,2);
		// The mini buttons exist only after a clear; Delete and change_ButtonTrigger test the same
		// flag before they touch button_mini_spr.
		if(ngui_result.get_ClearFlg()==true)
		{
			pos.x = 111;
			pos.y = -173;
			button_mini_spr[0] = new GameObject();
			ngui.create_sprite(button_mini_spr[0], "button_mini_spr[0]","button_mini_stageselect", pos, 2, Ngui_Lib.POS.CC);
			Ngui_Lib.AddWidgetCollider(button_mini_spr[0]);
			Ngui_Lib.Change_WidgetColliderSize(button_mini_spr[0],0.9f);		
			Ngui_Lib.Create_AnimButton_ParentAtlas(button_mini_spr[0],1);

			pos.x = -115;
			pos.y = -173;
			button_mini_spr[1] = new GameObject();
			ngui.create_sprite(button_mini_spr[1], "button_mini_spr[1]","button_mini_equip", pos, 2, Ngui_Lib.POS.CC);
			Ngui_Lib.AddWidgetCollider(button_mini_spr[1]);
			Ngui_Lib.Change_WidgetColliderSize(button_mini_spr[1],0.9f);		
			Ngui_Lib.Create_AnimButton_ParentAtlas(button_mini_spr[1],1,1.0f);
		}
//GameCount
		Vector3 nu_pos = Vector3.zero;
		gamecount_spr = new GameObject[5];
		time_spr = new GameObject[5];
		nu_pos.x=74;
		nu_pos.y=-15;
		// The five count icons step 36 to the left: x = 74, 38, 2, -34, -70.
		for(int i=0; i<5; i++ )
		{
			gamecount_spr[i] = new GameObject();
			ngui.create_sprite(gamecount_spr[i], "gamecount_spr"+i, "gamecount_on", nu_pos, 1, Ngui_Lib.POS.CC);
			nu_pos.x-=36;
		}
		nu_pos.x = 0;
		nu_pos.y = -43;
		time_message_spr = new GameObject();
		if(!PlayerData.flg_LanguageJapanese)
		{
			nu_pos.x = -36;
			ngui.create_sprite(time_message_spr, "time_message_spr", "time_message_en", nu_pos, 1, Ngui_Lib.POS.CC);
		}else{
			ngui.create_sprite(time_message_spr, "time_message_spr", "time_message", nu_pos, 1, Ngui_Lib.POS.CC);
		}

		if(!PlayerData.flg_LanguageJapanese)
		{
			nu_pos.x=120;
		}else{
			nu_pos.x=-140;
		}
		nu_pos.y=-44;
		// Index 2 is the colon. The steps after indices 1 and 2 are 10 instead of 18, which pulls
		// the colon close to its neighbours: starting from -140 this gives -140, -122, -112, -102,
		// -84.
		for(int i=0; i<5; i++ )
		{
			time_spr[i] = new GameObject();
			if(i==2)ngui.create_sprite(time_spr[i], "time_spr"+i, "time_num_col", nu_pos, 1, Ngui_Lib.POS.CC);
			else ngui.create_sprite(time_spr[i], "time_spr"+i, "time_num_0", nu_pos, 1, Ngui_Lib.POS.CC);
			if(i==1 || i==2)nu_pos.x+=10;
			else nu_pos.x+=18;
		}
		// Fills the readout before the first Update, so the defaults are never shown.
		update_GameCount();
	}
//GameCount
	void update_GameCount()
	{
		PlayerData PLDATA= PlayerData.GetInstance();
		int lp;
		UISprite us;
		// Treated as seconds and split into mm:ss; for example 125 gives minutes 2, shown as "0"
		// and "2", and seconds 5, shown as "0" and "5".
		int time_num = MonoSingleton<TimeCtrl>.instance.Check_RealTime_GameCount();
			
		//GameCount
		int game_count = PLDATA.Get(PlayerData.GET_FLAG.GAMECOUNT);
		if(game_count == 0)
		{
			for( lp=0; lp<5; lp++)
			{
				us = (UISprite)gamecount_spr[lp].GetComponent("UISprite");
				us.spriteName="gamecount_off";
			}
		}else{
			for( lp=0; lp<5; lp++)
			{
				us = (UISprite)gamecount_spr[lp].GetComponent("UISprite");
				// The first game_count icons are lit; a count of 3 lights indices 0 to 2.
				if(game_count>lp)us.spriteName="gamecount_on";
				else us.spriteName="gamecount_off";
			}
		}
		// At a count of 5, the timer and its label are hidden.
		if(game_count==5)
		{//null
			time_message_spr.SetActive(false);
			for( lp=0; lp<5; lp++)
			{
				time_spr[lp].SetActive(false);
			}
		}else{//time
			int t_time = time_num/60;
			int t_h = t_time/10; 
			us = (UISprite)time_spr[0].GetComponent("UISprite");
			us.spriteName="time_num_"+t_h;
			t_h=t_time%10; 
			us = (UISprite)time_spr[1].GetComponent("UISprite");
			us.spriteName="time_num_"+t_h;
			t_time=time_num%60;
			t_h = t_time/10; 
			us = (UISprite)time_spr[3].GetComponent("UISprite");
			us.spriteName="time_num_"+t_h;
			t_h=t_time%10; 
			us = (UISprite)time_spr[4].GetComponent("UISprite");
			us.spriteName="time_num_"+t_h;
		}
	}
//デリート
	void Delete()
	{
		int lp;
		bool flg=false;
		// Delete deactivates and destroys each sprite Start created, testing the clear flag so
		// that it matches how the mini buttons were created.
		button_spr.SetActiveRecursively(flg);
		for(lp=0; lp<2; lp++)
		{
			tips_dialog_spr[lp].SetActiveRecursively(flg);
		}
		
		Destroy(button_spr);
		for(lp=0; lp<2; lp++)
		{
			Destroy(tips_dialog_spr[lp]);
		}
		if(ngui_result.get_ClearFlg()==true)
		{
			for(lp=0; lp<2; lp++)
			{
				button_mini_spr[lp].SetActiveRecursively(flg);
			}
			for(lp=0; lp<2; lp++)
			{
				Destroy(button_mini_spr[lp]);
			}
		}

		//Button_shop
		button_shop.SetActiveRecursively(flg);
		Destroy(button_shop);

		//GameCount
		Destroy(time_message_spr);
		for( lp=0; lp<5; lp++)
		{
			Destroy(gamecount_spr[lp]);
		}
		for( lp=0; lp<5; lp++)
		{
			Destroy(time_spr[lp]);
		}
		//window
		for( lp=0; lp<3; lp++)
		{
			Destroy(window_spr[lp]);
		}
	}
	
	void change_ButtonTrigger(bool flg)
	{
		// Turning the colliders off makes the ray test in check_button miss these buttons while
		// the shop or the facebook dialog is open.
		Ngui_Lib.ChangeWidgetCollider(button_shop, flg);
		
		Ngui_Lib.ChangeWidgetCollider(button_spr, flg);
		if(ngui_result.get_ClearFlg()==true)
		{
			for(int lp=0; lp<2; lp++)
			{
				Ngui_Lib.ChangeWidgetCollider(button_mini_spr[lp], flg);
			}
		}
	}
	
//ボタンチェック
	void check_button()
	{
        // Reacts only on the frame in which the left button goes down.
        if (!Input.GetMouseButtonDown(0)) return;
		
        string hit = string.Empty;
			// The hit name is compared with the names that were given to create_sprite in Start.
			hit=_CYBERIA.GUIRayHitObjName("EquipCamera",Input.mousePosition);
        if (hit == string.Empty) return;
		
		exit_flg = false;

		if(hit == "button_stageselect")
		{
			Debug.Log("=== PRESS button_spr[6].name ");
			ngui_result.ResultScene3_NextMode(ngui_result.NEXT_SCENE.STAGE_SELECT);
			exit_flg = true;
			MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
		}else 
		if(hit == "button_spr")
		{
			Debug.Log("aaaa");
			MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
			Debug.Log("bbbb");
			// The decide sound plays even if CheckGameCount refuses and opens the dialog instead;
			// in that case the screen stays.
			if(CheckGameCount()==true)
			{
				Debug.Log("=== PRESS button_spr[5].name ");
				if(ngui_result.get_ClearFlg()==true)
				{
					ngui_result.ResultScene3_NextMode(ngui_result.NEXT_SCENE.NEXT_GAME);
				}else{
					ngui_result.ResultScene3_NextMode(ngui_result.NEXT_SCENE.STAGE_SELECT);
				}
				exit_flg = true;
			}
		}else
		if(hit == "button_mini_spr[0]")
		{
			MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
			Debug.Log("=== PRESS button_mini_spr[0].name ");
			ngui_result.ResultScene3_NextMode(ngui_result.NEXT_SCENE.STAGE_SELECT);
			exit_flg = true;
		}else
		if(hit == "button_mini_spr[1]")
		{
			seq = 3;
			Debug.Log("=== PRESS button_mini_spr[1].name ");
			ngui_result.ResultScene3_NextMode(ngui_result.NEXT_SCENE.EQUIP);
			exit_flg = true;
		}else
		if(hit == "button_shop")
		{
			// A shop opens only when none is tracked and no instantiated copy is already in the
			// scene; Instantiate appends "(Clone)", which is the name that Find looks for.
			if(shop_script == null)
			{
				GameObject shop_Object = GameObject.Find("Interface_Shop_prefab(Clone)");
				if(shop_Object == null)
				{
					GameObject tm_obj = (GameObject)Instantiate(Resources.Load("material/prefab/Interface_Shop_prefab"));
					shop_script = (ngui_shop)tm_obj.GetComponent("ngui_shop");
					MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
					change_ButtonTrigger(false);
				}
			}
		}
	}
	
	//ゲームカウントチェック
	bool CheckGameCount()
	{
		// An uncleared stage passes without spending a play. A count of 0 raises the global dialog
		// flag, opens the facebook prefab, disables the buttons and returns false. Otherwise one
		// play is spent and the timer restarts.
		PlayerData PLDATA= PlayerData.GetInstance();
		if(ngui_result.get_ClearFlg()==false)
		{
			//GameCount Only Stage Clear
			return(true);
		}
		
		int game_count = PLDATA.Get(PlayerData.GET_FLAG.GAMECOUNT);
		if(game_count == 0)
		{
			GameManager.Set_DialogActivece( true );
			facebook_object = (GameObject)Instantiate(Resources.Load("material/prefab/Interface_facebook"));
			MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
			change_ButtonTrigger(false);
			return(false);
		}
		
		// For example, 5 becomes 4; the clamp keeps the stored value from going below 0.
		game_count--;
		if(game_count < 0)game_count=0;
		MonoSingleton<TimeCtrl>.instance.resetTime();
		PLDATA.Set(PlayerData.GET_FLAG.GAMECOUNT,game_count);
		
		return(true);
	}
	
	
//アップデート
	void Update()
	{
		// Polled every frame, even while a dialog or the shop blocks input.
		MonoSingleton<TimeCtrl>.instance.Check_RealTime_GameCount();

		if(facebook_object != null)
		{
			ngui_facebook fa_script = (ngui_facebook)facebook_object.GetComponent("ngui_facebook");
			// This local shadows the field, so a closing dialog only clears the reference and
			// never ends the scene.
			bool exit_flg = fa_script.check_ObjectDelete();
			if(exit_flg == true)
			{
				facebook_object= null;
			}
			return;
		}
		if(GameManager.Get_DialogActivece())
		{
			dlg_exit_flg = true;
			return;
		}
		if(dlg_exit_flg == true)
		{
			dlg_exit_flg = false;
			PlayerData PLDATA= PlayerData.GetInstance();
			int game_count = PLDATA.Get(PlayerData.GET_FLAG.GAMECOUNT);
			Debug.Log("GAME COUNT "+game_count);
		}

		if(shop_script != null)
		{
			bool shop_flag = shop_script.GetExitSeq_Flg();
			if(shop_flag == true)
			{
				//Shop終了
				change_ButtonTrigger(true);
				shop_script = null;
			}
			return;
		}
		// Colliders are re-enabled every frame once nothing blocks input, which undoes the
		// disabling done for the shop or the dialog.
		change_ButtonTrigger(true);
		check_button();
		
		// Runs after check_button, so a play spent this frame shows before any exit.
		update_GameCount();

		//exit Scene
		if(exit_flg)
		{
     		// Teardown order: notify ngui_result, mark the scene done, destroy the sprites, then
     		// destroy this object; returning at once skips any further work on the dying object.
     		ngui_result.set_exit_scene();
			scene_flg=true;
			Delete();
			Destroy(gameObject);
			return;
		}
		
	}
}
