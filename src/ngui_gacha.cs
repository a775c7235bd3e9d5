/*
 * Runs a one-shot weapon draw screen. Start builds every sprite from the gacha atlas, and Update
 * steps a frame-counted sequence: it spins the monitor images, then picks a random weapon. It then
 * flashes the screen, shows a detail dialog and waits for the dialog's equip button. The caller
 * must call Set_GachaLevel before the draw in step 3, since the level feeds the weapon number.
 * After the button press Check_Exit turns true. On the next frame the weapon number goes into the
 * player's drop box and the sprites are destroyed; one frame later the component destroys its own
 * GameObject.
 */
using UnityEngine;

public class ngui_gacha : MonoBehaviour {
	
	
	GameObject flash_spr;		//フラッシュ用
	GameObject title_spr;		//タイトル表示用
	GameObject bg_plate_spr;	//1000x1000で画面を覆うやつ
	
	GameObject base_board_spr;		//釘をうってあるやつ
	GameObject screen_panel_spr;	//液晶表示板
	GameObject weapon_icon_spr;		//武器アイコン(液晶表示用)
	
	GameObject button_next;
	UIAtlas m_atlas;
	
	Ngui_Lib ngui;
	/// <summary>
	/// Accumulators and counters for the spinning monitor in step 2: screen_counter cycles the
	/// monitor_screen sprites 0–7, and icon_counter cycles the weapon_icon sprites 0–17.
	/// </summary>
	float screen_timer;
	int screen_counter;
	float icon_timer;
	int icon_counter;
	
	
	/// <summary>
	/// Current step of the Update state machine. seq_timer drops by one per Update call, so every
	/// wait here is counted in frames, not seconds.
	/// </summary>
	int seq;
	float seq_timer;
	
	
	//---------------------------------------------------------------
	
	//詳細表示用
	GameObject dialog_spr;			//ダイアログ基本
	GameObject dialog_weapon_icon_spr;		//武器アイコン
	GameObject dialog_weapon_name_spr;		//武器の名前
	GameObject dialog_weapon_level_spr;	//武器のレベル表示
	GameObject dialog_button_using_spr;	//装備するボタン
	/// <summary>
	/// Three skill rows of four sprites each: column 0 is the skill name, and columns 1–3 are the
	/// hundreds, tens and ones digits of the skill value.
	/// </summary>
	GameObject[,] dialog_weapon_skill_spr;		//武器スキル
	/// <summary>
	/// One star per shown skill; Set_SkillParam enables as many stars as there are nonzero skill
	/// entries.
	/// </summary>
	GameObject[] dialog_weapon_skill_icon_spr;
	
	
	//-------------------------------------------
	bool	exit_flg;	//終了フラグ
	
	/// <summary>
	/// Level used for the draw; it stays 0 unless Set_GachaLevel is called before step 3.
	/// </summary>
	int gacgha_level;
	float flash_alpha;
	
	/// <summary>
	/// Result of the draw, set only by dialog_disp(true). select_weapon_no is the combined index
	/// passed to PlayerData and returned by GetWeapon.
	/// </summary>
	int select_weapon_type;
	int select_weapon_level;
	int select_weapon_skill;
	int select_weapon_no;
	
	
	PlayerData pl_data;
	
	
	GameObject[] dropitem_skill_icon_spr;
	
	//薬局で使用するオブジェクトの位置補正: ポーズメニューで各オブジェクトを生成する場所を変更する可能性があるので。
	float offset_y = 0.0f;
	
	public void Set_GachaLevel(int level)
	{
		gacgha_level = level;
	}
	
	//オブジェクトが終了のフラグがたったかのチェック
	public bool Check_Exit()
	{
		return exit_flg;
	}
	void Start () {
		pl_data = PlayerData.GetInstance();
		
		GameObject ngui_obj = GameObject.Find ("Interface");
		//定形文探してきて設定は済ませてる状態にしておく
		ngui = ngui_obj.AddComponent <Ngui_Lib> ();
		ngui.init ("material/gacha_atlas");
		m_atlas	= ngui.get_Atlas ();
		Ngui_Lib.Set_AB_Texture("gacha_atlas");
		
		//ダイアログ
		dialog_weapon_skill_spr			= new GameObject[3,4];
		dialog_weapon_skill_icon_spr	= new GameObject[3];
		
		
		//座標
		Vector3 pos;
		pos.x = 0;
		pos.y = 0;
		pos.z = 0;
		
		//背景表示
		bg_plate_spr = new GameObject ();
		// Full-screen dim layer: scaled to 1000x1000 and set to 65% opacity.
		ngui.create_sprite (bg_plate_spr, "bg_plate_spr", "bg_back", pos, -2, Ngui_Lib.POS.CC);	//表示確認
		bg_plate_spr.transform.localScale = new Vector3 (1000.0f, 1000.0f, 0.0f);
		Ngui_Lib.change_color_alpha(bg_plate_spr, 0.65f);
		
		
		//フラッシュ用
		flash_spr = new GameObject ();
		// The flash layer starts fully transparent; step 3 makes it opaque and step 4 fades it
		// out.
		ngui.create_sprite (flash_spr, "flash_spr", "screen_flash", pos, 10, Ngui_Lib.POS.CC);
		flash_spr.transform.localScale = new Vector3 (1000.0f, 1000.0f, 0.0f);
		Ngui_Lib.change_color_alpha(flash_spr, 0.0f);
		
		
		//基本部分
		base_board_spr = new GameObject ();
		ngui.create_sprite (base_board_spr, "base_board_spr", "bg_panel", pos, 0, Ngui_Lib.POS.CC);	//表示確認
		
		Vector3 board_pos = base_board_spr.transform.localPosition;
		board_pos.z = -1.0f;
		base_board_spr.transform.localPosition = board_pos;
		
		//タイトル表示
		pos.x = 0;
		pos.y = 249;
		title_spr	= new GameObject ();
		ngui.create_sprite (title_spr, "title_spr", "title", pos, 0, Ngui_Lib.POS.CC);
		
		//液晶パネル表示
		//ほとんど動かないので直で決めちゃう
		pos.x = 21;
		pos.y = 100;
		screen_panel_spr = new GameObject ();
		ngui.create_sprite (screen_panel_spr, "screen_panel_spr", "monitor_screen", pos, 0, Ngui_Lib.POS.CC);
		//武器のアイコン表示場所
		//ほとんど動かないので直で決めちゃう
		pos.x = -125;
		pos.y = 86;
		weapon_icon_spr = new GameObject ();
		ngui.create_sprite (weapon_icon_spr, "weapon_icon_spr", "weapon_icon0", pos, 0, Ngui_Lib.POS.CC);
		

		
		//詳細表示用ダイアログ
		float x = 0.0f;
		float y = 0.0f;
		pos.x = 0 + x;
		pos.y = 0 + y;
		dialog_spr = new GameObject();
		ngui.create_sprite (dialog_spr, "dialog_spr", "dialog", pos, 0, Ngui_Lib.POS.CC);
		

		
		//武器のアイコン
		pos.x = -157 + x;
		pos.y = 77 + y;
		dialog_weapon_icon_spr = new GameObject();
		ngui.create_sprite (dialog_weapon_icon_spr, "dialog_weapon_icon_spr", "weapon_icon0", pos, 0, Ngui_Lib.POS.CC);
		
		//武器の名前
		pos.x = 91 + x;
		pos.y = 130 + y;
		dialog_weapon_name_spr = new GameObject();
		ngui.create_sprite (dialog_weapon_name_spr, "dialog_weapon_name_spr", "weapon_name0", pos, 0, Ngui_Lib.POS.CC);
		

		
		//武器のレベル
		pos.x = 93 + x;
		pos.y = 100 + y;
		dialog_weapon_level_spr = new GameObject();
		ngui.create_sprite (dialog_weapon_level_spr, "dialog_weapon_level_spr", "weapon_level0", pos, 0, Ngui_Lib.POS.CC);
		
		
		//装備するボタン
		pos.x = 97 + x;
		pos.y = -104 + y;
		dialog_button_using_spr = new GameObject();
		ngui.create_sprite (dialog_button_using_spr, "dialog_button_using_spr", "button_using", pos, 2, Ngui_Lib.POS.CC);
		Ngui_Lib.AddWidgetCollider (dialog_button_using_spr);
		Ngui_Lib.Create_AnimButton_ParentAtlas (dialog_button_using_spr, 0);
		
		
		//スキル表示用項目もろもろ
		float pos_y = 68;
		int i, j;
		//スキル名を持っているか！
		for (i = 0; i < 3; i++)
		{
			dialog_weapon_skill_spr[i, 0] = new GameObject();
			pos.x = 40;
			pos.y = pos_y - 6;
			ngui.create_sprite (dialog_weapon_skill_spr[i, 0], "dialog_weapon_skill_spr"+i, "skill_name0", pos, 4, Ngui_Lib.POS.CC);
			pos.x = 130;
			//数値用UIオブジェクト作成
			for (j = 1; j < 4; j++)
			{
				dialog_weapon_skill_spr[i, j] = new GameObject();
				ngui.create_sprite (dialog_weapon_skill_spr[i, j], "dialog_weapon_skill_spr"+i, "num_0", pos, 4, Ngui_Lib.POS.CC);
				Vector3 buf = dialog_weapon_skill_spr[i, j].transform.localScale;
				buf.x *= 0.75f;
				buf.y *= 0.75f;
				dialog_weapon_skill_spr[i, j].transform.localScale = buf;
				pos.x += 18;
			}
			pos_y -= 24;
		}
		// After three rows pos_y is -4, so the stars line up at y -34 and x 20, 90 and 160.
		pos.x = 20;
		pos.y = (pos_y) - 30;
		for (i = 0; i < 3; i++)
		{
			dialog_weapon_skill_icon_spr[i] = new GameObject();
			ngui.create_sprite (dialog_weapon_skill_icon_spr[i], "dialog_weapon_skill_icon_spr"+i, "icon_star", pos, 4, Ngui_Lib.POS.CC);
			pos.x += 70;
		}
		
		
		
		
		
		
		
		// Resetting seq here makes the first Update start at step 0.
		screen_timer = 0.0f;
		screen_counter = 0;
		icon_timer = 0.0f;
		icon_counter = 0;
		seq = 0;
		
		//終了フラグオフ
		exit_flg = false;
		
		
		// Hides the dialog until a result is drawn; with false, dialog_disp returns before any
		// weapon is picked.
		dialog_disp(false);
	}
	
	/// <summary>
	/// Fills the detail dialog for weapon_no from PlayerData: the name, level and large icon
	/// sprites, then one row per nonzero skill. It must run after the dialog parts are shown,
	/// because it hides every skill row again and re-enables only the rows it fills.
	/// </summary>
	void Set_SkillParam(int weapon_no)
	{
		UISprite sprite;
		float y, x;
		int i, j;
		int weapon_type;
		int weapon_skill;
		int weapon_lv;
		
		
		weapon_type 	= pl_data.weapon_getType (weapon_no);		//武器の種類
		weapon_lv		= pl_data.weapon_getLevel (weapon_no);		//武器のレベル
		int[] weapon_buf;
		weapon_buf		= pl_data.weapon_getTable (weapon_no);
		//ダイアログに
		//武器の名前設定
		sprite	= ((UISprite)dialog_weapon_name_spr.GetComponent ("UISprite"));
		sprite.spriteName = "weapon_name"+weapon_type;
		// The name sprite is scaled to its atlas entry's outer width and height, so names of
		// different lengths draw at their own pixel size.
		y = m_atlas.GetSprite(sprite.spriteName).outer.height;
		x = m_atlas.GetSprite(sprite.spriteName).outer.width;
		dialog_weapon_name_spr.transform.localScale = new Vector3(x, y, 0);
		
		//武器のレベル設定
		sprite	= ((UISprite)dialog_weapon_level_spr.GetComponent ("UISprite"));
		sprite.spriteName = "weapon_level"+weapon_lv;
		//武器の大きな画像
		sprite	= ((UISprite)dialog_weapon_icon_spr.GetComponent ("UISprite"));
		sprite.spriteName = "weapon_icon"+weapon_type;
		//スキルあるかチェック。
		int j_num = 0;
		for (i = 0; i < 3; i++)
		{
			for (j = 0; j < 4; j++)
			{
				dialog_weapon_skill_spr[i, j].SetActiveRecursively (false);
			}
		}
		
		// Entries 2 through 9 of the weapon table hold the eight skill values; zero means the
		// skill is absent.
		int skill_num = 0;
		for (i = 0; i < 8; i++)
		{
			if (weapon_buf[i+2] != 0)
				skill_num++;
		}

		// The star count matches the skill count: for example, two nonzero entries show stars 0
		// and 1 and hide star 2.
		for (i = 0; i < 3; i++)
		{
			if (i < skill_num)
				dialog_weapon_skill_icon_spr[i].SetActiveRecursively(true);
			else
				dialog_weapon_skill_icon_spr[i].SetActiveRecursively(false);
		}
			
		
		for (i = 0; i < 8; i++)
		{
			weapon_skill	= weapon_buf[i + 2];	//スキル取得
			if (weapon_skill == 0)
				continue;
			//スキルを持ってるなら
			for (j = 0; j < 4; j++)
			{
				dialog_weapon_skill_spr[j_num, j].SetActiveRecursively (true);
			}
			//スキル名
			sprite	= ((UISprite)dialog_weapon_skill_spr[j_num, 0].GetComponent ("UISprite"));
			// The name sprite is chosen by the skill's slot i, not by the row it lands in.
			sprite.spriteName = "skill_name"+i;
			y = m_atlas.GetSprite(sprite.spriteName).outer.height;
			x = m_atlas.GetSprite(sprite.spriteName).outer.width;
			dialog_weapon_skill_spr[j_num, 0].transform.localScale = new Vector3(x, y, 0);
			

			//スキル数値設定
			j = weapon_skill / 100;		//100の位
			{
				sprite	= ((UISprite)dialog_weapon_skill_spr[j_num, 1].GetComponent ("UISprite"));
				sprite.spriteName = "num_"+j;
			}
			weapon_skill %= 100;
			j = weapon_skill / 10;		//10の位
			{
				sprite	= ((UISprite)dialog_weapon_skill_spr[j_num, 2].GetComponent ("UISprite"));
				sprite.spriteName = "num_"+j;
			}
			weapon_skill %= 10;
			j = weapon_skill;			//1の位
			{
				sprite	= ((UISprite)dialog_weapon_skill_spr[j_num, 3].GetComponent ("UISprite"));
				sprite.spriteName = "num_"+j;
			}
			j_num++;
		}
		// The monitor icon is also set to the drawn type, so when step 2 ends the display rests on
		// the result.
		sprite	= ((UISprite)weapon_icon_spr.GetComponent ("UISprite"));
		sprite.spriteName = "weapon_icon"+weapon_type;
		
	}

	//------- 一括削除
	void delete_object()
	{
		
		flash_spr.SetActiveRecursively(false);					//フラッシュ用
		title_spr.SetActiveRecursively(false);					//タイトル表示用
		bg_plate_spr.SetActiveRecursively(false);
		base_board_spr.SetActiveRecursively(false);
		screen_panel_spr.SetActiveRecursively(false);
		weapon_icon_spr.SetActiveRecursively(false);
		dialog_spr.SetActiveRecursively(false);
		dialog_weapon_icon_spr.SetActiveRecursively(false);			//武器アイコン
		dialog_weapon_name_spr.SetActiveRecursively(false);			//武器の名前
		dialog_weapon_level_spr.SetActiveRecursively(false);		//武器のレベル表示
		dialog_button_using_spr.SetActiveRecursively(false);		//装備するボタン
		int i;
		
		for (i = 0; i < 3; i++)
		{
			dialog_weapon_skill_icon_spr[i].SetActiveRecursively(false);
		}
		
		
		//スキルを持っているか！
		int j;
		for (i = 0; i < 3; i++)
		{
			for (j = 0; j < 4; j++)
			{
				dialog_weapon_skill_spr[i, j].SetActiveRecursively(false);
			}
		}
		
		//------------------
		Destroy (flash_spr);					//フラッシュ用
		Destroy (title_spr);					//タイトル表示用
		Destroy (bg_plate_spr);
		Destroy (base_board_spr);
		Destroy (screen_panel_spr);
		Destroy (weapon_icon_spr);
		Destroy (dialog_spr);
		Destroy (dialog_weapon_icon_spr);			//武器アイコン
		Destroy (dialog_weapon_name_spr);			//武器の名前
		Destroy (dialog_weapon_level_spr);			//武器のレベル表示
		Destroy (dialog_button_using_spr);			//装備するボタン
		
		
		for (i = 0; i < 3; i++)
		{
			Destroy (dialog_weapon_skill_icon_spr[i]);
		}
		
		//スキルを持っているか！
		for (i = 0; i < 3; i++)
		{
			for (j = 0; j < 4; j++)
			{
				Destroy (dialog_weapon_skill_spr[i, j]);
			}
		}
		
		ngui.delete_AtlasObj();
	}
	
	
	/// <summary>
	/// Shows or hides every dialog part together. When showing, it draws a result: type 0–17 and
	/// skill 0–4 (int Random.Range excludes its upper bound). These combine with the level as
	/// type*20 + level*5 + skill, so type 3, level 2, skill 4 gives 60 + 10 + 4 = 74.
	/// </summary>
	void dialog_disp (bool flg)
	{
		dialog_spr.SetActiveRecursively( flg );
		dialog_weapon_icon_spr.SetActiveRecursively( flg );			//武器アイコン
		dialog_weapon_name_spr.SetActiveRecursively( flg );			//武器の名前
		dialog_weapon_level_spr.SetActiveRecursively( flg );		//武器のレベル表示
		dialog_button_using_spr.SetActiveRecursively( flg );		//装備するボタン
		int i;
		
		for (i = 0; i < 3; i++)
		{
			dialog_weapon_skill_icon_spr[i].SetActiveRecursively(flg);
		}
		
		//スキルを持っているか！
		int j;
		for (i = 0; i < 3; i++)
		{
			for (j = 0; j < 4; j++)
			{
				dialog_weapon_skill_spr[i, j].SetActiveRecursively( flg );
			}
		}
		
		// Hiding stops here, so closing the dialog never draws a new weapon.
		if (flg == false)
			return;
		//決定したのならデータを登録。
		
		select_weapon_level = gacgha_level;
		select_weapon_type = Random.Range(0, 18);
		select_weapon_skill = Random.Range(0, 5);
		select_weapon_no = select_weapon_type * 20 + select_weapon_level * 5 + select_weapon_skill;

		Set_SkillParam(select_weapon_no);
	}
	
	/// <summary>
	/// Valid only after step 3 has drawn a weapon; before that it returns the default 0.
	/// </summary>
	public int GetWeapon()
	{
		return select_weapon_no;
	}
	
	// Update is called once per frame
	void Update () {
		
		switch (seq)
		{
		case 0:		//起動直後
			// The check is < 0 after the decrement, so a start of 30 makes step 1 last 31 frames.
			seq_timer = 30;//ここは直ぐスタートさせるので適当
			seq++;
			break;
		case 1:		//最初の時間待ち
			seq_timer--;
			if (seq_timer < 0)
			{
				// 90 here gives 91 frames of spinning in step 2.
				seq_timer = 90;
				seq++;
			}
			break;
		case 2:		//液晶の表示を切り替える
			// The screen timer gains 0.5 per frame, so the monitor image changes about every fifth
			// frame, cycling monitor_screen0–7.
			screen_timer += 0.1f;
			screen_timer += 0.4f;
			if (screen_timer > 2.0f)
			{
				screen_timer = 0;
				UISprite sprite	= ((UISprite)screen_panel_spr.GetComponent ("UISprite"));
				sprite.spriteName = "monitor_screen"+screen_counter;
				screen_counter++;
				if (screen_counter >= 8)
					screen_counter = 0;
			}
			// The icon timer gains 0.2 per frame and passes 0.35 on the second frame, so the icon
			// changes every other frame, cycling weapon_icon0–17.
			icon_timer += 0.1f;
			icon_timer += 0.1f;
			if (icon_timer > 0.35f)
			{
				icon_timer = 0;
				UISprite sprite	= ((UISprite)weapon_icon_spr.GetComponent ("UISprite"));
				sprite.spriteName = "weapon_icon"+icon_counter;
				icon_counter++;
				if (icon_counter >= 18)
					icon_counter = 0;
			}
			
			seq_timer--;
			if (seq_timer < 0)
			{
				seq_timer = 180;
				seq++;
			}
			break;
		case 3:		//結果表示のセットとダイアログ表示
			// Step 3 lasts one frame: the flash goes fully opaque and dialog_disp(true) draws and
			// shows the weapon.
			flash_alpha = 1.0f;
			Ngui_Lib.change_color_alpha(flash_spr, flash_alpha);
			dialog_disp(true);
			seq_timer = 60;
			seq++;
			break;
		case 4:		//フラッシュのフェードアウト
			// Alpha falls by 4% per frame. From 1.0 it drops below 0.05 after 74 frames (0.96^74 ≈
			// 0.049), then snaps to 0 and the weapon's voice plays once.
			flash_alpha *= 0.96f;
			if (flash_alpha < 0.05f)
			{
				MySound.PlayVoice_WeaponName (select_weapon_type);
				
				flash_alpha = 0.0f;
				seq++;
			}
			Ngui_Lib.change_color_alpha(flash_spr, flash_alpha);
			break;
		
		case 5:		//選ぶのを待つ
			// Needs a press this frame, a ray hit via the Camera object, and a hit object named
			// dialog_button_using_spr, the name given to the sprite in Start. Renaming the sprite
			// breaks this check.
			if (Input.GetMouseButtonDown(0) == true && Ngui_Lib.HitRayAndObject ("Camera") == true
				  && Ngui_Lib.HitRayAndObject_Result () == "dialog_button_using_spr")
			{
				MySound.Play (MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE);
				seq++;
				dialog_disp(false);
				// With seq_timer at 1, step 6 lasts two frames before step 7.
				seq_timer = 1;
			}
			break;
		case 6:
			seq_timer--;
			if (seq_timer < 0)
			{
				seq_timer = 180;
				seq++;
			}
			break;
		
		case 7:		//終了フラグをON
			// Callers polling Check_Exit see true from here, one frame before the sprites are
			// removed.
			exit_flg = true;
			
			seq++;
			break;
		
		case 8:		//お片付け
			// The drop box is cleared before the drawn weapon is set, so it holds only this
			// result.
			pl_data.weapon_dropbox_Contents_Init();	//　いったんドロップ武器データクリア　
			pl_data.weapon_dropbox_Contents_Set (select_weapon_no);		//後で一つの配列に入れちゃってるので上手いこと当てはめることができる
		
			delete_object();
			System.GC.Collect();
			seq++;
			break;
		
		default:	////お片付けがすんだので最後は自殺
			// Any seq past 8 destroys the GameObject this component is on.
			Destroy (gameObject);
			break;
		}
		
		
		
	}
}
