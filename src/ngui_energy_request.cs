/*
 * Runs a dialog that lists pending energy requests and received energy from FacebookPostMan, four
 * per page, with blinking page cursors and a page counter. Start builds every sprite and label
 * under the "Interface" object, then shows page 0. Update drives seq: 0 redraws the list and 1
 * waits for a plate tap. Requests go through 100 to 103 (ask, confirm, send, wait), gifts through
 * 200 to 202 (show, OK, add energy), and 300 to 301 delete the handled entry. After deletion,
 * request_check_flg sends update_www_user_request to refetch the list. exit_seq = 1 destroys the
 * parts on one frame and the GameObject on the next.
 */
using UnityEngine;
using System.Collections.Generic;


//--------------------------------------------------------------------------------------------------
//--------------------------------------------------------------------------------------------------

public class ngui_energy_request : MonoBehaviour {

#region	クラス宣言部

#region 構造体&メンバ変数&プロパティ部
	/// <summary>
	/// Three buttons: index 0 is yes, 1 is no, 2 is OK. The same count plus 2 sizes the five
	/// page-number sprites.
	/// </summary>
	const int BUTTON_NUM = 3;			// ボタン数
	/// <summary>
	/// Records per page; plate and label arrays and the page arithmetic all depend on it.
	/// </summary>
	const int MAX_FIELD_NUM = 4;		// フィールド数

    const int MESSAGE_MAX = 3;		    // 文字列数

    private PlayerData pl_data;		    // プレイヤーデータ

	UIAtlas m_atlas;					// アトラス
	Ngui_Lib			ngui;			// システム

    GameObject bg_plate_spr;    		// 背景プレートスプライト
    GameObject base_board_spr;			// ベースボードスプライト
    /// <summary>
    /// Five slots: current page tens and ones, the slash at index 2, then page-count tens and ones.
    /// </summary>
    GameObject[] page_num_spr;			// ページ数字スプライト
	GameObject btn_back_spr;			// 戻るボタン

	GameObject[] message_plate_spr;	    // リクエスト、リワードプレート
	GameObject[] btn_cursor;			// ページめくりボタン
	GameObject[] button_spr;			// ボタン
	GameObject[] message_string;		// リクエスト要求名称
    GameObject sys_message;		        // システムメッセージ

    GameObject title_plate_spr;         // タイトルスプライト

    /// <summary>
    /// Zero-based page index; Set_Page displays it as m_page + 1.
    /// </summary>
    int     m_page;					    // 要請更新用ページ管理
    int     m_page_max;				    // ページ最大数

	/// <summary>
	/// Values used: 0, 1, 100-103, 200-202, 300-301. DispParts treats only 0, 100 and 200 as
	/// layouts.
	/// </summary>
	int		seq;						// シーケンス変数
    int     game_count;                 // ゲームカウンタ

    float   delay;                      // 遅延変数
    /// <summary>
    /// 0 while running; 1 destroys the parts on the next Update, then 2 destroys this GameObject.
    /// </summary>
    int     exit_seq;					// Exit動作フラグ

	/// <summary>
	/// Every part is set one below this depth.
	/// </summary>
	float	Default_Depth;				// デフォルトの深度

    List<string> m_FriendIds;                                           // フレンド一覧

#endregion




#region	内部非クラス宣言部

    FacebookRequestData fb_select_data;

    /// <summary>
    /// While positive, each SelectButton call only counts it down and clears the ray result, so
    /// input is ignored for that many calls.
    /// </summary>
    float   tap_delay;					// しばらくタップしないことでタップ回数を減らすために連続入力を制御
    /// <summary>
    /// Both are reset to -1 at the start of every SelectButton call; -1 means that kind of object
    /// was not hit.
    /// </summary>
    int     select_plate_no;			// フィールドプレートの選択場所
    int     select_buttn_no;			// ボタンの場所

    /// <summary>
    /// Runs from 0 to 2 and wraps; Page_Cursor_Update turns it into the cursors' alpha.
    /// </summary>
    float   cursor_action_frame;		// 要求画面の字幕のアクションフレーム

    /// <summary>
    /// Total records; it bounds Set_RequestData and sets the page count.
    /// </summary>
    int		request_num;				// 要求自能総数

#endregion


#endregion

#region	関数宣言部

    // 終了确认
    public int GetExitFlg()
    {
        // 0 means the dialog is still running; any other value means it is closing.
        return exit_seq;
    }

// ＷＷＷリクエスト用	
    bool request_check_flg = false;
    /// <summary>
    /// Step of the refetch in update_www_user_request: 0 waits, 1 sends, 2 waits for the result.
    /// </summary>
    int  www_user_request_seq;
    /// <summary>
    /// Seconds gathered in refetch step 0; the step moves on after more than 1 second and resets to
    /// 0 when the refetch ends.
    /// </summary>
    float wait_delay;
    private void Start(){
		// トップ 与えられたデフォルト深度
		// 下位になるほど値は小さくする
		Default_Depth = -5;

		exit_seq = 0;

        pl_data = PlayerData.GetInstance();

//------------
    	GameObject obj = GameObject.Find("Interface");

        // Ngui_Lib is attached as a component, so the sprites it creates belong to the Interface
        // object's setup.
        ngui = obj.AddComponent<Ngui_Lib>();
        ngui.init("material/facebook_atlas");
        m_atlas = ngui.get_Atlas();

        Ngui_Lib.Set_AB_Texture("facebook_atlas");

        // 作成処理
        // 配列初期化
        page_num_spr = new GameObject[BUTTON_NUM + 2];
        message_plate_spr = new GameObject[MAX_FIELD_NUM];
        button_spr = new GameObject[BUTTON_NUM];
        message_string = new GameObject[MAX_FIELD_NUM];

        btn_cursor = new GameObject[2];


	    int i, up;
        Vector3 vec;		// 座標ベクトル

		vec.x = 0;
		vec.y = 0;
		vec.z = 0;
        bg_plate_spr = new GameObject();
        ngui.create_sprite(bg_plate_spr, "bg_plate_spr", "bg_back", vec, -2, Ngui_Lib.POS.CC);
        // The background is stretched to 1000 by 1000 and given 0.65 alpha.
        bg_plate_spr.transform.localScale = new Vector3(1000, 1000, 0);
        Ngui_Lib.change_color_alpha(bg_plate_spr, 0.65f);
    
		// 背景フレーム
        Vector3 uv;				//UV座標

		float		y, x;
		float			w, h;


        float cx = 0.0f;					// 基準座標
		float cy = -60.0f;

		float width = 0.0f;
        float height = 0.0f;

        base_board_spr = new GameObject();
        vec.y = cy;
        ngui.create_sprite(base_board_spr, "base_board_spr", "base_dialog", vec, 0, Ngui_Lib.POS.CC);
        Ngui_Lib.change_ObjectDepth(base_board_spr, Default_Depth-1);

		// 戻るボタンスプライト
        vec.x = 193;
		vec.y = 162;
        btn_back_spr = new GameObject();
        ngui.create_sprite(btn_back_spr, "btn_back_spr", "btn_back", vec, 0, Ngui_Lib.POS.CC);
        Ngui_Lib.AddWidgetCollider(btn_back_spr);
        Ngui_Lib.change_ObjectDepth(btn_back_spr, Default_Depth-1);

		// ページ帯スプライト
        vec.x = 2.4f;
		vec.y = 156;
        title_plate_spr = new GameObject();
        ngui.create_sprite(title_plate_spr, "title_plate_spr", "sub_title0", vec, 0, Ngui_Lib.POS.CC);
        Ngui_Lib.change_ObjectDepth(btn_back_spr, Default_Depth-1 );



        // ページ数字スプライト
        vec.x = -60.0f;
        vec.y = -280.0f;
        // Places digits at x = -60, -30, 0, 30, 60. Index 2 gets the num_s image; the other images
        // are replaced with real digits by Set_Page.
        for (i = 0; i < (BUTTON_NUM + 2); i++)
        {
            page_num_spr[i] = new GameObject();
            //ページ“／”部分
            if(i == 2){
                ngui.create_sprite(page_num_spr[i], "page_num_spr" + i, "num_" + "s", vec, 0, Ngui_Lib.POS.CC);
            }else{
                ngui.create_sprite(page_num_spr[i], "page_num_spr" + i, "num_" + i, vec, 0, Ngui_Lib.POS.CC);
            }
            Ngui_Lib.change_ObjectDepth(page_num_spr[i], Default_Depth-1);
            vec.x += 30.0f;
        }

        //リクエストプレート
        vec.x = 0;
		vec.y = 40;
		// Plates sit at y 40, -40, -120 and -200. Their names message_plate_spr0..3 are what
		// SelectButton matches.
		for( i = 0; i < MAX_FIELD_NUM; i ++ ){
			message_plate_spr[i] = new GameObject();
	        ngui.create_sprite(message_plate_spr[i], "message_plate_spr"+i, "btn_friend_plate", vec, 0, Ngui_Lib.POS.CC);
            Ngui_Lib.change_ObjectDepth(message_plate_spr[i], Default_Depth-1);
            Ngui_Lib.AddWidgetCollider(message_plate_spr[i]);
			vec.y -= 80;
		}    // for( i = 0; i < MAX_FIELD_NUM; i ++ ){

// ボタンを作る
        string[] fld_buttn_name = new string[3] { "btn_yes", "btn_no", "btn_ok" };
        // Yes and no sit side by side at x -100 and 100, and OK is centred; all three share y
        // -200. Object names button_spr0..2 follow this order.
        float[,] fld_buttn_pos = new float[3, 2] { { -100f, -200f }, { 100f, -200f }, { 0.0f, -200 } };
        for (i = 0; i < BUTTON_NUM; i++){
            button_spr[i] = new GameObject();
            vec.x = fld_buttn_pos[i, 0];
            vec.y = fld_buttn_pos[i, 1];
            ngui.create_sprite(button_spr[i], "button_spr" + i, fld_buttn_name[i], vec, 0, Ngui_Lib.POS.CC);
            Ngui_Lib.change_ObjectDepth(button_spr[i], Default_Depth-1);
            Ngui_Lib.AddWidgetCollider(button_spr[i]);
        }


		// 文字列テスト
        Ngui_Lib.init_uifont();

		vec.x = 0;
		y = 40;
		// Labels share the plates' y positions, so label i overlays plate i.
		for( i = 0; i < MAX_FIELD_NUM; i ++ ){
			vec.y = y;

			message_string[i] = new GameObject();

            Ngui_Lib.create_uifont(message_string[i], "message_string" + i, "テスト", vec, 0);

			message_string[i].transform.localPosition = vec;
			message_string[i].transform.localScale = new Vector3( 28, 28, 0 );

			y -= 80;
		}    // for( i = 0; i < MAX_FIELD_NUM; i ++ ){

        // 三攻撃ボタン(エネルギー受取とリワード)

        message_string[2].SetActive(false);

        //システムメッセージ
        vec.x = 0;
        vec.y = 0;
        // The confirmation text is centred in the dialog and shown only by DispParts in seq 100
        // and 200.
        sys_message = new GameObject();
        Ngui_Lib.create_uifont(sys_message, "sys_message", "テスト", vec, 0);
        sys_message.transform.localPosition = vec;
        sys_message.transform.localScale = new Vector3(30, 30, 0);

        // リクエストページ：カーソルボタン
        vec.x = -200.0f;
        vec.y = -280.0f;
        btn_cursor[0] = new GameObject();
        ngui.create_sprite(btn_cursor[0], "cursor_left", "cursor_left", vec, 0, Ngui_Lib.POS.CC);
        Ngui_Lib.AddWidgetCollider(btn_cursor[0]);
        Ngui_Lib.change_ObjectDepth(btn_cursor[0], Default_Depth - 1);

        vec.x = 200.0f;
        vec.y = -280.0f;
        btn_cursor[1] = new GameObject();
        ngui.create_sprite(btn_cursor[1], "cursor_right", "cursor_right", vec, 0, Ngui_Lib.POS.CC);
        Ngui_Lib.AddWidgetCollider(btn_cursor[1]);
        Ngui_Lib.change_ObjectDepth(btn_cursor[1], Default_Depth - 1);

//------------
        Init_RequestData();
        DispParts();
    }

    // メモリ解放
    void Destroy_Object()
    {
        Destroy(bg_plate_spr);
        Destroy(base_board_spr);				// ベースボードスプライト
	    Destroy( btn_back_spr );				// 戻るボタン

        int i;

        // ページ数字スプライト
        for (i = 0; i < (BUTTON_NUM + 2); i++)
        {
            Destroy(page_num_spr[i]);
        }	

        for( i = 0; i < MAX_FIELD_NUM; i ++ ){
            Destroy(message_plate_spr[i]);
        }

        // ボタン
        for (i = 0; i < BUTTON_NUM; i++)
        {
            Destroy(button_spr[i]);
        }

        for (i = 0; i < MAX_FIELD_NUM; i++)
        {
           Destroy(message_string[i]);
        }
	
        for (i = 0; i < 2; i++)
        {
			Destroy(btn_cursor[i]);
		}

        Destroy(sys_message);

        //タイトル
        Destroy(title_plate_spr);

    

        // Atlas and font are released after all sprites that use them are destroyed.
        ngui.delete_AtlasObj();
        Ngui_Lib.delete_uifont();
    }
    /// <summary>
    /// Hides every part, then turns back on only what the current seq needs. Seq 0 shows the list
    /// (through Set_RequestData), the page digits and the cursors. Seq 100 shows the message with
    /// yes/no, and 200 the message with OK. Any other value leaves everything hidden.
    /// </summary>
    void DispParts()
    {
		int i;

        for(i = 0; i < BUTTON_NUM; i ++ ){
            button_spr[i].SetActiveRecursively(false);
        }

		for( i = 0; i < MAX_FIELD_NUM; i ++ ){
            message_plate_spr[i].SetActiveRecursively(false);
			message_string[i].SetActiveRecursively( false );
		}
		for( i = 0; i < (BUTTON_NUM+2); i ++ ){
            page_num_spr[i].SetActiveRecursively(false);
        }

		for( i = 0; i < 2; i ++ ){	
			btn_cursor[i].SetActiveRecursively( false );
        }

	    sys_message.SetActiveRecursively(false);

        switch (seq) {
		    case 0:				// 要請一覧の初期化と座標ゲットからスタート
                Set_RequestData();	// ← リスト内容の要請に応じてスプライトのON/OFFを切り替え
			    break;
		    case 100:			    // Yes No 表示
                sys_message.SetActiveRecursively(true);
                button_spr[0].SetActiveRecursively(true);
                button_spr[1].SetActiveRecursively(true);
			    break;
		    case 200:			    // OK 表示
                sys_message.SetActiveRecursively(true);
                button_spr[2].SetActiveRecursively(true);
                break;
        }

        if (seq == 0)
        {
		    for( i = 0; i < (BUTTON_NUM+2); i ++ ){
			    page_num_spr[i].SetActiveRecursively(true);
            }

		    for( i = 0; i < 2; i ++ ){	
			    btn_cursor[i].SetActiveRecursively( true );
            }

            Set_Page();
        }
    }

// 	アップデート

    void Update() {

   		string		str = string.Empty;


//WWWリクエスト制御
        if (request_check_flg == true) {
            // While a refetch runs, the rest of Update is skipped, including exit handling.
            // update_www_user_request therefore clears the flag itself before it sets exit_seq.
            update_www_user_request();
            return;
        }


        // Destruction is split over two frames: the parts and atlas first, then the host
        // GameObject.
        if (exit_seq != 0) {
            switch (exit_seq) {
                case 1:
                    Destroy_Object();
                    exit_seq++;
                    break;
                case 2:
                    UnityEngine.Object.Destroy(this.gameObject);
                    break;
            }
            return;
        }

        switch( seq ){
            case 0:
                DispParts();
                // DispParts runs once per return to seq 0, then seq 1 waits for input.
                seq++;
                break;

            case 1:
                if( SelectButton() == true ){

                    // A plate hit maps to record page * 4 + plate. DataKind 1 leads to the request
                    // confirmation and 2 to the gift screen; any other kind stays in seq 1.
                    if( select_plate_no != -1 ){
                        //受け取り情報取得(リクエスト情報かリワード情報か取得)
                        Set_SelectRequestData(select_plate_no);
                        //リクエストか受取か
                        if (fb_select_data.DataKind == 1) {
                            seq = 100;
                        }
                        //リワード
                        if (fb_select_data.DataKind == 2) {
                            seq = 200;
                        }
                    }
                }
			    break;

			case 2:
                break;

            //リクエスト対応
            case 100:    // Are you sure?
                // The sender's name is looked up by id, and the message language follows the
                // player's setting.
                str = FacebookDataMan.FriendData.GetUserName(fb_select_data.FromFBId);
                string message;
                if (PlayerData.flg_LanguageJapanese) {
                    message = str + "　から\nエナジーの要請がありました";
                } else {
                    message = "Request　of　energy　from\n" + str;
                }
                Ngui_Lib.setText(sys_message, message);

                // Text is set before DispParts shows the message; seq then moves on so this runs
                // once.
                DispParts();


                seq++;
                break;
            case 101:	// input yes or no
                if( SelectButton() == true ){
                    if( select_buttn_no != -1 ){
                        // Yes goes to the send step. No returns to seq 0, which redraws the list.
                        // A tap that hits no button leaves seq at 101.
                        if( select_buttn_no == 0 ){		// yes
                            seq++;
                        }else{							// no
                            seq = 0;
                        }
                    }
                }
                break;
			case 102:			// Do send
                string[] send_ids = new string[1];
                // The energy is sent back to the record's sender, passed as a one-element id
                // array.
                send_ids[0] = fb_select_data.FromFBId;    //自分宛てを取得


                MonoSingleton<Stg2FacebookMan>.instance.RequestPostItem(send_ids, 0);
                seq++;
                break;
			case 103:			// wait
                // Polled each frame. Success moves to deleting the record; failure returns to the
                // list and leaves the record in place.
                if (MonoSingleton<Stg2FacebookMan>.instance.IsWait() == false) {
                    if (MonoSingleton<Stg2FacebookMan>.instance.IsResult()) {
                        seq = 300;    //削除処理へ
                    } else {
                        seq = 0;
                    }
                }
                break;
            //リワード対応
            case 200:    // Are you sure?
                str = FacebookDataMan.FriendData.GetUserName(fb_select_data.FromFBId);
                if (PlayerData.flg_LanguageJapanese) {
                    message = str + "　から\nエナジーをもらいました";
                } else {
                    message = "Received　the　energy　from\n" + str;
                }
                Ngui_Lib.setText(sys_message, message);

                DispParts();

                seq++;
                break;
            case 201:	// input OK
                // Any button_spr hit advances, though only OK is visible in this layout.
                if (SelectButton() && select_buttn_no != -1) {
                    seq++;
                }
                break;

            case 202:
                //エナジー加算
                int now = pl_data.Get(46);
                now++;
                if (now > 5) now = 5;
                pl_data.Set(46, now);
                //FacebookのプレートID削除処理
                FacebookSaveData.DeletePleadIds(fb_select_data.FromFBId);
                // A gift skips the send step and goes straight to deleting its record.
                seq = 300;
                break;
            //共通
            case 300:
                //リワード、リクエスト削除
                MonoSingleton<FacebookPostMan>.instance.RequestData_Delete(fb_select_data);
                seq++;
                break;
            case 301:
                // Returning to seq 0 while setting request_check_flg makes the list wait for the
                // refetch before it is redrawn.
                if (MonoSingleton<Stg2FacebookMan>.instance.IsWait() == false) {
                    seq = 0;
                    //リクエスト再チェック
                    request_check_flg = true;
                    www_user_request_seq = 0;
                }
                break;
        }	
    }	

    /// <summary>
    /// Returns true only for a fresh press that hits an object other than the back button or a
    /// cursor. Callers then read select_plate_no or select_buttn_no; both stay -1 if some other
    /// object was hit. Cursor blinking runs from here, so it only animates while seq is 1, 101 or
    /// 201.
    /// </summary>
    bool SelectButton(){
        select_plate_no = -1;
        select_buttn_no = -1;

		Page_Cursor_Update();

		// 押しっぱなし防止のためタップ待ち
		if( tap_delay > 0 ){
			tap_delay --;
			Ngui_Lib.HitRayAndObject_ResultClear();
			return false;
		}

		string str = string.Empty;

   		// 選択ボタン押下判定
   		if( !Input.GetMouseButtonDown(0) ){
   			return false;
		}
        // The previous hit name is cleared so a stale result cannot be read when the ray misses.
        Ngui_Lib.HitRayAndObject_ResultClear();

		if( Ngui_Lib.HitRayAndObject("Camera") ) {
   			str = Ngui_Lib.HitRayAndObject_Result();
        }	
        if( str == string.Empty ){
			return false;
		}

        if( str == "btn_back_spr" ){
            MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
            // Exit starts on the next Update; returning false keeps the caller from acting on this
            // tap.
            exit_seq = 1;
            return false;
        }

		// リクエスト要請ページ更新
        if( str == "cursor_left" ){		// 左

			// Paging wraps: left from page 0 goes to the last page, and right from the last page
			// goes to 0.
			m_page --;
			if( m_page < 0 ){
				m_page = m_page_max - 1;
			}	
            Set_Page();
			Set_RequestData();
			// A page turn is not a selection, so callers see false.
			return	false;			// 要請双フレームに１回しかゆるさないようにする
        }
        if( str == "cursor_right" ){	// 右

			m_page ++;
			if( m_page > (m_page_max - 1) ){
				m_page = 0;
			}
           	Set_Page();
			Set_RequestData();
			return	false;			// 要請双フレームに１回しかゆるさないようにする
        }

        // リクエスト要請プレートボタン
        if( str == "message_plate_spr0" ){
            select_plate_no = 0;
        }
        if( str == "message_plate_spr1" ){
            select_plate_no = 1;
        }
        if( str == "message_plate_spr2" ){
            select_plate_no = 2;
        }
        if( str == "message_plate_spr3" ){
            select_plate_no = 3;
        }

        // 選択ボタン
        if( str == "button_spr0" ){
            select_buttn_no = 0;
        }
        if( str == "button_spr1" ){
            select_buttn_no = 1;
        }
        if( str == "button_spr2" ){
            select_buttn_no = 2;
        }
        
		return	true;
	}

	// ページボタンの点滅制御
    void Page_Cursor_Update() {
		// The value rises 2 per second and wraps after 2. Alpha follows a triangle: 0.5 at 0.5, 1
		// at 1, 0.5 at 1.5. One fade in and out takes about a second.
		cursor_action_frame = cursor_action_frame + ( Time.deltaTime * 2.0f );
		if( cursor_action_frame > 2 ){
			cursor_action_frame = 0;
		}
		float	alpha_frame;

		alpha_frame = cursor_action_frame;
		if( alpha_frame > 1 ){
			alpha_frame = 2.0f - alpha_frame;
		}
		Ngui_Lib.change_color_alpha( btn_cursor[0], alpha_frame );
		Ngui_Lib.change_color_alpha( btn_cursor[1], alpha_frame );
    }

    // 要望一覧ページ更新
    void Set_Page() {
        int i;

 		// Only tens and ones digits are shown. Page index 0 of 12 pages displays 01 / 12.
 		int cur_page = m_page + 1;
		UISprite msg = (UISprite)page_num_spr[0].GetComponent("UISprite");
		msg.spriteName = "num_" + ( cur_page / 10 );
		msg = (UISprite)page_num_spr[1].GetComponent("UISprite");
		msg.spriteName = "num_" + ( cur_page % 10 );

		msg = (UISprite)page_num_spr[3].GetComponent("UISprite");
		msg.spriteName = "num_" + ( m_page_max / 10 );
		msg = (UISprite)page_num_spr[4].GetComponent("UISprite");
		msg.spriteName = "num_" + ( m_page_max % 10 );

		// Digits are re-shown here so a page turn makes them visible even after DispParts hid
		// them.
		for( i = 0; i < (BUTTON_NUM+2); i ++ ){
            page_num_spr[i].SetActiveRecursively(true);
		}
	}

    // リクエストデータ初期化
    void Init_RequestData() {
        request_num = MonoSingleton<FacebookPostMan>.instance.RequestData_GetNum();

        m_page = 0;
        // Integer ceiling division: 9 records give (9 + 3) / 4 = 3 pages, 4 give 1, and 0 give 0.
        m_page_max = (request_num + MAX_FIELD_NUM - 1) / MAX_FIELD_NUM;       // 4RECORD 1 PAGE

        Set_Page();

        Set_RequestData();
    }

    void update_www_user_request() {
        // Checked on every call; with no login the refetch is abandoned and the dialog closes.
        if (MonoSingleton<Stg2FacebookMan>.instance.IsLogin() == false) {
            request_check_flg = false;
            exit_seq = 1;
            Debug.Log("EXIT DONT LOGIN FACEBOOK ");
            return;
        }

        Debug.Log("CheckSequene " + www_user_request_seq);

        // The user id array holds two leading "0" entries, then the friend ids. With 3 friends it
        // has 5 entries, and the friends go into slots 2 to 4.
        int add_num = 2;
        string[] userids = null;
        switch (www_user_request_seq) {
            case 0:
                wait_delay += Time.deltaTime;
                if (wait_delay > 1.0f) {
                    www_user_request_seq++;
                }
                break;

            case 1:
                string[] friendIds = FacebookDataMan.FriendData.GetUserIds();
                if (friendIds == null) {
                    request_check_flg = false;
                    exit_seq = 1;
                    Debug.Log("EXIT NOT FOUND FRIEND LIST ");
                    return;
                }

                add_num += friendIds.Length;
                userids = new string[add_num];

                for (int i = 0; i < friendIds.Length; i++) {
                    int write_no = 2 + i;
                    userids[write_no] = friendIds[i];
                }
                userids[0] = "0";
                userids[1] = "0";

                // Clears stage data, sends the stage request with the ids, and asks for the
                // request data; step 2 then waits on IsWait.
                MonoSingleton<WwwStageData>.instance.Init();
                MonoSingleton<NetworkUtility>.instance.WwwRequest(NetworkUtility.eStub.STAGE, userids);
                MonoSingleton<Stg2FacebookMan>.instance.RequestCheckRequestData();
                www_user_request_seq++;
                break;

            case 2:
                if (MonoSingleton<Stg2FacebookMan>.instance.IsWait() == false) {
                    // The flag, step and delay are reset before the result is checked, so the next
                    // refetch starts clean. On failure the list is not rebuilt, and Update redraws
                    // from seq 0.
                    request_check_flg = false;
                    www_user_request_seq = 0;
                    wait_delay = 0;
                    if (MonoSingleton<Stg2FacebookMan>.instance.IsResult()) {
                        request_num = MonoSingleton<FacebookPostMan>.instance.RequestData_GetNum();
                        if (request_num == 0) {
                            exit_seq = 1;
                            Debug.Log("EXIT ELEMENT " + request_num);
                        } else {
                            // Success resets to page 0 and rebuilds the counter and plates from
                            // the new count.
                            Init_RequestData();     //再ソートして再表示
                        }
                    }
                }
                break;
        }
    }

    void Set_SelectRequestData(int select_no) {
        // Page 2, plate 1 selects record 2 * 4 + 1 = 9.
        int index = m_page * MAX_FIELD_NUM + select_no;
        fb_select_data = MonoSingleton<FacebookPostMan>.instance.RequestData_GetData(index);
    }

    void Set_RequestData() {
        FacebookRequestData  temp;
        string  user_name;
        int i;
        UISprite msg;

        // Starts at this page's first record. All plates are hidden first, then filled until four
        // are shown or the records run out.
        int start_no = m_page * MAX_FIELD_NUM;
        int end_no = (m_page + 1) * MAX_FIELD_NUM;
        //何も表示しない
        for (i = 0; i < MAX_FIELD_NUM; i++) {
            message_plate_spr[i].SetActiveRecursively(false);
            message_string[i].SetActiveRecursively(false);
        }
        string message = string.Empty;
        //表示
        for (i = 0; i < MAX_FIELD_NUM; i++) {
            temp = MonoSingleton<FacebookPostMan>.instance.RequestData_GetData(start_no);
            user_name = FacebookDataMan.FriendData.GetUserName(temp.FromFBId);
            msg = (UISprite)message_plate_spr[i].GetComponent("UISprite");
            message = string.Empty;
            // The plate image and text follow the kind: 1 is an energy request, 2 is received
            // energy. Other kinds get an empty label and keep the previous image.
            if (temp.DataKind == 1) {
                if (PlayerData.flg_LanguageJapanese) {
                    message = user_name + "　から\nエナジーの要請がありました";
                } else {
                    message = "Request　of　energy　from\n" + user_name;
                }
                msg.spriteName = "btn_post_energy";
            }
            if (temp.DataKind == 2) {
                if (PlayerData.flg_LanguageJapanese) {
                    message = user_name + "　から\nエナジーが届きました";
                } else {
                    message = "Received　the　energy　from\n" + user_name;
                }
                msg.spriteName = "btn_gift_energy";
            }
            Ngui_Lib.setText(message_string[i], message);

            message_plate_spr[i].SetActiveRecursively(true);
            message_string[i].SetActiveRecursively(true);

            start_no++;
            // Stops after the last record. With 6 records on page 1, plates 0 and 1 show records 4
            // and 5, and plates 2 and 3 stay hidden.
            if (start_no >= request_num) {
                break;
            }
        }

    }


#endregion
}

//--------------------------------------------------------------------------------------------------
//**************************************************************************************************
//--------------------------------------------------------------------------------------------------
