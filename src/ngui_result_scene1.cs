/*
 * Builds and runs the result screen shown after a stage. Start reads the stage's scores from
 * GameManager, creates NGUI sprites under EquipPanel (one per digit, one per button, one for the
 * next button) and fills them through the set_score helpers. Update then steps a frame-driven
 * state machine held in seq: it waits for the RESULT_SCORE network request, counts the total score
 * up, reveals the achievement icons, and then polls button hits through check_button. Posting to
 * Twitter, Facebook or LINE moves seq to a waiting state, and pressing next sets seq 3, which
 * tells ngui_result to leave and destroys every sprite Start created and this object.
 */
using System;
using UnityEngine;

public class ngui_result_scene1 : MonoBehaviour
{
	/// <summary>
	/// Created in Start; each successful SNS post calls AddEnegy on it.
	/// </summary>
	private SetPlayerData m_SetPlayerData;

	/// <summary>
	/// Multiplier used only by aside_left_sprite, together with its fixed 1.2 factor.
	/// </summary>
	private float SCREEN_SCALE = 1.0f;

	private enum BUTTON_TYPE
	{
		TWITTER,
		FACEBOOK,
		GAMECENTER,
		LANVIVIA_GAMES,
		CREDIT,
	}

	private enum DIALOG
	{
		CLEAR,
		TWITTER_SUCCESS,
		TWITTER_FAILED,
		FACEBOOK_SUCCESS,
		FACEBOOK_FAILED,
	}
	
	/// <summary>
	/// Length of every digit-row array. set_score and its variants still loop over a literal 8 with
	/// an 8-entry power table, so the two must stay equal.
	/// </summary>
	private int DIGIT_MAX = 8;
	
	private float OFFSET_SCREEN_OUT = 1000.0f;
	private float SCREEN_OFFSET_Y  = 0.0f;
	private float TOUCH_OFFSET_POS;
	
	private bool scroll_off_flg;
	private bool retina_window_flg;
	private bool retina_window2_flg;
	
	private bool game_clear_flg;
	
	private UIAtlas m_atlas;
	private Vector3 touch_pos;
	/// <summary>
	/// Slide offset eased toward 0 in seq 0; it starts at 0, so seq 0 ends on the first frame it
	/// runs.
	/// </summary>
	private float offset_screen_x = 0.0f;
	
	private int cnt;
	/// <summary>
	/// State of the Update machine: 0 slide-in, 1 total count-up, 100 achievements, 200 one-frame
	/// handoff, 2 waiting for buttons, 3 exit, 4 and 5 waiting on Twitter and Facebook posts, 6
	/// LINE cooldown.
	/// </summary>
	private int seq;
	private bool exit_flg;
	
	/// <summary>
	/// True when the matching SNS button is dimmed to 0.25 alpha and check_button ignores hits on
	/// it.
	/// </summary>
	private bool twitter_button_off;
	private bool facebook_button_off;
	private bool line_button_off;
	
	private int val_score;
	private int val_exp_num;
	private int val_shield_num;
	private int val_time_count;
	private int val_exp_score;
	private int val_shield_score;
	private int val_time_score;
	private int val_stage_score;
	private int val_total_score;
	private int val_stage_no;
	private int val_time;
	
	/// <summary>
	/// Frames Update skips before doing anything else; set to 60 after a post or link open, and to
	/// 20 before the buttons become live.
	/// </summary>
	private int delay;
	
	private GameObject title_spr		= null;
	private GameObject base_board_spr	= null;
	private GameObject button_next		= null;
	
	private GameObject[] plate_spr		= null;
	private GameObject[] button_spr		= null;
	private GameObject[] button_mini_spr= null;
	private GameObject[] stage_no_spr	= null;
	private GameObject[] score_spr		= null;
	private GameObject[] exp_count_spr	= null;
	private GameObject[] exp_score_spr	= null;
	private GameObject[] shield_count_spr= null;
	private GameObject[] shield_score_spr= null;
	private GameObject[] time_count_spr	= null;
	private GameObject[] time_score_spr	= null;
	private GameObject[] stage_score_spr= null;
	private GameObject[] achievement_spr= null;
	private GameObject[] total_score_spr= null;
	private GameObject[] tips_dialog_spr= null;
	private GameObject[] dialog_parts_spr= null;
	
	private bool dialog_active_flg;
	
	private int open_weapon_flg;
	
	/// <summary>
	/// Copied from ngui_result in Start and passed to PostMessage.CreateMessage for every SNS post.
	/// </summary>
	private int twiiterfacebook_level;
	private string twiiterfacebook_message;
	
	private int stage_disp_num;
	
	private bool m_exit_mode;
	private bool m_equip_mode;
	
	private bool m_StageClear_BestTime_Flg = false;
	private int m_GameTime;
	/// <summary>
	/// Running value shown during the seq 1 count-up.
	/// </summary>
	private int val_total;
	
	/// <summary>
	/// Seconds counted in seq 6, advanced by a fixed 1/60 per frame rather than by real time.
	/// </summary>
	private float m_LineTime;
	/// <summary>
	/// True while the RESULT_SCORE request from Start is pending; Update does nothing else until it
	/// ends.
	/// </summary>
	private bool m_www = false;
	
	// ACHIVEMENT ANIMATION
	private int achivement_anim_seq = 0;
	private int achivement_anim_disp_num = 0;
	private int achivement_anim_disp_no = 0;
	/// <summary>
	/// Size multiplier for the icon being animated; achivement_setAlpha shrinks it by 0.75 per
	/// call, down to 1.
	/// </summary>
	private float achivement_anim_scale = 15.0f;
	private float achivement_anim_alpha = 0.0f;
	
	/// <summary>
	/// Set when next is pressed; callers read it through get_SceneFlg.
	/// </summary>
	private bool scene_flg = false;
	
	private Ngui_Lib ngui = null;
	
	public bool get_SceneFlg(){
		return scene_flg;
	}
	
	/// <summary>
	/// Must be called before Start runs, because check_Record, the time rows and the achievement
	/// animation all read game_clear_flg there.
	/// </summary>
	public void set_StageClearFlg(bool flg){
		game_clear_flg = flg;
	}
	
	/// <summary>
	/// Only writes the Score values to the console each time the component is enabled.
	/// </summary>
	private void OnEnable()
	{
		Debug.Log("<color=white>** result OnEnable **</color>");
		Debug.Log("<color=white>** Score.GetHiScore **</color>" + Score.GetHiScore());
		Debug.Log("<color=white>** Score.GetScore **</color>" + Score.GetScore());
		Debug.Log("<color=white>** Score.GetTotalScore **</color>" + Score.GetTotalScore());
	}

	private void OnDisable() 
	{
		Debug.Log("<color=white>** result OnDisable **</color>");
	}

	// Use this for initialization
	void Start ()
	{
		// Order below matters: m_atlas must come from ngui_result before any create_sprite call,
		// and button_spr must be filled before SetOnOffSNSButton.
		AdManager.Instance.ShowResultDialog();
	
		m_SetPlayerData = SetPlayerData.Create();
		
		check_Record();
		
		twiiterfacebook_level	= ngui_result.twiiterfacebook_level;
		twiiterfacebook_message	= ngui_result.twiiterfacebook_message;
		
		seq						= 0;
		exit_flg				= false;
		scene_flg				= false;
		
		Vector3 vec;
		GameObject obj = GameObject.Find("Interface");
		
		ngui		= ngui_result.GetNgui();
		m_atlas		= ngui.get_Atlas();
		
		UISprite 	uisp;
		
		int			ix;
		float		spr_pos_top_x;
		float		spr_pos_top_y;
		float		val_height;
		float		val_spece;
		float		screen_offset_x;
		
		float		val_offset_x = -Screen.width / 2f;
		float		val_offset_y =  Screen.height / 2f;
		
		button_spr			= new GameObject[5];
		
		score_spr			= new GameObject[DIGIT_MAX];
		exp_count_spr		= new GameObject[DIGIT_MAX];
		exp_score_spr		= new GameObject[DIGIT_MAX];
		shield_count_spr	= new GameObject[DIGIT_MAX];
		shield_score_spr	= new GameObject[DIGIT_MAX];
		time_count_spr		= new GameObject[DIGIT_MAX];
		time_score_spr		= new GameObject[DIGIT_MAX];
		stage_score_spr		= new GameObject[DIGIT_MAX];
		total_score_spr		= new GameObject[DIGIT_MAX];
		dialog_parts_spr	= new GameObject[5];
		achievement_spr		= new GameObject[3];
		
		spr_pos_top_x = val_offset_x;
		
		val_stage_no	= GameManager.GetStageNumber();
		val_score 		= GameManager.GetScore();
		val_exp_num 	= GameManager.GetExp();
		val_exp_score	= GameManager.GetEXPScore();
		val_shield_num 	= GameManager.GetShieldNum();
		val_shield_score= GameManager.GetShieldScore();
		val_time_count 	= GameManager.GetTimeCount();
		val_time_score 	= GameManager.GetTimeScore();
		val_stage_score	= GameManager.GetStageScore();
		val_total_score	= GameManager.GetTotalScore();
		val_total		= 0;
		
		// offset_y shifts every row down by 92. offset_x is used below as a 16-unit vertical step
		// between a count row and its score row, not as a horizontal offset.
		float offset_y = -92;
		float offset_x = 16;
		
		vec.x = 0;
		vec.y = 80;
		vec.z = 0;
		
		base_board_spr = new GameObject();
		
		create_sprite( base_board_spr, "base_board_spr", "base_board", vec, -2 );
		
		// create_sprite placed the board by its top-left corner; this replaces that with a centre
		// at (0,40) and z 1.
		vec = base_board_spr.transform.localPosition;
		vec.x = 0;
		vec.y = 40;
		vec.z = 1.0f;
		base_board_spr.transform.localPosition = vec;
		
		// Start position
		spr_pos_top_y = 262.0f;
		screen_offset_x = 50.0f;
		
		val_height = 15.0f;
		val_spece = 26.5f;
		
		
		// Each row is 8 digits starting at x 50, 15 units apart (50 to 155). After offset_y the
		// row tops fall at: score 170, exp count 139.5, exp score 123.5, shield 97 and 81, time
		// 54.5 and 38.5, stage 16.5, and total -82.
		vec.x = -64;
		vec.y = spr_pos_top_y;
		
		spr_pos_top_x = screen_offset_x;
		
		for( ix = 0; ix < DIGIT_MAX; ix++ ){
			vec.x = spr_pos_top_x;
			// Vertical position
			vec.y = spr_pos_top_y + offset_y;
			
			score_spr[ix] = new GameObject();
			
			create_sprite( score_spr[ix], "score_spr" + ix, "score_0", vec, 0 );
			
			spr_pos_top_x += val_height;
		}
		
		vec.x = -33;
		vec.y = spr_pos_top_y + offset_y;
		
		spr_pos_top_x = screen_offset_x;
		
		spr_pos_top_y -= val_spece + 4;
		
		for( ix = 0; ix < DIGIT_MAX; ix++ ){
			vec.x = spr_pos_top_x;
			vec.y = spr_pos_top_y + offset_y;
			
			exp_count_spr[ix] = new GameObject();
			create_sprite( exp_count_spr[ix], "exp_count_spr" + ix, "score_0", vec, 0 );
			
			spr_pos_top_x += val_height;
		}
		
		spr_pos_top_x = screen_offset_x;
		spr_pos_top_y -= offset_x;
		
		for( ix = 0; ix < DIGIT_MAX; ix++ ){
			vec.x = spr_pos_top_x;
			vec.y = spr_pos_top_y + offset_y;
			
			exp_score_spr[ix] = new GameObject();
			create_sprite( exp_score_spr[ix], "exp_score_spr" + ix, "score_0", vec, 0 );
			
			spr_pos_top_x += val_height;
		}
		
		vec.x = -123;
		
		spr_pos_top_x = screen_offset_x;
		spr_pos_top_y -= val_spece;
		
		for( ix = 0; ix < DIGIT_MAX; ix++ ){
			vec.x = spr_pos_top_x;
			vec.y = spr_pos_top_y + offset_y;
			
			shield_count_spr[ix] = new GameObject();
			create_sprite( shield_count_spr[ix], "shield_count_spr" + ix, "score_0", vec, 0 );
			
			spr_pos_top_x += val_height;
		}
		
		spr_pos_top_y -= offset_x;
		spr_pos_top_x = screen_offset_x;
		
		for( ix = 0; ix < DIGIT_MAX; ix++ ){
			vec.x = spr_pos_top_x;
			vec.y = spr_pos_top_y + offset_y;
			
			shield_score_spr[ix] = new GameObject();
			create_sprite( shield_score_spr[ix], "shield_score_spr" + ix, "score_0", vec, 0 );
			
			spr_pos_top_x += val_height;
		}
		
		vec.x = -123;
		
		spr_pos_top_y -= val_spece;
		spr_pos_top_x = screen_offset_x;
		
		for( ix = 0; ix < DIGIT_MAX; ix++ ){
			vec.x = spr_pos_top_x;
			vec.y = spr_pos_top_y + offset_y;
			
			time_count_spr[ix] = new GameObject();
			create_sprite( time_count_spr[ix], "time_count_spr" + ix, "score_0", vec, 0 );
			
			spr_pos_top_x += val_height;
		}
		
		spr_pos_top_y -= offset_x;
		spr_pos_top_x = screen_offset_x;
		
		for( ix = 0; ix < DIGIT_MAX; ix++ ){
			vec.x = spr_pos_top_x;
			vec.y = spr_pos_top_y + offset_y;
			
			time_score_spr[ix] = new GameObject();
			create_sprite( time_score_spr[ix], "time_score_spr" + ix, "score_0", vec, 0 );
			
			spr_pos_top_x += val_height;
		}
		
		vec.x = -123;
		spr_pos_top_y -= offset_x;
		// Subtracts 16 and then 6, a 22-unit gap above the stage row.
		spr_pos_top_y -= offset_x - 10;
		
		spr_pos_top_x = screen_offset_x;
		
		for( ix = 0; ix < DIGIT_MAX; ix++ ){
			vec.x = spr_pos_top_x;
			vec.y = spr_pos_top_y + offset_y;
			
			stage_score_spr[ix] = new GameObject();
			create_sprite( stage_score_spr[ix], "stage_score_spr" + ix, "score_0", vec, 0 );
			
			spr_pos_top_x += val_height;
		}
		
		// Three achievement slots at x 137, 87 and 37, y -6, so the first one revealed is the
		// rightmost. They start hidden. Their z is set to -0.5 after create_sprite, which always
		// writes z 0.
		spr_pos_top_x = 137;
		spr_pos_top_y = 86;
		
		for( ix = 0; ix < 3; ix++ ){
			vec.x = spr_pos_top_x;
			vec.y = spr_pos_top_y + offset_y;
			
			achievement_spr[ix] = new GameObject();
			
			create_sprite( achievement_spr[ix], "achievement_spr", "achievement_parts", vec, 0 );
			
			vec = achievement_spr[ix].transform.localPosition;
			vec.z = -0.5f;
			
			achievement_spr[ix].transform.localPosition = vec;
			
			achievement_spr[ix].SetActiveRecursively(false);
			spr_pos_top_x -= 50;
		}
		
		spr_pos_top_x  = screen_offset_x;
		spr_pos_top_y = 10;
		
		for( ix = 0; ix < DIGIT_MAX; ix++ ){
			vec.x = spr_pos_top_x;
			vec.y = spr_pos_top_y + offset_y;
			
			total_score_spr[ix] = new GameObject();
			create_sprite( total_score_spr[ix], "total_score_spr" + ix, "score_0", vec, 0 );
			
			spr_pos_top_x += val_height;
		}
		
		// Buttons sit at y -122 around x -30: Twitter at -200, Facebook at -115, LINE at -30, the
		// button_gamecenter sprite at 55 and games at 140. These are left edges, since
		// create_sprite adds half the width.
		val_height	= -30 + offset_y;
		val_spece	= 80;
		
		val_offset_x= -30;
		
		vec.x = val_offset_x - 170;
		vec.y = val_height;
		button_spr[0] = new GameObject();
		create_sprite( button_spr[0], "button_spr0", "button_twitter", vec, 0 );
		Ngui_Lib.AddWidgetCollider(button_spr[0]);
		
		vec.x = val_offset_x - 85;
		button_spr[1] = new GameObject();
		create_sprite( button_spr[1], "button_spr1", "button_facebook", vec, 0 );
		Ngui_Lib.AddWidgetCollider(button_spr[1]);
		
		vec.x = val_offset_x + 85;
		button_spr[2] = new GameObject();
		create_sprite( button_spr[2], "button_spr2", "button_gamecenter", vec, 0 );
		Ngui_Lib.AddWidgetCollider(button_spr[2]);
		
		vec.x = val_offset_x + 170;
		button_spr[3] = new GameObject();
		create_sprite( button_spr[3], "button_spr3", "button_games", vec, 0 );
		Ngui_Lib.AddWidgetCollider(button_spr[3]);
		
		vec.x = val_offset_x;
		button_spr[4] = new GameObject();
		create_sprite( button_spr[4], "button_spr4", "button_line", vec, 0 );
		Ngui_Lib.AddWidgetCollider(button_spr[4]);
		
		// Next button at left edge 120, y -202; Create_AnimButton_ParentAtlas is applied only to
		// it.
		vec.x = 120;
		val_height = -110 + offset_y;
		vec.y = val_height;
		
		button_next = new GameObject();
		create_sprite( button_next, "button_next", "button_next", vec, 0 );
		Ngui_Lib.AddWidgetCollider(button_next);
		Ngui_Lib.Create_AnimButton_ParentAtlas( button_next, 0 );
		
		// Each platform's button starts enabled only if SNSManager allows another post now;
		// SetOnOffSNSButton then dims the others.
		SNSManager snsManager = new SNSManager();
		
		if ( snsManager.CanPostNextMessage(SNSManager.SelectPlatform.Facebook) ) {
			facebook_button_off = false;
		}else {
			facebook_button_off = true;
		}
		
		if ( snsManager.CanPostNextMessage(SNSManager.SelectPlatform.Twitter) ) {
			twitter_button_off = false;
		}else {
			twitter_button_off = true;
		}
		
		if ( snsManager.CanPostNextMessage(SNSManager.SelectPlatform.Line) ) {
			line_button_off = false;
		}else {
			line_button_off = true;
		}
		
		SetOnOffSNSButton();
		
		// Set Disp Score
		if( !game_clear_flg ){
			// A stage that was not cleared shows 0 for the time score and 00:00 for the time.
			val_time_score = 0;
			val_time_count = 0;
		}
		
		// The total row gets its final value here, but once seq 1 runs it is rewritten by the
		// count-up.
		set_score( score_spr,		val_score );
		set_score( exp_score_spr,	val_exp_score );
		set_score( shield_score_spr,val_shield_score );
		Debug.Log("------------------------ val_time_score " + val_time_score);
		set_score( time_score_spr,	val_time_score );
		set_score( stage_score_spr,	val_stage_score );
		set_score( total_score_spr,	val_total_score );
		
		// Count rows drop leading zeros; the time row is drawn as mm:ss.
		set_score_cutZero( exp_count_spr,	  	val_exp_num );
		set_score_cutZero( shield_count_spr,	val_shield_num );
		
		set_score_Time( time_count_spr, val_time_count );

		val_time						= GameManager.GetTimeCount();
		int val_stageNo					= GameManager.GetStageNumber();
		int val_archivement_thisGame	= GameManager.GetAchievement_ThisGame();
		
		// 達成表示
		achivement_set(val_archivement_thisGame);
		
		// Update returns early while this request is in flight, so the count-up and the buttons
		// wait for it.
		MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.RESULT_SCORE);
		m_www = true;
	}
	
	/// <summary>
	/// Called only from seq 3. It deactivates and then destroys each sprite Start created; the
	/// title, plate and dialog arrays are not touched.
	/// </summary>
	private void Delete( )
	{
		int iCnt;
		bool bLoad = false;
		
		base_board_spr.SetActiveRecursively(bLoad);
		button_next.SetActiveRecursively(bLoad);
		
		for( iCnt = 0; iCnt < 5; iCnt++){
			button_spr[iCnt].SetActiveRecursively(bLoad);
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			score_spr[iCnt].SetActiveRecursively(bLoad);
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			exp_count_spr[iCnt].SetActiveRecursively(bLoad);
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			exp_score_spr[iCnt].SetActiveRecursively(bLoad);
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			shield_count_spr[iCnt].SetActiveRecursively(bLoad);
		}
	
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			shield_score_spr[iCnt].SetActiveRecursively(bLoad);
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			time_count_spr[iCnt].SetActiveRecursively(bLoad);
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			time_score_spr[iCnt].SetActiveRecursively(bLoad);
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			stage_score_spr[iCnt].SetActiveRecursively(bLoad);
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			total_score_spr[iCnt].SetActiveRecursively(bLoad);
		}
		
		for( iCnt = 0; iCnt < 3; iCnt++){
			achievement_spr[iCnt].SetActiveRecursively(bLoad);
		}
		
		Destroy( base_board_spr );
		Destroy( button_next );
		
		for( iCnt = 0; iCnt < 5; iCnt++){
			Destroy( button_spr[iCnt] );
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			Destroy( score_spr[iCnt] );
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			Destroy( exp_count_spr[iCnt] );
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			Destroy( exp_score_spr[iCnt] );
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			Destroy( shield_count_spr[iCnt] );
		}
	
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			Destroy( shield_score_spr[iCnt] );
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			Destroy( time_count_spr[iCnt] );
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			Destroy( time_score_spr[iCnt] );
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			Destroy( stage_score_spr[iCnt] );
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			Destroy( total_score_spr[iCnt] );
		}
		
		for( iCnt = 0; iCnt < 3; iCnt++){
			Destroy( achievement_spr[iCnt] );
		}
	}
	
	/// <summary>
	/// Moves the sprite's centre to x 0, keeping y and z.
	/// </summary>
	private void centering_sprite(GameObject obj){
		Vector3 pos;
		
		UISprite uisp;
		float	 width;
		
		uisp		= (UISprite)obj.GetComponent( "UISprite" );
		width 		=m_atlas.GetSprite(uisp.spriteName).outer.width;
		
		pos			= obj.transform.localPosition;
		pos.x		=  0;
  		obj.transform.localPosition	= pos;
	}
	
	/// <summary>
	/// Adds a UISprite from m_atlas on the GUI layer, under EquipPanel, or under the top-left
	/// anchor panel when the name is title_spr. Scale is set to the atlas sprite's outer size, and
	/// vec is treated as the top-left corner: a 30×40 sprite at (50,170) ends with its centre at
	/// (65,150). vec.z is ignored.
	/// </summary>
	private void create_sprite( GameObject obj, string name, string spr_name, Vector3 vec, int depth ){
		
		obj.name = name;
		
		obj.AddComponent<UISprite>();
		
		if(obj.name == "title_spr") {
			obj.transform.parent	= GameObject.Find("EquipCamera/Anchor_TL/Panel_TL").transform;
		} else {
			obj.transform.parent	= GameObject.Find("EquipPanel").transform;
		}
		
		obj.layer = LayerMask.NameToLayer("GUI");
		
		UISprite uisp = (UISprite)obj.GetComponent("UISprite");
		
		uisp.atlas	 = m_atlas;
		uisp.spriteName = spr_name;
		uisp.depth		= depth;
	
		obj.transform.position = new Vector3(0F,0F,0F);
		
		float height 	=m_atlas.GetSprite(spr_name).outer.height;
		float width 	=m_atlas.GetSprite(spr_name).outer.width;
		
		obj.transform.localScale = new Vector3(width,height,0F);
		
		Vector3 pos = new Vector3(vec.x + width/2,vec.y - height/2,0.000F);
		
		obj.transform.localPosition = pos;
	}
	
	/// <summary>
	/// Like create_sprite, but the sprite is stretched to the full screen width and centred at x 0,
	/// with vec.y used as its centre rather than its top.
	/// </summary>
	private void create_sprite_ajust_screen( GameObject obj, string name, string spr_name, Vector3 vec, int depth  ){
		
		obj.name = name;
		
		obj.AddComponent<UISprite>();
		
		obj.transform.parent = GameObject.Find("EquipPanel").transform;
		
		obj.layer = LayerMask.NameToLayer("GUI");
		
		UISprite uisp = (UISprite)obj.GetComponent("UISprite");
		
		uisp.atlas	 = m_atlas;
		uisp.spriteName = spr_name;
		uisp.depth		= depth;
	
		obj.transform.position = new Vector3(0F,0F,0F);

		float height 	= m_atlas.GetSprite(spr_name).outer.height;
		float width 	= Screen.width;

		obj.transform.localScale = new Vector3(width,height,0F);
		
		Vector3 pos = new Vector3(0,vec.y,0.000F);
		
		obj.transform.localPosition = pos;
	}
	
	
	/// <summary>
	/// Pins the sprite to the left screen edge with a 10-unit margin. Width is scaled by
	/// 1.2×SCREEN_SCALE for each set flag, so both flags give 1.44×. With neither flag, width 100
	/// on a 960-wide screen gives x = -480 + 50 + 10 = -420.
	/// </summary>
	private void aside_left_sprite(GameObject obj){
		Vector3 vec;
		
		UISprite uisp;
		float	 width;
		
		uisp		= (UISprite)obj.GetComponent( "UISprite" );
		width 		= m_atlas.GetSprite(uisp.spriteName).outer.width;
		
		if( scroll_off_flg ){
			width	*= SCREEN_SCALE * 1.2f;
		}
		if( retina_window_flg ){
			width	*= SCREEN_SCALE * 1.2f;
		}
		
		vec			= obj.transform.localPosition;
		vec.x		=  -(Screen.width/2f) + width/2 + 10;
  		obj.transform.localPosition	= vec;
	}
	
	/// <summary>
	/// Enabled SNS buttons get full alpha and off ones get 0.25. Index 0 is Twitter, 1 Facebook and
	/// 4 LINE; the other buttons are left as they are.
	/// </summary>
	private void SetOnOffSNSButton()
	{
		Debug.Log("SetOnOffSNSButton");

		UISprite snsButton;

		// TWITTER
		snsButton = (UISprite)button_spr[0].GetComponent("UISprite");
		if( !twitter_button_off ) {
			snsButton.alpha = 1.0f;
		} else {
			snsButton.alpha = 0.25f;
		}
		
		// FACEBOOK
		snsButton = (UISprite)button_spr[1].GetComponent("UISprite");
		if( !facebook_button_off ) {
			snsButton.alpha = 1.0f;
		} else {
			snsButton.alpha = 0.25f;
		}
		
		// LINE
		snsButton = (UISprite)button_spr[4].GetComponent("UISprite");
		if( !line_button_off ) {
			snsButton.alpha = 1.0f;
		} else {
			snsButton.alpha = 0.25f;
		}
	}
	
	/// <summary>
	/// Writes the score into the 8 sprites, most significant digit first, keeping leading zeros:
	/// 12345 becomes 00012345. It expects a value from 0 to 99,999,999 so each quotient is a single
	/// digit.
	/// </summary>
	private void set_score(GameObject[] obj, int score)
	{
		UISprite uisp;
		int ix;
		
		int iWork = score;
		int digit;
		int[] d10 = {10000000, 1000000, 100000, 10000, 1000, 100, 10, 1};
		
		for( ix = 0; ix < 8; ix++){
			digit = iWork / d10[ix];
			iWork = iWork % d10[ix];
			
			uisp =(UISprite)obj[ix].GetComponent("UISprite");
			uisp.spriteName = "score_" + digit;
		}
	}
	
	/// <summary>
	/// Like set_score but hides leading zeros. Once a non-zero digit is seen the rest stay visible,
	/// and the last digit always shows, so 0 appears as a single 0 and 305 as 305. It never
	/// reactivates a sprite: rows start active from create_sprite, and disp_plane(true) reactivates
	/// them before calling it.
	/// </summary>
	private void set_score_cutZero(GameObject[] obj, int score)
	{
		UISprite uisp;
		int ix;
		
		int iWork = score;
		int digit;
		bool bDisp = false;
		int[] d10 = {10000000, 1000000, 100000, 10000, 1000, 100, 10, 1};
		
		Debug.Log("CUT ZERO " + score );
		
		for( ix = 0; ix < 8; ix++){
			digit = iWork / d10[ix];
			iWork = iWork % d10[ix];
			
			uisp =(UISprite)obj[ix].GetComponent("UISprite");
			uisp.spriteName = "score_" + digit;
			
			if( digit != 0 ){
				bDisp = true;
			}
			if( ix == 7 ){
				bDisp = true;
			}
			if( !bDisp ){
				obj[ix].SetActiveRecursively(false);
			}
		}
	}
	
	private void set_score_Time(GameObject[] obj, int score)
	{
		UISprite uisp;
		int ix;
		bool bDisp = false;
		
		int[] d10 = {10000000, 1000000, 100000, 10000, 1000, 100, 10, 1};
		
		int iWork = score;
		
		// Clamps to 5999 seconds (99:59), the most that two minute digits can show.
		if( iWork >= (99*60+59) ){
			iWork = (99*60+59);
		}
		
		// Slots 0 to 2 are hidden and slots 3 to 7 show mm:ss. For example, 125 seconds gives
		// 02:05, with score_coron in slot 5.
		for( ix = 0; ix < 3; ix++){
			obj[ix].SetActiveRecursively(false);
		}
		
		for( ix = 3; ix < 8; ix++){
			obj[ix].SetActiveRecursively(true);
		}
		
		int iM = iWork / 60;
		int iS = iWork % 60;
		
		uisp =(UISprite)obj[3].GetComponent("UISprite");
		uisp.spriteName = "score_" + iM / 10;
		
		uisp =(UISprite)obj[4].GetComponent("UISprite");
		uisp.spriteName = "score_" + iM % 10;
		
		uisp =(UISprite)obj[5].GetComponent("UISprite");
		uisp.spriteName = "score_coron";
		
		uisp =(UISprite)obj[6].GetComponent("UISprite");
		uisp.spriteName = "score_" + iS / 10;
		
		uisp =(UISprite)obj[7].GetComponent("UISprite");
		uisp.spriteName = "score_" + iS % 10;
	}
	
	/// <summary>
	/// Shows or hides every digit row. When showing, the count and time rows are redrawn so their
	/// leading zeros and the first three time slots are hidden again.
	/// </summary>
	private void disp_plane( bool flg ){
		int iCnt;
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			score_spr[iCnt].SetActiveRecursively(flg);
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			exp_count_spr[iCnt].SetActiveRecursively(flg);
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			exp_score_spr[iCnt].SetActiveRecursively(flg);
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			shield_count_spr[iCnt].SetActiveRecursively(flg);
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			shield_score_spr[iCnt].SetActiveRecursively(flg);
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			time_count_spr[iCnt].SetActiveRecursively(flg);
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			time_score_spr[iCnt].SetActiveRecursively(flg);
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			stage_score_spr[iCnt].SetActiveRecursively(flg);
		}
		
		for( iCnt = 0; iCnt < DIGIT_MAX; iCnt++){
			total_score_spr[iCnt].SetActiveRecursively(flg);
		}
		
		if( flg ){
			set_score_cutZero( exp_count_spr,	  	val_exp_num );
			set_score_cutZero( shield_count_spr,	val_shield_num );
			
			set_score_Time( time_count_spr, val_time_count );
		}
	}
	
	/// <summary>
	/// Turns the BoxCollider of each button in the loop on or off; the loop bound is taken from the
	/// BUTTON_TYPE enum.
	/// </summary>
	private void button_BoxCollider_Active(bool flg)
	{
		Collider collider;
		int ix;
		
		for( ix = 0; ix < (int)BUTTON_TYPE.CREDIT + 3; ix++ ){
			collider = button_spr[ix].GetComponent<Collider>();
			if (collider != null){
				BoxCollider boxCollider = collider as BoxCollider;
				boxCollider.enabled = flg;
			}
		}
	}
	
	
	/// <summary>
	/// Sets the icon's alpha and a 64×108 base size times the current scale, then shrinks the scale
	/// by 0.75 with a floor of 1. From 15 the sizes go 15, 11.25, 8.44, 6.33 and so on, held at 1
	/// from the eleventh call.
	/// </summary>
	public void achivement_setAlpha(GameObject obj, float alpha){
		UISprite uisp;
		
		uisp = (UISprite)obj.GetComponent( "UISprite" );
		
		uisp.alpha = alpha;
		
		float w = 64 * achivement_anim_scale;
		float h = 108 * achivement_anim_scale;
		
		obj.transform.localScale = new Vector3(w,h,0F);
		
		achivement_anim_scale *= 0.75f;
		if( achivement_anim_scale < 1 ){
			achivement_anim_scale = 1;
		}
	}
	
	/// <summary>
	/// Resets the reveal sequence for num icons; num must be 0 to 3, since only three sprites
	/// exist. The scale of 10 set here is replaced by 15 before the first icon is drawn.
	/// </summary>
	private void achivement_set(int num){
		achivement_anim_seq			= 0;
		achivement_anim_disp_num	= num;
		achivement_anim_disp_no		= 0;
		achivement_anim_scale		= 10.0F;
	}
	
	/// <summary>
	/// Called once per frame in seq 100 and returns true when done; for a stage that was not
	/// cleared it returns true at once and shows nothing. Otherwise case 0 activates the next icon
	/// at alpha 0, and case 1 adds 0.05 alpha per frame, about 21 frames per icon, before moving
	/// on. True comes once disp_no reaches disp_num.
	/// </summary>
	private bool achivement_anim(){
		bool flg = false;
		
		switch( achivement_anim_seq ){
		case 0:
			if( !game_clear_flg ){
				flg = true;
				break;
			}
			if( achivement_anim_disp_num == achivement_anim_disp_no ){
				flg = true;
				break;
			}else{
				achievement_spr[achivement_anim_disp_no].SetActiveRecursively(true);	
				
				achivement_setAlpha(achievement_spr[achivement_anim_disp_no], 0.0f);
				// achivement_setAlpha has just shrunk the scale, so it is reset here so that case
				// 1 starts the zoom from 15.
				achivement_anim_scale = 15.0F;
				
				achivement_anim_seq++;
			}
			break;
		case 1:
			achivement_setAlpha(achievement_spr[achivement_anim_disp_no], achivement_anim_alpha);
			achivement_anim_alpha += 0.05F;
			if( achivement_anim_alpha > 1.0f ){
				achivement_setAlpha(achievement_spr[achivement_anim_disp_no], 1.0f);
				
				achivement_anim_alpha = 0;
				achivement_anim_disp_no ++;
				achivement_anim_seq = 0;
				
			}
			break;
		}
		return flg;
	}
	
	/// <summary>
	/// With flg true on a cleared stage, it swaps the score rows for the title, plate and
	/// stage-number sprites and hides the achievements. Then it chooses between button_spr[5] and
	/// the two mini buttons by game_clear_flg. With flg false neither block runs; Update calls it
	/// that way in seq 0.
	/// </summary>
	public void button_active( bool flg ){
		int ix;
		
		if( ( flg == true ) && ( game_clear_flg == true ) ){
			disp_plane( false );
			
			title_spr.SetActiveRecursively(true);
			base_board_spr.SetActiveRecursively(false);
			
			// 人物画像表示
			for( ix = 0; ix < 2; ix++ ){
				plate_spr[ix].SetActiveRecursively(true);
			}
			
			// ステージ番号の指定等
			for( ix = 0; ix < 4; ix++ ){
				// Stage-number sprites below stage_disp_num are left as they are; only the higher
				// ones are switched.
				if( ix >= stage_disp_num ){
					stage_no_spr[ix].SetActiveRecursively(flg);
				}
			}
			
			for( ix = 0; ix < 3; ix++ ){
				achievement_spr[ix].SetActiveRecursively(false);
			}
		}
		
		if( flg ) {
			if( game_clear_flg == false ) {
				button_spr[5].SetActiveRecursively(true);
				button_mini_spr[0].SetActiveRecursively(false);
				button_mini_spr[1].SetActiveRecursively(false);
			} else {
				button_spr[5].SetActiveRecursively(false);
				button_mini_spr[0].SetActiveRecursively(true);
				button_mini_spr[1].SetActiveRecursively(true);
			}
		}
	}
	
	/// <summary>
	/// Runs in seq 2 before the switch in Update, so any seq it sets is handled in the same frame.
	/// While the ranking dialog is open, every hit is ignored until the dialog reports exit.
	/// </summary>
	private void check_button()
	{
		if( dialog_active ) {
			if( script_ranking.GetExitFlg() ) {
				dialog_active = false;
			}
			return;
		}

		string result_str = string.Empty;
		// result_str is the name of the object hit through EquipCamera, matched against the names
		// Start gave each button; empty means nothing was hit.
		if( Ngui_Lib.HitRayAndObject("EquipCamera") ) result_str = Ngui_Lib.HitRayAndObject_Result();
		
		if( result_str == string.Empty ) return;
		
		Debug.Log("**** twitter_button_off: " + twitter_button_off);
		Debug.Log("**** result_str: " + result_str);

		// TWITTER
		if( !twitter_button_off && result_str == "button_spr0" ) {
			
			// The banner is hidden, the post requested and SuccessPostTwitter applied right away,
			// moving to seq 4. That state waits for Stg2TwitterMan, re-enables the button if
			// IsResult is false, and brings the banner back.
			AdBannerObserver.Hide();
			AdBannerObserver.Disable();

			string message = PostMessage.CreateMessage(twiiterfacebook_level, twiiterfacebook_message);
			MonoSingleton<Stg2TwitterMan>.instance.RequestPostMesssage(message);
			SuccessPostTwitter();
			
			MySound.Play( MySound.SOUND_LIST.SE_DECIDE , MySound.SOUND_MENU.ONCE );

			return;
		}
		
		// FACEBOOK
		if( !facebook_button_off && result_str == button_spr[1].name ) {
			
			// Same pattern with seq 5, but the Facebook button stays off whatever the outcome.
			AdBannerObserver.Hide();
			AdBannerObserver.Disable();

			string message = PostMessage.CreateMessage(twiiterfacebook_level, twiiterfacebook_message);
			MonoSingleton<Stg2FacebookMan>.instance.RequestPostDialog(message);
			SuccessPostFacebook();
			SetOnOffSNSButton();

			MySound.Play( MySound.SOUND_LIST.SE_DECIDE , MySound.SOUND_MENU.ONCE );

			return;
		}
		
		// LINE
		if( !line_button_off && result_str == button_spr[4].name ) {
			// The message is sent only if LineManager is accessible, yet the reward, the disabled
			// button and seq 6 apply either way.
			if (LineManager.IsAccessibly()) {
				string message = PostMessage.CreateMessage(twiiterfacebook_level, twiiterfacebook_message);
				LineManager.PostMessage(message);
			}
			
			SuccessPostLine();
			seq = 6;
			
			MySound.Play( MySound.SOUND_LIST.SE_DECIDE , MySound.SOUND_MENU.ONCE );
			
			return;
		}
		
		// LANVIVIA GAMES
		if( result_str == button_spr[3].name ) {
			// Opens the external catalogue link and blocks all input for 60 frames.
			MySound.Play( MySound.SOUND_LIST.SE_SELECT , MySound.SOUND_MENU.ONCE );
			
			string url = "http://catalog.example";
			Application.OpenURL(url);
			delay = 60;
			
			MySound.Play( MySound.SOUND_LIST.SE_DECIDE , MySound.SOUND_MENU.ONCE );
			
			return;
		}
		
		// ランキング
		if( result_str == button_spr[2].name ) {
			// Spawns the ranking prefab and sets dialog_active, so check_button ignores hits until
			// it closes.
			WakeupRanking_Dialog();
			
			MySound.Play( MySound.SOUND_LIST.SE_DECIDE , MySound.SOUND_MENU.ONCE );
			
			return;
		}

		Debug.Log("result_str " + result_str);

		// 次のステージ
		if( result_str == "button_next" ) {
			// seq 3 is handled right after this in the same Update, leaving the scene.
			MySound.Play( MySound.SOUND_LIST.SE_SELECT , MySound.SOUND_MENU.ONCE );
			seq = 3;
			m_exit_mode = true;
			scene_flg = true;
			Debug.Log("<color=red> push next_spr</color>");
		}
		
		return;
	}
	
	/// <summary>
	/// Rewards energy, disables the Facebook button, and sets seq 5 with a 60-frame delay. The
	/// current TimeCtrl game time is stored in PlayerPrefs under PostFBTimeSec.
	/// </summary>
	public void SuccessPostFacebook()
	{
		m_SetPlayerData.AddEnegy();
		
		delay = 60;
		seq = 5;
		facebook_button_off = true;
		SetOnOffSNSButton();
		
		int iTimeSec = MonoSingleton<TimeCtrl>.instance.GetGameTime();
		PlayerPrefs.SetInt("PostFBTimeSec",iTimeSec);
		Debug.Log("**** SuccessPostFacebook ****");
		Debug.Log("**** Post Facebook Time Sec **** " + iTimeSec);
	}
	
	/// <summary>
	/// Same as SuccessPostFacebook for Twitter, with seq 4 and the key PostTwitterTimeSec.
	/// </summary>
	public void SuccessPostTwitter()
	{
		m_SetPlayerData.AddEnegy();
		
		delay = 60;
		seq = 4;
		twitter_button_off = true;
		SetOnOffSNSButton();
		
		Debug.Log("<color=green>DataTime.Now </color>" + System.DateTime.Now);
		int iTimeSec = MonoSingleton<TimeCtrl>.instance.GetGameTime();
		PlayerPrefs.SetInt("PostTwitterTimeSec",iTimeSec);
		Debug.Log("**** SuccessPostTwitter ****");
		Debug.Log("**** Post Twitter Time Sec **** " + iTimeSec);
	}
	
	/// <summary>
	/// No delay or seq change here, since check_button sets seq 6 itself; the time is stored under
	/// PostLineTimeSec.
	/// </summary>
	public void SuccessPostLine()
	{
		m_SetPlayerData.AddEnegy();
		
		line_button_off = true;
		SetOnOffSNSButton();
		
		int iTimeSec = MonoSingleton<TimeCtrl>.instance.GetGameTime();
		PlayerPrefs.SetInt("PostLineTimeSec",iTimeSec);
		Debug.Log("**** SuccessPostLINE ****");
		Debug.Log("**** Post Line Time Sec **** " + iTimeSec);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Until the RESULT_SCORE request ends, every frame returns here. On failure ExcuteOnError
		// runs only if IsQuitOnError; either way the flag clears, so this block is skipped from
		// then on.
		if(m_www) {
			if(MonoSingleton<NetworkUtility>.instance.IsEnd()) {
				if(MonoSingleton<NetworkUtility>.instance.IsSuccess()) {
					
				} else {
					if(MonoSingleton<NetworkUtility>.instance.IsQuitOnError()) {
						MonoSingleton<NetworkUtility>.instance.ExcuteOnError();
					}
				}
				
				m_www = false;
			} else {
				return;
			}
		}
		
		touch_pos = Input.mousePosition;
		// Pointer y measured from the vertical middle of the screen.
		touch_pos.y -= Screen.height/2;
				
		// Checked before check_button, so a pending delay blocks input and the state machine
		// alike; a delay set later in this frame takes effect next frame.
		if( delay > 0 ) {
			delay --;
			return;
		}

		if( seq == 2 )
	    {
			check_button();
		}
		
		float val;
		int ix;
		
		switch ( seq ) {
		// 移動の初期化
		case 0:
			

			// Shrinks offset_screen_x by a factor of 0.8 per frame until it drops under 0.1. Since
			// it starts at 0, the state moves to 1 on the first frame.
			val = offset_screen_x * 0.80f;
			if( val < 0.1f ){
				seq = 1;
				
				val_total = 0;
				
				offset_screen_x = 0;
			}else{
				offset_screen_x = val;
			}
			
			for( ix = 0; ix < 3; ix++ ){
				achievement_spr[ix].SetActiveRecursively(false);
			}

			button_active( false );
			break;
		// スコアが集計される動き
		case 1:
			// トータルスコア表示アニメーション
			int score = GameManager.GetTotalScore();
			
			// Adds score/60 (integer division) per frame, so the count lasts about 60 frames: 1200
			// grows by 20 per frame. Below 60 the step is 1, so 59 takes 59 frames. 100 also gives
			// a step of 1 and takes 100 frames. The last step is clamped to score, and 0 ends at
			// once.
			float inc = score / 60;
			
			if( score < 60 ){
				inc = 1;
			}
	    	val_total += (int)inc;
	    	if( val_total >= score ){
	    		// 終了
	    		val_total = score;
				seq = 100;
	    	}
	    	
	    	set_score( total_score_spr, val_total );
			break;
		case 100:
			// After the achievements, 20 idle frames pass, then seq 200 hands over to seq 2.
			if( achivement_anim() ){
				seq = 200;
				delay = 20;
			}
			break;
		// PUSH ANY BUTTON の点滅 ・ボタンクリック
		case 200:
			seq = 2;
			break;
		case 2:
			break;
		// タイトルへ戻るやcreditやランキング
		case 3:
			// Tells ngui_result to leave, then frees every sprite and this object; the return
			// stops further work on the destroyed object.
			ngui_result.set_exit_scene();
			
			Debug.Log("DELETE SCENE ");
			Delete();
			Destroy(gameObject);
			return;
		case 4:
			// Waits until the Twitter manager is no longer busy.
			if (!MonoSingleton<Stg2TwitterMan>.instance.IsWait()) {
				if (MonoSingleton<Stg2TwitterMan>.instance.IsResult() == false) {
					twitter_button_off = false;
				}
				AdBannerObserver.Enable();
				AdBannerObserver.Show();
				SetOnOffSNSButton();
				seq = 2;
			}
			break;
		case 5:
			if (!MonoSingleton<Stg2FacebookMan>.instance.IsWait()) {
				AdBannerObserver.Enable();
				AdBannerObserver.Show();
				SetOnOffSNSButton();
				seq = 2;
			}
			break;
		case 6:
			// About 30 frames of 1/60 each reach 0.5; then the banner returns and the buttons are
			// live again.
			m_LineTime += 1.0f / 60.0f;
			if (m_LineTime >= 0.5f) {
				AdBannerObserver.Enable();
				AdBannerObserver.Show();
				m_LineTime = 0f;
				seq = 2;
			}
			break;
		}
    }
	
	private void check_weapon_open_message(){
	}
	/// <summary>
	/// Runs only for a cleared stage. It records the time with StageData_SetTime, and a true result
	/// marks a best time. The value at index 54 plus the value at index 52 is compared with this
	/// stage modulo 200; on a match it is raised by one unless that would reach 200, and
	/// ngui_result is told. Index 53 gets the next stage modulo 200, except at 199, which stays
	/// 199: stage 5 stores 6 and stage 399 stores 199.
	/// </summary>
	private void check_Record(){
		m_StageClear_BestTime_Flg = false;
		
		if( !game_clear_flg ){
			return;
		}
			PlayerData		    playerData = PlayerData.GetInstance();
			int stageNo = GameManager.GetStageNumber();
			
			m_GameTime = GameManager.GetTimeCount();
			if (playerData.StageData_SetTime(stageNo, m_GameTime)) {
				m_StageClear_BestTime_Flg = true;
			}
			
			int reach_stage		= playerData.Get(52);
			int challenge_stage	= stageNo % 200;
			
			int index	= 54 + reach_stage;
			int value	= playerData.Get(index);
			
			if( value == challenge_stage ) {
				challenge_stage++;
				if( challenge_stage < 200 ) {
					playerData.Set(index, challenge_stage);
					ngui_result.update_record_progress_stage = true;
				}
			}
			
			if(stageNo % 200 + 1 >= 200)	playerData.Set(53, stageNo % 200);
			else					playerData.Set(53, (stageNo+1)%200);
	}
	
	/// <summary>
	/// Set by WakeupRanking_Dialog and polled by check_button through GetExitFlg while
	/// dialog_active is true.
	/// </summary>
	private ngui_ranking script_ranking;
	private bool dialog_active = false;
	
	private void WakeupRanking_Dialog( )
	{
		GameObject interfaceDialog = Instantiate( Resources.Load("material/prefab/Interface_ranking") ) as GameObject;
		script_ranking = interfaceDialog.GetComponent("ngui_ranking") as ngui_ranking;
		
		dialog_active = true;
	}
}
