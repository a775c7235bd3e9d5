/*
 * Drives the player's shooting. Awake loads the sub-weapon prefabs from Resources and builds
 * delegate tables that map each SUB_WEAPON_TYPE and attack mode to a spawning method, and Start
 * picks the equipped sub-weapon from player data. Every Update counts down the main, sub and
 * charge timers, then RequestAttack calls the chosen delegates while the input flag is set. The
 * spawners share the subWaitTime and subState cooldown state and the static subAttackObject, which
 * InitWeapon and InitParamWeapon reset. For the object named "3", Awake also wires up an Animation
 * and sword trail, which AttackBomb, robo_motion_check and MotionReset drive.
 */
using UnityEngine;
using System.Collections;

// プレイヤー用武器
public class PlayerGun : MonoBehaviour {
	// 攻撃種類
	protected enum ATTACK {
		/// <summary>
		/// Each value indexes createAttack; RequestAttack fires SUB together with either MAIN or
		/// CHARGE, picked by attackType.
		/// </summary>
		MAIN	= 0,	// メイン
		SUB		= 1,	// サブ
		CHARGE	= 2,	// チャージ
		/// <summary>
		/// Sizes createAttack in Awake, so it must stay the last member.
		/// </summary>
		MAX				// 最大数
	};
	//----------------------------
	//武器セレクト武器の種類を一時的に保存する
	public enum SUB_WEAPON_TYPE
	{
		/// <summary>
		/// NONE has no prefab and maps to CreateNormalShot; every other value is an index into both
		/// subPrefabs and subAttack, and its prefab name is subFileNames[value - 1], so this order
		/// must match that list in Awake.
		/// </summary>
		NONE			= 0,
		SPREAD_SHOT,			// SpreadShot01.prefab
		LASER_BLASTER,			// LaserBlaster.prefab
		RING_LASER,				// RippleLaser.prefab
		BOOMERANG_SHOT,			// BoomerangShot.prefab
		WAVE_LASER,				// WaveLaser.prefab 
		THUNDER_LASER,			// ThunderLaser01.prefab
		ROLLING_HAMMER,			// RollingHammer01.prefab
		STAN_SHOT,				// StanShot.prefab
		SUB_Vulcan,				// SubValcan01.prefab
		RED_LASER,				// RoboChargeShot02.prefab
		HORMING,				// RoboChargeShot03.prefab
		CROSSSHOT,				// SideShot.prefab
		CRACKER,				// Weapon_Cracker.prefab
		CURVE_LASER,			// Weapon_CurveLaserRoot.prefab
		/// <summary>
		/// Maps to CreateCharge, the same method the CHARGE attack mode uses.
		/// </summary>
		CHARGE_SHOT,			// RoboChargeShot01.prefab
		NOVA,					// Weapon_Nova.prefab
		FLASH,					// Weapon_Flash.prefab
		CHAIN,					// Weapon_Chain_Mine.prefab
		/// <summary>
		/// Sizes subPrefabs and subAttack; must stay last.
		/// </summary>
		MAX
	};
	
	// アニメーションタイプ ( robo )
	protected enum ROBO_ANIM {
		START	= 0,	// スタート
		IDLE,			// アイドル
		ATTACK,			// 交戦準備待機
		SLASH_1,
		SLASH_2,
		SLASH_3,
	}
	
	// 攻撃関数
	protected delegate void Attack ( Vector3 positon );
	
	/// <summary>
	/// Bullet prefab shared by CreateMain, CreateNormalShot, CreateRoboNormalShot and
	/// CreateOptionVulcan.
	/// </summary>
	public GameObject mainPrefab;
	/// <summary>
	/// CreateNormalShot and CreateRoboNormalShot overwrite this, so the inspector value lasts only
	/// until one of them first fires; CreateMain and CreateOptionVulcan use whatever value it holds
	/// at that moment.
	/// </summary>
	public float mainVelocity = 10.0f;
	public int mainNum = 1;
	public GameObject[] mainRoboPrefab;
	/// <summary>
	/// Decremented each Update; CreateMain fires only once it is below zero.
	/// </summary>
	protected float	mainWaitTime;
	protected int mainRoboType;
	protected int mainRoboState;
	protected bool	isNoMainAttack;
	/// <summary>
	/// Also the base of the normal-shot interval and a factor in the charge-shot interval.
	/// </summary>
	protected const float MAIN_WAIT_TIME = 0.2f;
	protected const float MAIN_ROBO_VELOCITY = 60.0f;
	/// <summary>
	/// One unit along +z, so shots start just in front of the gun.
	/// </summary>
	protected Vector3 mainOffset = new Vector3 ( 0.0f, 0.0f, 1.0f );
	
	public GameObject chargePrefab;
	public float chargeVelocity		= 1.0f;
	public GameObject chargeEffectPrefab;
	/// <summary>
	/// Created when ChangeWeapon() enters charge mode; destroyed when a charge shot fires or on
	/// InitWeapon(true) and InitParamWeapon.
	/// </summary>
	protected GameObject chargeEffectObject;
	/// <summary>
	/// Set to the parent transform in Awake; used as the charge effect position and as the spawn
	/// point for homing shots.
	/// </summary>
	protected Transform chargeTransform;
	/// <summary>
	/// Incremented by AbsorbAttack and zeroed by the resets and by a charge shot, but Update sets
	/// it to CHARGE_NEED_NUM at the start of every frame.
	/// </summary>
	protected int chargeAbsorbNum;
	/// <summary>
	/// Full charge time (0.75 s, set in Awake); the denominator in GetChargePercent and the value
	/// chargeRestTime is refilled to.
	/// </summary>
	protected float chargeWaitTime;
	/// <summary>
	/// Counts down in Update; CreateCharge fires and AbsorbAttack counts only once it reaches zero
	/// or below.
	/// </summary>
	protected float chargeRestTime;
	protected float chargeBeforeRestTime;
	protected float chargeReRestTime;
	protected const float RE_CHARGE_WAIT_TIME = 1.0f;
	protected const int CHARGE_NEED_NUM	= 5;
	
	/// <summary>
	/// Indexed by SUB_WEAPON_TYPE; slot 0 (NONE) is left null because the load loop in Awake starts
	/// at 1.
	/// </summary>
	protected GameObject[] subPrefabs;
	public Vector3 subOffset = Vector3.zero;	// オフセット位置
	public float subVelocity = 10.0f;			// 速度
	public float subAngle = 60.0f;				// 与えられるべき角度 flaot型	//----
	private int subWeaponLevel;
	/// <summary>
	/// Static, so every PlayerGun instance shares it. It holds the most recent sub-attack object;
	/// the laser blaster, rolling hammer, sub vulcan and red laser only spawn while it is null,
	/// which keeps one of them alive at a time.
	/// </summary>
	protected static GameObject subAttackObject;
	/// <summary>
	/// Shared cooldown for all sub weapons and for CreateNormalShot; each spawner sets it after
	/// firing and Update counts it down.
	/// </summary>
	protected float subWaitTime;
	/// <summary>
	/// Phase counter for two-step weapons: CreateRingLaser alternates 0 and 1 between its two
	/// rings, CreateRedLaser between firing and removing the laser.
	/// </summary>
	protected int subState;
	/// <summary>
	/// 10 / 15, about 0.667 s.
	/// </summary>
	protected const float SUB_WAIT_TIME = ( 10.0f ) / 15;
	
	protected Vector3[] ChainMine_Buffer;
	
	/// <summary>
	/// One row per weapon level 0 to 4. Column 0 is the bullet count CreateNormalShot reads, for
	/// example 4 bullets at level 3; column 1 is read into a local that nothing further uses.
	/// </summary>
	private float[,] normal_shot_table = new float[,] {
		{ 2.0f, (10.0f)/50, 0.0f },
		{ 2.0f, (10.0f)/100, 0.0f },
		{ 3.0f, (15.0f)/100, 0.0f },
		{ 4.0f, (15.0f)/100, 1.0f },
		{ 5.0f, (15.0f)/100, 1.0f },
	};
	/// <summary>
	/// X offset of bullet i at a given level; only the first column-0 count of entries per row are
	/// used, for example level 2 fires three bullets at x 0, -1 and +1.
	/// </summary>
	private float[,] normal_shot_pos = new float[,] {
		{ -1.0f,  1.0f, 0.0f, 0.0f, 0.0f },
		{ -1.0f,  1.0f, 0.0f, 0.0f, 0.0f },
		{  0.0f, -1.0f, 1.0f, 0.0f, 0.0f },
		{ -0.75f, 0.75f, -1.5f, 1.5f, 0.0f },
		{ 0.0f, -0.75f, 0.75f, -1.5f, 1.5f },
	};
	
	/// <summary>
	/// Despite the name, these values are added to the bullet's z (forward) position; at level 4
	/// the centre bullet starts 1 unit ahead and the next two 0.5 ahead.
	/// </summary>
	private float[,] normal_shot_pos_y = new float[,] {
		{ 0.0f, 0.0f, 0.0f, 0.0f, 0.0f },
		{ 0.0f, 0.0f, 0.0f, 0.0f, 0.0f },
		{ 1.0f, 0.0f, 0.0f, 0.0f, 0.0f },
		{ 0.5f, 0.5f, 0.0f, 0.0f, 0.0f },
		{ 1.0f, 0.5f, 0.5f, 0.0f, 0.0f },
	};
	
	/// <summary>
	/// X offsets for the three bullets of CreateRoboNormalShot, centre first.
	/// </summary>
	private float[,] robo_normal_shot_pos = new float[,] {
		{ 0.0f, -0.75f, 0.75f },
	};
	/// <summary>
	/// Forward (z) offsets for the same three bullets, so the centre one leads by 0.5.
	/// </summary>
	private float[,] robo_normal_shot_pos_y = new float[,] {
		{ 1.0f, 0.5f, 0.5f },
	};
	/// <summary>
	/// Direction of each robo bullet in radians from +z (dir = sin, 0, cos): straight, then about
	/// 5.7 degrees to either side.
	/// </summary>
	private float[] angle_table = new float[]{
		0.0f, -0.1f, 0.1f
	};
	
	/// <summary>
	/// Separate cooldown for CreateRoboNormalShot, refilled to 0.3 s after each volley.
	/// </summary>
	private float Robo_subWaitTime;
	private int chain_mine_count;
	private int chain_mine_num;
	private float chain_mine_time = 4.0f;
	private bool m_CrossShot_Dir;
	/// <summary>
	/// Rotation in radians carried between cross-shot volleys and kept within -π to π.
	/// </summary>
	private float m_CrossShot_Angle;
	
	// 攻撃の種類を格納しておく場所
	protected Attack[]	createAttack;
	protected Attack[]	subAttack;
	/// <summary>
	/// Either MAIN or CHARGE; ChangeWeapon() toggles it and InitWeapon sets it back to MAIN.
	/// </summary>
	protected int		attackType		= 0;
	/// <summary>
	/// Index into subAttack and subPrefabs; 0 until Start or ChangeWeapon(int) sets it.
	/// </summary>
	protected int		subWeaponType;

	/* Flag */
	protected bool optionAttackFlag;	// オプション攻撃開始可能フラグ
	/// <summary>
	/// Set from outside through SetAttackFlag; RequestAttack fires nothing while it is false.
	/// </summary>
	protected bool	isInput;			//攻撃状態か非攻撃かを判定するフラグ	
	/// <summary>
	/// Counts down only while input is held; it starts at 0, so the first held frame already raises
	/// optionAttackFlag, then once every 0.25 s after that.
	/// </summary>
	private float option_attack_time;
	
	/* COMPONENT */
	protected Transform refTransform;	// トランスフォームコンポーネント
	/// <summary>
	/// π / 180, set in Awake.
	/// </summary>
	protected float deg2Rad;			// Degree -> Radian
	protected PlayerController PC_script;
	protected PlayerData	pl_data;
	protected Animation refAnimation;
	protected TrailRenderer refTrailRenderer;
	protected Transform	refBeamServerTransform;
	protected MeshRenderer	refRenderer;
	
	// レンダラーのセット
	public void enableRenderer( bool flg ){
		// refRenderer is assigned only in the robo branch of Awake, so this needs the object named
		// "3".
		refRenderer.enabled = flg;
	}

	// Use this for initialization
	void Awake () {
		// 参照
		refTransform = this.transform;
		// The gun's parent acts as the charge anchor.
		chargeTransform = refTransform.parent;
	  // Only the object named "3" gets the animation, trail and renderer references; on other
	  // objects those stay null.
	  if( this.gameObject.name == "3" ){	//「3」番目はロボ
			GameObject anim_root = refTransform.FindChild("robo_gge").gameObject;
			refAnimation = anim_root.GetComponent<Animation>();
			// Makes slash10 the default clip and sets it to play once, then starts the "stand"
			// pose.
			refAnimation.clip = refAnimation.GetClip("slash10");
			refAnimation.clip.wrapMode = WrapMode.Once;//指定したアニメを実行//
			refAnimation.Play("stand");
			string obj_name;
			// Path to the sword bone, used both for the trail and as refBeamServerTransform.
			obj_name = "robo_gge/robo_brg/anim_body/anim_rshoulder/anim_ruarm/anim_rfarm/anim_rhand/w_r_sword_bomb_03";
			refTrailRenderer = (TrailRenderer)refTransform.FindChild(obj_name).gameObject.GetComponent("TrailRenderer");
			refBeamServerTransform = refTransform.FindChild(obj_name);
			refRenderer = (MeshRenderer)refTransform.FindChild("robo_gge/robo_brg/anim_body/body").gameObject.GetComponent("MeshRenderer");
			// Trail stays off until AttackBomb turns it on.
			refTrailRenderer.enabled = false;
		}
		// サブウェポンをロード
		string[] subFileNames = new string[] {
			"SpreadShot01",
			"LaserBlaster",
			"RippleLaser",
			"BoomerangShot",
			"WaveLaser",
			"ThunderLaser01",
			"RollingHammer01",
			"StanShot",
			"SubValcan01",
			"RoboChargeShot02",
			"RoboChargeShot03",
			"SideShot",
			"Weapon_Cracker",
			"Weapon_CurveLaserRoot",
			"RoboChargeShot01",
			"Weapon_Nova",
			"Weapon_Flash",
			"Weapon_Chain_Mine"
		};
		
		// Loop starts at SPREAD_SHOT (1) and reads subFileNames[i - 1] because the name list has
		// no NONE entry; for example i = 1 loads "SpecialShot/SpreadShot01".
		subPrefabs = new GameObject[ (int)SUB_WEAPON_TYPE.MAX ];
		// 今BasicShotとSpecialShot以下にあるファイル名は同じだから、まぎらわしいけど、一旦これで対処
		for ( int i = ( int )SUB_WEAPON_TYPE.SPREAD_SHOT ; i < ( int )SUB_WEAPON_TYPE.MAX ; ++i ){
			subPrefabs[ i ] = ( GameObject )Resources.Load( "SpecialShot/" + subFileNames[ i-1 ] );
		}
		
		// One spawner per SUB_WEAPON_TYPE; each is called from RequestAttack once per frame while
		// input is held, and each checks its own cooldown.
		subAttack = new Attack[ ( int )SUB_WEAPON_TYPE.MAX ];
		subAttack[ (int)SUB_WEAPON_TYPE.NONE				] = new Attack( CreateNormalShot );
		subAttack[ (int)SUB_WEAPON_TYPE.SPREAD_SHOT			] = new Attack( CreateSpreadShot );
		subAttack[ (int)SUB_WEAPON_TYPE.LASER_BLASTER		] = new Attack( CreateLaserBlaster );
		subAttack[ (int)SUB_WEAPON_TYPE.RING_LASER			] = new Attack( CreateRingLaser );
		subAttack[ (int)SUB_WEAPON_TYPE.BOOMERANG_SHOT		] = new Attack( CreateBoomerangShot );
		subAttack[ (int)SUB_WEAPON_TYPE.WAVE_LASER			] = new Attack( CreateWaveLaser );
		subAttack[ (int)SUB_WEAPON_TYPE.THUNDER_LASER		] = new Attack( CreateThunderLaser );
		subAttack[ (int)SUB_WEAPON_TYPE.ROLLING_HAMMER		] = new Attack( CreateRollingHammer );
		subAttack[ (int)SUB_WEAPON_TYPE.STAN_SHOT			] = new Attack( CreateStanShot );
		subAttack[ (int)SUB_WEAPON_TYPE.SUB_Vulcan			] = new Attack( CreateSubVulcan );
		subAttack[ (int)SUB_WEAPON_TYPE.RED_LASER			] = new Attack( CreateRedLaser );
		subAttack[ (int)SUB_WEAPON_TYPE.HORMING				] = new Attack( CreateHorming );
		subAttack[ (int)SUB_WEAPON_TYPE.CROSSSHOT			] = new Attack( CreateCrossShot );
		subAttack[ (int)SUB_WEAPON_TYPE.CRACKER				] = new Attack( CreateCrackerShot );
		subAttack[ (int)SUB_WEAPON_TYPE.CURVE_LASER			] = new Attack( CreateCurveLaser );
		subAttack[ (int)SUB_WEAPON_TYPE.CHARGE_SHOT			] = new Attack( CreateCharge );
		subAttack[ (int)SUB_WEAPON_TYPE.NOVA				] = new Attack( CreateNovaShot );
		subAttack[ (int)SUB_WEAPON_TYPE.FLASH				] = new Attack( CreateFlashShot );
		subAttack[ (int)SUB_WEAPON_TYPE.CHAIN				] = new Attack( CreateChain );
		
		createAttack = new Attack[ (int)ATTACK.MAX ];
		createAttack[ (int)ATTACK.MAIN		] = new Attack( CreateMain );
		// subWeaponType is still its default 0 here, so the SUB slot starts as CreateNormalShot
		// until Start or ChangeWeapon(int) replaces it.
		createAttack[ (int)ATTACK.SUB		] = subAttack[ subWeaponType ];
		createAttack[ (int)ATTACK.CHARGE	] = new Attack( CreateCharge );
		
		attackType		= (int)ATTACK.MAIN;

		// π / 180, used to turn degree angles into radians for MyMath.
		deg2Rad = 0.017453292f;
		
		// Charge starts full-length so the first charge shot waits 0.75 s.
		chargeWaitTime	= 0.75f;
		chargeRestTime	= chargeWaitTime;
		chargeReRestTime	= 0.0f;

		// Subclass hook, called after every table is built so overrides can use them.
		Init();
		// Room for ten positions.
		ChainMine_Buffer = new Vector3[ 10 ];
	}
	
	// サブウェポンを切り替える
	public void ChangeWeapon ( int type ) {
		// Resets timers and destroys both the charge effect and any active subAttackObject before
		// switching, so a persistent weapon from the old type does not stay alive.
		InitWeapon( true );
		// type must be a valid SUB_WEAPON_TYPE index, 0 to MAX - 1, because it indexes subAttack
		// directly.
		subWeaponType	= type;
		// Captures the current level; several spawners re-read it at fire time anyway.
		subWeaponLevel	= GameManager.GetWeaponLevel();
		createAttack[ (int)ATTACK.SUB	] = subAttack[ subWeaponType ];
		Debug.Log( "--- ChangeWeapon " + subWeaponType + " ::: " + subAttack[ subWeaponType ] );
	}
	
	// Use this for initialization
	void Start () {
		// 参照
		if ( PC_script == null ) {
			// Only looked up when a subclass has not already set it.
			PC_script = ( PlayerController )FindObjectOfType( typeof( PlayerController ) );
		}
		int[] subWeaponOrder;	
			// Maps the weapon number stored in player data to a SUB_WEAPON_TYPE value; for example
			// stored 1 gives 9 (SUB_Vulcan) and stored 5 gives 1 (SPREAD_SHOT). It has 18 entries,
			// so the stored number must be 0 to 17.
			subWeaponOrder = new int[]{
				0,	// NONE
				9,	// SubValcan01.prefab
				2,	// LaserBlaster.prefab
				4,	// BoomerangShot.prefab
				6,	// ThunderLaser01.prefab
				1,	// SpreadShot01.prefab
				5,	// WaveLaser.prefab
				3,	// RippleLaser.prefab
				10,	// RoboChargeShot02.prefab
				11,	// RoboChargeShot03.prefab
				12,	// SideShot.prefab
				7,	// RollingHammer01.prefab
				13,	// Weapon_Cracker.prefab
				14,	// Weapon_CurveLaserRoot.prefab
				15,	// RoboChargeShot01.prefab
				16,	// Weapon_Nova.prefab
				17,	// Weapon_Flash.prefab
				18	// Weapon_Chain_Mine.prefab
			};

		pl_data = PlayerData.GetInstance();
		// Index 43 of the player data picks the equipped sub-weapon through subWeaponOrder.
		int weaponNo = pl_data.Get( 43 );
		subWeaponType = subWeaponOrder[ weaponNo ];
		subWeaponLevel	= GameManager.GetWeaponLevel();
		createAttack[ (int)ATTACK.SUB	] = subAttack[ subWeaponType ];
		// Subclass hook, run after the sub-weapon is chosen.
		EachStart();
	}

	protected virtual void EachStart(){}
	
	protected virtual void Init(){}
	
	/// <summary>
	/// Full reset: back to MAIN mode, all timers refilled, subState cleared and the shared
	/// subAttackObject torn down; chargeOff decides whether the charge effect is destroyed too.
	/// </summary>
	public virtual void InitWeapon ( bool chargeOff ) {
		attackType			= (int)ATTACK.MAIN;
		
		mainWaitTime		= MAIN_WAIT_TIME;
		mainRoboState		= 0;
		
		subWaitTime			= SUB_WAIT_TIME;
		subState			= 0;
		if ( subAttackObject != null ) {
			Destroy( subAttackObject );
			// Unity's Destroy takes effect at the end of the frame, so the object can still be
			// detached and told to run MyDestroy here. It must carry an AttackBase component.
			subAttackObject.transform.parent = null;
			AttackBase attackBase = ( AttackBase )subAttackObject.GetComponent( "AttackBase" );
			attackBase.MyDestroy();
		}
		
		chargeRestTime		= chargeWaitTime;
		chargeReRestTime	= 0;
		chargeAbsorbNum		= 0;
		if ( chargeOff && chargeEffectObject != null ) {
			Destroy( chargeEffectObject );
		}
	}
	
	/// <summary>
	/// Same timer refill as InitWeapon, but it keeps attackType and subAttackObject and always
	/// removes the charge effect.
	/// </summary>
	public virtual void InitParamWeapon () {
		mainWaitTime		= MAIN_WAIT_TIME;
		mainRoboState		= 0;
		
		subWaitTime			= SUB_WAIT_TIME;
		subState			= 0;
		
		chargeRestTime		= chargeWaitTime;
		chargeReRestTime	= 0;
		chargeAbsorbNum		= 0;
		if ( chargeEffectObject != null ) {
			Destroy( chargeEffectObject );
		}
	}

	protected virtual void Update () {
		// Absorb count is pinned to the required number every frame.
		chargeAbsorbNum = CHARGE_NEED_NUM;
		
		// Timers keep falling while idle; the checks only test for below zero, so a long pause
		// means the next shot fires at once.
		float dt = Time.deltaTime;
		mainWaitTime	-= dt;
		subWaitTime		-= dt;
		chargeRestTime	-= dt;
		
		optionAttackFlag = false;
		// Order matters: optionAttackFlag is cleared before RequestAttack can raise it again, and
		// the trail check runs after any new attack.
		RequestAttack();
		robo_motion_check();
		
		
		// While the player controller's getStatus() is false, the robo volley fires every frame it
		// is off cooldown, whether input is held or not.
		if( GameManager.GetPlayerController().getStatus() == false ){
			CreateRoboNormalShot ( refTransform.position );
		}
	}
	
	public void SetAttackFlag( bool flag ){
		isInput = flag;
	}
	
	/// <summary>
	/// Fires the sub weapon only in MAIN mode, then the main or charge attack for the current mode.
	/// </summary>
	public void RequestAttack(){
		Vector3 position = refTransform.position;
		if ( isInput ) {
			if ( attackType == (int)ATTACK.MAIN && createAttack[ (int)ATTACK.SUB ] != null ) {
				createAttack[ (int)ATTACK.SUB ]( position );
			}
			
			// Delegate equality compares target and method, so this is false exactly when the SUB
			// slot holds this object's CreateNormalShot, that is sub-weapon NONE; the normal shot
			// then takes the place of CreateMain. isNoMainAttack also suppresses it.
			if ( !isNoMainAttack && createAttack[ (int)ATTACK.SUB ] != new Attack( CreateNormalShot ) ) {
				createAttack[ attackType ]( position );
			}
			
			// Option timer only runs while input is held, so options fire in step with the
			// player's own shooting.
			option_attack_time -= Time.deltaTime;
			if( option_attack_time < 0 ){
				optionAttackFlag = true;
				option_attack_time = 0.25f;
			}
		}
	}

	/// <summary>
	/// Toggles between MAIN and CHARGE. InitWeapon sets attackType to MAIN, so the mode is assigned
	/// after it.
	/// </summary>
	public virtual void ChangeWeapon () {
		if ( attackType == (int)ATTACK.MAIN ) {
			// chargeOff false keeps an existing charge effect; InitWeapon also refills
			// chargeRestTime, so a full charge time must pass before the first charge shot.
			InitWeapon( false );
			attackType = (int)ATTACK.CHARGE;
			if ( chargeEffectObject == null ) {
				chargeEffectObject = (GameObject)Instantiate( chargeEffectPrefab );
				chargeEffectObject.transform.position = chargeTransform.position;
				chargeEffectObject.transform.parent = refTransform.parent;
			}
		} else {
			// Leaving charge mode removes the effect too.
			InitWeapon( true );	// チャージ攻撃をしていたらチャージもリセット
			attackType = (int)ATTACK.MAIN;
		}
	}
	
	protected virtual void CreateNormalShot ( Vector3 position ) {
		// Lives in the SUB slot, so it uses the sub cooldown.
		if ( subWaitTime < 0.0f ) {
		int level = GameManager.GetWeaponLevel();
		Vector3 offset = position + mainOffset;
		Vector3 dir;
						dir.x = 0;
						dir.y = 0;
						dir.z = 1;
		float	PI = 0.017453292f;
		float	degree = 90.0f;
		// level comes from GameManager and indexes the shot tables, so it must be 0 to 4.
		int num	= (int)normal_shot_table[ level, 0 ];
		float wait = normal_shot_table[ level, 1 ];
		float range = 1;
		//武器ファイルのパラメーター適応
		int weaponPlace = pl_data.getPlayerEquipWeapon();
		int eqWeaponNo = pl_data.weapon_box_Contents_Get( weaponPlace );
		
			// Example at level 3: four bullets at x -0.75, +0.75, -1.5, +1.5 with z +0.5, +0.5, 0,
			// 0 on top of mainOffset, the first two scaled 1.5 wide.
			for ( int i = 0 ; i < num ; ++i ) {
			GameObject mainShutObject = (GameObject)Instantiate( mainPrefab );
				offset = position + mainOffset;
				offset.x += normal_shot_pos[ level, i ];
				offset.z += normal_shot_pos_y[ level, i ];
				mainShutObject.transform.position = offset;
			if ( level == 2 && i == 0 ) {
				mainShutObject.transform.localScale = new Vector3 ( 2.0f, 1.0f, 1.5f );
			}
				if ( level == 3 && i < 2 ) {
					mainShutObject.transform.localScale = new Vector3 ( 1.5f, 1.0f, 1.5f );
				}
				if ( level == 4 && i < 3 ) {
					mainShutObject.transform.localScale = new Vector3 ( 2.0f, 1.0f, 1.5f );
				}
				Valcan valcan = ( Valcan )mainShutObject.GetComponent( "Valcan" );
				// Damage comes from the equipped weapon's DAMAGE parameter, with 10 as the floor.
				valcan.attackPoint = PlayerData.GetWeaponParam( eqWeaponNo, PlayerData.PARAM.DAMAGE );
				if( valcan.attackPoint < 10 ){
					valcan.attackPoint = 10;
				}
				mainVelocity = MAIN_ROBO_VELOCITY;
				// Speed is 60 plus twice the SPEED parameter; SPEED 5 gives 70 along +z.
				mainVelocity += PlayerData.GetWeaponParam( eqWeaponNo, PlayerData.PARAM.SPEED )*2;
			mainShutObject.GetComponent<Rigidbody>().velocity = mainVelocity * dir;
		}
		//武器を取る
		int weapon_place_ = pl_data.getPlayerEquipWeapon();
		//武器のパラメーター適応
		float weapon_wait_ = PlayerData.GetWeaponParam( eqWeaponNo, PlayerData.PARAM.INTERVAL );
		
			// Interval is 0.2 s minus 0.05 per INTERVAL point; INTERVAL 2 gives 0.1 s.
			subWaitTime	= MAIN_WAIT_TIME  - weapon_wait_ * 0.05f;
			//-調整値修正-----
			
			MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.CREATE_ONCE );
		}
	}
	
	/// <summary>
	/// Fixed three-bullet volley on its own 0.3 s timer, with fixed damage and speed and no weapon
	/// parameters.
	/// </summary>
	protected virtual void CreateRoboNormalShot ( Vector3 position ) {
		//サブウェポンを持っていない場合に自動で撃つ弾　
		//おそらくノーマル攻撃
		Robo_subWaitTime -= Time.deltaTime;
		if( Robo_subWaitTime < 0 ){
			Vector3 offset = position + mainOffset;
			Vector3 dir;
							dir.x = 0;
							dir.y = 0;
							dir.z = 1;
			float	PI = 0.017453292f;
			float	degree = 90.0f;
			int num	= 3;
			float wait = MAIN_WAIT_TIME;
			float range = 1;
			
			float angle = 0;
			
			for ( int i = 0 ; i < num  ; ++i ) {
				angle = angle_table [ i ];
				
				// dir is measured from +z, so angle 0 goes straight ahead; for -0.1 rad, dir ≈
				// (-0.0998, 0, 0.995).
				dir.x = MyMath.t_Sin( angle );
				dir.y = 0;
				dir.z = MyMath.t_Cos( angle );
				
			GameObject mainShutObject = (GameObject)Instantiate( mainPrefab );
				offset = position + mainOffset;
				offset.x += robo_normal_shot_pos[ 0, i ];
				offset.z += robo_normal_shot_pos_y[ 0, i ];
				mainShutObject.transform.position = offset;
				
				Valcan valcan = ( Valcan )mainShutObject.GetComponent( "Valcan" );
				valcan.attackPoint = 10;
				mainVelocity = MAIN_ROBO_VELOCITY;	//robo
			mainShutObject.GetComponent<Rigidbody>().velocity = mainVelocity * dir;
			}
			Robo_subWaitTime = 0.3f;
			MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.CREATE_ONCE );
		}
	}
	
	//　メインショットを生成する
	protected virtual void CreateMain ( Vector3 position ) {
		// Fans one to three bullets around +z; angles are in degrees from +x in the xz plane, so
		// 90 degrees points along +z.
		if ( mainWaitTime < 0.0f ) {
			Vector3 offset = position + mainOffset;
			Vector3 dir;
							dir.x = 0;
							dir.y = 0;
			float	PI = 0.017453292f;
			float	degree = 90.0f;
			
			// ノーマルの数
			bool[] ptn = new bool[ 3 ];
			// mainNum 1 fires the centre, 2 the two sides, 3 all three; any other value fires
			// nothing but still restarts the timer.
			if ( mainNum == 1 ) {
				ptn[ 1 ] = true;
			} else if ( mainNum == 2 ) {
				ptn[ 0 ] = true;
				ptn[ 2 ] = true;
			} else if ( mainNum == 3 ) {
				ptn[ 0 ] = true;
				ptn[ 1 ] = true;
				ptn[ 2 ] = true;
			}
			for ( int i = -1 ; i <= 1 ; ++i ) {
				if ( !ptn[ i + 1 ] ) {
					continue;
				}
				float offsetAngle = 11.0f;
				// Spread is 11 degrees, so i = -1 shoots at 79 degrees, dir ≈ (0.191, 0, 0.982).
				float shutDegree = degree + i * offsetAngle;
				float radian = PI * shutDegree;
				dir.x = MyMath.t_Cos( radian );
				dir.z = MyMath.t_Sin( radian );
				GameObject mainShutObject = (GameObject)Instantiate( mainPrefab );
				mainShutObject.transform.position = offset;
				mainShutObject.GetComponent<Rigidbody>().velocity = mainVelocity * dir;
			}
			
			mainWaitTime = MAIN_WAIT_TIME;
		}
	}
	
	protected void CreateVulcan ( Vector3 position ) {}
	
	public virtual void CreateCharge ( Vector3 position ) {
		// Gated by chargeRestTime, not subWaitTime, so charge and sub cooldowns are independent.
		if ( chargeRestTime < 0.0f ) {
			Vector3	offset = position;
			// Spawns 2 units forward.
			offset.z += 2.0f;	// 奥に持っていく
			
			
			GameObject chargeShutObject;
			
			//武器番号を取る
			int weapon_place = pl_data.getPlayerEquipWeapon();
			int eqWeaponNo = pl_data.weapon_box_Contents_Get( weapon_place );		//装備してる武器№
			//武器レベルを取る
			int weapon_level = pl_data.weapon_getLevel( eqWeaponNo );
			
			//基準レベル
			int level = weapon_level + 1;

			// Fan angles in radians: centre, ±18 and ±36 degrees. With five entries this covers
			// levels 1 to 5.
			float[] degree = new float[] { 0.0f, 18.0f * Mathf.Deg2Rad, -18.0f * Mathf.Deg2Rad, 36.0f * Mathf.Deg2Rad, -36.0f * Mathf.Deg2Rad };
			Vector3 dir = Vector3.forward;
			int start = 0;
			// Even counts skip the centre entry so the fan stays symmetric: level 2 uses ±18,
			// level 3 uses 0 and ±18, level 5 uses all five.
			if ( level == 2 || level == 4 ) {
				start = 1;
				
			} 

				// Speed is 40 plus four per SPEED point.
				chargeVelocity = 40.0f;	//robo
				//武器のパラメーター適応
				float eq_weapon_speed_ = PlayerData.GetWeaponParam( eqWeaponNo, PlayerData.PARAM.SPEED );
				chargeVelocity += eq_weapon_speed_ * 4;
			
			for ( int i = start ; i < level + start ; ++i ) {
				dir.x = MyMath.t_Sin( degree[i] );
				dir.z = MyMath.t_Cos( degree[i] );
				
				chargeShutObject = (GameObject)Instantiate( chargePrefab );
				chargeShutObject.transform.position = offset;
				// Turns each bullet about y to face its travel direction.
				chargeShutObject.transform.localRotation = Quaternion.Euler( 0, degree[i]*Mathf.Rad2Deg, 0 );
				chargeShutObject.GetComponent<Rigidbody>().velocity = chargeVelocity * dir;
			}
			//今から計算する
			//球を放出するまでの時間をだす
			
			//武器のパラメーター適応
			float weapon_wait_ = PlayerData.GetWeaponParam( eqWeaponNo, PlayerData.PARAM.INTERVAL );
			//１から引いての数字だから、－をかける
			weapon_wait_ = 1 - weapon_wait_*MAIN_WAIT_TIME;
			
			// Next wait is 1 - INTERVAL × 0.2 s; INTERVAL 2 gives 0.6 s.
			chargeRestTime = weapon_wait_;
			//リチャージタイム
			chargeReRestTime = RE_CHARGE_WAIT_TIME;
			// 規定数打つと最初からチャージが必要
			chargeAbsorbNum	= 0;
			// Removes the charge effect; it is created again only when ChangeWeapon() re-enters
			// charge mode.
			Destroy( chargeEffectObject );
			// Every charge shot also calls StopEnemyAttack.
			StopEnemyAttack();
			//チャージショットのサウンド
			MySound.Play( MySound.SOUND_LIST.SE_WEAPON_CHARGE, MySound.SOUND_MENU.ONCE );
			
		}
	}
	
	// 攻撃中か否か
	public bool IsAttack () {
		return isInput;
	}
	
	// オプション用ショット
	public void CreateOptionVulcan ( Vector3 position ) {
		// Single bullet straight along +z, fired only on a frame where optionAttackFlag was raised
		// and while player 0 has life left.
		if(!optionAttackFlag){
			return;
		}
		if( GameManager.GetPlayerLife( 0 ) == 0 ){
			return;
		}
		Vector3 offset = position + mainOffset;
		Vector3 dir;
						dir.x = 0;
						dir.y = 0;
		float	PI = 0.017453292f;
		float	degree = 90.0f;
		float shutDegree = degree;
		float radian = PI * shutDegree;
		dir.x = MyMath.t_Cos( radian );
		dir.z = MyMath.t_Sin( radian );
		GameObject mainShutObject = (GameObject)Instantiate( mainPrefab );
		mainShutObject.transform.position = offset;
		mainShutObject.GetComponent<Rigidbody>().velocity = mainVelocity * dir;
		
		Valcan valcan = ( Valcan )mainShutObject.GetComponent( "Valcan" );
		if ( valcan != null ) {
			valcan.attackPoint = 10;
		}
	}
	
	/// <summary>
	/// Counts an absorbed hit only once the charge timer has run out, and returns whether it
	/// counted.
	/// </summary>
	public virtual bool AbsorbAttack () {
		if ( chargeRestTime <= 0 ) {
			chargeAbsorbNum++;
			return true;
		}
		return false;
	}

	public virtual bool IsChargeAttacking () {
		return false;
	}



	// 射撃で ⇒ shot_marker/EnemyBarettePreControllerで撃たれた弾の相手が動く為の放出準備の停止命令用↓
	protected virtual void StopEnemyAttack () {
		GameManager.StopEnemyAttack();
	}

	




	/// <summary>
	/// Two shots at 75 and 105 degrees from +x, that is 15 degrees either side of +z; the direction
	/// goes to SpreadShot01.SetData by ref.
	/// </summary>
	protected virtual void CreateSpreadShot ( Vector3 position ) {
		if ( subWaitTime < 0.0f ) {
			// データ設定
			float angle = 90.0f;
			float angleOffset = 15.0f; 
			Vector3 dir = Vector3.zero;
			for ( int i = 0 ; i < 2 ; ++i ) {
				float shutAngle = i == 0 ? angle - angleOffset : angle + angleOffset;
				float radian = deg2Rad * shutAngle;
				dir.x = MyMath.t_Cos( radian );
				dir.z = MyMath.t_Sin( radian );
				GameObject spreadShotObject = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
				spreadShotObject.transform.position = position;
				// 移動データを受け渡す
				SpreadShot01 script = ( SpreadShot01 )spreadShotObject.GetComponent( "SpreadShot01" );
				script.SetData( ref dir );
			}
			//スプレッドショットのサウンド
			MySound.Play( MySound.SOUND_LIST.SE_WEAPON_SPRED, MySound.SOUND_MENU.ONCE );
			
			// Fixed 3 s between pairs.
			subWaitTime = 3.0f;
		}
	}
	
	protected virtual void CreateLaserBlaster ( Vector3 position ) {
		// Spawns only when no shared sub object exists; parented to the gun so it follows the
		// player.
		if ( subAttackObject == null ) {			
			subAttackObject = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
			subAttackObject.transform.position = position;
			subAttackObject.transform.parent = refTransform;
			subWaitTime = 3.0f;
		}
	}
	
	protected virtual void CreateRingLaser ( Vector3 position ) {
		if ( subWaitTime < 0.0f ) {
			// Two-beat pattern: state 0 fires and waits 0.2 s, state 1 fires the second ring and
			// waits 1 - INTERVAL × 0.3 s, for example 0.7 s at INTERVAL 1.
			if ( subState == 0 ) {
				GameObject ringLaserObject = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
				ringLaserObject.transform.position = position;
				subState++;
				subWaitTime	= MAIN_WAIT_TIME;
				MySound.Play( MySound.SOUND_LIST.SE_SHOT_RIPPE, MySound.SOUND_MENU.ONCE );
			} else if ( subState == 1 ) {
				GameObject ringLaserObject = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
				ringLaserObject.transform.position = position;
				subState = 0 ;
			
			//武器番号を取る
			int weapon_place = pl_data.getPlayerEquipWeapon();
			//武器種類の番号を取る
			int eqWeaponNo = pl_data.weapon_box_Contents_Get( weapon_place );		//装備してる武
			
			//武器のパラメーター適応
			float weapon_wait_ = PlayerData.GetWeaponParam( eqWeaponNo, PlayerData.PARAM.INTERVAL );
			subWaitTime = 1.0f - weapon_wait_ * 0.3f;
				MySound.Play( MySound.SOUND_LIST.SE_SHOT_RIPPE, MySound.SOUND_MENU.ONCE );

			}
		}
	}
	
	protected virtual void CreateBoomerangShot ( Vector3 position ) {
		if ( subWaitTime < 0.0f ) {
			float	radius = 1.0f;
			float[]	angles;
			int bulletNum = 0;
			float speed = MAIN_ROBO_VELOCITY;
			subWeaponLevel	= GameManager.GetWeaponLevel();
			// Level picks the orbit radius, bullet count and launch angles in degrees from +x. The
			// first entry of levels 0 to 3 is MAIN_ROBO_VELOCITY, read here as 60 degrees; the
			// default case leaves bulletNum at 0, so nothing is spawned.
			switch ( subWeaponLevel ) {
				case 0:
					radius = 2.0f;	// 短い
					bulletNum = 2;
					angles = new float []{ MAIN_ROBO_VELOCITY, 120 };
					break;
				case 1:
					radius = 2.0f;	// 短い
					bulletNum = 4;
					angles = new float []{ MAIN_ROBO_VELOCITY, 120, 300, 240 };
					break;
				case 2:
					radius = 2.0f;	// 短い
					bulletNum = 6;
					angles = new float []{ MAIN_ROBO_VELOCITY, 120, 300, 240, 30, 150 };
					break;
				case 3:
					radius = 2.0f;	// 短い
					bulletNum = 8;
					angles = new float []{ MAIN_ROBO_VELOCITY, 30, 120, 150, 240, 210, 300, 330 };
					break;
				case 4:
					radius = 4.0f;	// 長い
					bulletNum = 4;
					angles = new float []{ 45, 75, 225, 315 };
					break;
				case 5:
					radius = 4.0f;	// 長い
					bulletNum = 4;
					angles = new float []{ 45, 75, 225, 315 };
					break;
				default:
					angles = new float []{ 75 };
					break;
			}
			
			for ( int i = 0 ; i < bulletNum ; ++i ) {
				float angle = angles[ i ];
				Vector3 dir;
				dir.x = MyMath.t_Cos( angle * deg2Rad );
				dir.y = 0;
				dir.z = MyMath.t_Sin( angle * deg2Rad );
				GameObject boomerangShot = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
				boomerangShot.transform.position = position;
				// Launch speed is 60 × 0.75 = 45; each shot is parented to the gun and then told
				// its radius and angle.
				boomerangShot.GetComponent<Rigidbody>().velocity = speed * dir * 0.75f;
				
				boomerangShot.transform.parent = refTransform;
				BoomerangShot boomerangScript = ( BoomerangShot )boomerangShot.GetComponent( "BoomerangShot" );
				boomerangScript.Set( radius, angle );
			}
			
			//武器番号を取る
			int weapon_place = pl_data.getPlayerEquipWeapon();
			//武器種類の番号を取る
			int eqWeaponNo = pl_data.weapon_box_Contents_Get( weapon_place );		//装備してる武
			
			//武器のパラメーター適応
			float weapon_wait_ = PlayerData.GetWeaponParam( eqWeaponNo, PlayerData.PARAM.INTERVAL );
			//-調整値修正-----
			subWaitTime = 2.0f - weapon_wait_ * 0.05f;
			
			MySound.Play( MySound.SOUND_LIST.SE_WEAPON_BOOMERANG, MySound.SOUND_MENU.ONCE );
		}
	}
	
	protected virtual void CreateWaveLaser ( Vector3 position ) {
		if ( subWaitTime < 0.0f ) {
			int bulletNum = 1;
			subWeaponLevel	= GameManager.GetWeaponLevel();
			// Odd levels fire two waves, even levels one; levels outside 0 to 5 keep one.
			switch ( subWeaponLevel ) {
				case 0:
					bulletNum = 1;
					break;
				case 1:
					bulletNum = 2;
					break;
				case 2:
					bulletNum = 1;
					break;
				case 3:
					bulletNum = 2;
					break;
				case 4:
					bulletNum = 1;
					break;
				case 5:
					bulletNum = 2;
					break;
			}
			for ( int i = 0 ; i < bulletNum ; ++i ) {
				GameObject waveLaser = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
				waveLaser.transform.position = position;
				WaveLaser script = ( WaveLaser )waveLaser.GetComponent( "WaveLaser" );
				// First wave at 90 degrees, the second at 270.
				script.SetData( 90 + i * 180, 10 );
			}
			
			
			//武器番号を取る
			int weapon_place = pl_data.getPlayerEquipWeapon();
			//武器種類の番号を取る
			int eqWeaponNo = pl_data.weapon_box_Contents_Get( weapon_place );		//装備してる武
			
			//武器のパラメーター適応
			float weapon_wait_ = PlayerData.GetWeaponParam( eqWeaponNo, PlayerData.PARAM.INTERVAL );
			//-調整値修正-----
			subWaitTime = 2.0f - weapon_wait_*0.5f;
			
			//MySoundのサウンドフレイメンバの中にあるenumの中からサウンドを選んで右のSEに入れてあげる
			MySound.Play( MySound.SOUND_LIST.SE_WEAPON_WAVE, MySound.SOUND_MENU.ONCE );
		}
	}
	
	protected virtual void CreateThunderLaser ( Vector3 position ) {
		if ( subWaitTime < 0.0f ) {
			int bulletNum = 1;
			subWeaponLevel	= GameManager.GetWeaponLevel();
			// Levels 0 to 5 give 1 to 6 bolts, and other levels keep 1; all go to one
			// ThunderLaser01 through Init.
			switch ( subWeaponLevel ) {
				case 0:
					bulletNum = 1;
					break;
				case 1:
					bulletNum = 2;
					break;
				case 2:
					bulletNum = 3;
					break;
				case 3:
					bulletNum = 4;
					break;
				case 4:
					bulletNum = 5;
					break;
				case 5:
					bulletNum = 6;
					break;
			}
			// Replaces the shared subAttackObject reference without checking for an existing one.
			subAttackObject = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
			subAttackObject.transform.position = position;
			subAttackObject.transform.parent = refTransform;
			ThunderLaser01 script = ( ThunderLaser01 )subAttackObject.GetComponent( "ThunderLaser01" );
			script.Init( bulletNum, 1.5f );
			
			//武器番号を取る
			int weapon_place = pl_data.getPlayerEquipWeapon();
			//武器種類の番号を取る
			int eqWeaponNo = pl_data.weapon_box_Contents_Get( weapon_place );		//装備してる武器への番
			//武器のパラメーター適応
			float weapon_wait_ = PlayerData.GetWeaponParam( eqWeaponNo, PlayerData.PARAM.INTERVAL );
			//-調整値修正-----
			subWaitTime = 3.0f - weapon_wait_ * 0.1f;
			MySound.Play( MySound.SOUND_LIST.SE_SHOT_LASER_MIN, MySound.SOUND_MENU.ONCE );
		}
	}
	
	protected virtual void CreateStanShot ( Vector3 position ) {
		if ( subWaitTime < 0.0f ) {
			subWeaponLevel = GameManager.GetWeaponLevel();
			// Started by name; subWeaponLevel is set first because the coroutine reads it.
			StartCoroutine( "CoroutineStanShot" );
			subWaitTime = 3.0f;
			MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );
		}
	}
	
	// スタンショット生成コルーチン
	private IEnumerator CoroutineStanShot () {
		// Level sets the number of waves (level / 2 + 1) and shots per wave (level % 2 + 1); level
		// 3 gives two waves of two shots, 0.4 s apart.
		int count = subWeaponLevel/2 + 1;
		int num = subWeaponLevel % 2 + 1;
		float wait = 0.4f;
		for ( int i = 0 ; i < count ; ++i ) {
			if ( num == 1 ) {
				// Position is read again each wave, so later waves follow the player.
				Vector3 position = refTransform.position;
				position.z += 1.5f;
				GameObject sub = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
				sub.transform.position = position;
			} else if ( num == 2 ) {
				for ( int j = 0 ; j < 2 ; ++j ) {
					Vector3 position = refTransform.position;
					position.z += 1.5f;
					// Pair sits at x +1.5 and -1.5.
					position.x += 1.5f - 3.0f * j;
					GameObject sub = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
					sub.transform.position = position;
				}
			}
			yield return new WaitForSeconds( wait );
		}
	}
	
	protected virtual void CreateRollingHammer ( Vector3 position ) {
		if ( subWaitTime < 0.0f ) {
			// One persistent hammer, parented to the gun; no new one spawns while the shared sub
			// object exists.
			if ( subAttackObject == null ) {
				subAttackObject = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
				subAttackObject.transform.position = position;
				subAttackObject.transform.parent = refTransform;
				subWaitTime = 0.0f;
			}
		}
	}
	
	protected virtual void CreateSubVulcan ( Vector3 position ) {
		if ( subWaitTime < 0.0f && subAttackObject == null ) {
			subAttackObject = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
			subAttackObject.transform.position = position;
			subAttackObject.transform.parent = refTransform;
			subWaitTime = 3.0f;
		}
	}
	
	protected virtual void CreateRedLaser ( Vector3 position ) {
		// State 0 spawns the laser when off cooldown and holds it for 2.7 s; state 1 then destroys
		// it and waits 1 s. Both steps only advance while input is held.
		if ( subState == 0 ) {//sub
			if ( subWaitTime < 0.0f && subAttackObject == null ) {
				subAttackObject = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
				subAttackObject.transform.position = position;
				subAttackObject.transform.parent = refTransform;

			//武器番号を取る
			int weapon_place_ = pl_data.getPlayerEquipWeapon();
			//武器種類の番号を取る
			int eqWeaponNo_ = pl_data.weapon_box_Contents_Get( weapon_place_ );		//装備してる武器
			
			//武器のパラメーター適応
			float weapon_wait_ = PlayerData.GetWeaponParam( eqWeaponNo_, PlayerData.PARAM.INTERVAL );
			
			//-調整値修正-----
			subWaitTime = 2.7f;
				subState++;
			}
		} else if ( subState == 1 && subWaitTime < 0 ) {
			if ( subAttackObject != null ) {
				Destroy( subAttackObject );
			}
			subWaitTime = 1.0f;
			subState = 0;
		}
	}
	
	protected virtual void CreateHorming ( Vector3 position ) {
		if ( subWaitTime < 0.0f ) {

			//武器番号を取る
			int weapon_place_ = pl_data.getPlayerEquipWeapon();
			//武器種類を持ってくる
			int eqWeaponNo_ = pl_data.weapon_box_Contents_Get( weapon_place_ );		//装備してる武
			
			//武器のパラメーター適応
			float weapon_wait_ = PlayerData.GetWeaponParam( eqWeaponNo_, PlayerData.PARAM.INTERVAL );
			//-調整値修正-----
			subWaitTime = 2.0f - weapon_wait_ * 0.5f;
			
			// Cooldown is set before the enemy search, so a volley with no enemies still waits and
			// still plays the sound.
			GameObject[] enemys = GameObject.FindGameObjectsWithTag( "Enemy" );
			GameObject targetObject = null;
			int length = enemys.Length;
			bool isFire = false;
			
			bool IsEquip = false;
			
			// In the "equip_new" scene shots start at the given position instead of the charge
			// anchor.
			if( Application.loadedLevelName == "equip_new" ){
				IsEquip = true;
			}else{
				IsEquip = false;
			}
			if( enemys != null && enemys.Length > 0 ) {
			 	// Level is clamped at 0 from below; levels 0 to 4 give 4 to 8 missiles.
			 	int level = GameManager.GetWeaponLevel();
				if( level < 0 )
					level = 0;
				int[] _Level_to_count = { 4,5,6,7,8 };
			int count = _Level_to_count[ level ];
			
				for ( int i = 0 ; i < count ; ++i ) {
					int willSelectTargetIndex = UnityEngine.Random.Range( 0, enemys.Length );
					for( int j=0;j<length;j++ ){
						// Target is the enemy at (i + random) % length; if that entry is null, the
						// previous missile's target, or null, is kept.
						int index = ( i + willSelectTargetIndex ) % length;
						if( enemys[ index ] != null ){
							targetObject = enemys[ index ];
							break;
						}
					}
					
					GameObject horming = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
					horming.transform.position = chargeTransform.position;
					
					if( IsEquip ){
					horming.transform.position = position;
					}
					
					
					ChargeRoboShot03 script = ( ChargeRoboShot03 )horming.GetComponent( "ChargeRoboShot03" );
					// Random integer start angle from 0 to 359, since the integer Range excludes
					// its maximum.
					float range = UnityEngine.Random.Range( 0, 360 );
					if ( targetObject != null ) {
						// Uses the current chargeVelocity, which is the inspector value until
						// CreateCharge first sets it.
						script.Init( chargeVelocity, range, targetObject.transform );
					} else {
						script.Init( chargeVelocity, range, null );
					}
					isFire = true;
					
				}
			}
			MySound.Play( MySound.SOUND_LIST.SE_WEAPON_HORMING, MySound.SOUND_MENU.ONCE );
		}
	}
	
	protected virtual void CreateCurveLaser ( Vector3 position ) {
		if ( subWaitTime < 0.0f ) {
			// Long fixed 15 s cooldown; the laser is rotated 90 degrees about x and parented to
			// the gun.
			subWaitTime = 15.0f;
			subAttackObject = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
			subAttackObject.transform.position = position;
			subAttackObject.transform.localRotation = Quaternion.Euler( 90, 0, 0 );
			subAttackObject.transform.parent = refTransform;
			MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MAX, MySound.SOUND_MENU.ONCE );
		}
	}
	
	protected virtual void CreateCrackerShot ( Vector3 position ) {
		if ( subWaitTime < 0.0f ) {

			//武器番号を取る
			int weapon_place_ = pl_data.getPlayerEquipWeapon();
			//武器種類の番号を取る
			int eqWeaponNo_ = pl_data.weapon_box_Contents_Get( weapon_place_ );		//装備してる武器
			
			//武器のパラメーター適応
			float weapon_wait_ = PlayerData.GetWeaponParam( eqWeaponNo_, PlayerData.PARAM.INTERVAL );
			//-調整値修正-----
			subWaitTime = 0.5f - weapon_wait_ * 0.05f;
			
			subAttackObject = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
			subAttackObject.transform.position = position;
			subAttackObject.transform.localRotation = Quaternion.Euler( 90, 0, 0 );
			subAttackObject.transform.parent = null;
			MySound.Play( MySound.SOUND_LIST.SE_WEAPON_CRACKER, MySound.SOUND_MENU.ONCE );
		}
	}
	
	protected virtual void CreateFlashShot ( Vector3 position ) {
		if ( subWaitTime < 0.0f ) {

			
			//武器番号を取る
			int weapon_place_ = pl_data.getPlayerEquipWeapon();
			//武器種類の番号を取る
			int eqWeaponNo_ = pl_data.weapon_box_Contents_Get( weapon_place_ );		//装備してる武器
			
			//武器のパラメーター適応
			float weapon_wait_ = PlayerData.GetWeaponParam( eqWeaponNo_, PlayerData.PARAM.INTERVAL );
			//-調整値修正-----
			subWaitTime = 1.0f - weapon_wait_ * 0.15f;
			
			subAttackObject = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
			subAttackObject.transform.position = position;
			subAttackObject.transform.localRotation = Quaternion.Euler( 90, 0, 0 );
			subAttackObject.transform.parent = null;
			MySound.Play( MySound.SOUND_LIST.SE_WEAPON_FLASH, MySound.SOUND_MENU.ONCE );
		}
	}

	protected virtual void CreateNovaShot ( Vector3 position ) {
		if ( subWaitTime < 0.0f ) {
			subWaitTime = 2.0f;
			subAttackObject = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
			subAttackObject.transform.position = position;
			subAttackObject.transform.localRotation = Quaternion.Euler( 90, 0, 0 );
			subAttackObject.transform.parent = null;
			MySound.Play( MySound.SOUND_LIST.SE_WEAPON_NOVA, MySound.SOUND_MENU.ONCE );
		}
	}

	public void SubWeapon_ChainMine_Dec () {
	}
	
	// チェインマイン：すべてのマインを爆発させる
	public void SubWeapon_ChainMine_Crash () {
		Weapon_Chain_mine[] chain_mine = GameObject.FindObjectsOfType( typeof( Weapon_Chain_mine )) as Weapon_Chain_mine[];
		foreach ( Weapon_Chain_mine obj in chain_mine ) {
			obj.Send_DeadMessage();	// 爆発指示
		}
		
		// ダブルマインも爆発
		Weapon_Mine[] mine = GameObject.FindObjectsOfType( typeof( Weapon_Mine )) as Weapon_Mine[];
		foreach ( Weapon_Mine obj in mine ) {
			obj.Send_DeadMessage();	// 爆発指示
		}
	}
	
	protected virtual void CreateChain ( Vector3 position ) {
		if ( subWaitTime < 0.0f ) {
			
			Weapon_Mine[] down_point = GameObject.FindObjectsOfType( typeof( Weapon_Mine )) as Weapon_Mine[];
			// While any Weapon_Mine exists no new chain is laid; it checks again after 1 s.
			if(down_point.Length != 0){
				subWaitTime = 1.0f;
				return;
			}
			
			// Mine count is the weapon level plus 3.
			int count		= GameManager.GetWeaponLevel() + 3;
			
			subWaitTime = 2.0f;
			
			float	radian, range, default_range;
			Vector3	putVector;
			int		lp_cnt;
			bool	flg;
			
			//チェインの母体生成

			GameObject master = (GameObject)Instantiate( ( GameObject )Resources.Load( "SpecialShot/Weapon_Chain" ));	//master/
			
			for ( int i = 0 ; i < count ; ++i ) {
				lp_cnt = 0;
				flg = false;
				while( true ){
					radian = UnityEngine.Random.Range( -1.0f, 1.0f );
					// Angle is -1 to 1 rad from +z and range 2 to 5, so the test distance 5 ×
					// range falls between 10 and 25.
					range = UnityEngine.Random.Range( 1.0f, 4.0f ) + 1.0f;
					
					//要素がわからないとバグるので
					default_range = 5 * range; 
					
					//角度とチェインマインを調整
					putVector.x = MyMath.t_Sin( radian ) * (default_range) + position.x;
					// putVector.y holds the z coordinate for the 2D screen check; radian 0 and
					// range 3 test a point 15 units straight ahead.
					putVector.y = MyMath.t_Cos( radian ) * (default_range) + position.z;
					//マップ外にでてたら、数フレイの間位置を再計算
					if ( !Hit.HitScreenOutObject( putVector.x, putVector.y ) ) {
						break;
					}
					lp_cnt ++;
					// After six off-screen tries the mine is skipped and the next one is tried.
					if( lp_cnt > 5 ){
						flg = true;
						break;
					}
				}
				if( flg == true )continue;//フラグ経立ってたら、そのまま放置して別の球生成
					
					
				//-------------------
				
				subAttackObject = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );	//Weapon_Chain_Mine.prefab
				
				// Spawned at the player; the tested point is not used as its position, and the
				// mine gets radian and range through setParam.
				subAttackObject.transform.position = position;	//大元に渡す
				subAttackObject.transform.localRotation = Quaternion.Euler( 90, 0, 0 );
				
				Weapon_Chain_mine script = ( Weapon_Chain_mine )subAttackObject.GetComponent( "Weapon_Chain_mine" );
				script.setParam( radian, range );
			}
			MySound.Play( MySound.SOUND_LIST.SE_WEAPON_CHAIN, MySound.SOUND_MENU.ONCE );
		}
	}
	
	protected virtual void CreateBeamMine ( Vector3 position ) {
		if ( subWaitTime < 0.0f ) {
			GameObject mineShotObject = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
			mineShotObject.transform.position = position;
			int weaponLevel = GameManager.GetWeaponLevel();
			// Level 0 waits 1 s, level 1 0.75 s, any other level 0.5 s.
			switch ( weaponLevel ) {
				case 0:
					subWaitTime = 1.0f;
					break;
				case 1:
					subWaitTime = 0.75f;
					break;
				default:
					subWaitTime = 0.5f;
					break;
			}
			MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN, MySound.SOUND_MENU.ONCE );
		}
	}
	
	protected virtual void CreateCrossShot ( Vector3 position ) {
		if ( subWaitTime < 0.0f ) {
			// データ設定
			float	radius = 1.0f;
			float[]	angles;
			int bulletNum = 0;
			float speed = 30.0f;
			subWeaponLevel	= GameManager.GetWeaponLevel();
			
			
			float angleMoveValue;//角度変える量を決める
			// Level sets how far the cross turns per volley in radians; levels outside 1 to 4 fall
			// to 0.
			switch ( subWeaponLevel ) {
				default:
				case 0:
					angleMoveValue=0.0f;
					break;
				case 1:
					angleMoveValue=0.05f;
					break;
				case 2:
					angleMoveValue=0.1f;
					break;
				case 3:
					angleMoveValue=0.15f;
					break;
				case 4:
					angleMoveValue=0.25f;
					break;
			}
			
			//武器番号を取る
			int weapon_place_ = pl_data.getPlayerEquipWeapon();
			//武器種類の番号を取る
			int eqWeaponNo_ = pl_data.weapon_box_Contents_Get( weapon_place_ );		//装備してる武
			
			//武器のパラメーター適応
			float weapon_wait_ = PlayerData.GetWeaponParam( eqWeaponNo_, PlayerData.PARAM.INTERVAL );
			//-調整値修正-----
			subWaitTime = 0.4f - weapon_wait_ * 0.1f;
			
			//ラジアンで計算する
			float degree = 90.0f/180*Mathf.PI;//確実に90度づらすようにする
			// The volley uses the angle stored before this step, so the rotation shows from the
			// next volley on; level 0 snaps it back to 0.
			float angle = m_CrossShot_Angle;
			if ( subWeaponLevel != 0 ){
				m_CrossShot_Angle += angleMoveValue;//回転させる
				if(m_CrossShot_Angle > Mathf.PI){
					m_CrossShot_Angle -= Mathf.PI*2;
				}else if( m_CrossShot_Angle < -Mathf.PI){
					m_CrossShot_Angle += Mathf.PI*2;
				}
			}
			else
				m_CrossShot_Angle = 0.0f;
			
			float damage = PlayerData.GetWeaponParam( eqWeaponNo_, PlayerData.PARAM.DAMAGE );
			
			// Four shots 90 degrees apart, dir = (sin, 0, cos) from +z; each gets the weapon
			// damage, its own angle and the level.
			for ( int i = 0 ; i < 4 ; ++i ) {
				float shutAngle = angle;
				Vector3 dir;
				dir.x = MyMath.t_Sin( shutAngle );
				dir.y = 0.0f;
				dir.z = MyMath.t_Cos( shutAngle );
				
				GameObject crossShotObject = (GameObject)Instantiate( subPrefabs[ subWeaponType ] );
				crossShotObject.transform.position = position;
				crossShotObject.GetComponent<Rigidbody>().velocity = speed * dir;
				
				crossShotObject.transform.parent = refTransform;
				
				SideShot02 crossShotScript = ( SideShot02 )crossShotObject.GetComponent( "SideShot02" );
				crossShotScript.Set( damage, shutAngle ,subWeaponLevel);
				//回転を繰り返す
				angle += degree;
				if(angle > Mathf.PI){
					angle -= Mathf.PI*2;
				}else if(angle < -Mathf.PI){
					angle += Mathf.PI*2;
				}
			}
			MySound.Play( MySound.SOUND_LIST.SE_WEAPON_CROSS, MySound.SOUND_MENU.ONCE );
		}
	}
	
	//---
	
		//マシン時点からメインショット
	protected virtual void CreateMainRobo ( Vector3 position ) {//マシン状況から打つメインショット
		// Same volley as the automatic robo shot.
		CreateRoboNormalShot( position );
	}
	
	/// <summary>
	/// チャージショットのゲージ率を返す.
	/// <code lang=cs>
	/// int result;
	/// 
	/// result = GetChargePercent();
	/// </code>
	/// </summary>
	/// <returns>100分率のチャージゲージの値</returns>
	public int GetChargePercent()
	{
		// -1 means not in charge mode.
		if( attackType != ( int )ATTACK.CHARGE ) return -1;
		
		// Fraction of chargeWaitTime elapsed; with 0.3 s left of 0.75, (0.75 - 0.3) / 0.75 × 100 =
		// 60. A negative rest time gives over 100, which is clamped.
		int result = ( int )( ( ( chargeWaitTime - chargeRestTime ) / chargeWaitTime ) * 100.0f );
		if( result < 0 ) result = 0;
		else if( result > 100 ) result = 100;
		
		return result;
	}
	
	void OnEnable() {
		// Only the robo has an Animation; it returns to "stand" each time it is enabled.
		if( refAnimation != null ){
			refAnimation.Play( "stand" );
		}
	}
	
	// 追加のロボ用モーション
	public virtual bool AttackBomb () {
		// Cycles slash10, slash11, slash12 and records the clip so robo_motion_check can turn the
		// trail off when it ends. It needs the robo references set in Awake.
		refAnimation.Play( g_motionname[ g_motion_cnt ] );
		m_play_motion_name = g_motionname[ g_motion_cnt ];
		g_motion_cnt++;
		if( g_motion_cnt > 2 ) g_motion_cnt = 0;
		
		refTrailRenderer.enabled = true;
		
		return true;
	}
	string[] g_motionname = new string[] {
		"slash10",
		"slash11",
		"slash12",
	};
	int g_motion_cnt = 0;
	string m_play_motion_name = string.Empty;
	/// <summary>
	/// Runs every Update: the sword trail is switched off once no slash is recorded or the recorded
	/// clip has stopped.
	/// </summary>
	private void robo_motion_check(){
		if( refAnimation != null ){
			//文字列がからだったら、実行中モーションが無いから武器トレイル解除
			
			if( m_play_motion_name == string.Empty ){		//動かなくなったらモーション文字列がカラ
				refTrailRenderer.enabled = false;
			}
			
			if(!refAnimation.IsPlaying( m_play_motion_name )){
				refTrailRenderer.enabled = false;
			}
		}
	}
	public void MotionReset(){
		// Queues "stand" after the current clips finish, and clears the recorded name so the next
		// check turns the trail off.
		refAnimation.PlayQueued( "stand", QueueMode.CompleteOthers );
		
		m_play_motion_name = string.Empty;
	}
	/// <summary>
	/// 剣の軌跡ON・OFFの命令
	/// </summary>
	/// <param name='flg'>
	/// Flg.
	/// </param>
	public void SwordTrailRenderer( bool flg ){
		// Null-guarded, so it is harmless on non-robo guns.
		if( refTrailRenderer != null )
			refTrailRenderer.enabled = flg;
	}
	
	
	/// <summary>
	/// デバッグ用
	/// </summary>
	public void DrawGUI(){
	}
}
