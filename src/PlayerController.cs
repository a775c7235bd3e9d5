/*
 * Drives the player unit every frame. It reads touch, keyboard and on-screen button input, moves
 * and rolls the root transform inside play bounds, and makes the two option ships trail the root
 * along a ring buffer of recorded positions. The three ships, a lead and two options, are wrapped
 * in nested Ship objects. When both options are present, the fleet merges into one of three robot
 * children, and mainObject then points at that robot's weapon and life scripts. In robot form a
 * released long press spends a bomb to start a timed slash mode, which locks onto enemies and
 * damages them through the blade script. Boss appear and death sequences, continue and GUI drawing
 * all reuse the same shared state: state, mainObject, movedRoute and nextRoute.
 */
using UnityEngine;

public partial class PlayerController : MonoBehaviour
{
	//internal
	protected const float			MOVE_VELOCITY_LIMIT = 30.0f;
	/// <summary>
	/// Movement tuning per controller type. Awake copies one limit/ratio pair into
	/// moveVelocityLimit and moveRatio, and the limit caps per-frame displacement for the virtual
	/// pads. DrawGUI also reuses MOVE_VELOCITY_LIMIT as the 30-pixel knob offset.
	/// </summary>
	protected const float			MOVE_RATIO = 1.0f;
	protected const float			MOVE_VIRTUAL_00_VELOCITY_LIMIT = 0.75f;
	protected const float			MOVE_VIRTUAL_00_RATIO = 0.3f;
	protected const float			MOVE_VIRTUAL_01_VELOCITY_LIMIT = 0.75f;
	protected const float			MOVE_VIRTUAL_01_RATIO = 0.3f;
	protected const int				BOMB_MAX = 3;
	/// <summary>
	/// Sizes ship[] and the array returned by GetShipOrder. Index 0 is the lead ship and indices 1
	/// and 2 are the trailing options.
	/// </summary>
	protected const int				SHIP_NUM_MAX = 3;
	/// <summary>
	/// ChangeUnion merges into a robot only when optionNum equals this, meaning both option ships
	/// are flying.
	/// </summary>
	protected const int				OPTION_NUM_MAX = 2;
	protected const float			INVALID_TIME = 1.0f;

	//Private

	//ロボモード時のエフェクトノードのパス
	private string [] ROBO_EFFECT_NODE = new string []
	{
		"Player/3/robo_gge/robo_brg/anim_body/anim_head",
		"Player/3/robo_gge/robo_brg/anim_body/anim_hip",
		"Player/3/robo_gge/robo_brg/anim_body/anim_lshoulder/anim_lsthluster",
		"Player/3/robo_gge/robo_brg/anim_body/anim_lshoulder/anim_luarm",
		"Player/3/robo_gge/robo_brg/anim_body/anim_rshoulder/anim_rsthluster",
		"Player/3/robo_gge/robo_brg/anim_body/anim_rshoulder/anim_ruarm"
	};
	/// <summary>
	/// Seconds a slash mode lasts. TargetMove ends the mode once target_mode_time passes this, and
	/// GetSlashFrame counts down from it.
	/// </summary>
	private const float					SLASH_TIME_MAX	= 5f;
	private const string ROBO_EFFECT_NODE_PATH = "Player/3/robo_gge/robo_brg/anim_body/";
	//=========================================================================

	public GameObject					fadePrefab ;
	/// <summary>
	/// Indexed by CHILD. Slots 0-2 are the three ships and slots 3-5 the matching robots, so a
	/// robot's index is its ship's index plus ROBO_01. It must hold CHILD.MAX entries or the loop
	/// in Awake goes out of range.
	/// </summary>
	public GameObject[]					childObject;
	/// <summary>
	/// Per-child speed factor indexed by mainObject. Only the VERTUAL_00 branch of ParallelMove
	/// reads it.
	/// </summary>
	public float[]						charaMoveVelocity;
	protected float						moveVelocityLimit;
	protected float						moveRatio;
	protected float						invalidTime;
	protected bool						isInvalid;
	protected bool						isAttack;
	protected bool						isCharge;
	protected int						state;
	protected Vector3					move;
	protected CharacterController		controller;
	protected Transform					refTransform;
	/// <summary>
	/// Current roll in degrees. Each frame it eases toward a target and snaps to zero inside ±0.1.
	/// </summary>
	protected float						angleZ;//排他
	protected GameObject				changeFormationObject;
	protected int						m_SubWeaponType ;
	protected bool						isEventAttackStop;//排他
	/// <summary>
	/// Bombs left. AttackBomb and entering slash mode each spend one, and Awake and Continue reset
	/// it to 3.
	/// </summary>
	protected int						bombNum;//排他
	protected bool						isBombPlay;
	protected int						inputState ;							//入力状態
	protected int						inputTapCount;
	protected float						inputX;
	protected float						inputY;
	/// <summary>
	/// Anchor of the current touch in world x/z, stored as x/y. NORMAL mode moves this anchor every
	/// frame, so input becomes a per-frame drag delta.
	/// </summary>
	protected Vector2					inputTouchPoint;						//タッチした座標
	/// <summary>
	/// Raw screen position where the current touch began. The virtual pads measure their stick
	/// offset from it, and DrawGUI draws the pad there.
	/// </summary>
	protected Vector2					inputVirtualPoint;						//仮想的に作る座標
	protected Texture					[]inputTexture;
	protected int						inputControllerType;//設定の入力方法
	protected Camera                    mainCamera;                             //メインカメラ
	/// <summary>
	/// Finger that owns the current anchor. A touch with a different finger ID re-anchors in
	/// InputUpdate.
	/// </summary>
	protected int                       fingerId;                               //指ID
	protected GameObject				changeFormationPrefab;

	protected Player_Blade				refPlayer_Blade ;						//ブレードスクリプト
	/// <summary>
	/// ship[0] is the lead, and ship[1] and ship[2] follow it. EarnOption can swap the two
	/// followers.
	/// </summary>
	protected Ship[]					ship;
	/// <summary>
	/// CHILD index of the active body. In ship form it is the lead ship's type; in robot form it is
	/// that type plus ROBO_01. It indexes childObject, childGunScripts and charaMoveVelocity.
	/// </summary>
	protected int						mainObject;
	protected PlayerGun[]				childGunScripts;
	/// <summary>
	/// Ring buffer of recent root positions, 2*optionScriptFrame+1 slots long. Ship i reads the
	/// entry i*optionScriptFrame slots behind nextRoute.
	/// </summary>
	protected Vector3[]					movedRoute;
	/// <summary>
	/// Slot in movedRoute that is written next. It advances only on frames that have movement
	/// input.
	/// </summary>
	protected int						nextRoute;
	protected int						optionNum;
	protected GameObject				chargeObject;
	protected bool						m_IsTutorial ;							//チュートリアルでスローする必要があるため、止める

	/// <summary>
	/// Yaw in degrees, applied before the roll in ParallelMove. DirectChange sets it from the UI
	/// direction.
	/// </summary>
	public float						m_direction ;

	// ブレードモード移行前のステートなど保存用
	bool								m_target_move_flg ;						//ターゲットモード
	/// <summary>
	/// Set once the current locked target has been hit, so each 0.2-second lock cycle damages that
	/// target only once.
	/// </summary>
	bool								m_target_attack_flg ;					//ターゲットモードでの攻撃済フラグ
	GameObject							m_target_obj;							//ターゲットモードでロックオンしたオブジェクト
	float								target_mode_time;						//ターゲットモードの継続時間
	/// <summary>
	/// Time spent in the current lock cycle. Zero means a new cycle is starting and a target must
	/// be fetched.
	/// </summary>
	float								target_lock_time;						//ターゲットモードの長押し判定
	/// <summary>
	/// Cooldown after a double-click transform. While it is positive, double-clicks are not
	/// checked.
	/// </summary>
	float								DoubleClickDelay;						//ダブルクリックの判定用に時間を繰り込む
	float								aura_time;
	bool								aura_flg;
	int									aura_num;
	GameObject							aura_object ;
//
	public int							optionScriptFrame = 5;

	//=========================================================================
	//- プロパティ
	//=========================================================================
	public bool IsTutorial {
		// Setting true freezes Update and also stops firing through StopAttack. Setting false
		// turns the gun flag back on.
		set {
			m_IsTutorial = value ;
			StopAttack( value ) ;									//チュートリアル時攻撃も止める
		}
	}

	//=========================================================================
	//- publicメソッド
	//=========================================================================
	//プレイヤー制御を止める
	public void StopAttack(bool _stop)
	{
		// Both flags are written together. While isEventAttackStop is set, SendAttackMessage and
		// InputButtonUpdate ignore isAttack.
		isAttack = !_stop ;
		isEventAttackStop = _stop ;
		childGunScripts[mainObject].SetAttackFlag(!_stop);
	}

	public bool getStatus()
	{
		// True only in ship form; robot form returns false.
		if( state == (int) STATE.SHIP ){
			return true ;
		}
		return false ;
	}
	//スラッシュモード中かどうか
	public bool getSlashMode()
	{
		return m_target_move_flg ;
	}
	//スラッシュモードの終了
	public void ClearSlashMode()
	{
		// Ends slash mode without the closing sound or motion reset that ResetTargetMove performs.
		// It leaves the life controller's isEventInvalid as it is.
		m_target_move_flg = false ;
		target_mode_time = 0.0f ;
		refPlayer_Blade.ListClear() ;
		Aura_Delete();
		childGunScripts[mainObject].SwordTrailRenderer(false);
		ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_CHARGE , false ) ;
	}

	public int getBomNum()
	{
		return bombNum;
	}

	//Prefab
    private void Awake()
    {


        // The setup order matters. Gun scripts are cached and every child is deactivated before
        // the ships reactivate the ones in use. movedRoute must exist before StartPosition runs,
        // and ship[0] must be set up before ChangeWeapon_Type.
        GameManager.is_PlayerMode_Robo = false;

		//Chargeエフェクト
        changeFormationPrefab = (GameObject)Resources.Load("Prefab/PlayerChangeFormation");

        // BrightBlade用
        GameObject BrightObj = GameObject.Find( "Player" ) ;
            // The blade script used for slash-mode targeting is taken from the scene object named
            // Player.
            refPlayer_Blade = (Player_Blade)BrightObj.GetComponent( "Player_Blade" ) ;
        ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_BOM , false ) ;

		//入力
		inputTexture = new Texture[2];
		inputTexture[ 0 ] = (Texture)Resources.Load("True/VPad/v_pad_00");
		inputTexture[ 1 ] = (Texture)Resources.Load("True/VPad/v_pad_01");
		inputControllerType = GameManager.GetControllerType();

		// Picks the speed limit/ratio pair for the configured controller. Any other value leaves
		// both fields at 0.
		if(inputControllerType == (int)CONTROLLER.NORMAL){
			moveVelocityLimit	= MOVE_VELOCITY_LIMIT;
			moveRatio			= MOVE_RATIO;
		}else if(inputControllerType == (int)CONTROLLER.VERTUAL_00){
			moveVelocityLimit	= MOVE_VIRTUAL_00_VELOCITY_LIMIT;
			moveRatio			= MOVE_VIRTUAL_00_RATIO;
		}else if(inputControllerType == (int)CONTROLLER.VERTUAL_01){
			moveVelocityLimit	= MOVE_VIRTUAL_01_VELOCITY_LIMIT;
			moveRatio			= MOVE_VIRTUAL_01_RATIO;
		}

		//コンポーネント参照
		refTransform			= transform;

		//須トランスフォームの参照
		childGunScripts			= new PlayerGun[(int)CHILD.MAX];
		// Caches each child's gun and switches every child off. Ship.Init below turns the ships in
		// use back on, so robot children stay inactive until ChangeUnion.
		for(int i = 0;i < (int)CHILD.MAX;++i){
			childGunScripts[i] = (PlayerGun)childObject[i].GetComponent("PlayerGun");
			childObject[i].SetActiveRecursively(false);
		}

		//艦の初期化
		ship = new Ship[SHIP_NUM_MAX];
		for(int i = 0;i < SHIP_NUM_MAX;++i){
			ship[i] = new Ship();
		}

		//スクリプトフレームの設定/オプションの2フレーム遅れ/本体の2フレーム遅れ
		int movedRouteNum = 2 * optionScriptFrame + 1;
		movedRoute = new Vector3[movedRouteNum];
		Vector3 refPosition = refTransform.position;
		for(int i = 0;i < movedRouteNum;++i){
			movedRoute[i] = refPosition;
		}

		//艦の配置
		int[] shipOrder = GameManager.GetShipOrder();
		state = (int)STATE.SHIP;
		// The first entry of the saved order becomes the lead. Each other entry becomes an option
		// only if its pilot still has life; otherwise its object is hidden and optionNum does not
		// count it.
		mainObject = shipOrder[0];
		ship[0].Init(mainObject, childObject[mainObject]);
		ship[0].SetMainShip();
		optionNum = 0;
		for(int i = 1;i < SHIP_NUM_MAX;++i){
			int type = shipOrder[i];
			ship[i].Init(type, childObject[type]);
			if(GameManager.GetPlayerLife(shipOrder[i]) > 0){
				ship[i].SetOptionShip(ship[0].GetGunScript());
				optionNum++;
			}else{
				childObject[type].SetActiveRecursively(false);
			}
		}

		//テスト用ボムの数
		bombNum				= 3;

		//初期位置
		StartPosition();

		//メインカメラ
		mainCamera			= Camera.main;

		//サブクラス用コールバック
		EachAwake();


		// The saved weapon selection serves as the index into ChangeWeapon_Type's table and also
		// selects the material.
		int gun_type = PlayerData.GetInstance().Get( (int)PlayerData.TYPE.SELECT_WEAPON ) ;
		ChangeWeapon_Type( gun_type );
		chanage_material( gun_type ) ;
		m_SubWeaponType = gun_type ;

		Aura_Init();

		m_IsTutorial = false ;
	}


	//サブクラス用コールバック
	protected virtual void EachAwake()
	{
	}


	//- Update Player
	private void Update()
	{
		//チュートリアルで進行止めているときは動かさない
		if( m_IsTutorial ){
			// During the tutorial pause nothing updates, including input.
			return ;
		}

		//ゲーム中のみ機能
		if ( GameManager.GetSceneState() != SceneState.PLAY) {
			return;
		}

		// Reset every frame and set back to true below only while in robot form, so other code
		// always sees the current form.
		GameManager.is_PlayerMode_Robo = false;

		//姿(パワーアップ時等)一時保存
		if(state == (int)STATE.ROBO)
		{
			// Robot form reverts to ships when its pilot's life reaches zero. This check runs
			// before the transform check, so a dead robot still ends.
			RoboDeath();
			GameManager.is_PlayerMode_Robo = true;
		}

		//Change中の場合動かさない
		if(changeFormationObject != null)
		{
			// While the formation-change effect object exists, movement, input and the ship death
			// check all wait.
			return;
		}

		//リストの形に保存姿による死亡状態を追加

		if(state == (int)STATE.SHIP){
			ShipDeath();
		}

		//=================================================
		//debug
		//=================================================
		//D
		if(Input.GetKeyDown(KeyCode.D)){
			// Debug keys: D opens a test dialog, S queues a power-up, X fires a bomb and Z toggles
			// the form. D and S also act as movement keys below.
			GameObject dialog_ob = Instantiate(	Resources.Load( "material/prefab/DialogWindow" ) ) as GameObject ; 
			dialog_window	dialog	= (dialog_window)dialog_ob.GetComponent("dialog_window") ;
			dialog.SetMessage( "MESSAGE_TEST1_0" ) ;
		}
		//S
		if(Input.GetKeyDown(KeyCode.S)){
			EarnPowerupItem((int)PlayerData.WEAPON_TYPE.STRONG_VULCAN ,3);
		}
		//X
		if( Input.GetKeyDown( KeyCode.X ) ){
			AttackBomb();
		}
		//Z
		if(Input.GetKeyDown(KeyCode.Z)){
			ChangeUnion();
		}
		//=================================================

		//初期化
		inputX = inputY = 0.0f;
		isAttack = false;
		isAttack = true;
		if( GameManager.CAPTURE_FLG ){
            isAttack = false;
		}

		//入力
		InputUpdate();

		//キーボードから
		if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)){
			inputY = 0.5f;
		}
		if(Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow
		)){
			inputY = -0.5f;
		}
		if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)){
			inputX = -0.5f;
		}
		if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)){
			inputX = 0.5f;
		}
		//Enter
		if(Input.GetKeyDown(KeyCode.Return)){
			ChangeUnion();
		}

		//移動/攻撃
		if( !GameManager.IsPlayerDeath() ){
			// Ships move, trail and fire only while the player is alive. The trail update must
			// follow ParallelMove so that it records this frame's new position.
			ParallelMove();
			OptionScriptMove();
			SendAttackMessage();
		}
	}
	
	//攻撃情報を発射しているオプションに送る
	protected virtual void SendAttackMessage()
	{
		//ゾロ目中
		if(childObject[mainObject].active){
			//アタックフラグを立てる
			if( isEventAttackStop ){
				// While the event stop is set, firing stays off even when touch input has set
				// isAttack.
				childGunScripts[mainObject].SetAttackFlag(false);
			}
			else{
				childGunScripts[mainObject].SetAttackFlag(isAttack);
			}
		}
	}

	//オプションスクリプト
	protected void OptionScriptMove()
	{
		//記録
		movedRoute[nextRoute] = refTransform.position;
		
		//参照(はみ出す分は野晒し)
		int endPoint = 1 + optionNum;
		// Only ship form positions the followers, and endPoint covers the lead plus the live
		// options. Example with 11 slots and nextRoute at 2: ship 1 reads slot 2-5+11=8, and ship
		// 2 reads slot 2-10+11=3.
		if(state == (int)STATE.SHIP){
			for(int i = 0;i < endPoint;++i){
				int tempRoute = nextRoute - (i * optionScriptFrame);
				if(tempRoute < 0){
					tempRoute += movedRoute.Length;
				}
				ship[i].SetPosition( ref movedRoute[tempRoute] );
			}
		}
		//停止
		if((inputX == 0.0f && inputY == 0.0f) || Time.timeScale == 0)
			return; 
		
		//次フレーム記録
		nextRoute++;
		// Without input, or while time is frozen, the index stays put, so the followers keep their
		// spacing instead of collapsing onto the lead.
		if(nextRoute >= movedRoute.Length){
			nextRoute = 0;
		}
	}

	//理屈はよくわからないですが
	//360/2πをかけると、canvas側の回転方向に变换できます

	void DirectChange()
	{
		// Converts the UI's direction from radians to degrees, for the yaw in ParallelMove.
		m_direction = ngui_interface.player_getDirection() * Mathf.Rad2Deg ;
	}


	//※毎フレーム計算するのは、処理が重いので専用処理か
	public int GetSlashFrame()
	{
		// Remaining slash time as a percentage. At 1.25 s out of 5, this gives (1 - 0.25) * 100 =
		// 75.
		float now_time = (1.0f - target_mode_time / SLASH_TIME_MAX ) ;
		now_time *= 100 ;
		return (int)now_time;
	}


	//============
	//- TARGET MODE OFF/ON 中の処理
	//============
	// ターゲットモードオン
	void SetTargetMove()
	{
        // Entering slash mode costs one bomb. The call is ignored when no bombs are left or the
        // mode is already running.
        if (bombNum <= 0)
        {
            return;
        }
        if (m_target_move_flg)
        {
            return;
        }

        inputState = -1;


        bombNum--;

		//スラッシュモードの始まり
		refPlayer_Blade.WakeUp( childObject[mainObject] ) ;
		// Resets both timers, so TargetMove's first call starts a lock cycle and fetches a target.
		m_target_move_flg = true ;
		m_target_attack_flg = false ;
		m_target_obj	= null ;
		target_mode_time = 0.0f ;
		target_lock_time = 0.0f ;
		MySound.Play( MySound.SOUND_LIST.SE_SLASH_START , MySound.SOUND_MENU.ONCE ) ;

		ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_CHARGE , true ) ;

		Aura_WakeUp();									//オーラが出現
		// Makes the robot invulnerable for the whole mode through the life controller on
		// childObject[3], the ROBO_01 slot. ResetTargetMove clears this flag again.
		PlayerLifeController PlayerLifeConSp = (PlayerLifeController)childObject[3].GetComponent( "PlayerLifeController" ) ;
		PlayerLifeConSp.isEventInvalid = true ;
	}


	// ターゲットモードオフ
	public void ResetTargetMove()
	{
		//スラッシュモードの終わり
		if( m_target_move_flg ){
			// Acts only while slash mode is on, so repeated calls do nothing.
			refPlayer_Blade.ListClear() ;

			//スラッシュモード
			m_target_move_flg = false ;
			MySound.Play( MySound.SOUND_LIST.SE_SLASH_START , MySound.SOUND_MENU.ONCE ) ;

			childGunScripts[mainObject].SwordTrailRenderer(false);

			ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_CHARGE , false ) ;

			childGunScripts[mainObject].MotionReset();
			Aura_Delete();


			PlayerLifeController PlayerLifeConSp = (PlayerLifeController)childObject[3].GetComponent( "PlayerLifeController" ) ;
			PlayerLifeConSp.isEventInvalid = false ;
		}
	}


	//ターゲットモードの処理
	bool TargetMove()
	{
		// Each call advances two clocks: the timer for the whole mode and a 0.2-second lock cycle.
		// A cycle picks a target on its first frame and strikes it once. When the cycle expires,
		// it re-wakes the blade and resets, so the next cycle can pick a new target.
		bool	ret = true ;

		//内部タイマーを進め
		target_mode_time += Time.deltaTime ;

		//一定時間が経過したら終了
		if( target_mode_time > SLASH_TIME_MAX ){
			ResetTargetMove() ;
			MySound.Play( MySound.SOUND_LIST.SE_SLASH_START , MySound.SOUND_MENU.ONCE ) ;
			return ret ;
		}

		//長押し初回ならば、ブレード始動、敵ターゲット検出
		if( target_lock_time == 0.0f ){
			// target_lock_time is zero only at the start of a cycle, so the trail is enabled and a
			// target is fetched once per cycle.
			childGunScripts[mainObject].SwordTrailRenderer(true);
			m_target_obj = refPlayer_Blade.get_TargetEnemy() ;
		}


		//長押し判定
		target_lock_time += Time.deltaTime ;

		//長押し判定時間が経過したら、スラッシュモードの終了
		if( target_lock_time > 0.2f ){
			// The cycle is over: the blade is re-woken and the hit flag cleared, so the next call
			// fetches a new target.
			refPlayer_Blade.WakeUp( childObject[mainObject] ) ;
			target_lock_time = 0.0f ;
			m_target_attack_flg = false ;
			childGunScripts[mainObject].SwordTrailRenderer(false);
			return ret ;
		}

		//ターゲットが存在しない場合は終了
		if( m_target_obj == null ){
			// No enemy was found this cycle, so nothing happens until the next one.
			return ret ;
		}

		Vector3	pos = m_target_obj.transform.position ;
		//ターゲットがまだ攻撃を受けていない場合だけ
		if( !m_target_attack_flg ){
			//ターゲットを攻撃
			childGunScripts[mainObject].AttackBomb();

			m_target_attack_flg = true;
			GameObject slash_eff_ob = Instantiate(	Resources.Load( "Prefab/Effect/Eff_SlashHit" ) ) as GameObject ; 
			Eff_SlashHit	slash_eff	= (Eff_SlashHit)slash_eff_ob.GetComponent("Eff_SlashHit") ;
			MySound.Play( MySound.SOUND_LIST.SE_SWING , MySound.SOUND_MENU.ONCE ) ;

			pos = m_target_obj.transform.position ;
            // The hit effect is placed at the target's x, with y flattened to 0 and z moved 10
            // units toward negative z.
            pos.y = 0 ;
			pos.z -= 10.0f ;
			slash_eff.SetPos( pos ) ;

			//剣のダメージ計算/リキャストリストを消すと、次のダメージ受け付ける
			int slash_damage = 150 ;
			// Damage is 150 plus 600 per SKIL_06 level. At level 2 that is 150 + 1200 = 1350, sent
			// to the target's AddDamage handler.
			slash_damage += PlayerData.GetInstance().Get( (int)PlayerData.TYPE.SKIL_06 ) * 600 ;
			m_target_obj.SendMessage("AddDamage" , slash_damage ) ;

			childGunScripts[mainObject].SwordTrailRenderer(true);
         }
 
		return ret ;
	}





	//移動
	private void ParallelMove()
	{

		// The aura is hidden on every call and shown again by Aura_Update only while slash mode is
		// on, so it cannot linger after the mode ends.
		Aura_Off();

		//ブレードモード中
		if( m_target_move_flg ){
			Aura_Update();
			//ブレードモード中は、銃と移動を無効化.ターゲットモードの処理実行
			isAttack = false ;
			if( !TargetMove() ){
				return ;
			};
		}

		//移動
		move = new Vector3(inputX, 0.0f, inputY);
		Vector3 position = refTransform.position;
		float rollRatio = 50.0f;

		//バーチャル
		if(inputControllerType == (int)CONTROLLER.VERTUAL_00){
			// VERTUAL_00 scales the stick offset by 10 and by the character's speed, then caps its
			// length. An offset of 0.5 with speed 1 gives 5, which is cut to 0.75.
			move *= 10.0f * charaMoveVelocity[ mainObject ] ;
			if(move.magnitude > moveVelocityLimit){
				move.Normalize();
				move *= moveVelocityLimit;
			}
		}else if(inputControllerType == (int)CONTROLLER.VERTUAL_01){
			// VERTUAL_01 uses only the direction, so any stick offset moves exactly
			// moveVelocityLimit. A zero offset stays zero, because Unity normalises a near-zero
			// vector to zero.
			move.Normalize();
			move *= moveVelocityLimit;
		}else{
			// NORMAL applies the raw per-frame drag delta with no cap.
			rollRatio = 50.0f;
		}
		
		position += move;

		//切り捨て
		float boundaryBottomV = -2.3f;
		float boundaryBottomH = 0.0f;
		float boundaryTopH = 1.4f;
		float boundaryTopV = -1.4f;
		// Robot forms use different bounds for each robot. These numbers go to
		// Hit.HitTapScreenOutAdjust, which receives position by reference before it is applied.
		if(state == (int)STATE.ROBO){
			boundaryBottomV = -2.0f;
			boundaryBottomH = 0.0f;
			if(mainObject == (int)CHILD.ROBO_01){
				boundaryTopH = 3.4f;
				boundaryTopV = -3.4f;
			}else if(mainObject == (int)CHILD.ROBO_02){
				boundaryTopH = 2.7f;
				boundaryTopV = -2.7f;
			}else if(mainObject == (int)CHILD.ROBO_03){
				boundaryTopH = 2.4f;
				boundaryTopV = -2.4f;
			}
		}
		Hit.HitTapScreenOutAdjust(ref position, boundaryBottomV, boundaryBottomH, boundaryTopH, boundaryTopV);

		//座標反映
		refTransform.position = position;

		//傾き
		float state_angle_rate = 1.0f;										//姿によってロールの速度を変える。ショット中はしょぼくなりすぎない。
		if(state == (int)STATE.SHIP){
			state_angle_rate = 2.0f;										//艦形態
		}
		// The roll target is proportional to sideways movement and doubled in ship form, so move.x
		// of 0.75 gives -75 degrees for ships. angleZ then closes a tenth of the gap per call, so
		// the first step from 0 is -7.5.
		float targetAngleZ = -move.x * (rollRatio*state_angle_rate);
		angleZ += (targetAngleZ - angleZ) / 10.0f;
		if(-0.1f < angleZ && angleZ < 0.1f){
			angleZ = 0.0f;

		}


		// The yaw from m_direction is applied first, then the roll about the forward axis.
		refTransform.rotation = Quaternion.AngleAxis(m_direction,Vector3.up) * Quaternion.AngleAxis(angleZ, Vector3.forward);
	}

	//入力
	protected virtual void InputUpdate()
	{
		// Runs only when MyInput.GetTouch(1) reports a touch, and it always reads data from touch
		// index 0.
		if(MyInput.GetTouch(1))
		{
			Touch touch = MyInput.GetTouchData(0).touch;
			// A new finger or a Began phase re-anchors the touch. The virtual anchor keeps screen
			// pixels, while the touch anchor is projected onto the world plane with the camera
			// height as depth, keeping x and z.
			if(fingerId != touch.fingerId || touch.phase == TouchPhase.Began) {			//初回は時系列を初期化しておく
				inputVirtualPoint = inputTouchPoint = MyInput.GetTouchPos(0);
				
				//画面座標系をゲーム画面系に変更
				Vector3 screenPoint = new Vector3( inputTouchPoint.x, inputTouchPoint.y, mainCamera.transform.position.y ) ;
				screenPoint = mainCamera.ScreenToWorldPoint( screenPoint ) ;
				//画面タップの座標変換
            	inputTouchPoint.x = screenPoint.x ;
            	inputTouchPoint.y = screenPoint.z ;

				fingerId = touch.fingerId;
			}
			// A Began frame only sets the anchor, and movement comes from later phases. A Canceled
			// phase produces no input.
			if(touch.phase != TouchPhase.Began && touch.phase != TouchPhase.Canceled) {	//Move
				Vector2 currentPoint = MyInput.GetTouchPos(0);
				//画面タップの座標変換
				if(inputControllerType == (int)CONTROLLER.NORMAL){
					//画面座標系をゲーム画面系に変更
					Vector3 screenPoint = new Vector3( currentPoint.x, currentPoint.y, mainCamera.transform.position.y ) ;
					screenPoint = mainCamera.ScreenToWorldPoint( screenPoint ) ;

					//画面タップの座標変換
            		currentPoint.x = screenPoint.x ;
            		currentPoint.y = screenPoint.z ;
					// NORMAL mode takes the delta since the last frame in world units, then moves
					// the anchor to the current point, so dragging moves the player one to one.
					inputX = currentPoint.x - inputTouchPoint.x;
					inputY = currentPoint.y - inputTouchPoint.y;
					inputTouchPoint = currentPoint;
				}else{
					// Virtual pads take the offset in screen pixels from the fixed start point, so
					// the touch acts like a stick.
					inputX = currentPoint.x - inputVirtualPoint.x;
					inputY = currentPoint.y - inputVirtualPoint.y;
				}
				isAttack = true;
			}
		}
	}

	//チャージ
	public void ChangeWeapon()
	{
		// Toggles charge and forwards the change to the active body. When charge is on,
		// ChangeUnion calls this first, so the form always changes uncharged.
		isCharge = !isCharge;
		if(childObject[mainObject].active){
			childObject[mainObject].SendMessage("ChangeWeapon");
		}
		MySound.Play( MySound.SOUND_LIST.SE_CHANGE , MySound.SOUND_MENU.ONCE ) ;
		inputState = 0;
	}

	//Roboへと変形
	public virtual void ChangeUnion()
	{
		inputState = -1;
		
		// Changing from ship to robot needs both options. The lead's weapons are reset and
		// mainObject becomes the lead's type plus ROBO_01 (type 1 gives index 4). The robot then
		// wakes with fresh life, and the three ship children are switched off.
		if(state == (int)STATE.SHIP){
			//艦形態から合体へ
			if(optionNum != OPTION_NUM_MAX) {
				return;
			}
			
			//チャージ解除
			if(isCharge){
				ChangeWeapon();
			}
			
			//前に機体の武器をすべて初期化しておく
			ship[0].InitWeapon();
			//切り替え
			int childType = ship[0].GetChildType();
			mainObject = childType + (int)CHILD.ROBO_01;
			childObject[mainObject].SetActiveRecursively(true);
			childObject[mainObject].SendMessage("PlayerLifeControllerInit");
			childObject[0].SetActiveRecursively(false);
			childObject[1].SetActiveRecursively(false);
			childObject[2].SetActiveRecursively(false);
			state = (int)STATE.ROBO;

			//エフェクト
			RequestChangeEffect();
			MySound.Play( MySound.SOUND_LIST.SE_UNION , MySound.SOUND_MENU.CREATE_ONCE ) ;
		}else{
			//ロボ形態から艦へ
			
			//チャージ解除
			if(isCharge){
				ChangeWeapon();
			}
			// Changing from robot to ship brings the ship children back and puts the robot to
			// sleep. mainObject drops back by ROBO_01, and OptionScriptMove places the followers
			// at once from the recorded route.
			childObject[0].SetActiveRecursively(true);
			childObject[1].SetActiveRecursively(true);
			childObject[2].SetActiveRecursively(true);
			childObject[mainObject].SetActiveRecursively(false);
			mainObject -= (int)CHILD.ROBO_01;
			childObject[mainObject].SendMessage("PlayerLifeControllerInit");
			state = (int)STATE.SHIP;
			OptionScriptMove();

			//エフェクト
			RequestChangeEffect();
			MySound.Play( MySound.SOUND_LIST.SE_UNION , MySound.SOUND_MENU.CREATE_ONCE ) ;
		}


		//火炎放射
		if(m_SubWeaponType == 4)
		{
			// For these two weapon types, every object tagged Attack is destroyed when the form
			// changes.
			GameObject[] attackObjects = GameObject.FindGameObjectsWithTag("Attack");
			
			foreach(GameObject weapon in attackObjects)
			{
				if(weapon != null)
					Destroy(weapon);
			}
		}
		//超スマッシュ
		if(m_SubWeaponType == 13)
		{
			GameObject[] attackObjects = GameObject.FindGameObjectsWithTag("Attack");
			
			foreach(GameObject weapon in attackObjects)
			{
				if(weapon != null)
					Destroy(weapon);
			}
		}
	}
	
	//プレイヤーのシュート判定
	public bool AbsorbAttack()
	{
		// Asks the active body's gun whether it absorbs a shot.
		return ( (PlayerGun)childObject[ mainObject ].GetComponent("PlayerGun")).AbsorbAttack();
	}
	
	
	//状態
	public int GetState()
	{
		return state;
	}
	
	//charge状態を調べる
	public bool IsCharge(string typeName)
	{
		//ロボの弾種類と同じなら
		if(isCharge && mainObject == int.Parse(typeName))
		{
			// typeName must be an integer string, since int.Parse throws on anything else. The
			// result is true only while charged and when that number equals mainObject.
			return true;
		}
		return false;
	}
	
	//アイテム獲得
	public void EarnItem(Item.ITEM_TYPE item)
	{
		// Only the three option items are handled. Any other item logs an error and is ignored.
		switch(item)
		{
		case Item.ITEM_TYPE.OPTION00:
			EarnOption(0);
			break;
		case Item.ITEM_TYPE.OPTION01:
			EarnOption(1);
			break;
		case Item.ITEM_TYPE.OPTION02:
			EarnOption(2);
			break;
		default:
			Debug.LogError("Item番号: " + (int)item + "使えません");
			break;
		}
	}
	
	//武器獲得
	public virtual void ChangeWeapon_Type( int type )
	{
		m_SubWeaponType = type ;

		// Maps the selection index to a gun type, and an index outside 0-17 throws. Only the lead
		// ship and the ROBO_01 gun receive the new weapon.
		int[]	table = { 
			0 , 9 , 2 ,
			4 , 6 ,
			1 ,
			5 , 3 , 10 , 11 ,
			12 , 7 , 13 ,
			14 , 15 , 16 , 17 , 18 ,
		};

		ship[0].InitWeapon();
		ship[0].ChangeWeapon( table[ type ] );
		childGunScripts[(int)CHILD.ROBO_01].ChangeWeapon( table[ type ] );
	}

	//先発ゲット処理
	public void EarnPowerupItem( int type , int level )
	{
		// Passes the power-up to PlayerData's drop box; nothing is equipped here.
		PlayerData.GetInstance().weapon_dropbox_Contents_Set( type , level ) ;
	}


	//オプションドローン
	protected void EarnOption(int option)
	{
		// Options cannot join in robot form, and a child that is already active is not added
		// twice.
		if(state == (int)STATE.ROBO){
			return;
		}
		if(childObject[option].active){
			return;
		}
		
		//艦隊システム
		for(int i = 1;i < (int)SHIP_NUM_MAX;++i){
			// Re-initialises the slot holding that ship as an option. If it landed in slot 2 while
			// slot 1 is inactive, the two slots swap, so the new option trails one step behind
			// instead of two.
			if(ship[i].GetChildType() == option){
				ship[i].Init(option, childObject[option]);
				ship[i].SetOptionShip(ship[0].GetGunScript());
				if(	i == 2 && 
					!ship[1].GetActive())
				{
					Ship temp = ship[1];
					ship[1] = ship[2];
					ship[2] = temp;
				}
			}
		}
		
		optionNum++;

		//ライフ0の場合は復活
		if(GameManager.GetPlayerLife(option) <= 0){
			// A pilot whose life is at zero or below is revived with the base life plus the
			// LIFE_UP bonus.
			GameManager.AddPlayerLife(option, (GameManager.PLAYER_LIFE_INIT+PlayerData.GetInstance().Get((int)PlayerData.TYPE.LIFE_UP)));
		} 
		
		//移動
		OptionScriptMove();
	}
	
	//コンティニュー
	public virtual void Continue()
	{
		// Continue hands control back to the lead ship's type, refills its life and bombs, and
		// turns firing on for all three ships.
		mainObject = ship[0].GetChildType();
		GameManager.AddPlayerLife(ship[0].GetChildType(), (GameManager.PLAYER_LIFE_INIT + PlayerData.GetInstance().Get((int)PlayerData.TYPE.LIFE_UP)));
		childObject[mainObject].SetActiveRecursively(true);
		for(int i = 0;i < SHIP_NUM_MAX;++i){
			ship[i].SetAttackFlag(true);
		}
		bombNum = 3;

		//タップ座標再認識
		if(MyInput.GetTouch(1))
		{
			// Re-anchors to any finger already on screen, so the first move after continuing is
			// measured from where that finger is now.
			inputTouchPoint = MyInput.GetTouchPos(0);
			Vector3 screenPoint = new Vector3( inputTouchPoint.x, inputTouchPoint.y, mainCamera.transform.position.y ) ;
			screenPoint = mainCamera.ScreenToWorldPoint( screenPoint ) ;
			//画面タップの座標変換
           	inputTouchPoint.x = screenPoint.x ;
           	inputTouchPoint.y = screenPoint.z ;
			Touch touch = MyInput.GetTouchData(0).touch;
			fingerId = touch.fingerId;
		}

		//見た目回復
		for(int i = 0;i < (int)CHILD.MAX;++i)
		{
			// Re-enables the renderers of the three ship children only; robot children are
			// skipped.
			if(i < (int)CHILD.ROBO_01){
				childObject[i].GetComponent<Renderer>().enabled= true;
			}
		}
	}

	//タウント用のゲッター
	public virtual PlayerGun	GetGunScript()
	{
		return ship[ 0 ].GetGunScript() ;
	}

	//ゲームオーバー判定
	public void ShipDeath()
	{
		// Game-over check for ship form. When the lead's pilot life is exactly 0 and its object is
		// still active, the lead is hidden, and every ship's weapons are reset and stopped.
		int childType = ship[0].GetChildType();
		if(GameManager.GetPlayerLife(childType) == 0 && childObject[childType].activeSelf){
			childObject[childType].SetActiveRecursively(false);
			for(int i = 0;i < SHIP_NUM_MAX;++i){
				ship[i].InitWeapon();
				ship[i].SetAttackFlag(false);
			}
		}
	}
	
	//メインオブジェクトの識別番号を返す
	public int GetMainType()
	{
		return mainObject;
	}
	
	//オプションの順番を返す
	public int[] GetShipOrder()
	{
		// Reports ship types in trail order, which can differ from the saved order after an
		// EarnOption swap.
		int[] order = new int[SHIP_NUM_MAX];
		for(int i = 0;i < SHIP_NUM_MAX;++i){
			order[i] = ship[i].GetChildType();
		}
		return order;
	}
	
	//ロボ中の死亡状態
	protected void RoboDeath()
	{
		// mainObject % ROBO_01 recovers the ship index under a robot, so ROBO_02 (index 4) gives
		// 1. ChangeUnion reverts to ships first, so the object hidden afterwards is that ship.
		if(GameManager.GetPlayerLife(mainObject % (int)CHILD.ROBO_01) == 0)
		{
			ChangeUnion();
			childObject[mainObject].SetActiveRecursively(false);
		}
	}
	
	//変体系の効果
	protected void RequestChangeEffect()
	{
  		// A white fade lasting 0.1 s covers the form change.
  		GameObject fade = (GameObject)GameObject.Instantiate( fadePrefab ) ;
 		FadePrefab fadePrefab1 = (FadePrefab)fade.GetComponent( "FadePrefab" ) ;
			fadePrefab1.SetFadeColor( 1.0f , 1.0f , 1.0f ) ;
			fadePrefab1.FadeRequest( EnumFade.FADE_IN , 0.1f ) ;
	}
	//チャージのパーセントを返す
	public int GetChargePercent()
	{
		return childGunScripts[mainObject].GetChargePercent();
	}
	
	//GUI表示
	public virtual void DrawGUI()
	{
		//ゲームオーバー時は表示しない
		if ( !GameManager.GetGameActive() ) {
			// On game over, the bomb counter and the F button are hidden and nothing else is
			// drawn.
			ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_BOM , false ) ;
			ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_BUTTON_F , false ) ;
			return;
		}

		//一時停止中は表示しない
		if(!enabled){
			ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_BOM , false ) ;
			ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_BUTTON_F , false ) ;
			return;
		}

		//合体時なら表示
		if(state == (int)STATE.ROBO){
			// Robot form shows the bomb counter. Ship form shows the F button instead and reports
			// 0 bombs.
			ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_BOM , true ) ;
			ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_BUTTON_F , false ) ;
			ngui_interface.update_bom_num( bombNum ) ;
		}else{
			ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_BOM , false ) ;
			ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_BUTTON_F , true ) ;
			ngui_interface.update_bom_num( 0 ) ;
		}
		

		//武器エフェクト
		childGunScripts[mainObject].DrawGUI();

		//バーチャルパッド表示
		if(inputControllerType == (int)CONTROLLER.NORMAL){
			// The virtual pad is drawn only for the two virtual controller types.
			return;
		}
		
		//ボタンの表示
		if(isAttack){
			float mWidth = inputTexture[0].width;
			float mHeight = inputTexture[0].height;
			float mPosX = inputVirtualPoint.x - mWidth * 0.5f;
			// GUI y runs downward, so the screen-space anchor is flipped with Screen.height and
			// the texture is centred on it.
			float mPosY = Screen.height - inputVirtualPoint.y - mHeight * 0.5f;
			Draw.DrawTexture(mPosX, mPosY, mWidth, mHeight, inputTexture[0]);
			
			//ボタンの中身
			mWidth = inputTexture[1].width;
			mHeight = inputTexture[1].height;
			mPosX = inputVirtualPoint.x - mWidth * 0.5f;
			mPosY = Screen.height - inputVirtualPoint.y - mHeight * 0.5f;
			Vector3 temp = move.normalized;
			float pushLength = MOVE_VELOCITY_LIMIT;
			// The knob is pushed 30 pixels along the movement direction. World z maps to upward on
			// screen, which is why its term is subtracted.
			mPosX += temp.x * pushLength;
			mPosY -= temp.z * pushLength;
			Draw.DrawTexture(mPosX, mPosY, mWidth, mHeight, inputTexture[1]);
		}
	}
	
	//入力
	public virtual int InputButtonUpdate( bool pause )
	{
		//ゲージを集める
        if (state == (int)STATE.ROBO && bombNum > 0 && !m_target_move_flg)
        {
		// Long-press gauge for slash mode, shown only in robot form with bombs left and no slash
		// mode running. The press time is capped at 0.8 s and scaled to 0-1, so 0.4 s gives 0.5.
		float longTapTime = _CYBERIA.MyInput_getLongTapTime( ) ;
		longTapTime = Mathf.Min( longTapTime , 0.8f ) ;
			_CYBERIA.MyInput_setLongTapEfc( longTapTime / 0.8f ) ;
		}
		else
		{
			_CYBERIA.MyInput_setLongTapEfc( 0.0f ) ;
		}

		//ポーズ中は何もしない
		if( pause ) {
			// No input is accepted on paused, disabled, mid-transformation or event-stopped
			// frames.
			return 0 ;								//ポーズ
		}
		
		//一時停止中は操作受付不可
		if(!enabled){
			return 0;
		}
		
		//変体中入力不可
		if(changeFormationObject != null){
			return 0;
		}

		int	button_mode = -1 ;

		//イベントで攻撃停止中
		if (isEventAttackStop){
			return 0;
		}

		//ここでボタン責任取る(気た)
		ngui_interface.press_button_RayCheck();					// ボタンのRay判定を開始（落とす必要あると面倒・・・）
		// Both buttons are polled after a single ray check. If both are pressed, the bomb
		// assignment comes last and wins. Only PAUSE returns 1.
		if( ngui_interface.press_button_p() ){
			button_mode = (int)BUTTON_MENU.PAUSE ;
		}
		if( ngui_interface.press_button_b() ){
			button_mode = (int)BUTTON_MENU.BOM ;
		}
		if( button_mode != -1 ){
			MySound.Play( MySound.SOUND_LIST.SE_SELECT , MySound.SOUND_MENU.ONCE ) ;

			switch(button_mode)
			{
			case (int)BUTTON_MENU.PAUSE:
				inputState = -1;
				return 1;								//ポーズ
			}
			
		}

		//ターゲットモードのトリガー
		if( state == (int)STATE.ROBO )
		{
			// A released long press in robot form starts slash mode, and SetTargetMove itself
			// checks the bomb count.
			if(MyInput.GetMouseLongPressRelease(0))
			{
				SetTargetMove() ;
				return 0 ;
			}
		}
		else
		{
			_CYBERIA.MyInput_setLongTapEfc( 0.0f ) ;
		}


		//ダブルクリック判定
		if( DoubleClickDelay > 0.0f)
		{
			// During the cooldown, double-clicks are not checked at all.
			DoubleClickDelay -= Time.deltaTime;
		}
		else if (MyInput.GetMouseDoubleClick(0))
		{
			//非変形から変形へ
			MySound.Play( MySound.SOUND_LIST.SE_SELECT , MySound.SOUND_MENU.ONCE ) ;

            // From robot form, slash mode is torn down before reverting to ships.
            if (state == (int)STATE.ROBO)
            {
				//スラッシュモードの終わり
				ResetTargetMove() ;
				refPlayer_Blade.ListClear() ;
				m_target_move_flg = false ;

				childGunScripts[mainObject].MotionReset();
				Aura_Delete();
            }

			// ChangeUnion still refuses ship-to-robot without both options, but the cooldown is
			// set either way.
			ChangeUnion();
			//エフェクトを出すので、連打防止
			DoubleClickDelay = 1.0f;

			return 0;


		}
		
		return 0;
	}
	
	//爆弾攻撃
	protected virtual void AttackBomb()
	{
		// A bomb needs at least one in stock and is blocked during slash mode; the active body's
		// gun fires it.
		if(bombNum <= 0)
		{
			return;
		}

		//ターゲットモード中は実行不可
		if( m_target_move_flg ){
			return ;
		}

		inputState = -1;

		childGunScripts[mainObject].AttackBomb();

        bombNum--;
	}
	
	//ボス出現中の移動
	public void BossAppearMove(Vector3 target, float frame)
	{
		// The ship renderers are forced visible before the scripted move.
		for(int i = 0;i < (int)CHILD.MAX;++i)
		{
			if(i < (int)CHILD.ROBO_01){
				childObject[i].GetComponent<Renderer>().enabled= true;
			}
		}
		//傾き
		float targetAngleZ = 0;
		// The roll eases back toward zero by a tenth of the gap per call. This rotation leaves out
		// the m_direction yaw.
		angleZ += (targetAngleZ - angleZ) / 10.0f;
		if(-0.1f < angleZ && angleZ < 0.1f){
			angleZ = 0.0f;
		}
		refTransform.rotation = Quaternion.AngleAxis(angleZ, Vector3.forward);
		
		//姿別の移動
		if(state == (int)STATE.ROBO)
		{
			//ベクトル
			Vector3 pormVec = (target - refTransform.position);
			
			// Each call covers 1/frame of the remaining distance, so from 10 units away with frame
			// 5 the root moves 2 units.
			Vector3 povPos = refTransform.position + pormVec / frame;
			refTransform.position = povPos;
			
			//記録
			movedRoute[nextRoute] = refTransform.position;
			
			//参照(はみ出す分は野晒し)
			int endPoint = 1 + optionNum;
			if(state == (int)STATE.SHIP){
				for(int i = 0;i < endPoint;++i){
					int tempRoute = nextRoute - (i * optionScriptFrame);
					if(tempRoute < 0){
						tempRoute += movedRoute.Length;
					}
					ship[i].SetPosition( ref movedRoute[tempRoute] );
				}
			}

			//次フレーム記録
			nextRoute++;
			if(nextRoute >= movedRoute.Length){
				nextRoute = 0;
			}
		}else if(state == (int)STATE.SHIP)
		{
			//参照の初期化
			float line = 3.0f;									//艦のx座標の差(攻撃を防ぐので大きめ)
			// In ship form, the three ships head to the target and to points 3 units left and
			// right of it. Each one covers 1/frame of its own gap.
			Vector3[] shipTarget = new Vector3[]
			{
				target,
				new Vector3(target.x - line, target.y, target.z),
				new Vector3(target.x + line, target.y, target.z)
			};
			Vector3 pormVec = (target - refTransform.position);
			Vector3 povPos = refTransform.position + pormVec / frame;
			refTransform.position = povPos;
			for(int i = 0;i < 3;++i){
				pormVec = shipTarget[i] - ship[i].GetPosition();
				povPos = ship[i].GetPosition() + pormVec / frame;
				ship[i].SetPosition(ref povPos);
			}
			
			//予測の初期化
			int maxRoute = movedRoute.Length - 1;
			// The route is rebuilt into the same layout that StartPosition makes, so the followers
			// resume from the formation reached here.
			nextRoute = maxRoute;
			movedRoute[maxRoute] = refTransform.position;
			pormVec = (shipTarget[0] - shipTarget[1]) / (float)(maxRoute/2);
			for(int i = 1;i < maxRoute/2 + 1;++i){
				movedRoute[maxRoute-i] = shipTarget[0] - pormVec * i;
			}
			pormVec = (shipTarget[1] - shipTarget[2]) / (float)(maxRoute/2);
			for(int i = maxRoute/2 + 1;i < maxRoute + 1;++i){
				movedRoute[maxRoute-i] = shipTarget[1] - pormVec * (i-maxRoute/2);
			}
		}
	}

	//ボス消滅中の移動
	//true… 移動終了、false… 移動継続中
	public bool BossDeathMove(Vector3 target, float frame, int sequence)
	{
		// Arrival is planned two frames early. At or below zero the divisor becomes 1, which means
		// a full jump: frame 2.5 gives 0.5, and frame 1.5 gives 1.
		frame -= 2.0f;
		if(frame <= 0.0f){
			frame = 1.0f;
		}

		for(int i = 0;i < (int)CHILD.MAX;++i)
		{
			if(i < (int)CHILD.ROBO_01){
				childObject[i].GetComponent<Renderer>().enabled= true;
			}
		}

		//ロボ形態の解除
		if(sequence == 0)
		{
			// Sequence 0 leaves robot form, stops the main gun and detaches the ships from their
			// parent, then reports done immediately.
			if(state == (int)STATE.ROBO)
			{
				ChangeUnion();
			}
			if(childObject[mainObject].active)
			{
				childObject[mainObject].SendMessage("SetAttackFlag",false);
			}
			for(int i = 0;i < (int)CHILD.ROBO_01;++i){
				childObject[i].transform.parent = null;
			}
			return true;
		}
		//艦形態への移行
		else if(sequence == 1)
		{
			// Sequence 1 uses the same formation approach as BossAppearMove with 3.75-unit
			// spacing, but nextRoute restarts at 0.
			if(state == (int)STATE.SHIP)
			{
				//参照の初期化
				float line = 3.75f;									//艦のx座標の差
				Vector3[] shipTarget = new Vector3[]
				{
					target,
					new Vector3(target.x - line, target.y, target.z),
					new Vector3(target.x + line, target.y, target.z)
				};
				Vector3 pormVec = (target - refTransform.position);
				Vector3 povPos = refTransform.position + pormVec / frame;
				refTransform.position = povPos;
				for(int i = 0;i < 3;++i){
					pormVec = shipTarget[i] - ship[i].GetPosition();
					povPos = ship[i].GetPosition() + pormVec / frame;
					ship[i].SetPosition(ref povPos);
				}
				
				//予測の初期化
				int maxRoute = movedRoute.Length - 1;
				nextRoute = 0;
				movedRoute[maxRoute] = refTransform.position;
				pormVec = (shipTarget[0] - shipTarget[1]) / (float)(maxRoute/2);
				for(int i = 1;i < maxRoute/2 + 1;++i){
					movedRoute[maxRoute-i] = shipTarget[0] - pormVec * i;
				}
				pormVec = (shipTarget[1] - shipTarget[2]) / (float)(maxRoute/2);
				for(int i = maxRoute/2 + 1;i < maxRoute + 1;++i){
					movedRoute[maxRoute-i] = shipTarget[1] - pormVec * (i-maxRoute/2);
				}
				
				//到着判定
				float toleranceErrorField = 1.0f;//自機の本体座標は全機コライダーが重なって存在するので、半径は不要。
				// Arrival is when the target lies in a 1-unit square centred on the root, that is,
				// within 0.5 on both x and z.
				if(Hit.HitPointRect(
					new Vector2(target.x,target.z),
					new Rect(	refTransform.position.x - toleranceErrorField / 2.0f,
							 	refTransform.position.z - toleranceErrorField / 2.0f,
								toleranceErrorField,
								toleranceErrorField)))
				{
					return true;
				}
				return false;
			}
		}
		//変形のプリセット
		else if(sequence == 2)
		{
			// Sequence 2 parents ship[0..2] under this transform.
			for(int i = 0;i < (int)CHILD.ROBO_01;++i){
				ship[i].GetTransform().parent = refTransform;
			}
		}
		//見た目の変形手続き
		else if(sequence == 3)
		{
			// Sequence 3 deactivates the first child of each ship object. Sequences 2 and 3 both
			// return false.
			for(int i = 0;i < (int)CHILD.ROBO_01;++i){
				childObject[i].transform.GetChild(0).gameObject.SetActiveRecursively(false);
			}
		}
		
		return false;
	}
	//オプションのローリング解除
	public void Option_RollStop()
	{
		// Stops the rolling on both option ships' PlayerOption scripts.
		ship[ 1 ].SetRollStop() ;
		ship[ 2 ].SetRollStop() ;
	}	
	
	//ステータス純粋実行
	public void StopAttack()
	{
		// Unlike StopAttack(bool), this also runs the death check for the current form and unhides
		// the ship renderers.
		isAttack = false;
		isEventAttackStop = true;
		
		if(state == (int)STATE.ROBO){
			RoboDeath();
		}
		if(state == (int)STATE.SHIP){
			ShipDeath();
		}
		for(int i = 0;i < (int)CHILD.MAX;++i)
		{
			if(i < (int)CHILD.ROBO_01){
				childObject[i].GetComponent<Renderer>().enabled= true;
			}
		}
		childGunScripts[mainObject].SetAttackFlag(false);
	}	
	
	//操作を止める
	public void Stop_Control()
	{
		// GetComponentsInChildren includes this component and, by default, only active children,
		// so scripts on inactive children stay enabled.
		enabled = false;

		//子供Objにもついている
		MonoBehaviour [] control_scripts = refTransform.GetComponentsInChildren< MonoBehaviour >() ;
		foreach ( MonoBehaviour control_script in control_scripts )
		{
			control_script.enabled = false;				//とりあえず全部止める。
		}

	}


	//武器の初期化
	public void InitParamAttack()
	{
		childGunScripts[mainObject].InitParamWeapon();
	}
	
	//ポジションゲッター
	public Vector3 GetPosition()
	{
		return refTransform.position;
	}
	
	//開始地点の設定とステータスの設定
	public void StartPosition()
	{
		// Spawn points for the lead ship and its two trailers.
		Vector3[] position = new Vector3[]
		{
			new Vector3(0.0f, 0.0f, 6.0f),
			new Vector3(-2.0f, -1.0f, 2.5f),
			new Vector3(2.0f, 1.0f, 2.5f)
		};

		refTransform.position = position[0];
		
		//予測の初期化
		int maxRoute = movedRoute.Length - 1;
		Vector3 pormVec = Vector3.zero;
		// With the default 11 slots (maxRoute 10), slot 10 holds position[0], slots 9 to 5 step
		// evenly to position[1], and slots 4 to 0 step on to position[2]. With nextRoute at 10,
		// ship 1 reads slot 5 and ship 2 reads slot 0, so both start exactly on their spawn
		// points.
		nextRoute = maxRoute;
		movedRoute[maxRoute] = position[0];
		pormVec = (position[0] - position[1]) / (float)(maxRoute/2);
		for(int i = 1;i < maxRoute/2 + 1;++i){
			movedRoute[maxRoute-i] = position[0] - pormVec * i;
		}
		pormVec = (position[1] - position[2]) / (float)(maxRoute/2);
		for(int i = maxRoute/2 + 1;i < maxRoute + 1;++i){
			movedRoute[maxRoute-i] = position[1] - pormVec * (i-maxRoute/2);
		}
		
		//参照(はみ出す分は野晒し)
		int endPoint = 1 + optionNum;
		for(int i = 0;i < endPoint;++i){
			int tempRoute = nextRoute - (i * optionScriptFrame);
			if(tempRoute < 0){
				tempRoute += movedRoute.Length;
			}
			ship[i].SetPosition( ref movedRoute[tempRoute] );
		}
	}

	public bool isChangeEffect()
	{
		if(changeFormationObject != null)
		{
			return true;
		}
		return false;
	}
	
	//ロールの解除
	public void ResetRoll()
	{
		//傾き
		float targetAngleZ = 0.0f;
		// Eases the roll by 1/60 of the gap per call, slower than the 1/10 used during movement.
		// It keeps the followers on their route slots without advancing nextRoute.
		angleZ += (targetAngleZ - angleZ) / 60.0f;
		if(-0.1f < angleZ && angleZ < 0.1f){
			angleZ = 0.0f;
		}
		refTransform.rotation = Quaternion.AngleAxis(angleZ, Vector3.forward);
		
		//オプションの参照
		int endPoint = 1 + optionNum;
		if(state == (int)STATE.SHIP){
			for(int i = 0;i < endPoint;++i){
				int tempRoute = nextRoute - (i * optionScriptFrame);
				if(tempRoute < 0){
					tempRoute += movedRoute.Length;
				}
				ship[i].SetPosition( ref movedRoute[tempRoute] );
			}
		}
	}
		
	//オーラ初期化(最初の一回だけ呼ぶ)
	public void Aura_Init()
	{
		aura_object = null ;
		aura_flg = false ;
	}


	//オーラ起動
	public void Aura_WakeUp()
	{
		// The aura object is looked up by name on first use. The call that finds it does not
		// change its active state.
		if( aura_object == null )
		{
			aura_object = GameObject.Find( "AuraObject" ) ;
		}else{
			aura_object.SetActiveRecursively( true ) ;
		}

		aura_flg = true;
		aura_num = 2;
	}


	//オーラ更新
	public void Aura_Update()
	{
		if( aura_object == null )
		{
			aura_object = GameObject.Find( "AuraObject" ) ;
		}else{

			// Keeps the aura active exactly while aura_flg is set.
			aura_object.SetActiveRecursively( aura_flg ) ;
		}
	}

	//オーラOFF
	public void Aura_Off()
	{
		if( aura_object == null )
		{
			aura_object = GameObject.Find( "AuraObject" ) ;
		}else{
			aura_object.SetActiveRecursively( false ) ;
		}
	}

	//オーラ消え
	public void Aura_Delete()
	{
		aura_flg = false;

		if( aura_object == null )
		{
			aura_object = GameObject.Find( "AuraObject" ) ;
		}else{
			aura_object.SetActiveRecursively( false ) ;
		}
	}

	//撃破時エフェクト用
	public void SetDeadEffect()
	{
		//撃破時エフェクト
		GameObject EffPrefab = (GameObject)Resources.Load("Prefab/Effect/Eff_PlayerDead");
		// Spawns the death effect at the root's position.
		GameObject Eff = (GameObject)GameObject.Instantiate(EffPrefab);
		Eff.transform.position = refTransform.position;
	}

	/// <summary>
	/// Bundles one child ship's gun, option, life and transform references, so the controller can
	/// switch that ship between lead and follower. Init must run before any other call, since every
	/// other method uses these references.
	/// </summary>
	protected class Ship
	{
		protected int					childType;
		protected GameObject			refGameObject;
		protected PlayerGun				refGunScript;
		protected PlayerOption			refOptionScript;
		protected PlayerLifeController	refLifeScript;
		protected Transform				refTransform;
		
		//=========================================================================
		//- public
		//=========================================================================
		//コンストラクタ
		public Ship()
		{
		}

		//初期
		public void Init(int type, GameObject ob)
		{
			childType				= type;
			refGameObject			= ob;
			refGunScript			= (PlayerGun)refGameObject.GetComponent("PlayerGun");
			refOptionScript			= (PlayerOption)refGameObject.GetComponent("PlayerOption");
			refLifeScript			= (PlayerLifeController)refGameObject.GetComponent("PlayerLifeController");
			refTransform			= refGameObject.transform;
			// Init always activates the object, and callers hide it afterwards when that ship
			// should not fly.
			refGameObject.SetActiveRecursively(true);
		}
		
		//メインショットに設定
		public PlayerGun SetMainShip() 
		{
			// As lead, the gun, life script and collider are on and the follower script is off.
			// The weapons are reset with the lead flag.
			refGunScript.enabled = true;
			refOptionScript.enabled = false;
			refLifeScript.enabled = true;
			refGameObject.GetComponent<Collider>().enabled = true;
			refGunScript.InitWeapon(true);
			return refGunScript;
		}
		
		//オプションドローンに設定
		public void SetOptionShip(PlayerGun gun)
		{
			// As follower, life is re-initialised first. Then the gun, life script and collider go
			// off, and PlayerOption is handed the lead's gun.
			refLifeScript.PlayerLifeControllerInit();
			refGunScript.enabled = false;
			refLifeScript.enabled = false;
			refOptionScript.enabled = true;
			refOptionScript.SetScript(gun);
			refGameObject.GetComponent<Collider>().enabled = false;
			refGunScript.InitWeapon(false);
		}
		
		//参照
		public void SetPosition(ref Vector3 position)
		{
			refTransform.position = position;
		}

		//回転
		public void SetRotation(float angleZ)
		{
			refTransform.rotation = Quaternion.AngleAxis(angleZ, Vector3.forward);
		}
		
		//武器変更
		public void ChangeWeapon()
		{
			refGunScript.ChangeWeapon();
		}

		//子供ゲッター
		public int GetChildType()
		{
			return childType;
		}
		
		public PlayerGun GetGunScript()
		{
			return refGunScript;
		}

		//通常弾のフラグ
		public void SetAttackFlag(bool flag)
		{
			refGunScript.SetAttackFlag(flag);
		}
		
		//通常弾吸収
		public bool AbsorbAttack()
		{
			return refGunScript.AbsorbAttack();
		}
		
		//全武器初期化
		public void InitWeapon()
		{
			refGunScript.InitWeapon(false);
		}

		public void ChangeWeapon( int type )
		{
			refGunScript.ChangeWeapon( type );
		}
		
		//有効ゲッター
		public bool GetActive()
		{
			return refGameObject.active;
		}
		
		//ポジションゲッター
		public Vector3 GetPosition()
		{
			return refGameObject.transform.position;
		}
		
		//トランスフォームゲッター
		public Transform GetTransform()
		{
			return refGameObject.transform;
		}
		
		//見た目
		public void enableRenderer(bool flg)
		{
			refGunScript.enableRenderer(flg);
		}
		
		//無効
		public void SetRollStop()
		{
			refOptionScript.roll_stop = true ;
		}

		//無敵設定
		public void Set_Invalid(bool flg)
		{
			refLifeScript.isEventInvalid = flg ;
		}
	}
	
	public enum BUTTON_MENU
	{
		PAUSE,
		UNION,
		FORMATION,
		BOM,
		CHARGE,
		MAX
	}

	/// <summary>
	/// Slot order for childObject. Each robot sits ROBO_01 (3) slots above its ship.
	/// </summary>
	public enum CHILD
	{
		MYSHIP_01,
		MYSHIP_02,
		MYSHIP_03,
		ROBO_01,
		ROBO_02,
		ROBO_03,
		MAX
	}
	
	/// <summary>
	/// Controller type from GameManager.GetControllerType. It selects the movement scaling and
	/// whether the virtual pad is drawn.
	/// </summary>
	public enum CONTROLLER
	{
		NORMAL,
		VERTUAL_00,
		VERTUAL_01
	}
	
	public enum SEQUENCE
	{
		NORMAL,
		FORMATION,
		UNION,
		MAX
	}
	
	public enum STATE
	{
		SHIP,
		ROBO,
		MAX
	}
}
