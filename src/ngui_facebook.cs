using System;
using System.Collections.Generic;

using UnityEngine;

using Facebook;


/**
 *
 * FaceBookのおねだり画面。
 * FacebookのログインとFriendListや友人のプロフィール画像取得を実装している
 *
 */
public class ngui_facebook : MonoBehaviour
{
	const int MAX_FIELD_NUM	= 4;

	private const int	Init		= 0;
	private const int	RecoverEnd	= 1;
	private const int	InviteSube	= 100;

	private PlayerData	pl_data;

	/** save **/
	string Scrounge_message = "エナジーを回復させて";


	/** atlas **/
	UIAtlas		m_atlas;						// コールバック用にinstanceを保持しておく

	Ngui_Lib		ngui;

	/** object **/

	//背景プレート
	GameObject	bg_plate_spr;

	//menuのベースの板
	GameObject	base_board_spr;

	//backのボタン
	GameObject	btn_back_spr;
	
	//ゲーム回数オブジェ
	GameObject[]	gamecount_spr;
	GameObject[]	button_spr;
	GameObject[]	friend_plate_spr;
	int		PRICE_ENAGY_RECOVER_FULL= 100;								// お金で全てのエナジーを回復させる料金
	int		PRICE_ENAGY_RECOVER		= 100;								// お金で一定数回復させる料金
	GameObject[]	price_enagy_recover_full;
	GameObject[]	page_num;
	GameObject[]	btn_cursor;
	GameObject[]	time_spr;
	GameObject[]	dlg_price_enagy_recover;
	int				select_recover_price;
	int				select_page_no;
	int				select_page_max;

	int				seq;							// 状態進行用シーケンス変数

	private const int MESSAGE_MAX = 10;
	GameObject[]	message_spr;
	GameObject[]	subtitle_spr;

	bool submit_twitter_flg;
	bool submit_line_flg;

	int		game_count;
	
	float	start_delay	= 0.5f;
	float	delay;
	int		exit_seq;

	bool	twitter_flag;
	bool	line_flag;
	bool	gift_flag;
	bool	invite_flag;

	int		sns_seq;
		
	float	line_time;

	bool	start_flg;

	float	time;


	/** profile picture stuff **/

	int m_Page;

	List<string>	m_FriendIds;

	List<string>	m_SelectFriends;

	GameObject[]	profile_atlas_prefab;			// プロフィール写真用
	UIAtlas[]		profile_atlas;						// プロフィール写真用
	Ngui_Lib[]		profile_ngui;

	GameObject[]	profile_pic;					// プロフィール写真用
	GameObject[]	profile_name;					// プロフィール写真用

	float	Default_Depth;												// 現在の深度

	/// <summary>
	/// 開始処理
	/// </summary>
	void Start()
	{
		exit_seq = 0;

		start_delay = 1.0f;

		start_flg	= false;
	}

	/// <summary>
	/// シーン初期化
	/// </summary>
	void Awake()
	{
		exit_seq = 0;

		start_delay = 1.0f;

		start_flg	= false;
	}

	/// <summary>
	/// シーン初期化
	/// (地味に日数かかった)
	/// </summary>
	void InitScene()
	{
		if( PlayerData.flg_LanguageJapanese == false ){
			Scrounge_message = "Please　recover　the　energy";
		}


		exit_seq = 0;

		pl_data = PlayerData.GetInstance();

		GameObject up;

		up = GameObject.Find("Interface");
		Default_Depth = -8;												// インターフェースまわり

		ngui = up.AddComponent<Ngui_Lib>();
		ngui.init( "material/facebook_atlas" );
		m_atlas = ngui.get_Atlas();							// コールバック用にinstanceを保持しておく
		Ngui_Lib.Set_AB_Texture( "facebook_atlas" );


		submit_twitter_flg = false;	
		submit_line_flg = false;

		seq = Init;						// シーンは初期化から

		game_count = 0;

		select_page_no = 0;

		gamecount_spr	= new GameObject[5];
		button_spr		= new GameObject[12];
		friend_plate_spr= new GameObject[4];
		message_spr		= new GameObject[MESSAGE_MAX];
		subtitle_spr	= new GameObject[4];
		page_num		= new GameObject[5];
		btn_cursor		= new GameObject[2];
		time_spr		= new GameObject[5];
		dlg_price_enagy_recover	= new GameObject[4];
		price_enagy_recover_full	= new GameObject[3];

		Vector3 localScale;
		Vector3 localPos;
		localPos.x = 0;
		localPos.y = 0;
		localPos.z = 0;

		// ★バックグラウンドプレートスプライト
		bg_plate_spr	= new GameObject();
		ngui.create_sprite( bg_plate_spr,"bg_plate_spr","bg_back", localPos, -2, Ngui_Lib.POS.CC );
		bg_plate_spr.transform.localScale = new Vector3(1000,1000,0);
		Ngui_Lib.change_color_alpha( bg_plate_spr, 0.65f );

		// ★ベースプレートスプライト
		float yy;
		float strPosY;
		Vector3 pos;

		strPosY	= -60;

		pos.x = 0;
		
		yy					= 0;
		base_board_spr		= new GameObject();
		localPos.y = strPosY+yy;
		ngui.create_sprite( base_board_spr,"base_board_spr","base_dialog" , localPos,  0 ,Ngui_Lib.POS.CC);
		Ngui_Lib.change_ObjectDepth( base_board_spr, (Default_Depth-1) );

			
		// ★戻るボタン。
		localPos.x	= 193;
		localPos.y	= 162;
		btn_back_spr		= new GameObject();
		ngui.create_sprite( btn_back_spr,"btn_back_spr", "btn_back", localPos, 0 ,Ngui_Lib.POS.CC);
		Ngui_Lib.AddWidgetCollider( btn_back_spr );
		Ngui_Lib.change_ObjectDepth( btn_back_spr, (Default_Depth-1) );
		
			
		localPos.x = 74;
		localPos.y = 80;
		for( uint i = 0; i < 5; i++ ){
			gamecount_spr[i] = new GameObject();
			ngui.create_sprite( gamecount_spr[i],"gamecount_spr"+i,"gamecount_on" , localPos,  0 ,Ngui_Lib.POS.CC);
			Ngui_Lib.change_ObjectDepth( gamecount_spr[i], (Default_Depth-1) );
			localPos.x -= 36;
		}

		if( PlayerData.flg_LanguageJapanese == false ){
			localPos.x = +140;
		} else {
			localPos.x = -140;
		}
		localPos.y = +0;
		for( uint i = 0; i < 5; i++ ){
			time_spr[i] = new GameObject();
			if( i == 2 ){
				ngui.create_sprite( time_spr[i],"time_spr"+i,"time_num_col" , localPos,  1 ,Ngui_Lib.POS.CC);
			} else {
				ngui.create_sprite( time_spr[i],"time_spr"+i,"time_num_0" , localPos,  1 ,Ngui_Lib.POS.CC);
			}
			if( i == 1 || i == 2 ){
				localPos.x += 10;
			} else {
				localPos.x += 18;
			}
		}

		string[]	name;
		
		float[,] pos_table = {
			{	 0, -200},						// 0,	button_spr0, 
			{	 0, -200},						// 1,	button_spr1, 
			{-110,  -157},						// 2,	button_spr2, 
			{ 110,  -157},						// 3,	button_spr3, 
			{-110,  -272},						// 4,	button_spr4, 
			{ 110,  -272},						// 5,	button_spr5, 
			{-110,  -200},						// 6,	button_spr6, 
			{ 110,  -200},						// 7,	button_spr7, 
			{	 0,  -50},						// 8,	button_spr8, 
			{-100,  -200},						// 9,	button_spr_yes, 
			{ 100,  -200},						// 10,	button_spr_no, 
			{	 0,  -200},						// 11,	button_spr11, 
			{	 0,  -200},						// 12,	button_spr12, 
		};
		
		name = new string[]{
			"btn_ok",				
			"btn_retry",			
			"btn_twitter",				
			"btn_line",				
			"btn_facebook_present",
			"btn_facebook_friend",
			"btn_use_coin",		
			"btn_recover",	
			"btn_life_recover",				
			"btn_yes",					
			"btn_no",					
			"btn_ok"				
		};
		for( uint i = 0; i < 12; i++ ){
			button_spr[i] = new GameObject();
			localPos.x = pos_table[i,0];
			localPos.y = pos_table[i,1];
			ngui.create_sprite( button_spr[i],"button_spr"+i,name[i] , localPos,  2 ,Ngui_Lib.POS.CC);
			Ngui_Lib.change_ObjectDepth( button_spr[i], (Default_Depth) ); 
			Ngui_Lib.AddWidgetCollider( button_spr[i] );
			if( i == 0 || i == 2  || i == 3  || i == 4  || i == 5 ){
				Ngui_Lib.Create_AnimButton_ParentAtlas( button_spr[i], AnimButton.TYPE.NOTHING, 0 );
			}
			if( i == 9 || i == 10 || i == 11 ){
				Ngui_Lib.Create_AnimButton_ParentAtlas( button_spr[i], AnimButton.TYPE.SCALE, 0 );
			}
		}
		// 料金
		localPos.x = 145;
		localPos.y = -57.81f;
		for( uint i = 0; i < 3; i++ ){
			price_enagy_recover_full[i] = new GameObject();
			ngui.create_sprite( price_enagy_recover_full[i],"price_enagy_recover_full"+i,"price_num"+i , localPos,  0 ,Ngui_Lib.POS.CC);
			Ngui_Lib.change_ObjectDepth( price_enagy_recover_full[i], (Default_Depth-2) ); 
			localPos.x += 15;
		}
		SetPrice();

		localPos.x = -50;
		localPos.y = 0;
		for( uint i = 0; i < 3; i++ ){
			dlg_price_enagy_recover[i] = new GameObject();
			ngui.create_sprite( dlg_price_enagy_recover[i],"dlg_price_enagy_recover"+i,"num_"+i , localPos,  0 ,Ngui_Lib.POS.CC);
			Ngui_Lib.change_ObjectDepth( dlg_price_enagy_recover[i], (Default_Depth-2) ); 
			localPos.x+=30;
		}
		localPos.x+=20;
		uint num=3;															// n円
		dlg_price_enagy_recover[num] = new GameObject();
		ngui.create_sprite( dlg_price_enagy_recover[num],"dlg_price_enagy_recover"+num,"num_yen" , localPos,  0 ,Ngui_Lib.POS.CC);
		Ngui_Lib.change_ObjectDepth( dlg_price_enagy_recover[num], (Default_Depth-2) ); 


		float[] pos2 = {
			0,
			-114,
			-232,
			-87,
			0,
			0,
			0,
			0,
			0,
			33,
			0,
			0,
			0,
			0
		};
		for( uint i = 0; i < 10; i++ ){
			message_spr[i] = new GameObject();
			localPos.x = 0;
			if( i == 0 && PlayerData.flg_LanguageJapanese == false ){
				localPos.x = -36;
			}
			localPos.y = pos2[i];
			if( PlayerData.flg_LanguageJapanese == false ){
				ngui.create_sprite( message_spr[i],"message_spr"+i,"message"+i+"_en" , localPos,  0 ,Ngui_Lib.POS.CC);
			} else {
				ngui.create_sprite( message_spr[i],"message_spr"+i,"message"+i , localPos,  0 ,Ngui_Lib.POS.CC);
			}
			Ngui_Lib.change_ObjectDepth( message_spr[i], (Default_Depth-2) ); 
		}

		subtitle_spr = new GameObject[4];
		localPos.x = 0;
		localPos.y = 155;
		for( uint i = 0; i < 4; i++ ){
			subtitle_spr[i] = new GameObject();
			ngui.create_sprite( subtitle_spr[i],"subtitle_spr"+i,"sub_title"+i , localPos,  0 ,Ngui_Lib.POS.CC);
			Ngui_Lib.change_ObjectDepth( subtitle_spr[i], (Default_Depth-1) ); 
		}

		localPos.x = 0;
		localPos.y = 40;
		for( uint i = 0; i < 4; i++ ){
			friend_plate_spr[i] = new GameObject();
			ngui.create_sprite( friend_plate_spr[i],"friend_plate_spr"+i,"btn_friend_plate" , localPos,  0 ,Ngui_Lib.POS.CC);
			Ngui_Lib.change_ObjectDepth( friend_plate_spr[i], (Default_Depth-1) ); 
			Ngui_Lib.AddWidgetCollider( friend_plate_spr[i] );
				
			localPos.y -= 80;
			
		}
		
		localPos.x = -60;
		localPos.y = -260;
		for( uint i = 0; i < 5; i++ ){
			page_num[i] = new GameObject();
			if( i == 2 ){
				ngui.create_sprite( page_num[i],"page_num"+i,"num_s" , localPos,  0 ,Ngui_Lib.POS.CC);
			} else {
				ngui.create_sprite( page_num[i],"page_num"+i,"num_"+i , localPos,  0 ,Ngui_Lib.POS.CC);
			}

			Ngui_Lib.change_ObjectDepth( page_num[i], (Default_Depth-1) ); 
			Ngui_Lib.AddWidgetCollider( page_num[i] );
			localPos.x += 30;
			
		}
		
		localPos.x = - 200;
		localPos.y = -260;
		btn_cursor[0]	= new GameObject();
		ngui.create_sprite( btn_cursor[0],"cursor_left", "cursor_left", localPos, 0 ,Ngui_Lib.POS.CC);
		Ngui_Lib.AddWidgetCollider( btn_cursor[0] );
		Ngui_Lib.change_ObjectDepth( btn_cursor[0], (Default_Depth-1) ); 
		
		localPos.x = 200;
		localPos.y = -260;
		btn_cursor[1]	= new GameObject();
		ngui.create_sprite( btn_cursor[1],"cursor_right", "cursor_right", localPos, 0 ,Ngui_Lib.POS.CC);
		Ngui_Lib.AddWidgetCollider( btn_cursor[1] );
		Ngui_Lib.change_ObjectDepth( btn_cursor[1], (Default_Depth-1) ); 
		
		m_FriendIds 	= new List<string>();
		
		m_SelectFriends = new List<string>();

		UISprite i_sprite;

		//=============
		// Profile Picture

		string path = "material/facebook_profilepic/facebook_profile_atlas";

		profile_atlas_prefab = new GameObject[4];
		profile_atlas = new UIAtlas[4];
		profile_ngui = new Ngui_Lib[4];
		profile_pic = new GameObject[4];
		profile_name = new GameObject[4];


		GameObject obj1 = (GameObject)Instantiate(Resources.Load(path, typeof(GameObject)));

		
		// profile picture object init
		localPos.x = -148;
		float nyy = 40;

		for( uint i = 0; i < 4; i++ ){
			localPos.y = nyy;

			profile_atlas_prefab[i] = (GameObject)Instantiate( obj1 );
			profile_atlas[i] = (UIAtlas)profile_atlas_prefab[i].GetComponent("UIAtlas");
			profile_pic[i] = new GameObject( );
			profile_pic[i].name = "profile_pic"+i;
			profile_pic[i].AddComponent<UISprite>();
			profile_pic[i].layer = LayerMask.NameToLayer("GUI");
			i_sprite = (UISprite)profile_pic[i].GetComponent("UISprite");
			i_sprite.atlas = profile_atlas[i];
			i_sprite.spriteName = "facebook_profile";
			i_sprite.depth = 2;
			profile_pic[i].transform.parent = GameObject.Find( "Panel" ).transform;
			profile_pic[i].transform.localScale = new Vector3( 50, 50, 0 );
			profile_pic[i].transform.localPosition = localPos;
			Ngui_Lib.change_ObjectDepth( profile_pic[i], (Default_Depth-2) );
			nyy -= 80f;

		}

		// NGUIフォント初期化()
		Ngui_Lib.init_uifont();

		localPos.x = 20;
		nyy = 40;
		for( uint i = 0; i < 4; i++ ){
			localPos.y = nyy;
			
			profile_name[i] = new GameObject( );
			Ngui_Lib.create_uifont( profile_name[i], "profile_name"+i, "テスト" , localPos, 0 );
			profile_name[i].transform.localPosition = localPos;
			profile_name[i].transform.localScale = new Vector3( 30, 30, 0 );
			nyy -= 80f;
		}


		// データありますか
		string twitter_submit = PlayerData.GetInstance().GetUser( 5 );
		string line_submit    = PlayerData.GetInstance().GetUser( 7 );

		if( twitter_submit == null ){
			twitter_submit = ""+(12*2*365*24*60*60);
		}
		if( line_submit == null ){
			line_submit = ""+(12*2*365*24*60*60);
		}

		int tw_int = int.Parse(twitter_submit);
		int lin_int = int.Parse(line_submit);

		// 現在時間
		int now_time = MonoSingleton<TimeCtrl>.instance.CalcGameTime(tw_int);

		if( now_time < 60 ){
			submit_twitter_flg = true;
		}

		now_time = MonoSingleton<TimeCtrl>.instance.CalcGameTime(lin_int);
		
		if( now_time < 60 ){
			submit_line_flg = true;
		}

		
		Update_GameCount();

		Update_Infomation();
		
		DispParts(seq);
		
	}

	// 救済価格の変更
	void SetPrice()
	{
		int price = PRICE_ENAGY_RECOVER_FULL;

		int num;
		UISprite sp;

		num = (int)(price / 100);
		price %= 100;
		sp = (UISprite)price_enagy_recover_full[0].GetComponent("UISprite");
		sp.spriteName = "price_num"+num;
		
		num = (int)(price / 10);
		price %= 10;
		sp = (UISprite)price_enagy_recover_full[1].GetComponent("UISprite");
		sp.spriteName = "price_num"+num;
		
		num = (int)(price / 1);
		sp = (UISprite)price_enagy_recover_full[2].GetComponent("UISprite");
		sp.spriteName = "price_num"+num;
	}


	//##################################################
	private void DeleteObject(){
		if( bg_plate_spr == null ) {return;}

		bg_plate_spr.SetActiveRecursively(false);

		base_board_spr.SetActiveRecursively(false);
		btn_back_spr.SetActiveRecursively(false);
		for( uint i = 0; i < 12 ; i++ ){
			button_spr[i].SetActiveRecursively(false);
		}
		for( uint i = 0; i < 5 ; i++ ){
			gamecount_spr[i].SetActiveRecursively(false);
		}
		for( uint i = 0; i < 4 ; i++ ){
			friend_plate_spr[i].SetActiveRecursively(false);
		}
		for( uint i = 0; i < MESSAGE_MAX ; i++ ){
			message_spr[i].SetActiveRecursively(false);
		}
		for( uint i = 0; i < 4; i++ ){
			subtitle_spr[i].SetActiveRecursively(false);
		}
		
		Destroy( bg_plate_spr );
		
		Destroy( base_board_spr );
		Destroy( btn_back_spr );
		for( uint i = 0; i < 12 ; i++ ){
			Destroy( button_spr[i] );
		}
		for( uint i = 0; i < 5 ; i++ ){
			Destroy( gamecount_spr[i] );
		}
		for( uint i = 0; i < 4 ; i++ ){
			Destroy( friend_plate_spr[i] );
		}
		for( uint i = 0; i < MESSAGE_MAX ; i++ ){
			Destroy( message_spr[i] );
		}
		for( uint i = 0; i < 4; i++ ){
			Destroy( subtitle_spr[i] );
		}
		for( uint i = 0; i < 5; i++ ){
			Destroy( page_num[i] );
		}
		
		for( uint i = 0; i < 4; i++ ){
			Destroy( profile_atlas_prefab[i] );
			Destroy( profile_atlas[i] );
			Destroy( profile_ngui[i] );
			Destroy( profile_pic[i] );
			Destroy( profile_name[i] );
		}
		
		for( uint i = 0; i < 2 ; i++ ){
			Destroy( btn_cursor[i] );
		}
		for( uint i = 0; i < 3 ; i++ ){
			Destroy( price_enagy_recover_full[i] );
		}
		for( uint i = 0; i < 5; i++ ){
			Destroy( time_spr[i] );
		}
		for( uint i = 0; i < 4; i++ ){
			dlg_price_enagy_recover[i].SetActiveRecursively(false);
			Destroy( dlg_price_enagy_recover[i] );
		}
		ngui.delete_AtlasObj();
		
		Ngui_Lib.delete_uifont();	

	}
	
	
	//################
	// 購入する合計金額
	void change_recover_price()
	{
		int num;		// weight用
		int price = select_recover_price;

		// 料金
		num = (int)(price / 100);
		price %= 100;
		UISprite sp = (UISprite)dlg_price_enagy_recover[0].GetComponent("UISprite");
		sp.spriteName = "num_"+num;
		
		num = (int)(price / 10);
		price %= 10;
		sp = (UISprite)dlg_price_enagy_recover[1].GetComponent("UISprite");
		sp.spriteName = "num_"+num;
		
		num = (int)(price / 1);
		sp = (UISprite)dlg_price_enagy_recover[2].GetComponent("UISprite");
		sp.spriteName = "num_"+num;
		
		for( uint i = 0; i < 4; i++ ){
			dlg_price_enagy_recover[i].SetActiveRecursively(true);
		}
	}
	
	//################
	// PARTS表示処理
	//################
	void DispParts(int seq)
	{
		bool flg_2 = false;
		bool flg_3 = false;

		for( uint i = 0; i < 12 ; i++ ){
			button_spr[i].SetActiveRecursively(false);
		}
		for( uint i = 0; i < 5 ; i++ ){
			gamecount_spr[i].SetActiveRecursively(false);
		}
		for( uint i = 0; i < MESSAGE_MAX ; i++ ){
			message_spr[i].SetActiveRecursively(false);
		}
		for( uint i = 0; i < 4; i++ ){
			subtitle_spr[i].SetActiveRecursively(false);
		}

		//=============================================
		// プロフィール写真の表示
		for( uint i = 0; i < 4; i++ ){
			profile_pic[i].SetActiveRecursively(false);
			profile_name[i].SetActiveRecursively(false);
		}
		
		for( uint i = 0; i < 3; i++ ){
			price_enagy_recover_full[i].SetActiveRecursively(false);
		}
		
		for( uint i = 0; i < 5; i++ ){
			page_num[i].SetActiveRecursively(false);
		}
		for( uint i = 0; i < 2; i++ ){
			btn_cursor[i].SetActiveRecursively(false);
		}

		for( uint i = 0; i < 5; i++ ){
			time_spr[i].SetActiveRecursively(false);
		}

		for( uint i = 0; i < 4; i++ ){
			dlg_price_enagy_recover[i].SetActiveRecursively(false);
		}

		Debug.Log("*********** DispParts [SEQ] "+seq+" [flg] "+invite_flag +" :::: "+gift_flag);

		switch( seq ){
		case 0:				// "おねだりメニュー"、
			flg_2 = true;
			button_spr[ 2 ].SetActiveRecursively(true);		// ツイッター報告
			button_spr[ 3 ].SetActiveRecursively(true);		// ライン報告
			button_spr[ 4 ].SetActiveRecursively(true);		// FBで贈答
			button_spr[ 5 ].SetActiveRecursively(true);		// FB招待
			button_spr[ 8 ].SetActiveRecursively(true);		// おねだり

			message_spr[0].SetActiveRecursively(true);
			message_spr[1].SetActiveRecursively(true);
			message_spr[2].SetActiveRecursively(true);
			subtitle_spr[0].SetActiveRecursively(true);
			for( uint i = 0; i < 3; i++ ){
				price_enagy_recover_full[i].SetActiveRecursively(true);
			}
			break;
		case RecoverEnd:				// 回復メニュー
			button_spr[ 9 ].SetActiveRecursively(true);			// はい
			button_spr[ 10 ].SetActiveRecursively(true);			// いいえ
			
			message_spr[3].SetActiveRecursively(true);
			message_spr[9].SetActiveRecursively(true);
			
			subtitle_spr[1].SetActiveRecursively(true);
			
			change_recover_price();

			break;
		case 2:				// 全て回復完了
			break;
		case 100:				// LTコイン使用確認
			break;
		case 101:				// 購入待ち
			break;
		case 110:				// LTコインご利用ありがとうございました。
			button_spr[ 0 ].SetActiveRecursively(true);	// OK
			message_spr[7].SetActiveRecursively(true);
			break;
		case 111:				// 購入失敗
			button_spr[ 0 ].SetActiveRecursively(true);	// OK
			message_spr[8].SetActiveRecursively(true);
			break;
		case 3:				// Twitter投稿完了
			button_spr[ 0 ].SetActiveRecursively(true);	// OK
			message_spr[5].SetActiveRecursively(true);
			message_spr[7].SetActiveRecursively(true);
			subtitle_spr[2].SetActiveRecursively(true);
			break;
		case 4:				// Line投稿完了
			button_spr[ 0 ].SetActiveRecursively(true);	// OK
			message_spr[6].SetActiveRecursively(true);
			break;
		case 5:				// プレゼントを送る
			flg_3 = true;
			subtitle_spr[3].SetActiveRecursively(true);
			break;
		case 6:				// 友人を招待する
			flg_3 = true;
			subtitle_spr[2].SetActiveRecursively(true);
			break;
		}
		//==============================================
		if( flg_2 == true ){
			//1/5の表示
			for( uint i = 0; i < 5; i++ ){
				gamecount_spr[i].SetActiveRecursively(true);
			}

			//time-ramiの表示
			for( uint i = 0; i < 5; i++ ){
				time_spr[i].SetActiveRecursively(true);
			}

		}
		
		// プレゼント要求・友人招待　一覧
		if( (invite_flag == false) && 
		    (gift_flag == false) )
		{
			// 友人　×4
			for( uint i = 0; i < 4; i++ ){
				friend_plate_spr[i].SetActiveRecursively(false);
			}
			if( flg_3 == true ){
				for( uint i = 0; i < 4; i++ ){
					friend_plate_spr[i].SetActiveRecursively(true);
					profile_pic[i].SetActiveRecursively(true);
					profile_name[i].SetActiveRecursively(true);
				}
				for( uint i = 0; i < 5; i++ ){
					page_num[i].SetActiveRecursively(true);
				}
				
			}
		}
	}
	
	//####################################################
	// ゲーム回数の更新処理
	void Update_GameCount()
	{
		// イベント経由の為、セーブ不要
		PlayerData pl_data = PlayerData.GetInstance();

		int disp_time;
		int value,weight,num;		// weight用
		
		UISprite sp;

		disp_time = MonoSingleton<TimeCtrl>.instance.Check_RealTime_GameCount();

		game_count = pl_data.Get(46);

		if( game_count == 0 ){
			for( int i =0; i < 5; i++ ){
				sp = (UISprite)gamecount_spr[i].GetComponent("UISprite");
				sp.spriteName = "gamecount_off";
			}
		} else {
			for( int i =0; i < 5; i++ ){
				sp = (UISprite)gamecount_spr[i].GetComponent("UISprite");
				if( game_count > i ){
					sp.spriteName = "gamecount_on";
				} else {
					sp.spriteName = "gamecount_off";
				}
			}
		}
		if( game_count == 5 ){
			message_spr[0].SetActive(false);

			// timer
			for( int i = 0; i < 5; i++ ){
				time_spr[i].SetActive(false);
			}

		} else {
			// Min
			value = (int)(disp_time/60);
			
			weight = (int)(value/10);
			sp = (UISprite)time_spr[0].GetComponent("UISprite");
			sp.spriteName = "time_num_"+weight;
			
			num = (int)(value%10);
			sp = (UISprite)time_spr[1].GetComponent("UISprite");
			sp.spriteName = "time_num_"+num;
			
			// Second
			value = (int)(disp_time%60);
			
			weight = (int)(value/10);
			sp = (UISprite)time_spr[3].GetComponent("UISprite");
			sp.spriteName = "time_num_"+weight;
			
			num = (int)(value%10);
			sp = (UISprite)time_spr[4].GetComponent("UISprite");
			sp.spriteName = "time_num_"+num;
		}
	}
	
	//############################
	// Twitter、Line報告状況の更新処理
	void Update_Infomation()
	{
		if( submit_twitter_flg == true ){
			Ngui_Lib.ChangeWidgetCollider( button_spr[ 2 ], false );
			Ngui_Lib.change_color_alpha( button_spr[ 2 ], 0.3f );
		}
		if( submit_line_flg == true ){
			Ngui_Lib.ChangeWidgetCollider( button_spr[ 3 ], false );
			Ngui_Lib.change_color_alpha( button_spr[ 3 ], 0.3f );
		}
		if( game_count == 5 ){
			Ngui_Lib.ChangeWidgetCollider( button_spr[ 8 ], false );	// おねだり
			Ngui_Lib.ChangeWidgetCollider( button_spr[ 9 ], false );
			Ngui_Lib.change_color_alpha( button_spr[ 8 ], 0.3f );
			Ngui_Lib.change_color_alpha( button_spr[ 9 ], 0.3f );
		}
		// FacebookSNS系
		if( PlayerData.check_FaceBookApp() == false ){
			Ngui_Lib.ChangeWidgetCollider( button_spr[ 4 ], false );	// ギフト
			Ngui_Lib.ChangeWidgetCollider( button_spr[ 5 ], false );	// 招待
			Ngui_Lib.change_color_alpha( button_spr[ 4 ], 0.3f );
			Ngui_Lib.change_color_alpha( button_spr[ 5 ], 0.3f );
			Debug.Log( "******* check_FaceBookApp: false ******* ");
				
		}

		if( MonoSingleton<Stg2FacebookMan>.instance.IsLogin() == false ){

			Ngui_Lib.ChangeWidgetCollider( button_spr[ 4 ], false );	// ギフト
			Ngui_Lib.ChangeWidgetCollider( button_spr[ 5 ], false );	// 招待
			Ngui_Lib.change_color_alpha( button_spr[ 4 ], 0.3f );
			Ngui_Lib.change_color_alpha( button_spr[ 5 ], 0.3f );
			Debug.Log( "******* Stg2FacebookMan:IsLogin: false******* ");
				}
	}
	
	
	//######################################################################
	// 入力制御
	//######################################################################
	void ctrl_sequence()
	{
		// アニメーション動いているか
		if( delay > 0 ){
			delay--;

			Ngui_Lib.HitRayAndObject_ResultClear();
			return;
		}
		
		int item_no=0;

		// リザルトSTR
		string result_str = string.Empty;
		
		//　クリック無くても動作するシーケンスはない。入力を取る。
		if( (seq != 100) && (seq != 101) ){
			// マウスの入力チェック
			if( !Input.GetMouseButtonDown(0) ){
				return;
			}
			
			Ngui_Lib.HitRayAndObject_ResultClear();

			if( Ngui_Lib.HitRayAndObject("Camera") ){
				result_str = Ngui_Lib.HitRayAndObject_Result();

			}
			if( result_str == string.Empty ){
				return;
			}
			
			
			Debug.Log( "RESULT STR "+result_str );
			
			if( result_str == "btn_back_spr" ){
				
				if( seq >= 100 ) { 
					return;
				}
				
				if( twitter_flag == true || line_flag == true )
				{
					return;
				}
				
				if( gift_flag == true && sns_seq == 10 )
				{
					gift_flag = false;
					seq = Init;

					sns_seq = 0;

					DispParts(0);
					
					MySound.Play(MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE);

					delay = (100*0.1f);
					
					return;
				}
				
				if( invite_flag == true && sns_seq == 10 )
				{
					invite_flag = false;
					seq = Init;

					sns_seq = 0;
					
					DispParts(0);

					MySound.Play(MySound.SOUND_LIST.SE_CANCEL, MySound.SOUND_MENU.ONCE);
					
					delay = (100*0.1f);
					
					return;
				}
				
				exit_seq ++;
				return;
			} else {
				
				MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
				
			}
		} 
		if( result_str == "m_btn_start" ) {
			return;
		}
		switch( seq ){

		case Init://=========================================================
			//___________
			if( result_str == "button_spr2" ){
				twitter_flag = true;
				sns_seq = 0;
				submit_twitter_flg = true;

				int now_time = MonoSingleton<TimeCtrl>.instance.GetGameTime();
				PlayerData.GetInstance().SetUser( 5, now_time.ToString() );

				// プレゼントをもらえる様に
				int temp_game_num = pl_data.Get(46);
				temp_game_num++;
				if( temp_game_num > 5 ){
					temp_game_num = 5;
				}
				pl_data.Set( 46, temp_game_num );

				Update_Infomation();
				return;
			} else if( result_str == "button_spr3" ){
				line_flag = true;
				sns_seq = 0;
				submit_line_flg = true;

				int now_time = MonoSingleton<TimeCtrl>.instance.GetGameTime();
				PlayerData.GetInstance().SetUser( 7, now_time.ToString() );

				// プレゼントをもらえる様に
				int temp_game_num = pl_data.Get(46);
				temp_game_num++;
				if( temp_game_num > 5 ){
					temp_game_num = 5;
				}
				pl_data.Set( 46, temp_game_num );

				Update_Infomation();
				return;
				
			} else if( result_str == "button_spr4" ){
				#if UNITY_ANDROID
				Debug.Log( "========= [PRESS] facebook_present ");
				sns_seq = 0;

				gift_flag = true;

				seq = 5;
				
				Update_Infomation();
				#endif
			} else if( result_str == "button_spr5" ){
				#if UNITY_ANDROID
				Debug.Log( "========= [PRESS] facebook_friend ");

				sns_seq = 0;

				invite_flag = true;

				seq = 6;
				
				Update_Infomation();
				#endif
			} else if( result_str == "button_spr8" ){
				
				seq = RecoverEnd;
				Update_Infomation();
				select_recover_price=PRICE_ENAGY_RECOVER_FULL;
				
				
			}
			//___________
			break;
		case RecoverEnd:			// 全て回復
			Debug.Log( "RES"+result_str );
			if( result_str == "button_spr9" ){
				seq = InviteSube;
			} else if( result_str == "button_spr10" ){
				
				seq = Init;
				
			}
			//___________
			break;
		case 100:								// marketに繋がってる
			string product_str;
			bool consume;

			if( select_recover_price==PRICE_ENAGY_RECOVER_FULL){
				product_str=StoreData.ItemData[item_no].product_id;						// idはハードコーディングしてます
				consume=StoreData.ItemData[item_no].consume;
			} else {
				seq = 111;
				return;
			}

			MonoSingleton<Stg2StoreMan>.instance.Purchase(product_str,consume);		// ライムコイン100枚購入する為に使用する　

			seq = 101;
			//___________
			break;
		case 101:		// アイテム渡し待ち
			if(!MonoSingleton<Stg2StoreMan>.instance.IsWait()){
				if( MonoSingleton<Stg2StoreMan>.instance.IsResult() ){
					seq = 110;				// 購入成功
				} else {
					seq = 111;				// 購入失敗
				}
			}
			//___________
			break;
		case 110:
			if( result_str == "button_spr0" ){
				// full回復は左側のPriceだけ
				if( select_recover_price == PRICE_ENAGY_RECOVER_FULL ){
					game_count = 5;
				} else {
					game_count = 3;
				}
				if( game_count >= 5 ){
					game_count = 5;
				}

				// データーの反映
				pl_data.Set( 46, game_count );
				seq = Init;			// ある意味で初期化
				Update_Infomation();
			}
			//___________
			break;
		case 111:			// ライムコイン購入失敗
			if( result_str == "button_spr0" ){
				seq = Init;
				Update_Infomation();
			}
			//___________
			break;
		case 2:				// 全て回復完了(OK)
			if( result_str == "button_spr0" ){
				seq = Init;
				Update_Infomation();
			}
			//___________
			break;
		case 3:				// Twitter投稿良く出来ました。(OK)
			if( result_str == "button_spr0" ){
				seq = Init;
				Update_Infomation();
			}
			//___________
			break;
		case 4:				// Line投稿良く出来ました。(OK)
			if( result_str == "button_spr0" ){
				seq = Init;
				Update_Infomation();
			}
			//___________
			break;
		case 5:				// プレゼントを送る
			if( sns_seq == 10 ){
				if( result_str == "cursor_left" ){
					select_page_no--;
					if( select_page_no < 0 ){
						select_page_no = Math.Max( select_page_max-1, 0 );
					}
					SetFriendsList( select_page_no, m_FriendIds.ToArray(), FacebookDataMan.FriendData );
					return;
				} else if( result_str == "cursor_right" ){
					select_page_no++;
					if( select_page_no >= select_page_max ){
						select_page_no = 0;
					}
					SetFriendsList( select_page_no, m_FriendIds.ToArray(), FacebookDataMan.FriendData );
					return;
				} else{
					for( int i = 0; i < 4;i++ ){
						if( result_str == "friend_plate_spr"+i){
							m_SelectFriends.Clear();
							
							SelectFriend(i);
							
							Update_Infomation();
							break;
						}
					}
				}
			}
			//___________
			break;
		case 6:				// 友人を招待する
			if( sns_seq == 10 ){
				if( result_str == "cursor_left" ){
					select_page_no--;
					if( select_page_no < 0 ){
						select_page_no = Math.Max( select_page_max-1, 0 );
					}
					SetFriendsList( select_page_no, m_FriendIds.ToArray(), FacebookDataMan.InviteData );
					return;
				} else if( result_str == "cursor_right" ){
					select_page_no++;
					if( select_page_no >= select_page_max ){
						select_page_no = 0;
					}
					SetFriendsList( select_page_no, m_FriendIds.ToArray(), FacebookDataMan.InviteData );
					return;
				} else{
					for( int i = 0; i < 4;i++ ){
						if( result_str == "friend_plate_spr"+i){
							m_SelectFriends.Clear();

							SelectFriend(i);
							
							Update_Infomation();
							break;
						}
					}
				}
			}
			//___________
			break;
		}

		// 表示アップデート
		DispParts( seq );

		delay = (100*0.1f);			// やり直し防止
	}

	//#################################
	// フレンド一覧のページ
	void Updata_FriendDataPage()
	{
		int page_data = select_page_no+1;
		if( m_FriendIds.Count == 0 ){
			page_data = 0;
			select_page_max = 0;
		}

		UISprite sp;
		sp = (UISprite)page_num[0].GetComponent("UISprite");
		sp.spriteName = "num_"+(int)(page_data/10);
		sp = (UISprite)page_num[1].GetComponent("UISprite");
		sp.spriteName = "num_"+(int)(page_data%10);

		sp = (UISprite)page_num[3].GetComponent("UISprite");
		sp.spriteName = "num_"+(int)(select_page_max/10);
		sp = (UISprite)page_num[4].GetComponent("UISprite");
		sp.spriteName = "num_"+(int)(select_page_max%10);


		for( int i =0; i < 5; i++ ){
			page_num[i].SetActiveRecursively(true);
		}

		btn_cursor[0].SetActiveRecursively(true);
		btn_cursor[1].SetActiveRecursively(true);

	}


	/// <summary>
	/// tuiitr投稿
	/// </summary>
	void PostTwitter()
	{
		switch( sns_seq )
		{
		case 0:
			MonoSingleton<Stg2TwitterMan>.instance.RequestPostMesssage( "【G.G.G】 "+Scrounge_message+PostMessage.GetAppPostUrl()+"【"+System.DateTime.Now+"】"+PostMessage.GetAppPostUrlTerm() );
			
			sns_seq++;

			break;
		case 1:
			if( !MonoSingleton<Stg2TwitterMan>.instance.IsWait() )
			{
				sns_seq++;
			}
			break;
		case 2:

			twitter_flag = false;

			break;
		}
	}


	/// <summary>
	/// line投稿
	/// </summary>
	void PostLine()
	{
		switch( sns_seq )
		{
		case 0:

#if UNITY_ANDROID && !UNITY_EDITOR

			LineManager.PostMessage( "【G.G.G】 "+Scrounge_message+PostMessage.GetAppPostUrl()+"【"+System.DateTime.Now+"】"+PostMessage.GetAppPostUrlTerm() );
#endif

			line_time = 0.0f;

			sns_seq++;

			break;
		case 1:
			line_time += 1.0f/60.0f;
			if( line_time > 0.5f )
			{
				sns_seq++;
			}
			break;
		case 2:

			line_flag = false;

			break;
		}
	}
	
	/// <summary>
	/// FaceBook おねだり
	/// </summary>
	void PleadFB()
	{
		int state_10 = 10;
		int state_20 = 20;
		switch( sns_seq )
		{
		case 0:
			MonoSingleton<Stg2FacebookMan>.instance.RequestLogin();

			sns_seq++;

			break;
		case 1:
			if( !MonoSingleton<Stg2FacebookMan>.instance.IsWait() )
			{
				if( MonoSingleton<Stg2FacebookMan>.instance.IsResult() )
				{
					sns_seq++;
				}
				else
				{
					sns_seq = state_20;
				}
			}

			break;

		case 2:
			m_FriendIds.Clear();
			m_SelectFriends.Clear();

			MonoSingleton<Stg2FacebookMan>.instance.RequestFriendsList();

			sns_seq++;

			break;

			case 3:
			if( !MonoSingleton<Stg2FacebookMan>.instance.IsWait() )
			{
				if( MonoSingleton<Stg2FacebookMan>.instance.IsResult() )
				{
					sns_seq++;
				}
				else
				{
					sns_seq = state_10;
				}
			}
			break;

		case 4:
			string[] user_ids_ = FacebookDataMan.FriendData.GetUserIds();
			// フレンドがいないとき
			if ( ( user_ids_ == null || user_ids_.Length == 0 ) )
			{
				sns_seq = state_10;
				break;
			}

		
			MonoSingleton<Stg2FacebookMan>.instance.RequestProfileImage( FacebookDataMan.FriendData.GetUserIds(), FacebookDataMan.FriendData );
			sns_seq++;
		
			break;

		case 5:
			if( !MonoSingleton<Stg2FacebookMan>.instance.IsWait() )
			{
				if( MonoSingleton<Stg2FacebookMan>.instance.IsResult() )
				{
					sns_seq++;
				}
				else
				{
					sns_seq = state_10;
				}
			}
			break;

		case 6:
			string[] user_ids = FacebookDataMan.FriendData.GetUserIds();
			string my_user_id = FacebookDataMan.MyData.GetUserIds()[0];
			
			string[] pleds_user_ids = FacebookSaveData.GetPleadIds();
			for( int i = 0; i < user_ids.Length; i++ )
			{
				// 再取得してきたデータがもしかしたら自分の時は飛ばす
				bool create_flag = true;
				if( user_ids[i] == my_user_id )
				{
					create_flag = false;
				}

				if( create_flag )
				{
					m_FriendIds.Add( user_ids[i] );
				}
			}
			sns_seq++;
			break;
			
		case 7:
			select_page_no = 0;
			Debug.Log( "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa 111" );
			SetFriendsList( select_page_no, m_FriendIds.ToArray(), FacebookDataMan.FriendData );
			sns_seq = 10;
			break;
		case 10:

			// ページ数更新
			Updata_FriendDataPage();

			if( m_SelectFriends != null && m_SelectFriends.Count != 0 )
			{
				MonoSingleton<Stg2FacebookMan>.instance.RequestGetItem( m_SelectFriends.ToArray(), 0 );
				sns_seq++;
			}

			break;

		case 11:
			if( !MonoSingleton<Stg2FacebookMan>.instance.IsWait() )
			{
				if( MonoSingleton<Stg2FacebookMan>.instance.IsResult() )
				{
					sns_seq++;
				}
				else
				{
					// NGの時何かしら問題あり
					sns_seq = state_20;
				}
			}

			break;

		case 12:
			for( int i = 0; i < m_SelectFriends.Count; i++ )
			{
				FacebookSaveData.AddPleadId( m_SelectFriends[i] );
			}
			PlayerData.GetInstance().Save();

			sns_seq = 25;

			break;

		case 20:
			sns_seq = 25;
			break;

		case 25:

			gift_flag = false;
			seq = 0;
			Update_Infomation();
			DispParts(seq);

			break;

		}
	}



	/// <summary>
	/// FaceBookで招待
	/// </summary>
	void InviteFB()
	{
		int state_2 = 2;		// ユーザー情報
		int state_4 = 4;		// 画像データの取得（data_cacheが昨日なら）
		int state_10 = 10;		// 招待IDのキャッシュと友達一覧リストが生成されてれば飛ばす

		switch( sns_seq ){
		case 0:
			Debug.Log( "InviteFB Init --------------------------- " );
			MonoSingleton<Stg2FacebookMan>.instance.RequestLogin();
			
			sns_seq++;

			break;
		case 1:
			if( !MonoSingleton<Stg2FacebookMan>.instance.IsWait() )
			{
				if( MonoSingleton<Stg2FacebookMan>.instance.IsResult() )
				{
					sns_seq++;
				}
				else
				{
					sns_seq = 20;
				}
			}

			break;

		case 2:
			m_FriendIds.Clear();
			m_SelectFriends.Clear();
			// 今日ダメだった場合は一回も取得できなかったことにする
			if( MonoSingleton<Stg2FacebookMan>.instance.IsInviteFriendListToday() == false )
			{
				MonoSingleton<Stg2FacebookMan>.instance.RequestInviteFriendsList();
				sns_seq++;
			}
			else
			{
				sns_seq = state_4;
			}
			break;

		case 3:
			if( !MonoSingleton<Stg2FacebookMan>.instance.IsWait() )
			{
				if( MonoSingleton<Stg2FacebookMan>.instance.IsResult() )
				{
					FacebookSaveData.ClearInviteIds();
					string[] invitable_ids = FacebookDataMan.InviteData.GetUserIds();


					// 招待出来る友達が０の時は普通に飛ばす
					// だめなら飛ばす
					if( ( invitable_ids == null || invitable_ids.Length == 0 ) )
					{
						sns_seq = state_10;
						break;
					}


					for( int i = 0; i < invitable_ids.Length; i++ )
					{
						FacebookSaveData.AddInviteId( invitable_ids[i],
										             FacebookDataMan.InviteData.GetUserName( invitable_ids [i] ),
						                             FacebookDataMan.InviteData.GetUserProfileImageUrl( invitable_ids[i] ));
					}

					PlayerData.GetInstance().Save();

					sns_seq++;
					// 成功した時はIDをキャッシュして保存する
				}
				else
				{
					// NGの時は特に何もできない
					sns_seq = state_10;
				}
			}
			break;

		case 4:

		#region ここから
			string[] invite_ids = FacebookSaveData.GetInviteIds();


			// fb ids をlistにnguiと一緒に保存する処理(友達リストの表示にこちらを使っている)
			for( int i = 0; i < invite_ids.Length; i++ )
			{
				m_FriendIds.Add( invite_ids[i] );
			}


			
			if( invite_ids != null && invite_ids.Length != 0 )
			{
				MonoSingleton<Stg2FacebookMan>.instance.RequestInviteProfileImage( invite_ids , FacebookDataMan.InviteData );
				sns_seq++;
			}
			else
			{
				// 招待IDが０の時は必要な要素がないため既定の設定に飛ばす
				sns_seq = state_10;
			}
		#endregion
			break;
		
		case 5:
			if( !MonoSingleton<Stg2FacebookMan>.instance.IsWait() )
			{
				if( MonoSingleton<Stg2FacebookMan>.instance.IsResult() )
				{
					sns_seq++;
				}
				else
				{
					sns_seq = state_10;
				}
			}
			break;

		#region ここから
		case 6:
			//state_5の時にinvite_idsを取得できないのでここで作成する
			string[] cache_inviteids = FacebookSaveData.GetInviteIds();

			select_page_no = 0;
			Debug.Log( "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa 0000" );
			SetFriendsList( select_page_no, cache_inviteids, FacebookDataMan.InviteData );
			sns_seq = state_10;
			break;
		#endregion
		
		case 10:
			// ページ数更新
			Updata_FriendDataPage();

			if( m_SelectFriends != null && m_SelectFriends.Count != 0 )
			{
				MonoSingleton<Stg2FacebookMan>.instance.RequestInviteFriends( m_SelectFriends.ToArray() );
				sns_seq++;
			}

			break;

		case 11:
			if( !MonoSingleton<Stg2FacebookMan>.instance.IsWait() )
			{
				if( MonoSingleton<Stg2FacebookMan>.instance.IsResult() )
				{
					sns_seq++;
				}
				else
				{
					sns_seq = 20;
				}
			}

			break;

		case 12:
			sns_seq = 25;

			break;

		case 20:
			sns_seq = 25;

			break;

		case 25:
			invite_flag = false;
			
			seq = 0;
			Update_Infomation();

			DispParts(seq);
			break;

		}
	}

	/// <summary>
	/// おねだりと招待画面のプロフィール写真とテキストを作成する
	/// </summary>
	/// <param name="page"></param>
	/// <param name="friend_ids"></param>
	/// <param name="user_data"></param>
	void SetFriendsList( int page, string[] friend_ids, FacebookUserData user_data )
	{
		int top = page * MAX_FIELD_NUM;

		string[] table = friend_ids;

		this.select_page_max = (int)(friend_ids.Length/MAX_FIELD_NUM);
		if( friend_ids.Length % MAX_FIELD_NUM != 0 )
		{
			select_page_max++;
		}
		Debug.Log( "SetFriendsList PAGE_MAX "+select_page_max + " ::: LENGTH "+friend_ids.Length);

		// 既に貰ったことのあるのはボタンを無効化する
		string[] pleds_user_ids = FacebookSaveData.GetPleadIds();
		bool flag = false;
		float light = 1.0f;
		for ( int i = 0; i < MAX_FIELD_NUM; i++ )
		{
			// インデックスを計算　ページ数と
			int index = top + i;

			// 処理の最後に、リストの長さを超えたぶん、MAX_FIELD_NUMの数分ループして表示文はしない
			if( index < table.Length )
			{

				// テクスチャ(共通)
				Texture texture = user_data.GetUserProfileImage( table[index] );
				if( texture == null)
				{
					// テスト用画像を一応
					texture = (Texture)Resources.Load( "material/facebook_profilepic/facebook_profile" );
				}
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
				
				// 名前
				string user_name = user_data.GetUserName( table[index] );


				friend_plate_spr[i].SetActiveRecursively(true);

				Ngui_Lib.change_texture( profile_atlas[i], texture );
				Ngui_Lib.setText( profile_name[i], user_name );

				friend_plate_spr[i].SetActiveRecursively(true);
				profile_pic[i].SetActiveRecursively(true);
				profile_name[i].SetActiveRecursively(true);

				flag = false;
				light = 1.0f;

				for( int j = 0; j < pleds_user_ids.Length; j++ )
				{
					if( table[index] == pleds_user_ids[j] )
					{
						flag = true;
						break;
					}
				}
				if( flag )
				{
					light = 0.3f;
					Ngui_Lib.ChangeWidgetCollider( friend_plate_spr[i], false );
				}
				else
				{
					Ngui_Lib.ChangeWidgetCollider( friend_plate_spr[i], true );
				}

				Ngui_Lib.change_color_alpha( friend_plate_spr[i], light );
				Ngui_Lib.change_color_alpha( profile_pic[i], light );

			}
			else
			{
				friend_plate_spr[i].SetActiveRecursively(false);
				profile_pic[i].SetActiveRecursively(false);
				profile_name[i].SetActiveRecursively(false);

				Ngui_Lib.ChangeWidgetCollider( friend_plate_spr[i], false );
			}
		}

	}
	
	/// <summary>
	/// おねだりと招待画面のプロフィール写真とテキストを作成する
	/// </summary>
	// テスト用
	void SetFriendsList_Test()
	{
		// プロフィールを４つにすると負荷が掛かり遅くなる（多分 描画負荷）
		for ( int i = 0; i < MAX_FIELD_NUM; i++ )
		{
			Texture texture = (UnityEngine.Texture)Resources.Load( "material/facebook_profilepic/facebook_profile"+(i+1) );
			string user_name = "テストの名前"+"０"+i;
			
			Ngui_Lib.change_texture( profile_atlas[i], texture );
			Ngui_Lib.setText( profile_name[i], user_name );

			friend_plate_spr[i].SetActiveRecursively(true);
			profile_pic[i].SetActiveRecursively(true);
			profile_name[i].SetActiveRecursively(true);
		}

		// ページの表示で最大値は４人で固定。現状４人以上対戦することは無い(出来てもまずしない)ので

		int page_data = select_page_no+1;
		UISprite sp;
		sp = (UISprite)page_num[0].GetComponent("UISprite");
		sp.spriteName = "num_"+(int)(page_data/10);
		sp = (UISprite)page_num[1].GetComponent("UISprite");
		sp.spriteName = "num_"+(int)(page_data%10);
		
		sp = (UISprite)page_num[3].GetComponent("UISprite");
		sp.spriteName = "num_"+(int)(select_page_max/10);
		sp = (UISprite)page_num[4].GetComponent("UISprite");
		sp.spriteName = "num_"+(int)(select_page_max%10);
		
		
		for( int i =0; i < 5; i++ ){
			page_num[i].SetActiveRecursively(true);
		}

		btn_cursor[0].SetActiveRecursively(true);
		btn_cursor[1].SetActiveRecursively(true);

		//=====
		// 入力
		//=====
		if( !Input.GetMouseButtonDown(0) ){
			return;
		}
		
		string result_str = string.Empty;
		if( Ngui_Lib.HitRayAndObject("Camera") ){
			result_str = Ngui_Lib.HitRayAndObject_Result();
			
		}
		if( result_str == string.Empty ){
			return;
		}

		if( result_str == "cursor_left" ){
			select_page_no--;
			if( select_page_no < 0 ){
				select_page_no = select_page_max-1;
			}
		} else if( result_str == "cursor_right" ){
			select_page_no++;
			if( select_page_no >= select_page_max ){
				select_page_no = 0;
			}
		}
	}
	void SelectFriend(int index)
		{
		int top = select_page_no * MAX_FIELD_NUM;
		
		int field = top + index;
		string user_id = m_FriendIds[ field ];
		
		m_SelectFriends.Add( user_id );
	}
	
	//#########################
	// シーン
	public bool check_ObjectDelete()
	{
		if( exit_seq == 2 ){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 更新処理
	/// </summary>
	void Update()
	{
		if( !start_flg )
		{
			start_delay -= 0.05f;
			if( start_delay < 0 )
			{
				InitScene();
				
				start_delay = 0;
				
				start_flg = true;
			}
			return;
		}

		//　ダイアログ表示中の場合は処理を飛ばす
		if( !MonoSingleton<Stg2DialogMan>.instance.IsEnd() )
		{
			return;
		}

		if( twitter_flag )
		{
			PostTwitter();
		}
		
		if( line_flag )
		{
			PostLine();
		}

		

		//friendsページ送り処理

		if( gift_flag )
		{
			PleadFB();
			if( sns_seq == 12 )
			{
				if( PlayerData.flg_LanguageJapanese == true ){
					MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog("おねだりに成功しました", 30f );
				} else {
					MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog("I　was　successful　to　scrounge.", 30f );
				}
				Update_Infomation();

			}
			if( sns_seq == 20 )
			{
				if( PlayerData.flg_LanguageJapanese == true ){
					MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog("おねだりに失敗しました", 30f );
				} else {
					MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog("I　failed　to　scrounge.", 30f );
				}
				Update_Infomation();
			}
		}



		if( invite_flag )
		{
			InviteFB();
			if( sns_seq == 12 )
			{
				if( PlayerData.flg_LanguageJapanese == true ){
					MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog( "招待に成功しました", 30f );
				} else {
					MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog( "I　was　successful　in　the　invitation.", 30f );
				}
				Update_Infomation();
			}
			if( sns_seq == 20 )
			{
				if( PlayerData.flg_LanguageJapanese == true ){
					MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog("招待に失敗しました", 30f );
				} else {
					MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog("I　failed　to　invite.", 30f );
				}
				Update_Infomation();
			}

		}



		switch( exit_seq ){
		//======
		// 操作
		//======
		case 0:
			ctrl_sequence();
			
			Update_GameCount();

			break;
			//======
			// 戻るボタン
			//======
		case 1:
			
			delay = 100.0f;
			
			// データーの削除
			DeleteObject();

			// おねだりデータをセーブ
			if( MonoSingleton<Stg2FacebookMan>.instance.IsLogin() )
			{
				// おねだりデータを毎回取得しないように対策
				FacebookSaveData.SetSaveData();
			}

			GameManager.Save();
			
			exit_seq++;

			Debug.Log( "EXIT -------------------- 0" );
			break;
		case 2:
			if( Application.loadedLevelName == "stage_select" )
			{
				// Sns画面を閉じるパターン（ログイン儀内）
				GameObject.FindObjectOfType<StageSelect>().SetSnsDialogFlag( false );
			}
			else
			{
				// フェースブック以外では書かない様に
				GameManager.Set_DialogActivece( false );
			}

			Destroy( this.gameObject );

			Debug.Log( "EXIT -------------------- 1" );
			break;
		}
	}
}
