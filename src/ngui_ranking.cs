/*
 * Builds and runs the ranking screen under "Interface". It sets up a dimmed background, a back
 * button, four rank tabs, three category buttons, eleven rows each with a name label and eight
 * score digit sprites, two digits for the player's own rank, and a tap area for name entry. Start
 * builds all objects, draws the list from the cleared WwwRankingData and requests the first
 * ranking. Each frame, Update gives priority in turn to a pending ranking fetch (www_seq), then a
 * pending name registration (seq_regist_name), then open keyboard input, and only then to button
 * handling. Exit takes three frames: save, destroy the children, then destroy this object.
 */
using UnityEngine;

public class ngui_ranking : MonoBehaviour {
	private PlayerData pl_data;
	private UIAtlas m_atlas;
	private Ngui_Lib ngui;
	private int seq;
	private float seq_timer;

	private GameObject title_spr;
	private GameObject btn_back_spr;
	private GameObject bg_plate_spr;
	private GameObject	dialog_spr;
	private GameObject	tap_area_spr;
	private GameObject [] btn_rank;
	private GameObject [] btn_category;
	private GameObject [] dialog_name;
	private GameObject [][] dialog_score;
	private UILabel [] dialog_name_class;
	private int rank;
	private int category;
	private GameObject [] plate_category;
	private GameObject [] dialog_ranking;
	private string change_name_massage;
	/// <summary>
	/// Row count and digits per score; row 0's label also shows the name-change prompt and the
	/// player's own name.
	/// </summary>
	private int RANKING_LIST_MAX = 11;
	private int DIGIT_MAX = 8;
	private bool exit_flg;	// 終了命令決定の為、一度見ると決定
	private TouchScreenKeyboard m_TouchScreenKeyboard;
	private string m_InputName = string.Empty;
	/// <summary>
	/// flg_InputName is true while the touch keyboard is open; flg_UpdateName is true while the
	/// name registration request runs. Update blocks other input while either flag is set.
	/// </summary>
	private bool flg_InputName;
	private bool flg_UpdateName;
	private int seq_regist_name;
	/// <summary>
	/// The timer starts at 0 and the flag starts true, so the first ChangeNameSpace call switches
	/// at once and shows the prompt text.
	/// </summary>
	private float change_name_timer;
	private bool change_name_flg = true;

	/// <summary>
	/// The selected rank tab index (0 to 3) is cast to this enum, and its integer is sent as the
	/// ranking request parameter.
	/// </summary>
	private enum eWWW : int{
		NORMAL = 0,
		NIGHTMARE,
		HELL,
		INFERNO,
		MAX,
	}
	
	/// <summary>
	/// Splits the score into eight decimal digits, most significant first, and expects 0 to
	/// 99,999,999. For example, 1234 gives num_0 four times, then num_1, num_2, num_3 and num_4.
	/// </summary>
	private void set_score(GameObject [] obj, int score){
		int i,j;
		int [] keta = new int [] {10000000,1000000,100000,10000,1000,100,10,1};
		for(j= 0; j < DIGIT_MAX; j++){
			i = score / keta[j];
			score %= keta[j];
			UISprite temp = (UISprite) obj[j].GetComponent ("UISprite");
			temp.spriteName = "num_" + i.ToString();
		}
	}
	
	/** @brief スコア情報を画面に反映させる
	*	@param mode
	* 	-	モード
	*	@return nothing
	*/
	private void Set_ScoreList(int mode){
		int i;
		int score;			// 現在のスコア
		// Maps the category button index to a WwwRankingData.eRanking value in a different order:
		// button 0 maps to 1, button 1 to 2, and button 2 to 0.
		int [] category_indexs = new int[3]{
			1,				// Normalのスコア取得
			2,				// Hellのスコア取得
			0				// TimeAttackのスコア取得
		};

		// 対象の難易度情報
		int category_index = category_indexs[category];
		// 順位
		int my_rank = MonoSingleton<WwwRankingData>.instance.GetMyRank((WwwRankingData.eRanking)category_index);
		// Clamps the rank to 99 so it fits the two rank digit sprites.
		if( my_rank > 99 ){
			my_rank = 99;
		}
		UISprite temp;

		// Rank digits show only when the player's rank is a shown list index from 0 to 10. For
		// example, rank 7 hides the tens digit and moves "ranknum_7" to x -172, while rank 10
		// shows "1" and "0" at x -184.2 and -156.2.
		if( (my_rank != -1) && (my_rank <= 10) ){
			int num;
			bool ten_digit_disp_flg = false;
			num = my_rank / 10;
			temp = (UISprite)dialog_ranking[0].GetComponent ("UISprite");
			temp.spriteName = "ranknum_" + num.ToString();
			if( num != 0 ){
				temp.gameObject.SetActiveRecursively(true);
				ten_digit_disp_flg = true;
			}else{
				temp.gameObject.SetActiveRecursively(false);
			}

			num = my_rank%10;
			temp = (UISprite)dialog_ranking[1].GetComponent ("UISprite");
			temp.spriteName = "ranknum_" + num.ToString();
			temp.gameObject.SetActiveRecursively(true);

			Vector3 v3;
			if(!ten_digit_disp_flg){
				v3 = dialog_ranking[1].transform.localPosition;
				v3.x = -172f;
				dialog_ranking[1].transform.localPosition = v3;
			}else{
				v3 = dialog_ranking[0].transform.localPosition;
				v3.x = -184.2f;
				dialog_ranking[0].transform.localPosition = v3;
				v3 = dialog_ranking[1].transform.localPosition;
				v3.x = -156.2f;
				dialog_ranking[1].transform.localPosition = v3;
			}
			
		}else{
			int num;
			num = my_rank/10;
			temp = (UISprite)dialog_ranking[0].GetComponent ("UISprite");
			temp.spriteName = "ranknum_" + num.ToString();
			temp.gameObject.SetActiveRecursively(false);
			num = my_rank%10;
			temp = (UISprite)dialog_ranking[1].GetComponent ("UISprite");
			temp.spriteName = "ranknum_" + num.ToString();
			temp.gameObject.SetActiveRecursively(false);
			
			// Any other rank hides both digits and becomes -1, so the i == my_rank test below
			// matches no row.
			my_rank = -1;
		}

		// 取得済リスト数
		int allocated_num = MonoSingleton<WwwRankingData>.instance.GetRankingCount((WwwRankingData.eRanking)category_index);

		for( i = 0; i < RANKING_LIST_MAX; i++ ){
			// データがあれば、表示します。
			if( MonoSingleton<WwwRankingData>.instance.CheckExistRank( (WwwRankingData.eRanking)category_index, i) ){
				// ランク名を設定
				string name = MonoSingleton<WwwRankingData>.instance.GetRankingName((WwwRankingData.eRanking)category_index, i);
				// 文字の数が１５文字を超えたら、頭の１５文字だけを表示する。
				if( name.Length > 15 ){
					// Truncation happens before the colour tags are added, so the tags are never
					// cut off.
					name = name.Substring( 0 ,15 );
				}
				// 自身が表示している行なら、橙色に修正
				if( i == my_rank ){
					// "[AF8000]" and "[-]" are NGUI label colour markup that wrap only this row's
					// text.
					name = "[AF8000]" + name + "[-]";
				}
				// スコアを画面に表示する
				score = MonoSingleton<WwwRankingData>.instance.GetRankingScore((WwwRankingData.eRanking)category_index, i);
				set_score(dialog_score[i], score);
				dialog_name[i].SetActiveRecursively(true);
				dialog_name_class[i].text = name;
				for( int j = 0; j < DIGIT_MAX; j++ ){
					dialog_score[i][j].SetActiveRecursively(true);
				}
			}else{
				dialog_name[i].SetActiveRecursively(false);
				for( int j = 0; j < DIGIT_MAX; j++ ){
					dialog_score[i][j].SetActiveRecursively(false);
				}
			}
		}

		// The selected rank tab uses the "btn_rankN" sprite and the others use the "_off" variant.
		for(i=0;i<4;i++){
			temp = (UISprite) btn_rank[i].GetComponent ("UISprite");
			if( i == rank ){
				temp.spriteName = "btn_rank" + i;
			}else{
				temp.spriteName = "btn_rank" + i + "_off";
			}
		}
		// The selected category's button is hidden, and its plate label is shown in its place. All
		// other categories do the reverse.
		for(i = 0; i < 3; i++){
			if( i == category ){
				btn_category[i].SetActiveRecursively(false);
			}else{
				btn_category[i].SetActiveRecursively(true);
			}
			if( i == category ){
				plate_category[i].SetActiveRecursively(true);
			}else{
				plate_category[i].SetActiveRecursively(false);
			}
		}

		// 一位は最新版の名前にリネーム
		string new_name; 
		new_name = MonoSingleton<WwwRankingData>.instance.GetMyRank_RegistName();
		if( (new_name == null) || (new_name == string.Empty) ){
		}else{
			// A registered name from the ranking data is stored in user slot 2 and written over
			// row 0's text, which replaces the name the loop above set there.
			pl_data.SetUser( 2, new_name );
			Ngui_Lib.setText(dialog_name[0], new_name);
			
		}
		// Row 0 is forced visible even with no data at index 0 because it also carries the name
		// prompt.
		dialog_name[0].SetActiveRecursively(true);
	}

	void Start () {
		if( PlayerData.flg_LanguageJapanese ){
			change_name_massage =  "ＴＡＰで名前を変更";
		}else{
			change_name_massage =  "Tap　to　change";
		}
		seq = 0;

		rank = 0;
		category = 0;
		pl_data = PlayerData.GetInstance();
		
		GameObject obj = GameObject.Find("Interface");

		Ngui_Lib.init_uifont();
		// The Ngui_Lib component must load its atlas before any create_sprite call below.
		ngui = obj.AddComponent<Ngui_Lib>();
		ngui.init("material/ranking_atlas");
		m_atlas = ngui.get_Atlas();

		Ngui_Lib.Set_AB_Texture("ranking_atlas");

		btn_rank = new GameObject[4];
		btn_category = new GameObject[3];
		plate_category = new GameObject[3];
		dialog_name = new GameObject[RANKING_LIST_MAX];
		dialog_score = new GameObject[RANKING_LIST_MAX][];
		dialog_name_class = new UILabel[RANKING_LIST_MAX];
		dialog_ranking = new GameObject[2];

		int i,j;
		Vector3 vec;
		vec.x = 0;
		vec.y = 0;
		vec.z = 0;

		bg_plate_spr = new GameObject();
		ngui.create_sprite(bg_plate_spr, "bg_plate_spr", "bg_back", vec, -2,Ngui_Lib.POS.CC);
		// The background is stretched to 1000x1000 at 0.65 alpha to dim what lies behind the
		// screen.
		bg_plate_spr.transform.localScale = new Vector3(1000,1000,0);
		Ngui_Lib.change_color_alpha(bg_plate_spr, 0.65f);
		
		float scroll_off_ofs = -80;
		Vector3 temp;
		vec.x = -50;
		vec.y = +260;
		title_spr = new GameObject();
		ngui.create_sprite(title_spr, "title_spr", "title", vec, 0,Ngui_Lib.POS.CC);

		vec.x = +190;
		vec.y = +259;
		btn_back_spr = new GameObject();
		ngui.create_sprite(btn_back_spr, "btn_back_spr", "btn_back",vec,0,Ngui_Lib.POS.CC);
		// The collider lets check_button hit this object. check_button matches it by the name
		// passed to create_sprite, as it does "btn_rank"+i, "btn_category"+i and "tap_area_spr".
		Ngui_Lib.AddWidgetCollider(btn_back_spr);
		
		vec.x = 0;
		vec.y = 0;
		vec.z = 0;
		dialog_spr = new GameObject();
		vec.y = scroll_off_ofs;
		ngui.create_sprite(dialog_spr, "dialog_spr", "base_dialog", vec, 0,Ngui_Lib.POS.CC);
		temp = dialog_spr.transform.localPosition;
		temp.z = -1;
		dialog_spr.transform.localPosition = temp;



		vec.x = -180;
		vec.y = 216;
		// The four tabs sit at x -180, -60, 60 and 180.
		for(i = 0; i < 4; i++){
			btn_rank[i] = new GameObject();
			ngui.create_sprite(btn_rank[i], "btn_rank" + i, "btn_rank" + i, vec, 0,Ngui_Lib.POS.CC);
			Ngui_Lib.AddWidgetCollider(btn_rank[i]);

			vec.x += 120;
		}
		
		vec.x = -87;
		vec.y = 189.1f;
		for(i = 0; i < 3; i++){
			btn_category[i] = new GameObject();
			ngui.create_sprite(btn_category[i], "btn_category" + i, "btn_mode" + i, vec, 0, Ngui_Lib.POS.CC);
			Ngui_Lib.AddWidgetCollider(btn_category[i]);

			vec.x += 128;
		}

		vec.x = 137.2f;
		vec.y = 156;
		// vec is not advanced, so all three plates share one position, and Set_ScoreList keeps
		// only one of them active.
		for(i = 0; i < 3; i++){
			plate_category[i] = new GameObject();
			ngui.create_sprite(plate_category[i], "plate_category" + i, "label" + i, vec, 0, Ngui_Lib.POS.CC);
		}

		
		// Row layout starting from y 116: the name is raised 4 to y 120, and the digits sit at y
		// 116 with x stepping 80, 96 and so on up to 192. Each row then moves down 39.5.
		vec.y = scroll_off_ofs + 196;
		
		for(i = 0; i < RANKING_LIST_MAX; i++){
			vec.x = -110;
			vec.y += 4f;
			dialog_name[i] = new GameObject();
			Ngui_Lib.create_uifont(dialog_name[i], "dialog_name" + i, "??????????", vec, 0);
			dialog_name_class[i] = dialog_name[i].GetComponent<UILabel>();
			dialog_name_class[i].transform.localScale = new Vector3(26,26,1);
			dialog_name_class[i].transform.localPosition = vec;
			dialog_name_class[i].pivot = UIWidget.Pivot.Left;
			
			vec.x = 80;
			vec.y -= 4f;
			dialog_score[i] = new GameObject[DIGIT_MAX];
			for(j= 0; j < DIGIT_MAX; j++){
				dialog_score[i][j] = new GameObject();
				// All eight digit objects of a row share the name "dialog_score"+i. They are
				// reached only through the array, never by name.
				ngui.create_sprite(dialog_score[i][j], "dialog_score" + i, "num_0", vec, 0, Ngui_Lib.POS.CC);
				temp = dialog_score[i][j].transform.localScale;
				temp.x *= 0.65f;
				temp.y *= 0.65f;
				dialog_score[i][j].transform.localScale = temp;
				vec.x += 16;
			}
			vec.y -= 39.5f;
		}

		Ngui_Lib.setText(dialog_name[0], change_name_massage);
		
		vec.x = -193.2f;
		vec.y = 125;
		for(i = 0; i < 2; i++){
			dialog_ranking[i] = new GameObject();
			ngui.create_sprite(dialog_ranking[i], "dialog_ranking" + i, "ranknum_0", vec, 0, Ngui_Lib.POS.CC);
			vec.x += 28; 
		}
		
		vec.x = 0;
		vec.y = 114;
		tap_area_spr = new GameObject();
		ngui.create_sprite(tap_area_spr, "tap_area_spr", "tap_area", vec, 0, Ngui_Lib.POS.CC);
		Ngui_Lib.AddWidgetCollider(tap_area_spr);

		
		// The list is drawn from the cleared data first. WWWRequest then sets www_seq to 1, so
		// Update waits until the NORMAL ranking arrives and is drawn.
		MonoSingleton<WwwRankingData>.instance.Clear();
		Set_ScoreList(0);
		WWWRequest(eWWW.NORMAL);
	}

	/// <summary>
	/// Called once from Update's exit sequence. It deactivates each created object, destroys them
	/// and then releases the atlas object through Ngui_Lib.
	/// </summary>
	private void DeleteObject () {
		bg_plate_spr.SetActiveRecursively(false);
		dialog_spr.SetActiveRecursively(false);
		title_spr.SetActiveRecursively(false);
		btn_back_spr.SetActiveRecursively(false);
		
		int i, j;
		for(i = 0; i < 4; i++){
			btn_rank[i].SetActiveRecursively(false);
		}
		for(i = 0; i < 3; i++){
			btn_category[i].SetActiveRecursively(false);
			plate_category[i].SetActiveRecursively(false);
		}
		for(i = 0; i < RANKING_LIST_MAX; i++){
			dialog_name[i].SetActiveRecursively(false);
			for(j= 0; j < DIGIT_MAX; j++){
				dialog_score[i][j].SetActiveRecursively(false);
			}
		}
		dialog_ranking[0].SetActiveRecursively(false);
		dialog_ranking[1].SetActiveRecursively(false);
		tap_area_spr.SetActiveRecursively(false);
		
		Destroy(bg_plate_spr);
		Destroy(dialog_spr);
		Destroy(title_spr);
		Destroy(btn_back_spr);
		for(i = 0; i < 4; i++){
			Destroy(btn_rank[i]);
		}
		for(i = 0; i < 3; i++){
			Destroy(btn_category[i]);
			Destroy(plate_category[i]);
		}
		for(i = 0; i < RANKING_LIST_MAX; i++){
			Destroy(dialog_name[i]);
			for(j= 0; j < DIGIT_MAX; j++){
				Destroy(dialog_score[i][j]);
			}
		}
		Destroy(dialog_ranking[0]);
		Destroy(dialog_ranking[1]);
		Destroy(tap_area_spr);
		
		ngui.delete_AtlasObj();
	}
	
	public bool GetExitFlg(){
		return exit_flg;
	}

	private void check_button () {
		// The previous hit result is cleared every frame, so a stale name cannot match when no ray
		// hits.
		Ngui_Lib.HitRayAndObject_ResultClear();
		if (Input.GetMouseButtonDown (0)) {
			if (Ngui_Lib.HitRayAndObject("Camera")) {
				string obj_name = Ngui_Lib.HitRayAndObject_Result();
				Debug.Log("RES " + obj_name);
				if( obj_name == "btn_back_spr" ){
					MySound.Play(MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE);
					exit_flg = true;
				}else{
					// ランキング難易度ボタンで？
					for(int i = 0; i < 4; i++){
						// A rank tab only starts a request, and the list is redrawn when UpdateWWW
						// reaches state 2.
						if( obj_name == "btn_rank" + i ){
							// 見ているランキングを変更
							MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
							rank = i;
							// ランキングを取りにくる。
							WWWRequest((eWWW)i);
							return;
						}
					}
					// カテゴリ？
					for(int i = 0; i < 3; i++){
						if (obj_name == "btn_category" + i) {
							MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
							category = i;
							// A category switch redraws from data already fetched and sends no
							// request.
							Set_ScoreList(0);
							return;
						}
					}
					if (obj_name == "tap_area_spr") {
						if( PlayerData.flg_LanguageJapanese ){
							m_TouchScreenKeyboard = TouchScreenKeyboard.Open ("名前は８文字まで入力可能です。", TouchScreenKeyboardType.Default, false, false, false);
						}else{
							m_TouchScreenKeyboard = TouchScreenKeyboard.Open ("I can enter up to 8 characters name.", TouchScreenKeyboardType.Default, false, false, false);
						}
						// Opening the keyboard sets flg_InputName, which makes Update poll the
						// keyboard and skip button handling until it is done.
						m_InputName = null;
						flg_InputName = true;
						return;
					}
				}
			}
		}
	}
	private void ChangeNameSpace()
	{
		// 名前入力促しメッセージと交互に名前を表示させる。
		change_name_timer -= Time.deltaTime;
		// Row 0 alternates between the prompt for 2 seconds and the stored user slot 2 name for 5
		// seconds. If that name is empty, the prompt shows in both phases.
		if( change_name_timer < 0 ){
			if( change_name_flg ){
				change_name_flg = false;
			}else{
				change_name_flg = true;
			}
			change_name_timer = 3.0f;
			string name;
			if( !change_name_flg ){
				name = change_name_massage;
				change_name_timer = 2f;
			}else{
				// そもそも１位登録していない
				string new_name; 
				new_name = MonoSingleton<WwwRankingData>.instance.GetMyRank_RegistName();
				if( (new_name == null) || (new_name == string.Empty) ){
					name = PlayerData.GetInstance().GetUser( 2 );
					if( (name == null ) || (name == string.Empty) ){
						name = change_name_massage;
					}
					change_name_timer = 5f;
				}else{
					name = PlayerData.GetInstance().GetUser( 2 );
					change_name_timer = 5f;
				}
			}
			Ngui_Lib.setText(dialog_name[0], name);
		}
	}
	
	void Update () {
		
		// 通信中は何もできない
		if( UpdateWWW() == true ){
			return;
		}
		// 名前更新中はなにもできない
		if( flg_UpdateName == true ) {
			// 名前更新が終わったら、更新
			if( UpdateWWW_RegistName() == false ) {
				// After a name registration ends, the current rank is fetched again. Set_ScoreList
				// redraws the old data now, and the fresh data is drawn later by UpdateWWW.
				WWWRequest((eWWW)rank);
				Set_ScoreList(0);
				flg_UpdateName = false;
				seq_regist_name = 0;
			}
			return;
		}
		
		// 名前入力中はなにもできない
		if( flg_InputName ) {
			if(m_TouchScreenKeyboard.done == true ){
				m_InputName = m_TouchScreenKeyboard.text;
				// An empty entry or one longer than 8 characters is dropped, and flg_InputName is
				// cleared either way.
				if((m_InputName != null) && (m_InputName != string.Empty)){
					// 文字数オーバーしている場合は、NGとします。
					if( m_InputName.Length <= 8 ){
						pl_data.SetUserName( m_InputName );
						Ngui_Lib.setText(dialog_name[0], m_InputName);
						dialog_name[0].SetActiveRecursively(true);
						
						// 名前変更をWWWへ伝えます。
						flg_UpdateName = true;
						seq_regist_name = 0;
					}
				}
				flg_InputName = false;
			}
			return;
		}
		
		// 名前表示処理
		ChangeNameSpace();

		// Each exit step takes one frame: save on the exit press, then destroy the children, then
		// destroy this GameObject.
		switch(seq){
			case 0:
				check_button ();
				if( exit_flg ){
					GameManager.Save();
					seq++;
				}
				break;
			case 1:
				DeleteObject();
				seq++;
				break;
			case 2:
				Destroy(this.gameObject);
				break;
		}
	}

	// WWW通信関連
	private int www_seq = 0;
	/** @brief プレイ結果登録用WWWの更新処理 (クラス直)
	*	@retval true WWW稼働中
	*	@retval false WWW処理終了
	*/
	public bool UpdateWWW(){
		bool result = false;
		switch(www_seq){
		case 0:
			break;
		case 1:
			result = true;
			if( MonoSingleton<NetworkUtility>.instance.IsEnd() ){
				if( MonoSingleton<NetworkUtility>.instance.IsSuccess() ){
					www_seq ++;
				}else{
					www_seq = 4;		// ネットワークエラー処理へ
				}
			}
			break;
		case 2:
			result = true;
			Set_ScoreList( 0 );
			www_seq ++;
			break;
		case 3:
			www_seq = 0;
			break;
		case 4:
			// When the error means quitting, the state stays at 4 and ExcuteOnError is called on
			// each later frame.
			if( MonoSingleton<NetworkUtility>.instance.IsQuitOnError() ){
				// エラーダイアログ起動し終了
				MonoSingleton<NetworkUtility>.instance.ExcuteOnError();
			}else{
				// エラー無視処理 何もしない
				www_seq = 0;
			}
			break;
		}
		return result;
	}

	/** @brief 名前変更用WWWの更新処理 (クラス直)
	*	@retval true WWW稼働中
	*	@retval false WWW処理終了
	*/
	public bool UpdateWWW_RegistName(){
		bool result = true;
		switch(seq_regist_name){
		case 0:
			// ステータス更新
			MonoSingleton<NetworkUtility>.instance.WwwRequest(
							NetworkUtility.eStub.NAME, null
						);
			seq_regist_name ++;
			break;
		case 1:
			if( MonoSingleton<NetworkUtility>.instance.IsEnd() ){
				if( MonoSingleton<NetworkUtility>.instance.IsSuccess() ){
					seq_regist_name = 10;
				}else{
					seq_regist_name = 20;		// ネットワークエラー処理へ
				}
			}
			break;
		case 10:
			seq_regist_name = 100;
			break;
		case 20:
			if( MonoSingleton<NetworkUtility>.instance.IsQuitOnError() ){
				// エラーダイアログ起動し終了
				MonoSingleton<NetworkUtility>.instance.ExcuteOnError();
			}else{
				// エラー無視処理 何もしない
				seq_regist_name = 100;
			}
			break;
			
		case 100:
			result = false;
			seq_regist_name = 0;
			break;
		}
		return result;
	}
	
	private void WWWRequest( eWWW level ){
		// www_seq is set before sending, so the next Update blocks input. The level goes out as
		// its integer text, so INFERNO sends "3".
		www_seq = 1;
		
		MonoSingleton<NetworkUtility>.instance.WwwRequest(
							NetworkUtility.eStub.RANKING_TODAY, 
				new string[]{ ((int)(level)).ToString() }
					);
	}
	
}
