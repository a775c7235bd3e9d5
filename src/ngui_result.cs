/*
 * Runs the result screen shown after a stage through static members only. init reads GameManager
 * values, stores a new total high score and builds the header sprites: title, stage plates and
 * stage-number digits. update is then called once per frame and runs a seq state machine. It
 * slides EquipPanel in from x = 1000, then steps through up to three result prefabs, each loaded
 * by Wakeup_ResultScene and advanced when set_exit_scene raises exit_scene. After the last prefab,
 * exit_flg and the mode flags report the next destination chosen through ResultScene3_NextMode.
 * Because the state is shared and static, init must run before update, and a later init restarts
 * the flow.
 */
using UnityEngine;

public class ngui_result : MonoBehaviour
{
    public enum NEXT_SCENE
    {
        NEXT_GAME = 0,
        STAGE_SELECT,
        EQUIP,
    }

    private static	float	SCREEN_OFFSET_Y = 0f;
	
	private static float SCREEN_SCALE = 1.0f;

	private static int DIGIT_MAX = 8;


	private static GameObject	Panel_Object;
	
	private static float	TOUCH_OFFSET_POS;
	
	private static float	OFFSET_SCREEN_OUT = 1000f;

	private static bool		scroll_off_flg = false;

	private static bool		retina_window_flg = false;
	private static bool		retina_window2_flg = false;
	private static bool		game_clear_flg = false;


	private static UIAtlas 			m_atlas;
	private static Vector3			touch_pos;
	private static float			offset_screen_x;
	private static int				cnt;

	/// <summary>
	/// Step of the update state machine: 0 resets, 100 loads the first result prefab, 1 slides the
	/// panel in, 2 waits on result prefabs, 3 reports the exit.
	/// </summary>
	private static int				seq;	
	private static bool				exit_flg;
	private static bool				credit_flg;
	private static bool				twitter_button_off;
	private static bool				facebook_button_off;
	private static bool				line_button_off;

	private static int				val_score;
	private static int				val_exp;		
	private static int				val_bonus;		
	private static int				val_total;		
	private static int				val_stage_no;		
	private static int				val_time;	
	private static int				delay;
	private static GameObject		title_spr;
	public static int 				twiiterfacebook_level;
	public static string			twiiterfacebook_message;


	public static bool				update_record_progress_stage;
	public static bool				update_record_total_high_score;
	public static bool				update_record_stage_high_score;
	/// <summary>
	/// Count of leading zero positions in the four-digit stage number; digit sprites at this index
	/// or later are the visible ones.
	/// </summary>
	private static int				stage_disp_num;

	private static GameObject[]		stage_no_spr;
	private static GameObject[]		plate_spr;
	private static bool				dialog_active_flg ;
	private static int				open_weapon_flg;
	
	
	private static bool				m_exit_mode;
	private static bool				m_equip_mode;
	
	private static bool				m_StageClear_BestTime_Flg;
	private static int				m_GameTime;
	
	public static bool get_ClearFlg() {return game_clear_flg;}
	


	//	Background

	private	static	Ngui_Lib	ngui;
	
	public	static	Ngui_Lib GetNgui(){return ngui;}
	
	
	

	
	
	//	Result Scene
	private static bool				exit_scene;
	/// <summary>
	/// Index of the active result prefab, 0 to 2; it reaches 3 when the last prefab exits and seq
	/// moves to 3.
	/// </summary>
	private static int				result_scene_no;
	
	
	private static GameObject		scene_obj;
	private static ngui_result_scene1		scene_1_script;
	private static ngui_result_scene2		scene_2_script;
	private static ngui_result_scene3		scene_3_script;
	
	/// <summary>
	/// Left at its default NEXT_GAME (value 0) until ResultScene3_NextMode sets it; read only in
	/// seq 3.
	/// </summary>
	public static NEXT_SCENE		exit_next_scene;
	//	/Result Scene
	
	
	
	/*--------------------------------*/	
	/*		初期化					  */
	/*--------------------------------*/	
	public static void init(bool flg){
	
		seq = 0;
		result_scene_no = 0;
		exit_flg = false;
		m_exit_mode = false;
		m_equip_mode = false;
		m_exit_mode = false;
		
		
		// Runs first, so the record flags and share level are ready before any sprite is built.
		check_record();
	
		//	全ての子供を削除する
		GameObject	panel = GameObject.Find("Panel");
		int	child_num = panel.transform.childCount;
		// Unity's Destroy is deferred to the end of the frame, so the child count and indices stay
		// valid while this loop runs.
		for (int i=0; i<child_num; i++) {
			GameObject.Destroy(panel.transform.GetChild(i).gameObject);
		}

		GameObject	canvas	= GameObject.Find("EquipUI");
		NGUIUtilScalableUIRoot rt = canvas.GetComponent<NGUIUtilScalableUIRoot>();
		rt.gameObject.SetActive(true);
		
		game_clear_flg = flg;

		GameObject	Interface_Object =	GameObject.Find("Interface");

		Panel_Object = GameObject.Find("EquipPanel");
		
		GameObject		camera_obj = GameObject.Find("EquipUI/EquipCamera");
		camera_obj.transform.localScale = new Vector3(0.9f,0.9f,1.0f);
		
		camera_obj = GameObject.Find("UI Root (2D)/Camera");
		camera_obj.transform.localScale = new Vector3(0.9f,0.9f,1.0f);
	
	
		Vector3		vv = new Vector3(0.0f,0.0f,0.0f);
		
		vv.x = offset_screen_x;
		vv.y = SCREEN_OFFSET_Y;
		vv.z = 0f;
		// This uses whatever offset_screen_x holds from a previous run; the panel is moved off
		// screen again at the end of init.
		Panel_Object.transform.localPosition = vv;
		
	
		// A new Ngui_Lib component is added to Interface on each init, and its atlas becomes
		// m_atlas for every create_sprite call.
		ngui = Interface_Object.AddComponent<Ngui_Lib>();
		ngui.init("material/result_atlas");
		
		
		m_atlas = ngui.get_Atlas();
		
		Ngui_Lib.Set_AB_Texture ("result_atlas");

		exit_flg = false;
		
		stage_no_spr = new GameObject[4];
		plate_spr = new GameObject[6];
		
		float	ww = - Screen.width/2f;

		float	of_y = Screen.height/2f;
		

		//	Result 1
		exit_flg = false;
		ww = - Screen.width/2f;
	

		// For a non-negative stage number this wraps into 1..200; for example, stage 250 shows as
		// 51.
		val_stage_no = (GameManager.GetStageNumber()%200)+1;
		val_score = GameManager.GetScore();
		val_exp = GameManager.GetExp();
		
		//	Bonus Calc
		int		bonus_sub = 0;
		int		bonus_temp = GameManager.GetPlayerLife(0);
		if (bonus_temp > 10) bonus_temp = 10;
		
		
		// Integer division makes the multiplier step every 50 stages. For example, life 12 is
		// capped to 10, and stage 120 gives 120/50*100 = 200, so the bonus is 2000. Any stage
		// below 50 gives 0.
		bonus_sub = GameManager.GetStageNumber()/50 * 100;
		
		val_bonus = bonus_temp*bonus_sub;
		
		val_total = 0;

		
		float	o_y = PlayerData.getTitle_OffsetHeight_Top();

		//	タイトルロゴ
		vv.x = 0f;
		vv.y = o_y - 10;
		vv.z = 0f;
		title_spr = new GameObject();
		create_sprite(title_spr,"title_spr","title",vv,0);

		
		
		


		float	sub_y = -80f + o_y;
		
		float	sub_x = -190f;
			
		float	step_stage_num_x = 27f;
		stage_disp_num = 0;
		
		int	val_stage_no_buff = val_stage_no;
		
		int	i_keta = 1000;
		// Counts leading zero digits of val_stage_no against 1000, 100, 10, 1. For example, 42
		// gives 0 for /1000 and /100, then breaks at /10, so stage_disp_num = 2. The sub_x and
		// val_stage_no_buff updates here are overwritten or unused afterwards.
		for (int i=0; i<4; i++) {
			int temp = val_stage_no / i_keta;
			if (temp != 0){
				break;
			}
			
			sub_x += step_stage_num_x/2;
			val_stage_no_buff %= i_keta;
			i_keta /= 10;
			
			stage_disp_num++;
		}
		
		// Rows are indexed by stage_disp_num and hold the x of the stage plate, the first digit
		// and the clear plate. With stage numbers in 1..200, only rows 1 to 3 are reached.
		float[,]	plate_pos_x = new float[,]{{0f, 0f, 0f}, {-190f, -34f, 76f}, {-174f, -16f, 60f}, {-158f, -3f, 44f}};
		
		sub_x = plate_pos_x[stage_disp_num,0];
		
		plate_spr[0] = new GameObject();
		create_sprite(plate_spr[0],"plate_spr_0","plate_stage",new Vector3(sub_x,sub_y,0.0f),0);
		
		if (val_stage_no == 0) val_stage_no = 1;
		
		Debug.Log("val_stage_no " + val_stage_no);
		
		int		i_keta2 = 1000;
		
		
		sub_x = plate_pos_x[stage_disp_num,1];
		
		bool		start_flg = false;
		// Builds one sprite per decimal place. Places before the first non-zero digit are hidden,
		// and inner zeros stay visible once start_flg is set. For example, 42 hides places 0 and
		// 1, then shows score_stg_4 and score_stg_2, 27 apart. The loop consumes val_stage_no,
		// which ends at 0.
		for (int i=0; i<4; i++) {
			
			stage_no_spr[i] = new GameObject();
			create_sprite(stage_no_spr[i],"stage_no_spr_" + i,"score_stg_0",new Vector3(sub_x,sub_y+2f,0.0f),0);

			int temp = val_stage_no / i_keta2;
			if (temp != 0){
				start_flg = true;			
			}
			
			
			if (start_flg){		
				UISprite 	st = stage_no_spr[i].GetComponent<UISprite>();
				
				st.spriteName = "score_stg_" + temp;
				
				sub_x += step_stage_num_x;
			}else{
				
				stage_no_spr[i].SetActiveRecursively(false);
			}
			
			val_stage_no %= i_keta2;
			i_keta2 /= 10;

			Vector3	scale = stage_no_spr[i].transform.localScale;
			scale.y *= 0.92f;
			stage_no_spr[i].transform.localScale = scale;


		}
		

		sub_x = plate_pos_x[stage_disp_num,2];
		
		plate_spr[1] = new GameObject();
		create_sprite(plate_spr[1],"plate_spr1","plate_clear",new Vector3(sub_x,sub_y,0.0f),0);
		

		
		
		
		
		

		// On a failed stage, only the title remains of the header.
		if (game_clear_flg == false){
			plate_spr[0].SetActiveRecursively(false);
		
			plate_spr[1].SetActiveRecursively(false);
			
			//	ステージ番号
			stage_no_spr[0].SetActiveRecursively(false);
			stage_no_spr[1].SetActiveRecursively(false);
			stage_no_spr[2].SetActiveRecursively(false);
			stage_no_spr[3].SetActiveRecursively(false);
		}
		
	
		credit_flg = false;
		
		
		m_equip_mode = false;
		
		delay = 0;
		seq = 0;

		AdBannerObserver.Enable();
		AdBannerObserver.Show();
		
		GameObject	SceneObj = GameObject.Find("Directional light");
		SceneObj.GetComponent<Light>().color = new Color(0.2f,0.2f,0.2f);

		twiiterfacebook_message	=	string.Empty;
		
		// Parks the panel 1000 units to the right; update's seq 1 slides it back toward 0.
		offset_screen_x	=	OFFSET_SCREEN_OUT;
		
		title_spr.SetActiveRecursively(false);
		
		vv.x = offset_screen_x;
		vv.y = SCREEN_OFFSET_Y;
		vv.z = 0f;
		Panel_Object.transform.localPosition = vv;
	}
	

	
	/// <summary>
	/// Moves the sprite to x = 0 and keeps its y; the sprite width read here does not affect the
	/// result.
	/// </summary>
	private static void centering_sprite(GameObject obj) {
		UISprite sp = (UISprite)obj.GetComponent("UISprite");
		float ww = m_atlas.GetSprite(sp.spriteName).outer.width;
		
		Vector3		vv = obj.transform.localPosition;
		
		vv.x = 0f;
		
		obj.transform.localPosition = vv;
	}
	
	/// <summary>
	/// Treats vec as the sprite's top-left corner. The scale is the atlas sprite's pixel size, and
	/// the center is shifted half a width right and half a height down. For example, a 100x40
	/// sprite at (-190, y) is centered at (-140, y-20). Only the object named title_spr goes under
	/// the top-left anchor; all others go under the top anchor.
	/// </summary>
	private static void create_sprite(GameObject obj,string name,string spr_name,Vector3 vec,int depth) {
		obj.name = name;
		
		obj.AddComponent<UISprite>();
		
		if (obj.name == "title_spr") {
			obj.transform.parent = GameObject.Find("EquipCamera/Anchor_TL/Panel_TL").transform;
		}else{
			obj.transform.parent = GameObject.Find("EquipCamera/Anchor_TOP/Panel_TOP").transform;
		}
		
		obj.layer = LayerMask.NameToLayer("GUI");
		
		UISprite sp = (UISprite)obj.GetComponent("UISprite");
		sp.atlas = m_atlas;
		sp.spriteName = spr_name;
		sp.depth = depth;
		
		obj.transform.position = new Vector3(0f,0f,0f);

		float	ww = m_atlas.GetSprite(spr_name).outer.height;
		float	xx = m_atlas.GetSprite(spr_name).outer.width;
		
		obj.transform.localScale = new Vector3(xx,ww,0f);
		
		Vector3		vv = new Vector3(vec.x + xx/2,vec.y - ww/2,0f);
		obj.transform.localPosition = vv;

	}

	
	
	
	/// <summary>
	/// Stretches the sprite to the full screen width under EquipPanel, centered at x = 0 with vec.y
	/// kept, and uses the atlas height.
	/// </summary>
	private static void create_sprite_ajust_screen(GameObject obj,string name,string spr_name,Vector3 vec,int depth) {
		obj.name = name;
		
		obj.AddComponent<UISprite>();
		
		obj.transform.parent = GameObject.Find("EquipPanel").transform;
		
		obj.layer = LayerMask.NameToLayer("GUI");
		
		UISprite sp = (UISprite)obj.GetComponent("UISprite");
		sp.atlas = m_atlas;
		sp.spriteName = spr_name;
		sp.depth = depth;
		
		obj.transform.position = new Vector3(0f,0f,0f);

		float	ww = m_atlas.GetSprite(spr_name).outer.height;
		
		float	xx = Screen.width;
		
		obj.transform.localScale = new Vector3(xx,ww,0f);
		
		Vector3		vv = new Vector3(0, vec.y,0f);
		obj.transform.localPosition = vv;

	}

	
	/// <summary>
	/// Places the sprite's left edge 10 units in from the screen's left edge. For example, on a
	/// 960-wide screen a 100-wide sprite gets x = -480 + 50 + 10 = -420. Each set flag enlarges the
	/// assumed width by SCREEN_SCALE * 1.2.
	/// </summary>
	private static void aside_left_sprite(GameObject obj) {

		UISprite sp = (UISprite)obj.GetComponent("UISprite");
		
		float ww = m_atlas.GetSprite(sp.spriteName).outer.width;
		
		if (scroll_off_flg) ww *= SCREEN_SCALE * 1.2f;
		
		if (retina_window_flg)	ww *= SCREEN_SCALE * 1.2f;

		Vector3		vv = obj.transform.localPosition;
		
		vv.x = -Screen.width/2f + ww/2 + 10;
		
		obj.transform.localPosition = vv;
		
	}
	
	private static void disp_plane(bool flg) {
		
		
		title_spr.SetActiveRecursively(flg);
		
		for (int i=0; i<2; i++) {
			plate_spr[i].SetActiveRecursively(flg);
		}
		
		// When showing, only the digit sprites that init filled, from stage_disp_num on, come
		// back; when hiding, all four go off.
		if (flg) {
			for (int i=0; i<4; i++) {
				if (i >= stage_disp_num){
					stage_no_spr[i].SetActiveRecursively(flg);
				}	
			}
	
		}else{
			for (int i=0; i<4; i++) {
				stage_no_spr[i].SetActiveRecursively(flg);
			}	
		}

	}
	
	
/*--------------------------------*/	
/*		外部公開データ			  */
/*--------------------------------*/		
	public static void set_exit_scene()	{
		exit_scene = true;
	}

	
	public static bool exit_result(){ return exit_flg; }
	
	public static bool result_mode(){ return m_exit_mode; }
	
	public static bool result_equip_mode() {return m_equip_mode;}
	

	
	
	/// <summary>
	/// Prefab names are numbered from 1, so result_scene_no 0 loads Interface_Result_Prefab1. Only
	/// the first scene script is given the clear flag.
	/// </summary>
	public static void Wakeup_ResultScene (){
		int		result_no_debug = result_scene_no+1;

		
		scene_obj	= (GameObject)GameObject.Instantiate((GameObject)Resources.Load("material/prefab/Interface_Result_Prefab" + result_no_debug));		
		
		switch (result_scene_no){
		case 0:
			scene_1_script = (ngui_result_scene1)scene_obj.GetComponent("ngui_result_scene1");
			scene_1_script.set_StageClearFlg(game_clear_flg);
			break;
		case 1:
			scene_2_script = (ngui_result_scene2)scene_obj.GetComponent("ngui_result_scene2");
			break;
		case 2:
			scene_3_script = (ngui_result_scene3)scene_obj.GetComponent("ngui_result_scene3");
			break;
		}

		
		
		
		exit_scene = false;
		
		// The second result scene hides the stage plates and digits; the title stays.
		if(result_scene_no == 1){
			plate_spr[0].SetActiveRecursively(false);
			plate_spr[1].SetActiveRecursively(false);
			stage_no_spr[0].SetActiveRecursively(false);
			stage_no_spr[1].SetActiveRecursively(false);
			stage_no_spr[2].SetActiveRecursively(false);
			stage_no_spr[3].SetActiveRecursively(false);
		}



		// Random.Range with integers excludes 5, so this is a one-in-five chance after a cleared
		// stage when the third scene opens.
		if( (game_clear_flg == true) && (result_scene_no == 2) && (Random.Range(0,5) == 0))
		{
			AdBannerObserver.Show_AdWall_Imobile();
		}
	}
	
	public static void ResultScene3_NextMode(NEXT_SCENE next_scene)
	{
		exit_next_scene	=	next_scene;
	}





	

	
	
	
	/*--------------------------------*/	
	/*	               更新			  */
	/*--------------------------------*/	
	public static void update() {
		touch_pos = Input.mousePosition;
		// Shifts the mouse y so 0 is the vertical middle of the screen.
		touch_pos.y -= Screen.height / 2;
		
		// While delay is positive, the frame only counts down and the state machine does not run.
		if (delay > 0) {
			delay--;
			return ;
		}




		switch (seq) {
		case 0:
			result_scene_no	=	0;
			
			exit_scene		=	false;
			
			seq = 100;
		
			Vector3		vv;
			vv.x = OFFSET_SCREEN_OUT;
			vv.y = SCREEN_OFFSET_Y;
			vv.z = 0f;
			Panel_Object.transform.localPosition = vv;
			break;
		case 100:
			vv.x = OFFSET_SCREEN_OUT;
			vv.y = SCREEN_OFFSET_Y;
			vv.z = 0f;
			Panel_Object.transform.localPosition = vv;
			
			offset_screen_x = OFFSET_SCREEN_OUT;
			Wakeup_ResultScene();
			seq = 1;
			break;

		case 1:	
			vv.x = offset_screen_x;
			vv.y = SCREEN_OFFSET_Y;
			vv.z = 0f;
			Panel_Object.transform.localPosition = vv;

			// Each frame cuts the offset by a quarter. From 1000 it drops below 0.1 after 33
			// frames; the last position set here is about 0.1, and the offset is then zeroed.
			offset_screen_x *= 0.75f;
		
			if (offset_screen_x < 0.1f)	{
				seq = 2;
				offset_screen_x = 0f;
			}
			
			title_spr.SetActiveRecursively(true);
			
			break;
		case 2:		//結果表示
			switch(result_scene_no){
			case 0:
				if(exit_scene == true){
					// A failed stage skips the second result prefab and goes straight from the
					// first to the third.
					result_scene_no++;
					
					if(game_clear_flg == false)
					{
						result_scene_no++;
					}
					
					Wakeup_ResultScene();
					exit_scene = false;
				}
				break;
			case 1:
				if(exit_scene == true){
					result_scene_no++;
					Wakeup_ResultScene();
					exit_scene = false;
				}

				break;	
			case 2:
				if(exit_scene == true){
					result_scene_no++;
					seq = 3;
					exit_scene = false;
				}
				break;		
				
			}


			break;

		// seq stays 3, so this runs every frame after the last prefab exits. NEXT_GAME sets only
		// exit_flg; EQUIP and STAGE_SELECT also set m_exit_mode, and m_equip_mode tells them
		// apart.
		case 3:		//終了
			exit_flg = true;
		
			if (exit_next_scene == ngui_result.NEXT_SCENE.EQUIP) {
				m_exit_mode = true;
				m_equip_mode = true;
				Debug.Log("=== RESULT NEXT_SCENE.EQUIP ");
			}
			
			if (exit_next_scene == ngui_result.NEXT_SCENE.NEXT_GAME) {
				Debug.Log("=== RESULT NEXT_SCENE.NEXT_GAME ");
			}
			
			if (exit_next_scene == ngui_result.NEXT_SCENE.STAGE_SELECT) {
				m_exit_mode = true;
				m_equip_mode = false;
				Debug.Log("=== RESULT NEXT_SCENE.STAGE_SELECT ");
			}
			
			
			break;
		}
	}
	
	
	/*--------------------------------*/	
	/*	               T&F記録			  */
	/*--------------------------------*/	
	private static void check_record()
	{
		// All three flags are cleared here, so the progress branch below is not taken, and control
		// continues with the high-score checks.
		update_record_progress_stage		=	false;
		update_record_total_high_score		=	false;
		update_record_stage_high_score		=	false;
		
		PlayerData	pd		=	PlayerData.GetInstance();

		// Level 4 is kept when no record is beaten; 1 marks a new total high score and 2 a new
		// best for this stage.
		twiiterfacebook_level	=	4;
		twiiterfacebook_message	=	"hoge";
		
		if(update_record_progress_stage == true)
		{
			// 記録更新ステージ進行状況
			twiiterfacebook_level	=	0;
		}
		else
		{
			int	stage_no		=	GameManager.GetStageNumber();

			// 記録更新ハイスコア
			int total_score	=	GameManager.GetTotalScore();
			if(total_score > GameManager.GetRecordHighScore())
			{
				twiiterfacebook_level	=	1;

				// Each block of 200 stages saves to its own slot from 5 up. For example, stage 250
				// gives block 1, so the total goes to slot 6.
				int	block_offset	=	stage_no / 200;
				pd.Set(5+block_offset,total_score);
			}
			else
			{
				// 記録更新ベストスコア
				
				int score_stage	=	GameManager.GetStageScore_Simple();
				// This is checked only when the total high score was not beaten, so level 1 takes
				// precedence over level 2.
				int best_score	=	pd.StageData_GetBestScore(stage_no);
				
				if(score_stage > best_score)
				{
					twiiterfacebook_level	=	2;
				}
			}
		}
	}
}
