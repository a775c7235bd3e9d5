/*
 * Builds a modal message box from atlas sprites and steps it through an open animation, a short
 * wait, a wait for a click, a close animation and teardown. Awake creates every part under the
 * "Interface" object: three window pieces, an OK button, yes/no buttons with animated overlays,
 * and a text label. Set flg_Mode_YesNo before the first Update, because ChangeWindow picks which
 * buttons to hide from it on every open-animation frame. dlg_anim_scale is shared by the open and
 * close animations to size the window. In yes/no mode the clicked button is kept for GetResult.
 */
using UnityEngine;
using System;

public class dialog_window : MonoBehaviour {
	// ダイアログウィンドウを使う為の初期化処理
	// 外部スクリプトから宣言することでインスタンスが作成される
	// sprの作成 + 各種初期化
	private const float WINDOW_OFFSET_Z = -10;

	Ngui_Lib ngui = null;
	UIAtlas m_atlas = null;

	/// <summary>
	/// Counted down by 0.1 per frame rather than by elapsed time, so its length depends on the
	/// frame rate.
	/// </summary>
	private float	start_delay = 0.5f;

	/// <summary>
	/// Update's state: 0 opening, 1 delay, 2 waiting for input, 3 closing, 4 destroying.
	/// </summary>
	int		seq;
	/// <summary>
	/// Set through DispParts; it only takes effect when Update reapplies alpha and text visibility
	/// each frame.
	/// </summary>
	bool	disp_flg = true;
	float disp_alpha = 1.0f;
	bool	flg_disp_button = true;

	GameObject	btn_ok_spr;
	GameObject[]	btn_yes_no_spr;
	GameObject[]	btn_yes_no_anim_spr;
	GameObject	text_obj_spr;
	GameObject[]	window_parts_spr;

	string		dlg_message;
	string[]	dlg_message_line;
	int				indent_num;
	/// <summary>
	/// Size factor shared by both animations: it grows from 0.1 to 1.0 while opening and shrinks
	/// toward 0.05 while closing.
	/// </summary>
	float			dlg_anim_scale;

	bool			operate_flg;

	// 外部から取得可能な物
	int			Result;
	bool		flg_Mode_YesNo;

	float		button_brink_time;
	int			brink_counter;

	/// <summary>
	/// GameObject.Find returns null when nothing matches, so the scene must contain an active
	/// object named "Interface" before this component wakes.
	/// </summary>
	void Awake(){
		operate_flg = true;
		
	Vector3		create_pos;

	GameObject	Atlas_Chara_Parent = GameObject.Find("Interface");
	ngui = Atlas_Chara_Parent.AddComponent<Ngui_Lib>();
	ngui.init("material/dialog_info");
	m_atlas = ngui.get_Atlas();

//各パーツの生成
	window_parts_spr = new GameObject[3];

	create_pos.x = 0.0f;
	create_pos.y = 0;
	create_pos.z = WINDOW_OFFSET_Z + 1.0f;
	create_pos.z = WINDOW_OFFSET_Z + 0.0f;

	// All three window pieces start at the same spot; ChangeWindow moves and scales them later.
	window_parts_spr[0] = new GameObject();
	ngui.create_sprite(window_parts_spr[0], "window_parts_spr0", "window_top", create_pos, 0, Ngui_Lib.POS.CC );
	window_parts_spr[1] = new GameObject();
	ngui.create_sprite(window_parts_spr[1], "window_parts_spr1", "window_bottom", create_pos, 0, Ngui_Lib.POS.CC );
	window_parts_spr[2] = new GameObject();
	// The center piece sits one unit deeper so the top and bottom pieces draw over its edges.
	create_pos.z = WINDOW_OFFSET_Z + 1.0f;
	ngui.create_sprite(window_parts_spr[2], "window_parts_spr2", "window_center", create_pos, 0, Ngui_Lib.POS.CC );
	
	create_pos.z = WINDOW_OFFSET_Z + 0.0f;

	btn_ok_spr = new GameObject();
	ngui.create_sprite(btn_ok_spr, "btn_ok_spr", "btn_ok", create_pos, 5, Ngui_Lib.POS.CC );
	Ngui_Lib.Create_AnimButton_ParentAtlasDelay(btn_ok_spr, 0);

	// The OK button starts fully transparent; Update's state 0 makes it opaque once the open
	// animation ends.
	Ngui_Lib.change_color_alpha(btn_ok_spr, 0.0f);


	text_obj_spr = new GameObject();
	Ngui_Lib.init_uifont();
	// The label text is a placeholder that SetMessage replaces.
	Ngui_Lib.create_uifont( text_obj_spr, "text_obj_spr", "ＺＥＸダイアログテスト開始", create_pos, 0);

create_pos.x = -100;
	btn_yes_no_spr = new GameObject[2];
	
	create_pos.z = WINDOW_OFFSET_Z + 0.0f;
	btn_yes_no_spr[0] = new GameObject();
	// The object names given here are the exact strings Check_UserInput compares against the ray
	// hit, so renaming one breaks the yes/no result.
	ngui.create_sprite(btn_yes_no_spr[0], "btn_yes_no_spr[0]", "btn_yes", create_pos, 5, Ngui_Lib.POS.CC );
	// The collider lets the camera ray in Check_UserInput hit this sprite.
	Ngui_Lib.AddWidgetCollider(btn_yes_no_spr[0]);

	create_pos.x = 100;
	btn_yes_no_spr[1] = new GameObject();
	ngui.create_sprite(btn_yes_no_spr[1], "btn_yes_no_spr[1]", "btn_no", create_pos, 5, Ngui_Lib.POS.CC );
	Ngui_Lib.AddWidgetCollider(btn_yes_no_spr[1]);
	
	btn_yes_no_anim_spr = new GameObject[2];
	create_pos.z = WINDOW_OFFSET_Z + 0.0f;
	btn_yes_no_anim_spr[0] = new GameObject();
	// The overlays start on frame "type_ss_0"; button_brink_anim_YesNo cycles them.
	ngui.create_sprite(btn_yes_no_anim_spr[0], "btn_yes_no_anim_spr[0]", "type_ss_0", create_pos,2 , Ngui_Lib.POS.CC );
	create_pos.x = 100;
	btn_yes_no_anim_spr[1] = new GameObject();
	ngui.create_sprite(btn_yes_no_anim_spr[1], "btn_yes_no_anim_spr[1]", "type_ss_0", create_pos,2 , Ngui_Lib.POS.CC );
	
	
	// The text stays hidden until Window_Animetion_Open reaches full size.
	text_obj_spr.SetActiveRecursively(false);
	
	dlg_anim_scale = 0.1f;
	
	seq = 0;
	start_delay = 0.5f;

	}


	
	// Use this for initialization
	void Start () {
		float	alpha_value = 1.0f;
		if(!disp_flg){
			alpha_value = 0.0f;
		}
		else{
			alpha_value = 1.0f;
		}

	//	ボタンの表示・非表示
		Ngui_Lib.change_color_alpha(btn_ok_spr, alpha_value);
		Ngui_Lib.change_color_alpha(btn_yes_no_spr[0], alpha_value);
		Ngui_Lib.change_color_alpha(btn_yes_no_spr[1], alpha_value);
		
	//	テキストの
		if(!disp_flg){
			text_obj_spr.SetActiveRecursively(false);
		}
		else{
			text_obj_spr.SetActiveRecursively(true);
		}

	//	ウィンドウの表示・非表示
		Ngui_Lib.change_color_alpha(window_parts_spr[0], alpha_value);
		Ngui_Lib.change_color_alpha(window_parts_spr[1], alpha_value);
		Ngui_Lib.change_color_alpha(window_parts_spr[2], alpha_value);
		
	}

public void SetMode_YesNo(bool flg = false){
	flg_Mode_YesNo = flg;
}


public void SetMessage(string message){

	dlg_message = message;

	// The line count is computed here, but indent_num ends at 0, so ChangeWindow's height uses
	// only its 200 base.
	dlg_message_line = dlg_message.Split('\n');
	indent_num = dlg_message_line.Length + 1;
		indent_num = 0;

	Ngui_Lib.setText(text_obj_spr, message);
	ChangeWindow();
}

public void SetSize(float size){
	text_obj_spr.transform.localScale = new Vector3(size, size, 1.0f);
}

public void SetPosition_Height(float height){
	text_obj_spr.transform.localPosition = new Vector3(0.0f, height, 1.0f);

}

public void SetOperate(bool on){
	operate_flg = on;
}

/// <summary>
/// Worked example with indent_num 0: indent = 32*0+200 = 200, and draw_y = 200*0.5+20 = 120, scaled
/// by dlg_anim_scale. At scale 1.0 the top piece sits at y 141, the bottom at -130, the center is
/// 200 high and the OK button is at -85. At scale 0.1, draw_y is 12 and the center is 20 high. Only
/// the center piece is scaled; the top and bottom pieces are only moved.
/// </summary>
void ChangeWindow(){
	float	indent;
	float	draw_y;
	Vector3	over_pos;
	float	window_parts_x_width = 512;
	float	window_parts_y_height = 120;


	indent = 32;
	indent *= indent_num;
	indent += 200;
	
	draw_y = indent * 0.5f + 20;

	draw_y *= dlg_anim_scale;

	window_parts_spr[0].transform.localPosition = new Vector3(0, draw_y + 21.0f, WINDOW_OFFSET_Z);
	window_parts_spr[1].transform.localPosition = new Vector3(0, -draw_y - 10.0f, WINDOW_OFFSET_Z);

	window_parts_y_height = indent *dlg_anim_scale;

	window_parts_spr[2].transform.localScale = new Vector3(window_parts_x_width, window_parts_y_height, 0.0f);



	// OK mode deactivates the yes/no buttons and overlays; yes/no mode deactivates the OK button.
	if(!flg_Mode_YesNo){
		btn_ok_spr.transform.localPosition = new Vector3(0, -draw_y+35, WINDOW_OFFSET_Z + 1.0f);
		Ngui_Lib.change_color_alpha(btn_ok_spr, 0.0f);
		over_pos = btn_ok_spr.transform.localPosition;
		
		btn_yes_no_spr[0].SetActive(false);
		btn_yes_no_spr[1].SetActive(false);
		btn_yes_no_anim_spr[0].SetActive(false);
		btn_yes_no_anim_spr[1].SetActive(false);
		
	}
	else{
		btn_yes_no_spr[0].transform.localPosition = new Vector3(-100, -draw_y+30, WINDOW_OFFSET_Z + 1.0f);
		
		Ngui_Lib.change_color_alpha(btn_yes_no_spr[0], 0.0f);
		over_pos = btn_yes_no_spr[0].transform.localPosition;
		
		btn_yes_no_anim_spr[0].transform.localPosition = new Vector3(-100, -draw_y+30, WINDOW_OFFSET_Z + 0.5f);
		
		btn_yes_no_spr[1].transform.localPosition = new Vector3(100, -draw_y+30, WINDOW_OFFSET_Z + 1.0f);
		
		Ngui_Lib.change_color_alpha(btn_yes_no_spr[1], 0.0f);
		over_pos = btn_yes_no_spr[1].transform.localPosition;

		btn_yes_no_anim_spr[1].transform.localPosition = new Vector3(100, -draw_y+30, WINDOW_OFFSET_Z + 0.5f);
		
		btn_ok_spr.SetActive(false);
	}
	

}
/// <summary>
/// The close animation narrows the window instead of flattening it. The width 512*dlg_anim_scale is
/// applied to all three pieces, while height stays 120 for the top and bottom and indent for the
/// center. It also hides all buttons and the text.
/// </summary>
void ChangeWindow_Close(){
	float	indent;
	float	window_parts_x_width = 512;
		float	window_parts_y_height = 120;


	indent = 32;
	indent *= indent_num;
	indent += 200;

	
	window_parts_x_width *= dlg_anim_scale;
	
	window_parts_spr[0].transform.localScale = new Vector3(window_parts_x_width, window_parts_y_height, 0.0f);
	window_parts_spr[1].transform.localScale = new Vector3(window_parts_x_width, window_parts_y_height, 0.0f);
	
	window_parts_y_height = indent;

	window_parts_spr[2].transform.localScale = new Vector3(window_parts_x_width, window_parts_y_height, 0.0f);
	


	btn_ok_spr.SetActiveRecursively(false);
	btn_yes_no_spr[0].SetActiveRecursively(false);
	btn_yes_no_spr[1].SetActiveRecursively(false);
	text_obj_spr.SetActiveRecursively(false);
	

}

/// <summary>
/// Each call multiplies the scale by 1.4, starting from at least 0.1. The sequence is 0.14, 0.196,
/// 0.274, 0.384, 0.538, 0.753, 1.054, so the seventh call clamps to 1.0, shows the text and returns
/// true.
/// </summary>
bool Window_Animetion_Open(){
	bool	ret_value = false;

	if(dlg_anim_scale < 0.1f){
		dlg_anim_scale = 0.1f;
	}
	dlg_anim_scale *= 1.4f;
	
	text_obj_spr.SetActiveRecursively(false);
	if(dlg_anim_scale > 1.0f){
		dlg_anim_scale = 1.0f;
		ret_value = true;
		
		text_obj_spr.SetActiveRecursively(true);
	}
	ChangeWindow();

	return ret_value;
}
/// <summary>
/// Each call multiplies the scale by 0.75 from 1.0: 0.75^10 ≈ 0.056 and 0.75^11 ≈ 0.042. The
/// eleventh call therefore clamps to 0.05 and returns true.
/// </summary>
bool Window_Animetion_Close(){
	bool	ret_value = false;

	dlg_anim_scale *= 0.75f;

	if(dlg_anim_scale < 0.05f){
		dlg_anim_scale = 0.05f;

		ret_value = true;
	}
	ChangeWindow_Close();

	return ret_value;
}

/// <summary>
/// Destroys the sprites, atlas and font but keeps this GameObject, which Update's state 4 destroys
/// on the next frame.
/// </summary>
void Delete(){
	for ( int i = 0; i < 3; i++ ) {
		Destroy( window_parts_spr[i] );
	}

	Destroy( btn_ok_spr);
	
	Destroy(btn_yes_no_spr[0]);
	Destroy(btn_yes_no_spr[1]);

	Destroy(btn_yes_no_anim_spr[0]);
	Destroy(btn_yes_no_anim_spr[1]);

	
	ngui.delete_AtlasObj();
	Destroy( text_obj_spr );
	Ngui_Lib.delete_uifont();
}

/// <summary>
/// Performs the same teardown as Delete, then at once clears the dialog-active flag and destroys
/// this GameObject, skipping the close animation.
/// </summary>
public void Kill()
{
	for (int i = 0; i < 3; i++)
	{
		Destroy(window_parts_spr[i]);
	}

	Destroy(btn_ok_spr);

	Destroy(btn_yes_no_spr[0]);
	Destroy(btn_yes_no_spr[1]);

	Destroy(btn_yes_no_anim_spr[0]);
	Destroy(btn_yes_no_anim_spr[1]);


	ngui.delete_AtlasObj();
	Destroy(text_obj_spr);
	Ngui_Lib.delete_uifont();

	GameManager.Set_DialogActivece(false);

	Destroy(gameObject);
}

void button_brink_anim(){
	float	brink_rate = 0.0f;
	button_brink_time += Time.deltaTime;
	if(button_brink_time > 2.0f){
		button_brink_time = 0.0f;
	}

	brink_rate = button_brink_time;
	
	if(brink_rate > 1.0f){
		brink_rate = 2.0f - brink_rate;
	}

}

void button_brink_anim_YesNo(){
	
	// The time grows by 0.1 per frame, so the frame changes about every 8 frames. Both overlays
	// show the same frame from "type_ss_0" to "type_ss_5", then wrap back to 0.
	button_brink_time += 0.1f;
	if(button_brink_time > 0.75f){
		 UISprite ui = (UISprite)btn_yes_no_anim_spr[0].GetComponent("UISprite");
		 ui.spriteName = "type_ss_"+brink_counter;
		 ui = (UISprite)btn_yes_no_anim_spr[1].GetComponent("UISprite");
		 ui.spriteName = "type_ss_"+brink_counter;
		 
		 brink_counter++;
		 if(brink_counter > 5){
			brink_counter = 0;
		 }
		button_brink_time = 0.0f;
	}
}

/// <summary>
/// Reacts only to a left-click whose ray hit matches a yes/no object name. Misses and hits on other
/// objects return false and leave Result unchanged.
/// </summary>
bool Check_UserInput(){
	bool	ret_value = false;

string	result_str;
                result_str = "";
                if (Input.GetMouseButtonDown(0))
                {
                    if (Ngui_Lib.HitRayAndObject("Camera"))
                    {
                        result_str = Ngui_Lib.HitRayAndObject_Result();

                        Debug.Log("result_str " + result_str);
                        if (result_str == "btn_yes_no_spr[0]")
                        {
                            Result = 1;


                            ret_value = true;
                        }
                        if (result_str == "btn_yes_no_spr[1]")
                        {
                            Result = 2;

                            ret_value = true;
                        }
                    }
                }

                return ret_value;
}

public int GetResult(){
	return Result;
}

	// Update is called once per frame
	void Update () {
		switch(seq){
		 case 0:
			if(Window_Animetion_Open()){
				Debug.Log("seq: 0");
				Ngui_Lib.change_color_alpha(btn_ok_spr, 1.0f);
				seq = 1;
				// With 0.1 subtracted each frame, state 1 lasts about 30 frames.
				start_delay = 3.0f;
			}
			break;
		 case 1:
		 	if(start_delay > 0){
				start_delay -= 0.1f;
			}
			else{
				Debug.Log("seq: 1");
				seq = 2;
			}
		 	break;
		 case 2:	// 押すまで待つ
			if(!flg_Mode_YesNo){
				button_brink_anim();
				if(operate_flg){
					// In OK mode any left click closes the dialog, not only one on the button, and
					// operate_flg can block it. Yes/no mode does not check operate_flg.
					if(Input.GetMouseButtonDown(0)){
						Debug.Log("seq: 2");
						seq = 3;
					}
				}
			}
			else{

				button_brink_anim_YesNo();
				
				if(Check_UserInput()){
					seq = 3;
				}
			}

			break;
		 case 3:	// 閉じるアニメーション
			
			if(Window_Animetion_Close()){
				// Parts are destroyed here, so state 4 and the alpha block below must not touch
				// them again.
				Delete();
				Debug.Log("seq: 4");
				seq = 4;
			}


		 	break;
		 case 4:	// 削除
			GameManager.Set_DialogActivece(false);
			Destroy(gameObject);
			Debug.Log("seq: 4");
		 	break;
		}
		// The alpha block is skipped in state 4 because Delete has already destroyed the parts it
		// would touch.
		if(seq != 4){
		float	alpha_value = 1.0f;
		
		if(!disp_flg){
			alpha_value = 0.0f;
		}
		else{
			alpha_value = 1.0f;
		}

		if(!disp_flg){
			text_obj_spr.SetActiveRecursively(false);
		}
		else{
			text_obj_spr.SetActiveRecursively(true);
		}


		if(!flg_Mode_YesNo){
			Ngui_Lib.change_color_alpha(btn_ok_spr, alpha_value);
			Ngui_Lib.change_color_alpha(btn_yes_no_spr[0], 0.0f);
			Ngui_Lib.change_color_alpha(btn_yes_no_spr[1], 0.0f);

			Ngui_Lib.change_color_alpha(btn_yes_no_anim_spr[0], 0.0f);
			Ngui_Lib.change_color_alpha(btn_yes_no_anim_spr[1], 0.0f);
		}
		else{
			Ngui_Lib.change_color_alpha(btn_ok_spr, 0.0f);
			Ngui_Lib.change_color_alpha(btn_yes_no_spr[0], alpha_value);
			Ngui_Lib.change_color_alpha(btn_yes_no_spr[1], alpha_value);

			Ngui_Lib.change_color_alpha(btn_yes_no_anim_spr[0], alpha_value);
			Ngui_Lib.change_color_alpha(btn_yes_no_anim_spr[1], alpha_value);

		}
		
		Ngui_Lib.change_color_alpha(window_parts_spr[0], alpha_value);
		Ngui_Lib.change_color_alpha(window_parts_spr[1], alpha_value);
		Ngui_Lib.change_color_alpha(window_parts_spr[2], alpha_value);
		
		}
		
	}

	public void DispParts(bool flg){
		disp_flg = flg;
	}

	/// <summary>
	/// Changes the OK button's active state directly; Update does not re-activate it.
	/// </summary>
	public void Disp_ButtonParts(bool flg){
		btn_ok_spr.SetActiveRecursively(flg);
	}
}
