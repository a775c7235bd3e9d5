/*
 * Shows a paid-continue prompt. Start builds a dimmed backdrop, a window, a title, yes/no/OK
 * buttons, a three-digit price with a currency sign, and message sprites. Update runs check_seq
 * each frame until exit_flg is set, then destroys the sprites and this GameObject. check_seq is a
 * state machine on seq (0, 1, 10, 20, 30, 40). set_message shows the matching message and buttons
 * once per change, guarded by init_message. Choosing yes either continues at once or starts a
 * store purchase and waits for its result. Callers read Check_Exit and get_continue_result.
 */
using UnityEngine;

public class ngui_continue : MonoBehaviour
{
	// コンティニュー
	private static readonly int PRICE_CONTINUE = 120;
	/// <summary>
	/// Message sprites are named "message0" to "message4". set_message shows index 4 in seq 0, 1 in
	/// seq 1, 2 in seq 30 and 3 in seq 40.
	/// </summary>
	private static readonly int MESSAGE_MAX = 5;
	private bool continue_result = false;

	UIAtlas m_atlas;
	Ngui_Lib ngui;
	int seq;
	bool exit_flg = false;
	PlayerData pl_data;

	GameObject bg_spr;
	
	GameObject[] window_spr;
	GameObject[] button_spr;
	GameObject[] message_spr;
	GameObject[] price_spr;
	
	GameObject title_spr;

	/// <summary>
	/// When false, the next set_message call rebuilds which sprites are visible; code clears it
	/// whenever the screen content must change.
	/// </summary>
	bool init_message;
	/// <summary>
	/// Starts at 1 and drops by 0.1 per check_seq call, so about ten frames ignore input after each
	/// screen change.
	/// </summary>
	float input_delay;
	
	private bool m_isStore;

	 public ngui_continue()
	{

	
	}

	public bool Check_Exit(){
		return exit_flg;
	}

	// Use this for initialization
	void Start ()
	{
		pl_data = PlayerData.GetInstance();
		
		Vector3	local_pos;
		
		GameObject Atlas_Chara_Parent = GameObject.Find("Interface");
		ngui = Atlas_Chara_Parent.AddComponent<Ngui_Lib>();
		ngui.init("material/continue_atlas");
		m_atlas = ngui.get_Atlas();
		
                Ngui_Lib.Set_AB_Texture("continue_atlas");

		window_spr = new GameObject[3];
		message_spr = new GameObject[MESSAGE_MAX];
		button_spr = new GameObject[3];
		price_spr = new GameObject[4];
// 背景
		local_pos.x = 0;
		local_pos.y = 0;
		local_pos.z = 0;
		
		bg_spr = new GameObject();
		ngui.create_sprite(bg_spr, "bg_spr", "bg_plane", local_pos, 0, Ngui_Lib.POS.CC_SHOP);
		
		
		// A 1000-unit backdrop at 0.65 alpha dims the screen behind the prompt.
		bg_spr.transform.localScale = new Vector3(1000, 1000, 0.0f);
		
		Ngui_Lib.change_color_alpha(bg_spr, 0.65f);
		
		float	draw_window_size;
		float	temp_local_size;
		// Layout derived from 250: the title sits at y 95 and the window top and bottom at ±139.
		// The center is scaled to 455 by 220, and the buttons sit at y -95.
		float	payment_area_width = 250;
		
// タイトル
		local_pos.x = 0;
		local_pos.y = payment_area_width*0.5f - 30.0f ;
		local_pos.z = 0;
		
		title_spr = new GameObject();
		ngui.create_sprite(title_spr, "title_spr", "title", local_pos, 2, Ngui_Lib.POS.CC_SHOP);
		
// ウィンドウ
		local_pos.x = 0;
		local_pos.y = payment_area_width*0.5f + 14f;
		local_pos.z = 0;
		window_spr[0] = new GameObject();
		ngui.create_sprite(window_spr[0], "window_spr[0]", "window_top", local_pos, 0, Ngui_Lib.POS.CC_SHOP);
		Ngui_Lib.change_ObjectDepth(window_spr[0], -2.5f);
		
		local_pos.x = 0;
		local_pos.y = -payment_area_width*0.5f - 14f;
		local_pos.z = 0;
		window_spr[1] = new GameObject();
		ngui.create_sprite(window_spr[1], "window_spr[1]", "window_bottom", local_pos, 0, Ngui_Lib.POS.CC_SHOP);
		Ngui_Lib.change_ObjectDepth(window_spr[1], -2.5f);
		
		local_pos.x = 0;
		local_pos.y = 0;
		local_pos.z = 0;
		window_spr[2] = new GameObject();
		ngui.create_sprite(window_spr[2], "window_spr[2]", "window_center", local_pos, 0, Ngui_Lib.POS.CC_SHOP);
		Ngui_Lib.change_ObjectDepth(window_spr[2], -2.5f);
		temp_local_size = 455.0f;
		draw_window_size = payment_area_width - 30;
		window_spr[2].transform.localScale = new Vector3(temp_local_size, draw_window_size, 0.0f);
// ボタン
		local_pos.x = -100;
		local_pos.y = -payment_area_width*0.5f + 30;
		local_pos.z = 0;
		button_spr[0] = new GameObject();
		ngui.create_sprite(button_spr[0], "button_spr[0]", "btn_yes", local_pos, 2, Ngui_Lib.POS.CC_SHOP);
		Ngui_Lib.change_ObjectDepth(button_spr[0], -2.0f);
		Ngui_Lib.AddWidgetCollider(button_spr[0]);
		Ngui_Lib.Create_AnimButton_ParentAtlas(button_spr[0], 0);
		
		local_pos.x = 100;
		local_pos.y = -payment_area_width*0.5f + 30;
		local_pos.z = 0;
		button_spr[1] = new GameObject();
		ngui.create_sprite(button_spr[1], "button_spr[1]", "btn_no", local_pos, 2, Ngui_Lib.POS.CC_SHOP);
		Ngui_Lib.change_ObjectDepth(button_spr[1], -2.0f);
		Ngui_Lib.AddWidgetCollider(button_spr[1]);
		Ngui_Lib.Create_AnimButton_ParentAtlas(button_spr[1], 0);
		
		local_pos.x = 0;
		
		local_pos.y = -payment_area_width*0.5f + 30;
		local_pos.z = 0;
		button_spr[2] = new GameObject();
		ngui.create_sprite(button_spr[2], "button_spr[2]", "btn_ok", local_pos, 2, Ngui_Lib.POS.CC_SHOP);
		Ngui_Lib.change_ObjectDepth(button_spr[2], -2.0f);
		Ngui_Lib.AddWidgetCollider(button_spr[2]);
		Ngui_Lib.Create_AnimButton_ParentAtlas(button_spr[2], 0);
		
// 価格
		local_pos.x = -40;
		// Digits start at x -40, or -20 when the language is not Japanese, and step by 20. The yen
		// sign follows 35 further on and is hidden for other languages.
		if(PlayerData.flg_LanguageJapanese == false){
			local_pos.x = -20;
		}
		local_pos.y = -22;
		
		int temp_price = PRICE_CONTINUE;
		
		// Splits the price into digits: 120/100 = 1, leaving 20; 20/10 = 2, leaving 0; the last
		// digit is 0.
		int temp_digit = temp_price / 100;
		temp_price %= 100;
		price_spr[0] = new GameObject();
		ngui.create_sprite(price_spr[0], "price_spr" + 0, "num_" + temp_digit, local_pos, 1, Ngui_Lib.POS.CC_SHOP);
		
		local_pos.x += 20;
		temp_digit = temp_price / 10;
		temp_price %= 10;
		price_spr[1] = new GameObject();
		ngui.create_sprite(price_spr[1], "price_spr" + 1, "num_" + temp_digit, local_pos, 1, Ngui_Lib.POS.CC_SHOP);
		
		local_pos.x += 20;
		temp_digit = temp_price;
		price_spr[2] = new GameObject();
		ngui.create_sprite(price_spr[2], "price_spr" + 2, "num_" + temp_digit, local_pos, 1, Ngui_Lib.POS.CC_SHOP);
		local_pos.x += 35;
		price_spr[3] = new GameObject();
		ngui.create_sprite(price_spr[3], "price_spr" + 3, "num_yen", local_pos, 1, Ngui_Lib.POS.CC_SHOP);
		
		local_pos.x += 20;

// メッセージ
		local_pos.x = 0;
		local_pos.y = 20;
		
		// All message sprites start at y 20; indices 0, 4 and 1 are then moved to their own
		// heights.
		for(int i = 0; i < MESSAGE_MAX; i++){
			message_spr[i] = new GameObject();
			ngui.create_sprite(message_spr[i], "message_spr" + i, "message" + i, local_pos, 1, Ngui_Lib.POS.CC_SHOP);
			Ngui_Lib.change_ObjectDepth(message_spr[i], -2.0f);
		}
		
		local_pos.x = 0;
		local_pos.y = 6.5f;
		message_spr[0].transform.localPosition = local_pos;

		local_pos.y = 25f;
		message_spr[4].transform.localPosition = local_pos;
		
		local_pos.y = 42f;

		message_spr[1].transform.localPosition = local_pos;

		continue_result = false;
		exit_flg = false;
		seq = 0;
		init_message = false;
		set_message();
		input_delay = 1;
		
		UpdateTime();
	}
	
	void UpdateTime()
	{
	}
	
	/// <summary>
	/// Raises the PriceDeactivator flag only while this component is enabled; OnDisable clears it.
	/// </summary>
	void OnEnable(){
		PriceDeactivator.Instance.showContinue = true;
	}

	void OnDisable(){
		PriceDeactivator.Instance.showContinue = false;
	}

	void DeleteObject(){
		Destroy(bg_spr);
		Destroy(title_spr);
		for(int i = 0; i < 3; i++){
			Destroy(window_spr[i]);
		}
		for(int i = 0; i < MESSAGE_MAX; i++){
			Destroy(message_spr[i]);
		}
		for(int i = 0; i < 3; i++){
			Destroy(button_spr[i]);
		}
		for(int i = 0; i < 4; i++){
			Destroy(price_spr[i]);
		}
		ngui.delete_AtlasObj();
	}
	/// <summary>
	/// Hides every message, button and price, then shows those for the current seq. Seq 10 and 20
	/// have no case, so nothing stays visible while a purchase is pending.
	/// </summary>
	void set_message(){
		if(init_message == true){
			return;
		}
		
		for(int i = 0; i < MESSAGE_MAX; i++){
			message_spr[i].SetActiveRecursively(false);
		}
		for(int i = 0; i < 3; i++){
			button_spr[i].SetActiveRecursively(false);
		}
		for(int i = 0; i < 4; i++){
			price_spr[i].SetActiveRecursively(false);
		}
		
		switch(seq){
			case 0:
				message_spr[4].SetActiveRecursively(true);

				button_spr[0].SetActiveRecursively(true);
				button_spr[1].SetActiveRecursively(true);
				
				for(int i = 0; i < 4; i++){
					price_spr[i].SetActiveRecursively(true);
				}
				
				if(PlayerData.flg_LanguageJapanese == false){
					price_spr[3].SetActiveRecursively(false);
				}
				break;
				
			case 1:
				message_spr[1].SetActiveRecursively(true);
				
				button_spr[0].SetActiveRecursively(true);
				button_spr[1].SetActiveRecursively(true);
				
				for(int i = 0; i < 4; i++){
					price_spr[i].SetActiveRecursively(true);
				}
				
				if(PlayerData.flg_LanguageJapanese == false){
					price_spr[3].SetActiveRecursively(false);
				}
				break;
				
			case 30:
				message_spr[2].SetActiveRecursively(true);
				button_spr[2].SetActiveRecursively(true);
				break;
				
			case 40:
				message_spr[3].SetActiveRecursively(true);
				button_spr[2].SetActiveRecursively(true);
				break;
		}
		init_message = true;
		input_delay = 1;
	}
	/// <summary>
	/// Returns 0 for the yes or OK button, 1 for no and -1 for no hit. The decide sound plays only
	/// when something is hit that matches no button.
	/// </summary>
	int check_button(){
		int result = -1;
		string str_result = string.Empty;
		
		if(Ngui_Lib.HitRayAndObject("Camera")){
			str_result = Ngui_Lib.HitRayAndObject_Result();
		}
		
		if(str_result == string.Empty){
			return result;
		}
		
		Debug.Log("RESULT " + str_result);
		
		if(str_result == button_spr[0].name){
			return 0;
		}
		if(str_result == button_spr[1].name){
			return 1;
		}
		if(str_result == button_spr[2].name){
			return 0;
		}
		MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
		
		
		return result;
	}
	
	/// <summary>
	/// Remembers the last logged seq so each change is logged once; -123 differs from every seq
	/// value used.
	/// </summary>
	private int m_StoreSeq = -123;
	
	void check_seq(){
		if ( m_StoreSeq != seq ) {
			Debug.Log( "check seq: " + seq );
			m_StoreSeq = seq;
		}
		if(input_delay > 0){
			input_delay -= 0.1f;	
			
			return;
		}
		
		bool	select_buy = false;
		bool	select_button = false;

		
		// 時間を更新
		MonoSingleton<TimeCtrl>.instance.Check_RealTime_GameCount();
		
		switch(seq){
			case	0:
				int	resuly_button = check_button();
				if(resuly_button == 0){
					
					// A nonzero RENSHOU count ends the prompt with a continue; zero sends the flow
					// to the purchase in seq 10.
					if(PlayerData.GetInstance().Get(CONSUMPTION.RENSHOU) != 0)
					{
						exit_flg = true;
						continue_result = true;
					}
					else
					{
				seq = 10;
				init_message = false;
					Debug.Log("*** コンティニュー ***");
					}

				}
				else if(resuly_button == 1){
					exit_flg = true;
					continue_result = false;
				}
				else{
					break;
				}
				break;
				
			case	1:	// コンティニューしないので終わり〜のダイアロガ
					resuly_button = check_button();
					if(resuly_button == 0){
						seq = 10;
					}
					else if(resuly_button == 1){
						exit_flg = true;
						continue_result = false;
					}
					else{
						break;
					}
					break;
				
			// Issues the purchase for store item 9 once, then moves to seq 20 to poll the store.
			case	10:	// コンティニュー金が足りない...ショップいくか!?ダイアロガ
			{
				string product_id = StoreData.ItemData[9].product_id;
				bool consume = StoreData.ItemData[9].consume;
				MonoSingleton<Stg2StoreMan>.instance.Purchase(product_id, consume);
				
				seq = 20;
					break;
			}
				
				
			case	20:	// ショップへ行って買い物して戻ってきた時
				// Polled each frame until the store stops waiting; IsResult then picks seq 30 on
				// success or seq 40 otherwise, and clears init_message so the new screen is shown.
				bool wait_store = MonoSingleton<Stg2StoreMan>.instance.IsWait();
				if (!wait_store)
				{
					select_button = true;
					
					Debug.Log("in 待ち");
					if(MonoSingleton<Stg2StoreMan>.instance.IsResult() == true){
						select_buy = true;
						
						Debug.Log("in 購入成功");
					}
					else{
						select_buy = false;
						
						Debug.Log("in 購入失敗");
					}
						
					Debug.Log("select_button: " + select_button);
					Debug.Log("select_buy: " + select_buy);
					
					if(select_button == true){
						if(select_buy == true){
							Debug.Log("in 購入成功の場合");
							
							seq = 30;	// コンティニューの表示にうつるところ
							init_message = false;

							MonoSingleton<IosStore>.instance.Init();
						}
						else {
							Debug.Log("in 購入キャンセルの場合");
							 
							seq = 40;	// コンティニューの買い物をやめた時
							init_message = false;
						}
					}
				}
				break;
			
			case	30:	// コンティニュー決定
				// In seq 30, the OK button (0) ends the prompt with a continue.
				resuly_button = check_button();
				if(resuly_button == 0){
					exit_flg = true;
					continue_result = true;
				}
				else{
					break;
				}
				break;
				
			case	40:	// コンティニューの買い物やめダイアロガ
				resuly_button = check_button();
				if(resuly_button == 0){
					// Leaving the failed-purchase screen returns to the first prompt, which is
					// rebuilt because init_message is cleared.
					seq = 0;
					init_message = false;
				}
				else{
					break;
				}
				break;
		}
		// Does nothing unless a state change above cleared init_message.
		set_message();
	}
	
	 //コンティニューの結果を返す
	  
	public bool get_continue_result(){
		return continue_result;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Once exit_flg is set, the sprites and this GameObject are destroyed in the same frame.
		if(exit_flg == true){
			DeleteObject();
			Destroy(gameObject);
		}
		else{
			UpdateTime();
			check_seq();
		}

	}
}
