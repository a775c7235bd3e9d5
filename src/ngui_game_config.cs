/*
 * Builds and runs a settings screen for hand position, vibration, sound volume and popups, all
 * stored in one integer at PlayerData index 42. Start creates the sprites through the shared
 * Ngui_Lib instance. It then calls each change_ method with mode 0, so the buttons and gauge
 * reflect the stored values. Update hit-tests on mouse release and dispatches by sprite name to
 * the same methods with a nonzero mode, which toggle or step the value and write it back. The back
 * button destroys the sprites and sets the flag GetStatus returns; the component itself is not
 * destroyed here.
 */
using UnityEngine;

public class ngui_game_config : MonoBehaviour {
	
	Ngui_Lib ngui;
	
	GameObject bg_plate;		//1000x1000で画面を覆うやつ
	
	GameObject title_plate_spr;
	GameObject[] title_spr;		//タイトル表示用
	GameObject[] pos_dir_button_spr;	//両手と右利き左利き
	GameObject[] vibration_button_spr;	//バイブ動作のオンオフ設定
	GameObject[] sound_button_spr;		//サウンドボリューム調整
	GameObject[] sound_gauge_spr;		//サウンドボリューム調整
	GameObject sound_base_spr;			//サウンドボリューム調整の基礎部分
	GameObject back_button_spr;	//戻るボタン
	
	//ポップアップボタン
	GameObject title_popup_spr;
	GameObject[] popup_button_spr;
	
	/// <summary>
	/// Becomes true once the back button has closed the screen; read through GetStatus.
	/// </summary>
	bool status;
	
	/// <summary>
	/// Sets only the z of the local position, leaving x and y where create_sprite placed them.
	/// </summary>
	private void change_ObjectDepth (GameObject obj, float depth)
	{
		Vector3 pos = obj.transform.localPosition;
		
		pos.z = depth;
		obj.transform.localPosition = pos;
	}
	
	
	// Use this for initialization
	void Start () {
		
		GameObject ngui_obj = GameObject.Find ("Interface");
		// Uses the shared helper from ngui_interface instead of adding a new Ngui_Lib component.
		ngui = ngui_interface.GetNgui();
		
		
		title_spr	= new GameObject[3];
		pos_dir_button_spr		= new GameObject[2];
		vibration_button_spr	= new GameObject[2];
		sound_button_spr		= new GameObject[2];
		sound_gauge_spr			= new GameObject[10];
		popup_button_spr		= new GameObject[2];
		
		float y = 0;
		// posy shifts several rows up by 80: the vibration title to y 140, its buttons to 100, the
		// volume row to -20 and the popup buttons to -130.
		float posy = 80.0f;
		Vector3 pos;
		pos = new Vector3( 0, 0, 0);
		//--------------------------------------------
		bg_plate			= new GameObject();
		ngui.create_sprite (bg_plate,	"bg_plate", "bg_plate",	pos, 10, Ngui_Lib.POS.CC);
		bg_plate.transform.localScale = new Vector3(1000.0f, 1000.0f, 0.0f);
		// Dim layer scaled over the screen at 65% opacity and moved to z -1; the title plate and
		// back button go to z -2.
		change_ObjectDepth(bg_plate, -1);
		Ngui_Lib.change_color_alpha(bg_plate, 0.65f);
		
		//--------------------------------------------
		//--------------------------------------------
		pos			= new Vector3( -65, 250, 0);
		title_plate_spr		= new GameObject();
		ngui.create_sprite (title_plate_spr, "title_plate_spr", "title_config", pos, 11, Ngui_Lib.POS.CC);
		change_ObjectDepth(title_plate_spr, -2);
		//--------------------------------------------
		//--------------------------------------------
		pos			= new Vector3( 190, 250, 0);
		back_button_spr		= new GameObject();
		ngui.create_sprite (back_button_spr, "back_button_spr", "button_back", pos, 11, Ngui_Lib.POS.CC);
		Ngui_Lib.AddWidgetCollider (back_button_spr);
		change_ObjectDepth(back_button_spr, -2);
		//--------------------------------------------
		//表示場所
		pos = new Vector3( -100, 150, 0);
		title_spr[0]		= new GameObject();
		ngui.create_sprite (title_spr[0], "title_spr[0]", "title_position", pos, 11, Ngui_Lib.POS.CC);
		
		pos = new Vector3( -90, 60+posy, 0);
		title_spr[1]		= new GameObject();
		ngui.create_sprite (title_spr[1], "title_spr[1]", "title_vibration", pos, 11, Ngui_Lib.POS.CC);
		
		pos = new Vector3( -114.7f, 41, 0);
		title_spr[2]		= new GameObject();
		ngui.create_sprite (title_spr[2], "title_spr[2]", "title_sound", pos, 11, Ngui_Lib.POS.CC);
		
		
		//左右手設定
		pos = new Vector3( -60, 110, 0);
		pos_dir_button_spr[0]		= new GameObject();
		ngui.create_sprite (pos_dir_button_spr[0], "pos_dir_button_spr[0]", "position_right_off", pos, 11, Ngui_Lib.POS.CC);
		Ngui_Lib.AddWidgetCollider (pos_dir_button_spr[0]);
		pos = new Vector3( 90, 110, 0);
		pos_dir_button_spr[1]		= new GameObject();
		ngui.create_sprite (pos_dir_button_spr[1], "pos_dir_button_spr[1]", "position_left_on", pos, 11, Ngui_Lib.POS.CC);
		Ngui_Lib.AddWidgetCollider (pos_dir_button_spr[1]);
		

		//バイブレータ設定
		pos = new Vector3( -60, 20+posy, 0);	
		vibration_button_spr[0]		= new GameObject();
		ngui.create_sprite (vibration_button_spr[0], "vibration_button_spr[0]", "Vib_on_on", pos, 11, Ngui_Lib.POS.CC);
		Ngui_Lib.AddWidgetCollider (vibration_button_spr[0]);
		pos = new Vector3( 90, 20+posy, 0);
		vibration_button_spr[1]		= new GameObject();
		ngui.create_sprite (vibration_button_spr[1], "vibration_button_spr[1]", "Vib_off_off", pos, 11, Ngui_Lib.POS.CC);
		Ngui_Lib.AddWidgetCollider (vibration_button_spr[1]);
		
		//ボリューム調整
		float dummy_x = 10;
		pos = new Vector3( 0+dummy_x, -100+posy, 0);
		sound_base_spr		= new GameObject();
		ngui.create_sprite (sound_base_spr, "sound_base_spr", "sound_base", pos, 11, Ngui_Lib.POS.CC);
		Ngui_Lib.AddWidgetCollider (sound_base_spr);
		//ボタン
		pos = new Vector3( -120+dummy_x, -100+posy, 0);
		sound_button_spr[0]		= new GameObject();
		ngui.create_sprite (sound_button_spr[0], "sound_button_spr[0]", "sound_volume_down", pos, 11, Ngui_Lib.POS.CC);
		Ngui_Lib.AddWidgetCollider (sound_button_spr[0]);
		pos = new Vector3( 120+dummy_x, -100+posy, 0);
		sound_button_spr[1]		= new GameObject();
		ngui.create_sprite (sound_button_spr[1], "sound_button_spr[1]", "sound_volume_up", pos, 11, Ngui_Lib.POS.CC);
		Ngui_Lib.AddWidgetCollider (sound_button_spr[1]);
		//ボリューム最大の数だけ
		pos = new Vector3( -72+dummy_x, -100+10+posy, 0);
		for (int i = 0; i < 10; i++)
		{
			sound_gauge_spr[i]		= new GameObject();
			ngui.create_sprite (sound_gauge_spr[i], "sound_gauge_spr"+i, "sound_volume_gauge", pos, 11, Ngui_Lib.POS.CC);
			pos.x += 16;
		}
		
		
				
		//--------------------------------------------
		
		//ポップアップテキスト
		pos			= new Vector3( -44.44f, -92.93f, 0);
		title_popup_spr		= new GameObject();
		ngui.create_sprite (title_popup_spr, "title_popup_spr", "title_popup", pos, 11, Ngui_Lib.POS.CC);
		Ngui_Lib.AddWidgetCollider (title_popup_spr);
		
		//切替設定
		pos = new Vector3( -60, -210+posy, 0);
		popup_button_spr[0]		= new GameObject();
		ngui.create_sprite (popup_button_spr[0], "popup_button_spr[0]", "Vib_on_on", pos, 11, Ngui_Lib.POS.CC);
		Ngui_Lib.AddWidgetCollider (popup_button_spr[0]);
		pos = new Vector3( 90, -210+posy, 0);
		popup_button_spr[1]		= new GameObject();
		ngui.create_sprite (popup_button_spr[1], "popup_button_spr[1]", "Vib_off_off", pos, 11, Ngui_Lib.POS.CC);
		Ngui_Lib.AddWidgetCollider (popup_button_spr[1]);
		
		
		
		// The position title and both position buttons are hidden right after creation, yet
		// change_position still updates their sprites and the interface layout.
		title_spr[0].SetActiveRecursively(false);
		pos_dir_button_spr[0].SetActiveRecursively(false);
		pos_dir_button_spr[1].SetActiveRecursively(false);
		
		
		status = false;
		
		// Mode 0 only reads the stored word and refreshes the display, with no sound.
		// change_sound_volume also writes back a stored level above 10, clamped.
		change_position(0);
		change_sound_volume(0);
		change_vibration(0);
		change_popup(0);
	}
	
	public bool	GetStatus()
	{
		return status;
	}
	
	/// <summary>
	/// Hides, then destroys, every sprite made in Start; called from Update when the back button is
	/// released.
	/// </summary>
	void DeleteObject()
	{
		//ポップアップボタン
		title_popup_spr.SetActiveRecursively(false);
		Destroy (title_popup_spr);
		popup_button_spr[0].SetActiveRecursively(false);
		Destroy (popup_button_spr[0]);
		popup_button_spr[1].SetActiveRecursively(false);
		Destroy (popup_button_spr[1]);
		
		
		title_plate_spr.SetActiveRecursively(false);
		back_button_spr.SetActiveRecursively(false);
		title_spr[0].SetActiveRecursively(false);
		title_spr[1].SetActiveRecursively(false);
		title_spr[2].SetActiveRecursively(false);
		pos_dir_button_spr[0].SetActiveRecursively(false);
		pos_dir_button_spr[1].SetActiveRecursively(false);
		vibration_button_spr[0].SetActiveRecursively(false);
		vibration_button_spr[1].SetActiveRecursively(false);
		sound_base_spr.SetActiveRecursively(false);
		sound_button_spr[0].SetActiveRecursively(false);
		sound_button_spr[1].SetActiveRecursively(false);
		for (int i = 0; i < 10; i++)
		{
			sound_gauge_spr[i].SetActiveRecursively(false);
		}
		
		bg_plate.SetActiveRecursively(false);
		
		Destroy (title_plate_spr);
		Destroy (back_button_spr);
		Destroy (title_spr[0]);
		Destroy (title_spr[1]);
		Destroy (title_spr[2]);
		Destroy (pos_dir_button_spr[0]);
		Destroy (pos_dir_button_spr[1]);
		Destroy (vibration_button_spr[0]);
		Destroy (vibration_button_spr[1]);
		Destroy (sound_base_spr);
		Destroy (sound_button_spr[0]);
		Destroy (sound_button_spr[1]);
		Destroy (bg_plate);
		for (int i = 0; i < 10; i++)
		{
			Destroy (sound_gauge_spr[i]);
		}
	}
	
	
	/// <summary>
	/// Reads the pad-position bit of setting 42. A nonzero mode flips the bit, stores the word and
	/// plays the decide sound; either position button flips it, so the pair acts as one toggle.
	/// </summary>
	void change_position(int mode)
	{
		bool flg = false;
		PlayerData pl_data	= PlayerData.GetInstance ();
		int position		= pl_data.Get (42);	//とりあえず初期値かなんかいれて、データを成型するかな
		
		// レギュラー・奇（1)あるいは偶(0)
		if ((position & PlayerData.CONFIG_PAD_POSITION_MASK) != 0)
		{
			flg = true;
		}
		else
		{
			flg = false;
		}

		if (mode != 0)
		{
			if (flg == true)
			{
				flg = false;
			}
			else
			{
				flg = true;
			}
			if (flg == false)
			{
				position = position & ~PlayerData.CONFIG_PAD_POSITION_MASK;
			}
			else
			{
				position = position | PlayerData.CONFIG_PAD_POSITION_MASK;
			}
			pl_data.Set (42, position);
			
			
			MySound.Play (MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
		}
		
		
		
		//反映
		UISprite sprite		= ((UISprite)pos_dir_button_spr [0].GetComponent ("UISprite"));
	
		if (flg == true)
		{
			sprite.spriteName = "position_left_off";
		}
		else
		{
			sprite.spriteName = "position_left_on";
		}
		sprite				= ((UISprite)pos_dir_button_spr [1].GetComponent ("UISprite"));
		
		if (flg == false)
		{
			sprite.spriteName = "position_right_off";
		}
		else
		{
			sprite.spriteName = "position_right_on";
		}
		
		// The layout change is applied on every call, including mode 0 from Start.
		ngui_interface.Change_ButtonPos (flg);
	}
	
	
	/// <summary>
	/// Same toggle as change_position but on the vibration bit; it only updates the sprites and the
	/// stored word.
	/// </summary>
	void change_vibration(int mode)
	{
		bool flg = false;
		
		PlayerData pl_data	= PlayerData.GetInstance ();
		int vibration		= pl_data.Get (42);	//とりあえず初期値かなんかいれて、データを成型するかな
		Debug.Log("VALUE " + vibration);
		if ((vibration & PlayerData.CONFIG_VIBRATION_MASK) != 0)
		{
			flg = true;
		}
		else
		{
			flg = false;
		}
		
		

		if (mode != 0)
		{
			if (flg == true)
			{
				flg = false;
			}
			else
			{
				flg = true;
			}
			if (flg == false)
			{
				vibration = vibration & ~PlayerData.CONFIG_VIBRATION_MASK;
			}
			else
			{
				vibration = vibration | PlayerData.CONFIG_VIBRATION_MASK;
			}
			pl_data.Set (42, vibration);
			MySound.Play (MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
			Debug.Log ("SET VALUE " + vibration);
		}
		
		
		//反映
		UISprite sprite		= ((UISprite)vibration_button_spr [0].GetComponent ("UISprite"));
		// With the bit set, button 0 shows Vib_on_on and button 1 Vib_off_off; with it clear,
		// Vib_on_off and Vib_off_on.
		if (flg == false)
		{
			sprite.spriteName = "Vib_on_off";
		}
		else
		{
			sprite.spriteName = "Vib_on_on";
		}
		sprite				= ((UISprite)vibration_button_spr [1].GetComponent ("UISprite"));
		
		if (flg == true)
		{
			sprite.spriteName = "Vib_off_off";
		}
		else
		{
			sprite.spriteName = "Vib_off_on";
		}
		
	}
	
	/// <summary>
	/// Mode -1 lowers and mode 1 raises the level held under CONFIG_SOUND_LEVEL in setting 42,
	/// clamped to 0–10; mode 0 only refreshes. A stored level above 10 is first clamped to 10 and
	/// written back.
	/// </summary>
	void change_sound_volume(int mode)
	{
		PlayerData pl_data = PlayerData.GetInstance ();
		int option = pl_data.Get (42);
		int vol = option & PlayerData.CONFIG_SOUND_LEVEL;
		if (vol >= 10)
		{
			vol = 10;
			// The rewrite keeps option & 0xFFF0 and adds the level, replacing the low four bits,
			// which hold 0–10.
			option = (option & 0xFFF0) + vol;
			pl_data.Set (42, option);
		}

		if (mode != 0)
		{
			if (mode == -1)		//マイナス
			{
				vol--;
				if (vol < 0)
				{
					vol = 0;
				}
			}
			else if (mode == 1)
			{
				vol++;
				if (vol >= 10)
				{
					vol = 10;
				}
			}
			
			option = (option & 0xFFF0) + vol;
			pl_data.Set (42, option);
		}
		
		// GUI更新
		for (int i = 0; i < 10; i++)
		{
			if (i >= vol)
			{
				sound_gauge_spr[i].SetActiveRecursively(false);
			}
			else
			{
				sound_gauge_spr[i].SetActiveRecursively(true);
			}
		}
	
		// The level is applied to MySound on every call, so opening the screen also applies the
		// stored volume. The confirmation sound plays after that, and only on a change.
		MySound.setVolume(vol);
		//お知らせだけの為の音
	
		if (mode != 0)
		{
			MySound.Play (MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
		}
	}
	
	
	/// <summary>
	/// Toggle for the popup bit, built like change_vibration and reusing the vibration button
	/// sprite names. The local named vibration holds the whole setting word.
	/// </summary>
	void	change_popup(int mode)
	{
		bool flg = false;
		
		PlayerData pl_data	= PlayerData.GetInstance ();
		int vibration		= pl_data.Get (42);	//とりあえず初期値かなんかいれて、データを成型するかな
		if ((vibration & PlayerData.CONFIG_POPUP_MASK) != 0)
		{
			flg = true;
		}
		else
		{
			flg = false;
		}
		
		
		if (mode != 0)
		{
			if (flg == true)
			{
				flg = false;
			}
			else
			{
				flg = true;
			}
			if (flg == false)
			{
				vibration = vibration & ~PlayerData.CONFIG_POPUP_MASK;
			}
			else
			{
				vibration = vibration | PlayerData.CONFIG_POPUP_MASK;
			}
			pl_data.Set (42, vibration);
			MySound.Play (MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
		}
		
		
		//反映
		UISprite sprite		= ((UISprite)popup_button_spr [0].GetComponent ("UISprite"));
		if (flg == false)
		{
			sprite.spriteName = "Vib_on_off";
		}
		else
		{
			sprite.spriteName = "Vib_on_on";
		}
		sprite				= ((UISprite)popup_button_spr [1].GetComponent ("UISprite"));
		
		if (flg == true)
		{
			sprite.spriteName = "Vib_off_off";
		}
		else
		{
			sprite.spriteName = "Vib_off_on";
		}
		
	}
	
	
	
	void Update () {
		Vector3 mouse;
		
		mouse = Input.mousePosition;
		
		// Input is handled on release. The ray is cast at the mouse position, and the result is
		// the hit object's name, which is matched against the names given in Start.
		if (Input.GetMouseButtonUp(0) == true)
		{
			Ngui_Lib.HitRayAndObject_UpTrigger ("Camera", mouse);			//hitチェックライン
			
			string obj_name;
			obj_name = Ngui_Lib.HitRayAndObject_Result ();
			if (obj_name == "pos_dir_button_spr[0]" || obj_name == "pos_dir_button_spr[1]")
			{
				change_position (1);
			}
			
			if (obj_name == "vibration_button_spr[0]" || obj_name == "vibration_button_spr[1]")
			{
				change_vibration (1);
			}
			
			if (obj_name == "sound_button_spr[0]")
			{
				change_sound_volume (-1);
			}
			else if (obj_name == "sound_button_spr[1]")
			{
				change_sound_volume (1);
			}
			
			// Both popup buttons call change_popup(1), so either one flips the setting, as with
			// the vibration and position pairs.
			if (obj_name == "popup_button_spr[0]")
			{
				change_popup (1);
			}
			else if (obj_name == "popup_button_spr[1]")
			{
				change_popup (1);
			}
			
			// Closing plays the cancel sound, destroys the sprites and raises status; the
			// component stays in place for the caller polling GetStatus.
			if (obj_name == "back_button_spr")
			{
				MySound.Play (MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE);
				DeleteObject();
				status = true;
			}
		}
	}
}
