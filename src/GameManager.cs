/*
 * Holds the game's run-wide state in static fields and static methods, so any scene reaches the
 * same lives, timers, stage number, experience and score bookkeeping without an instance.
 * TitleInit sets up a fresh run. Init prepares each stage from the player object, restoring lives
 * carried over by Result and reading records from PlayerData. Update advances the timers once per
 * call. At stage end, Result, RecordScore and Save compute the achievement rank, bonus scores and
 * persistent records. Weapon progress, vibration, skybox and colony colouring, and the old-boss
 * carry-over state are read from and written back to PlayerData slots by integer key.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
	// どのステージでもデバッグカメラテスト
	public static bool CAPTURE_FLG = false;

	public const float VANGUARD_ENEMY_TIME = 45f;

	public const int PLAYER_LIFE_INIT = 5;

	public const float TAP_SPACE_RATIO = 0.12495001f;

	public const int GAME_RANK_MAX = 10;

	private const int PLAYER_TYPE_MAX = 3;

	private const float PLAYER_INVALID_TIME = 1f;

	private const int ENEMY_MAX = 101;

	private const float ENEMY_ATTACK_WAIT_TIME = 1f;

	private const float ENEMY_BOSS_APPEAR_TIME = 70f;

	private const float ENEMY_LASTBOSS_APPEAR_TIME = 100f;

	private const int CONTINUE_EXP = 1000;

	private const int EXP_SCORE = 100;

	private const int SHIELD_SCORE = 1000;

	/// <summary>
	/// Loaded and instantiated in Init. AddPlayerLife uses the fade script for the red damage
	/// flash, so Init must run before any damage is applied.
	/// </summary>
	private static GameObject fadePrefab;

	private static FadePrefab fadeScript;

	private static GameObject nowScene;

	private static string nowSceneName;

	private static string preSceneName;

	/// <summary>
	/// Per-ship life counts, three entries. Only index 0 is seeded from PLAYER_LIFE_INIT plus the
	/// LIFE_UP upgrade, and index 0 alone drives the blue gauge, the death check and the shield
	/// score.
	/// </summary>
	private static int[] playerLife;

	/// <summary>
	/// Lives carried between stages. Result copies playerLife into it, and the next Init restores
	/// each entry plus one.
	/// </summary>
	private static int[] playerLifeInit;

	/// <summary>
	/// While set through SetPlayerInvalid, damage in AddPlayerLife is ignored and
	/// IsPlayerInvalidTime reports false.
	/// </summary>
	private static bool isPlayerInvalid = false;

	/// <summary>
	/// Seconds of post-hit grace. Update counts it down with no floor, so only its sign is
	/// meaningful.
	/// </summary>
	private static float playerInvalidTime = 0f;

	/// <summary>
	/// Difficulty band, computed as the stage number divided by 200. Init and Save use it to offset
	/// the PlayerData record keys.
	/// </summary>
	private static int sGameLevel = 2;

	private static int sEventGameLevel = 0;

	private static int sGameRank = 1;

	private static Texture[] parameterTexture;

	private static Rect[] parameterRect;

	private static float enemyAttackWaitTime;

	private static bool isBossAppear = false;

	/// <summary>
	/// Holds -1 until SetBossTimer runs, and counts down in Update only while isBossAppear is set.
	/// </summary>
	private static float enemyBossAppearTime;

	/// <summary>
	/// Experience earned this stage. sRecordExp below starts from PlayerData key 3, and Save and
	/// RecordScore add sExp to it.
	/// </summary>
	private static int sExp;

	private static int sRecordExp;

	private static int sSelectWeapon;

	private static int sSelectWeaponLevel;

	private static PlayerController refPlayerController;

	private static Transform refPlayerTransform;

	private static Vector3 bossPosition;

	private static int[] exBossType;

	private static GameObject sBossObject;

	private static GameObject sOldBossObject;

	private static GameObject[] enemyObject;

	private static GameObject sCameraObject;

	private static int sControllerType = 0;

	private static int[] shipOrder;

	private static int enemyDeathCount;

	private static bool sGameResult = false;

	private static double playTime = 0.0;

	private static int playCount;

	private static int totalExp;

	private static int recordHighscore;

	private static int recordTotalExp;

	private static int recordPlayCount;

	private static int recordStageNumber;

	private static int recordLoopCount;

	public static bool is_PlayerMode_Robo = false;

	private static bool isDebugMuteki;

	private static PlayerData pl_data = null;

	private static EnemyGenerator enemyGeneratorClass;

	public static bool call_result_class = false;

	/// <summary>
	/// Seconds of active play this stage. It stops advancing once SetBossDeathFlag clears
	/// isGameActive.
	/// </summary>
	private static float game_time;

	/// <summary>
	/// A nonzero value replaces vanguard_enemy_time at the next Init.
	/// </summary>
	public static float debug_vanguard_enemy_time = 0f;

	public static float vanguard_enemy_time = VANGUARD_ENEMY_TIME;

	/// <summary>
	/// Remaining pre-boss seconds, counted down to 0. boss_time then counts elapsed seconds once
	/// the boss appears.
	/// </summary>
	private static float vanguard_time;

	private static float boss_time;

	/// <summary>
	/// Current stage number, capped at 999 by the setters. Divided by 200 it gives the game level;
	/// divided by 30 it gives the game rank.
	/// </summary>
	private static int nowStageNumber = 1;

	private static bool isGameActive;

	public enum EXP
	{
		ZAKO,
		MIDDLE,
		BOSS,
		CONTINUE,
		MAX
	}

	public enum GAME_LEVEL
	{
		VERY_EASY,
		EASY,
		NORMAL,
		HARD,
		VERY_HARD,
		MAX
	}

	public enum STAGE_NUMBER
	{
		STAGE_LOOP,
		STAGE_1,
		STAGE_2,
		STAGE_3,
		STAGE_4,
		STAGE_5,
		STAGE_6,
		STAGE_7,
		STAGE_8,
		EX_STAGE_9,
		EX_STAGE_10,
		EX_STAGE_11,
		MAX
	}

	private static int[,] rankTable = new int[,]
	{
		{1, 1, 1, 2, 2, 2, 3, 3, 3, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 8},
		{2, 2, 2, 3, 3, 3, 4, 4, 4, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 9},
		{4, 4, 4, 5, 5, 5, 6, 6, 6, 6, 6, 7, 7, 7, 8, 8, 8, 8, 8, 9, 9, 9},
		{6, 6, 6, 7, 7, 7, 8, 8, 8, 8, 8, 9, 9, 9, 9, 9, 9, 10, 10, 10, 10, 10},
		{8, 8, 8, 8, 8, 8, 9, 9, 9, 9, 9, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10}
	};

	/// <summary>
	/// Ascending item-count thresholds for the weapon level methods. The levels derived from them
	/// run from 0 to 3, and counts of 20 or more are treated as the maximum.
	/// </summary>
	private static int[] weapon_level_table = new int[]
	{
		5, 10, 15, 20
	};

	private static bool chk_flg = false;

	private static int[,] exp_point = new int[,]
	{
		{1, 1, 2},
		{1, 2, 6},
		{2, 3, 13},
		{2, 4, 30},
		{3, 4, 53}
	};

	/// <summary>
	/// Set by SetNextStageNumber when the stage cannot advance past its 200-stage block.
	/// RecordScore then records the current stage instead of the previous one, and clears the flag.
	/// </summary>
	private static bool flg_NextStage_Term = false;

	private static float vibration_time = 0f;

	private static bool vibration_flg = false;

	private static bool dialog_active = false;

	/// <summary>
	/// Lets DrawGUI keep the battle-time display hidden after SetBossDeathFlag, instead of showing
	/// it again on the next draw.
	/// </summary>
	private static bool isDisp_InfomationTime = false;

	private static bool isRestart = false;

	/// <summary>
	/// Achievement rank of the latest Calc_Achievement call, 0 to 3, or 0 when the stage was not
	/// cleared.
	/// </summary>
	private static int m_archievement_score = 0;

	/// <summary>
	/// Returns the same value as GetShieldNum and GetPlayerLife(0): the first ship's life.
	/// </summary>
	public static int GetPlyerLife()
	{
		return playerLife[0];
	}

	/// <summary>
	/// Starts a new run from the title: stage 1, one play counted and ship order reset. Index 0 of
	/// both life arrays is set to PLAYER_LIFE_INIT plus the LIFE_UP upgrade level; entries 1 and 2
	/// stay 0 in the fresh arrays.
	/// </summary>
	public static void TitleInit()
	{
		GameManager.pl_data = PlayerData.GetInstance();
		GameManager.isDebugMuteki = false;
		GameManager.nowStageNumber = 1;
		GameManager.isRestart = false;
		playCount=1;

		int num_life= PLAYER_LIFE_INIT + PlayerData.GetInstance().Get((int)PlayerData.TYPE.LIFE_UP);
		playerLife=new int[3];
		playerLife[0] = num_life;
		playerLifeInit=new int[3];
		playerLifeInit[0] = num_life;
		shipOrder=new int[]{0,1,2};
	}

	/// <summary>
	/// Re-derives the life cap, which the LIFE_UP upgrade may have changed, and writes it to index
	/// 0 of both arrays. The arrays are allocated first if TitleInit has not run, so the next Init
	/// starts ship 0 at the full cap.
	/// </summary>
	public static void SetPlayerLife()
	{
		int num_life= PLAYER_LIFE_INIT + PlayerData.GetInstance().Get((int)PlayerData.TYPE.LIFE_UP);

		if(GameManager.playerLife==null){
			GameManager.playerLife = new int[3];
			GameManager.playerLife[0] = num_life;

			GameManager.playerLifeInit = new int[3];
			GameManager.playerLifeInit[0] = num_life;
			GameManager.shipOrder = new int[3]{0,1,2};
		}
		GameManager.playerLife[0] = num_life;
		GameManager.playerLifeInit[0] = num_life;
	}

	/// <summary>
	/// Per-stage setup. It must run before Update, DrawGUI or AddPlayerLife, because those use the
	/// player controller, fade script and life arrays set here.
	/// </summary>
	public static void Init(GameObject player)
	{
		Score.StageInit();

		MySound.PlayBgm_SetRandomPlayNumber();

		AdBannerObserver.Set_IconAd_MaskFlg(false);

		if(CAPTURE_FLG==true)
		{
			Camera capcamera = GameObject.Find("MainCamera").GetComponent<Camera>();
			capcamera.fieldOfView = 85f;
		}

		// Remembered so that AddExperience can skip the scene named event.
		GameManager.nowSceneName = Application.loadedLevelName;

		// Random.Range with int bounds excludes the upper bound, so the index is 0 to 10, matching
		// the eleven skybox names in ChangeSkyBox.
		ChangeSkyBox(UnityEngine.Random.Range(0, 11));

		GameManager.isRestart = false;
		fadePrefab = Resources.Load("FadePrefab") as GameObject;
		var fade = UnityEngine.Object.Instantiate(fadePrefab) as GameObject;
		GameManager.fadeScript = (fade.GetComponent ("FadePrefab") as FadePrefab);
		GameManager.fadeScript.SetDestroy(false);
		WaveLaser.Init();

		// Collects, waits for finalizers, then collects again, so objects released by finalizers
		// are reclaimed before play starts.
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();

		GameManager.playTime = 0.0;

		GameManager.enemyDeathCount = 0;
		GameManager.totalExp = 0;
		GameManager.isPlayerInvalid = false;
		GameManager.refPlayerTransform = player.transform;
		GameManager.refPlayerController = (player.GetComponent("PlayerController") as PlayerController);
		GameManager.playerInvalidTime = 0f;

int num_life= PLAYER_LIFE_INIT + PlayerData.GetInstance().Get((int)PlayerData.TYPE.LIFE_UP);

		if (GameManager.playerLife == null)
		{
			GameManager.playerLife = new int[3];
			GameManager.playerLife[0] = num_life;

			GameManager.playerLifeInit = new int[3];
			GameManager.playerLifeInit[0] = num_life;
			GameManager.shipOrder = new int[3]{0,1,2};
		}
		// Each ship regains one life over what it held at the last Result; only index 0 is then
		// clamped to the cap. Example: cap 5 and carried 3 gives 4, while carried 5 gives 6,
		// clamped back to 5.
		for (int i = 0; i < 3; i++)
		{
			GameManager.playerLife[i] = GameManager.playerLifeInit[i]+1;
		}
		GameManager.playerLife[0] = GameManager.playerLifeInit[0]+1;
		if (GameManager.playerLife[0] >= num_life) {
			GameManager.playerLife[0] = num_life;
		}


		GameManager.enemyAttackWaitTime = 0f;
		GameManager.enemyBossAppearTime = -1f;
		GameManager.isBossAppear = false;
		// One slot for each of ENEMY_MAX enemies, shared through GetEnemyObjectArray.
		GameManager.enemyObject = new GameObject[101];

		EnemyParameter.LoadEnemyShot();
		
		PlayerData playerData = PlayerData.GetInstance();
		// The game level is the 200-stage block index; for example, stage 450 gives 2. It chooses
		// which high-score key (5 + level) is read.
		GameManager.sGameLevel = GameManager.GetStageNumber()/200;
		GameManager.sExp = 0;
		// Key 3 holds accumulated experience. totalExp starts from it so that AddExperience keeps
		// a running total for the whole run.
		GameManager.sRecordExp = PlayerData.GetInstance().Get(3);
		GameManager.totalExp = GameManager.sRecordExp;
		GameManager.recordHighscore = playerData.Get(5 + GameManager.sGameLevel);
		GameManager.recordTotalExp = playerData.Get(4);
		AttackBase.InitAttackBase(GameManager.GetPlayerController());

		GameManager.enemyDeathCount = 0;
		PlayerData.GetInstance ().weapon_dropbox_Contents_Init ();

		ngui_interface.init ();
		ngui_interface.infomation_disp (ngui_interface.DISP_MODE.INFO_BOM, false);
		ngui_interface.infomation_disp (ngui_interface.DISP_MODE.INFO_TIME, false);
		ngui_interface.infomation_disp (ngui_interface.DISP_MODE.INFO_CHARGE, false);
		ngui_interface.set_gauge (ngui_interface.GAUGE.BLUE, playerLife [0]);
		// 2013-07-16追加 経験値
		ngui_interface.update_exp (sExp);

		debug_mode.init();
		GameManager.game_time = 0f;
		GameManager.isGameActive = true;
		
		vibration_time = 0f;
		vibration_flg = false;
		
		isDisp_InfomationTime = true;
		
		// The vanguard countdown starts from 45 seconds unless a nonzero debug override is set.
		// boss_time starts at -2, so Get_BattleTime shows 0 for the first two seconds of the boss
		// phase.
		GameManager.vanguard_enemy_time = GameManager.VANGUARD_ENEMY_TIME;
		if (GameManager.debug_vanguard_enemy_time != 0) {
			GameManager.vanguard_enemy_time = GameManager.debug_vanguard_enemy_time;
		}
		GameManager.vanguard_time = GameManager.vanguard_enemy_time;
		GameManager.boss_time = -2f;
	}

	/// <summary>
	/// Each call advances all stage timers by one frame's Time.deltaTime, then refreshes the
	/// gauges, so Init must have set the player controller first.
	/// </summary>
	public static void Update()
	{
		ngui_interface.update ();
		float time = Time.deltaTime;
		GameManager.enemyAttackWaitTime -= time;
		GameManager.playerInvalidTime -= time;
		if (GameManager.isBossAppear)
		{
			GameManager.enemyBossAppearTime -= time;
		}
		GameManager.playTime += time;

		if (GameManager.isGameActive == true) {
			GameManager.game_time += time;
			// Before the boss appears, the vanguard clock counts down and stops at 0. After it
			// appears, boss_time counts up instead.
			if (GameManager.isBossAppear == false) {
				GameManager.vanguard_time -= time;
				if (GameManager.vanguard_time < 0f) {
					GameManager.vanguard_time = 0f;
				}
			} else {
				GameManager.boss_time += time;
			}
		}

		Update_Viberate ();
		
		_CYBERIA._UpdateGaugeInfo(playerLife[0]);
		_CYBERIA._UpdateSlashInfo(refPlayerController.GetSlashFrame());
	}
	
	/// <summary>
	/// Gives the value the timer display shows: remaining vanguard seconds before the boss, and
	/// elapsed boss seconds after it, never negative despite the -2 start.
	/// </summary>
	public static float Get_BattleTime()
	{
		if (GameManager.isBossAppear == true) {
			if(boss_time<0f){ return 0f; }
			return boss_time;
		} else {
			return vanguard_time;
		}
	}

	public static bool GetGameActive()
	{
		return GameManager.isGameActive;
	}

	//新しいシーンを設定
	public static void SetNowScene(GameObject scene)
	{
		GameManager.nowScene = scene;
	}

	//oldSceneのフェードアウトを開始してnextSceneを表示状態にする
	public static void ChangeScene(string nextScene)
	{
		GameManager.nowScene.SendMessage("StartChangeScene", nextScene);
	}

	//前のシーン名を設定
	public static void SetPreSceneName(string name)
	{
		GameManager.preSceneName = name;
	}

	//前のシーン名を返す
	public static string GetPreSceneName()
	{
		return GameManager.preSceneName;
	}

	/// <summary>
	/// The current scene object must carry a BaseScene component.
	/// </summary>
	public static SceneState GetSceneState()
	{
		BaseScene component = GameManager.nowScene.GetComponent<BaseScene>();
		return component.GetSceneState();
	}

	public static int GetPlayerLife(int type)
	{
		return GameManager.playerLife[type];
	}

	/// <summary>
	/// Negative life is damage, applied only while invulnerability is off. Positive life is
	/// healing, capped at PLAYER_LIFE_INIT plus LIFE_UP for any ship. Damage here does not test
	/// IsPlayerInvalidTime; it only sets the grace timer.
	/// </summary>
	public static void AddPlayerLife(int type, int life)
	{
		if (life < 0)
		{
			if (!GameManager.isPlayerInvalid)
			{
				// Only damage to the ship currently in front (main type modulo 3) flashes the
				// screen red.
				if (GameManager.refPlayerController.GetMainType() % 3 == type)
				{
					GameManager.fadeScript.SetFadeColor(1f, 0f, 0f);
					GameManager.fadeScript.FadeRequest(EnumFade.FADE_IN, 0.1f);
				}
				GameManager.playerLife[type] += life;
				// A hit landing exactly on 0 gets two seconds of grace and any other hit gets one.
				// For example, 3 - 1 = 2 gets 1s, and 1 - 2 = -1 also gets 1s before being clamped
				// to 0 below.
				if (GameManager.playerLife[type] == 0)
				{
					GameManager.playerInvalidTime = 2f;
				}
				else
				{
					GameManager.playerInvalidTime = 1f;
				}
			}
		}
		else
		{
			GameManager.playerLife[type] += life;

int num_life= PLAYER_LIFE_INIT + PlayerData.GetInstance().Get((int)PlayerData.TYPE.LIFE_UP);

			if (GameManager.playerLife[type] > num_life)
			{
				GameManager.playerLife[type] = num_life;
			}
		}
		// Debug invincibility keeps the ship at 1 life. Otherwise life floors at 0 and the blue
		// gauge, which shows ship 0, is refreshed.
		if (GameManager.playerLife[type] <= 0)
		{
			if (GameManager.isDebugMuteki)
			{
				GameManager.playerLife[type] = 1;
			}
			else
			{
				GameManager.playerLife[type] = 0;

				ngui_interface.set_gauge (ngui_interface.GAUGE.BLUE, GameManager.playerLife[0]);

			}
		}
	}

	/// <summary>
	/// True during post-hit grace. It is false while isPlayerInvalid is set, since damage is
	/// ignored then anyway.
	/// </summary>
	public static bool IsPlayerInvalidTime()
	{
		if(GameManager.isPlayerInvalid) {return false;}
		if (GameManager.playerInvalidTime > 0f){
			return true;
		}
		return false;
	}

	public static void DrawGUI()
	{
		ngui_interface.set_gauge (ngui_interface.GAUGE.BLUE, GameManager.playerLife[0]);
		int value = GameManager.refPlayerController.GetSlashFrame();
		ngui_interface.set_gauge (ngui_interface.GAUGE.CHARGE, value);
		
		// Shows the carried total plus the running stage score, and the stored plus stage
		// experience.
		ngui_interface.update_score (Score.GetTotalScore() + Score.GetScore());
		// 2013-07-16 経験値対応
		ngui_interface.update_exp (GameManager.sRecordExp + GameManager.sExp);

		// 点滅でHideIconが発生しないようフラグで、制御
		if (isDisp_InfomationTime == true) {
			ngui_interface.infomation_disp (ngui_interface.DISP_MODE.INFO_TIME, true);
			ngui_interface.update_time((int)Get_BattleTime());
		} else {
			ngui_interface.infomation_disp (ngui_interface.DISP_MODE.INFO_TIME, false);
		}

		GameManager.refPlayerController.DrawGUI();
	}

	/// <summary>
	/// Enemies may fire once the wait timer has run below zero. StopEnemyAttack holds fire for one
	/// second.
	/// </summary>
	public static bool IsEnemyAttack()
	{
		if (GameManager.enemyAttackWaitTime < 0f)
		{
			return true;
		}
		return false;
	}

	public static void StopEnemyAttack()
	{
		GameManager.enemyAttackWaitTime = 1f;
	}

	/// <summary>
	/// Sets 70 seconds, or 100 from stage 8 upward. Update then counts the value down while the
	/// boss is present.
	/// </summary>
	public static void SetBossTimer()
	{
		GameManager.enemyBossAppearTime = 70f;
		if (GameManager.nowStageNumber >= 8)
		{
			GameManager.enemyBossAppearTime = 100f;
		}
	}

	public static float GetBossTimer()
	{
		return GameManager.enemyBossAppearTime;
	}

	/// <summary>
	/// Switches Update from the vanguard countdown to counting boss_time up.
	/// </summary>
	public static void SetBossAppearFlag()
	{
		GameManager.isBossAppear = true;
		GameManager.SetBossTimer();
	}

	/// <summary>
	/// Ends active play, so game_time and boss_time stop. The battle-time display is hidden and
	/// kept hidden by clearing isDisp_InfomationTime, and the clear-once flag resets.
	/// </summary>
	public static void SetBossDeathFlag()
	{
		if (GameManager.refPlayerController != null )
		{
			GameManager.refPlayerController.ResetTargetMove();
		}

		GameManager.isGameActive = false;
		GameManager.isBossAppear = false;
		GameManager.isGameClear_Once = false;
		ngui_interface.infomation_disp (ngui_interface.DISP_MODE.INFO_TIME, false);
		isDisp_InfomationTime = false;
	}

	public static bool IsBossAppearFlag()
	{
		return GameManager.isBossAppear;
	}

	public static void OnStartManagerScene()
	{
		MonoBehaviour monoBehaviour = (MonoBehaviour)GameManager.nowScene.GetComponent("MonoBehaviour");
		monoBehaviour.enabled = true;
	}

	/// <summary>
	/// Returns the fixed unit up vector rather than a tracked position. The player's transform is
	/// available from GetPlayerTransform.
	/// </summary>
	public static Vector3 GetPlayerPosition()
	{
		return Vector3.up;
	}

	/// <summary>
	/// Writes the sub-weapon type to PlayerData key 43 and its level to key 44, and caches the
	/// level for GetWeaponLevel.
	/// </summary>
	public static void SetWeapon(int weapon, int level)
	{
		PlayerData.GetInstance().player_Equip_SubWeapon_Type = weapon;
		PlayerData.GetInstance().Set(43, weapon);
		PlayerData.GetInstance().player_Equip_SubWeapon_Level = level;
		PlayerData.GetInstance().Set(44, level);
		GameManager.sSelectWeaponLevel = PlayerData.GetInstance().player_Equip_SubWeapon_Level;
	}

	/// <summary>
	/// Changes only the type; the stored level stays as it was.
	/// </summary>
	public static void SetWeapon(int weapon)
	{
		GameManager.sSelectWeapon = weapon;
		PlayerData.GetInstance().player_Equip_SubWeapon_Type = weapon;
		PlayerData.GetInstance().Set(43, weapon);
		if (GameManager.chk_flg == false)
		{
			GameManager.chk_flg = true;
		}
	}

	public static int GetWeapon()
	{
		return PlayerData.GetInstance().Get(43);
	}

	/// <summary>
	/// Item counts for each weapon sit at PlayerData key 30 plus the weapon index.
	/// </summary>
	public static int GetWeapon_ItemNum(int weapon)
	{
		int num = PlayerData.GetInstance().Get(30+weapon);
		return num;
	}
	
	/// <summary>
	/// Returns the first threshold at or above the count, or -1 once the count reaches 20.
	/// Examples: count 7 gives 10, count 5 gives 5, count 0 gives 5.
	/// </summary>
	public static int GetWeapon_ItemNextNum(int weapon)
	{
		int num = GetWeapon_ItemNum(weapon);
		int max_level = GameManager.weapon_level_table.Length-1;
		if (num >= GameManager.weapon_level_table[max_level]){
			return -1;
		}
		for(int i=0;i<=max_level;i++){
			if (GameManager.weapon_level_table[i] >= num){
				return GameManager.weapon_level_table[i];
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Counts 0 to 4 give level 0, 5 to 9 give 1, 10 to 14 give 2, and 15 or more give 3. An exact
	/// threshold moves up a level, and a count past the last table entry the loop checks keeps the
	/// default of 3.
	/// </summary>
	public static int GetWeapon_Level(int weapon)
	{
		int num = GetWeapon_ItemNum(weapon);
		int max_level = GameManager.weapon_level_table.Length-1;
		if (num >= GameManager.weapon_level_table[max_level]){
			return max_level;
		}
		
		int ret_level = max_level;
		for(int i=0; i<max_level; i++){
			if (GameManager.weapon_level_table[i] == num){
				ret_level = i+1;
				break;
			} else if (GameManager.weapon_level_table[i] > num){
				ret_level = i;
				break;
			}
		}
		return ret_level;
	}
	
	/// <summary>
	/// Progress toward the next threshold as 0 to 1. Example: count 12 is level 2, giving (12 - 10)
	/// / (15 - 10) = 0.4. One below the threshold, such as 14 or 19, reports 1. At level 0 the
	/// divisor is 4, so count 3 gives 0.75.
	/// </summary>
	public static float GetWeapon_NextLevel_Ratio(int weapon)
	{
		int []level_table = GameManager.weapon_level_table;
		float ratio = 0f;

		int num = GetWeapon_ItemNum(weapon);
		int total = 0;
		int max_level = GameManager.weapon_level_table.Length-1;
		if (num >= level_table[max_level]){
			return 1f;
		}
		total = GetWeapon_Level(weapon);
		
		if (total != 0) {
			if (num == level_table [total] - 1) {
				ratio = 1f;
			} else {
				ratio = (float)(num - level_table [total - 1]) / (float)(level_table [total] - level_table [total - 1]);
			}
		} else {
			if (num == GameManager.weapon_level_table[total]-1) {
				ratio = 1f;
			}else{
				ratio = (float)num / (float)(GameManager.weapon_level_table[total]-1);
			}
		}
		return ratio;
	}
	
	/// <summary>
	/// Threshold for the current level index. Level 3 maps to 20, the last entry, so the index
	/// stays in range.
	/// </summary>
	public static int GetWeapon_NextLevel_Table(int weapon)
	{
		int weapon_level = GetWeapon_Level(weapon);
		return GameManager.weapon_level_table[weapon_level];
	}

	public static PlayerController GetPlayerController()
	{
		return GameManager.refPlayerController;
	}

	public static void SetPlayerController(PlayerController p_con)
	{
		GameManager.refPlayerController = p_con;
	}

	public static int[] GetShipOrder()
	{
		return GameManager.shipOrder;
	}

	public static void SetBossPosition(Vector3 position)
	{
		GameManager.bossPosition = position;
	}

	public static Vector3 GetBossPosition()
	{
		return GameManager.bossPosition;
	}

	public static GameObject[] GetEnemyObjectArray()
	{
		return GameManager.enemyObject;
	}

	/// <summary>
	/// The rank comes from the stage number, not from the value SetGameRank stores. For example,
	/// stage 95 gives 3, and stages 300 and above give the cap of 10.
	/// </summary>
	public static int GetGameRank()
	{
		int result = GameManager.nowStageNumber / 30;

		if (result > 10)
		{
			result = 10;
		}
		return result;
	}

	/// <summary>
	/// Caps the stored rank at 10; only sGameRank is written.
	/// </summary>
	public static void SetGameRank(int rank)
	{
		GameManager.sGameRank = rank;
		if (GameManager.sGameRank >= 10)
		{
			GameManager.sGameRank = 10;
		}
	}

	public static void SetCameraObject(GameObject cameraObject)
	{
		GameManager.sCameraObject = cameraObject;
	}

	public static GameObject GetCameraObject()
	{
		return GameManager.sCameraObject;
	}

	public static void SetBossObject(GameObject bossObject)
	{
		GameManager.sBossObject = bossObject;
	}

	public static GameObject GetBossObject()
	{
		return GameManager.sBossObject;
	}
	
	public static void Set_OldBossObject(GameObject bossObject)
	{
		GameManager.sOldBossObject = bossObject;
	}
	
	public static GameObject Get_OldBossObject()
	{
		return GameManager.sOldBossObject;
	}

	/// <summary>
	/// Only ship 0's life decides death; zero or below counts as dead.
	/// </summary>
	public static bool IsPlayerDeath()
	{
		bool result = true;
		if (GameManager.playerLife[0] > 0)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Updates the run's records only in the scene named play (compared case-insensitively), but
	/// PlayerData is saved in every scene.
	/// </summary>
	public static void Save()
	{
		PlayerData playerData = PlayerData.GetInstance();
		if (SceneManager.GetActiveScene().name.ToLower() == "play")
		{
			// Five record slots per game level, each a base key plus the level: 25, high score at
			// 5, play minutes at 10, play count at 15 and kill count at 20. The slot based at 25
			// is read and written back unchanged.
			int num = 5;
			int[] array = new int[num];
			int[] array2 = new int[num];
			array[0] = 25 + GameManager.sGameLevel;
			array[1] = 5 + GameManager.sGameLevel;
			array[2] = 10 + GameManager.sGameLevel;
			array[3] = 15 + GameManager.sGameLevel;
			array[4] = 20 + GameManager.sGameLevel;
			for (int i = 0; i < num; i++)
			{
				array2[i] = playerData.Get(array[i]);
			}
			int totalScore = GameManager.GetTotalScore();
			if (totalScore > array2[1])
			{
				array2[1] = totalScore;
			}
			// Adds whole minutes only, so 150 seconds adds 2. Each total is capped before it is
			// written.
			array2[2] += (int)(GameManager.playTime / 60.0);
			if (array2[2] >= 600000)
			{
				array2[2] = 599999;
			}
			array2[3] += GameManager.playCount;
			if (array2[3] > 9999)
			{
				array2[3] = 9999;
			}
			// Cleared so that a later Save does not add the same plays again.
			GameManager.playCount = 0;
			array2[4] += GameManager.enemyDeathCount;
			if (array2[4] > 9999999)
			{
				array2[4] = 9999999;
			}
			for (int j = 0; j < num; j++)
			{
				playerData.Set(array[j], array2[j]);
			}
			// Adds this stage's experience to the stored total and writes it under both keys 3 and
			// 4.
			GameManager.sRecordExp += GameManager.sExp;
			playerData.Set(3, GameManager.sRecordExp);
			playerData.Set(4, GameManager.sRecordExp);

Debug.Log("----- Save sGameLevel "+GameManager.sGameLevel);
		}
		playerData.Save();
	}

	public static void Load()
	{
		PlayerData playerData = PlayerData.GetInstance();
		playerData.Load();
	}

	public static Transform GetPlayerTransform()
	{
		return GameManager.refPlayerTransform;
	}

	/// <summary>
	/// Each call outside the event scene adds exactly one point to both the stage and run totals,
	/// whatever the type. Both totals are capped at 99999999.
	/// </summary>
	public static void AddExperience(GameManager.EXP type)
	{
		if (GameManager.nowSceneName == "event")
		{
			return;
		}
		int num = 0;
		bool flag = true;
		num = 1;
		if (num >= 0)
		{
			int num2 = num;
			GameManager.sExp += num2;
			GameManager.totalExp += num2;
			if (GameManager.sExp > 99999999)
			{
				GameManager.sExp = 99999999;
			}
			if (GameManager.totalExp > 99999999)
			{
				GameManager.totalExp = 99999999;
			}
		}
		else
		{
			GameManager.sExp += num;
			if (GameManager.sExp < 0)
			{
				GameManager.sExp = 0;
			}
		}
	}

	public static void SetControllerType(int type)
	{
		// Types outside 0 to 2 are ignored and the previous type is kept.
		if (0 <= type && type <= 2)
		{
			GameManager.sControllerType = type;
		}
	}

	public static int GetControllerType()
	{
		return GameManager.sControllerType;
	}

	public static void AddDeathEnemyCount()
	{
		GameManager.enemyDeathCount++;
	}

	public static int GetDeathEnemyCount()
	{
		return GameManager.enemyDeathCount;
	}

	public static void SetPlayerLife(int type, int life)
	{
		GameManager.playerLife[type] = life;
	}

	public static void ChangeUnion()
	{
		GameManager.refPlayerController.ChangeUnion();
	}

	public static void ChangeWeapon()
	{
		GameManager.refPlayerController.ChangeWeapon();
	}

	public static int GetStageNumber()
	{
		return GameManager.nowStageNumber;
	}

	/// <summary>
	/// Caps the stage at 999 and returns true in every case.
	/// </summary>
	public static bool SetStageNumber(int stage)
	{
		GameManager.nowStageNumber = stage;
		if (GameManager.nowStageNumber > 999)
		{
			GameManager.nowStageNumber = 999;
		}
		return true;
	}

	/*
	 * 一つ先のステージ番号をセットしてゲームできるか否か返す
	 */
	public static bool SetNextStageNumber(int stage)
	{
		// Advances one stage unless the next one would reach the start of the next 200-stage
		// block. For example, stage 50 becomes 51, but stage 199 stays 199 and sets
		// flg_NextStage_Term. Returns true in every case.
		int num = stage + 1;
		int num2 = stage / 200 + 1;
		flg_NextStage_Term = false;

		if(num >= (num2*200))
		{
			GameManager.nowStageNumber = stage;
			flg_NextStage_Term = true;
		}
		else
		{
			GameManager.nowStageNumber = num;
		}
		if (GameManager.nowStageNumber > 999)
		{
			GameManager.nowStageNumber = 999;
		}
		return true;
	}

	/*
	 * デバッグ用ステージ番号をセット
	 */
	public static bool DebugSetStageNumber(int stage)
	{
		// Stages 1 through 11 are taken as given; anything else falls back to 1.
		if (1 <= stage && stage <= 8)
		{
			GameManager.nowStageNumber = stage;
		}
		else if (9 <= stage && stage <= 11)
		{
			GameManager.nowStageNumber = stage;
		}
		else
		{
			GameManager.nowStageNumber = 1;
		}
		return true;
	}

	public static int GetGameLevel()
	{
		return GetStageNumber()/200;
	}

	/// <summary>
	/// The argument is not used; the level is recomputed from the stage number.
	/// </summary>
	public static void SetGameLevel(int level)
	{
		GameManager.sGameLevel = GameManager.GetGameLevel();
	}

	/// <summary>
	/// A continue is available when key 48 is nonzero, or otherwise when key 46 is nonzero.
	/// </summary>
	public static bool IsContinue()
	{
		if (PlayerData.GetInstance().Get(48) != 0)
		{
			return true;
		}
		int num = PlayerData.GetInstance().Get(46);
		if (num == 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Revives through the controller with two seconds of grace, adds one experience point, and
	/// adds the negative of the current stage score.
	/// </summary>
	public static void Continue()
	{
		GameManager.refPlayerController.Continue();
		GameManager.playerInvalidTime = 2f;
		GameManager.AddExperience(GameManager.EXP.CONTINUE);
		Score.AddScore(-Score.GetScore());
	}

	public static int GetGameTime()
	{
		return (int)GameManager.game_time;
	}

	/// <summary>
	/// Returns 0 unless the stage was cleared. The time tier gives up to 3, with limits of
	/// 240/180/120 seconds above stage 200 and 180/120/60 otherwise. Kills over 150/200/400 add
	/// 1/2/3, and experience over 50/100/200 adds 1/2/3. The sum is capped at 3. Example: stage 50
	/// in 100 seconds gives 2, and 160 kills makes 3.
	/// </summary>
	public static int Calc_Achievement(int stage_no, int time, bool flag)
	{
		GameManager.m_archievement_score = 0;
		int num = 0;
		if (flag == true) {
			if(stage_no>200)
			{
				if (time < 240) {
					num = 1;
				}
				if (time < 180) {
					num = 2;
				}
				if (time < 120) {
					num = 3;
				}
			}
			else{
				if (time < 180) {
					num = 1;
				}
				if (time < 120) {
					num = 2;
				}
				if (time < 60) {
					num = 3;
				}
			}
			if (GameManager.enemyDeathCount > 400) {
				num = num + 3;
			} else if (GameManager.enemyDeathCount > 200) {
				num = num + 2;
			} else if (GameManager.enemyDeathCount > 150) {
				num++;
			}
			
			if (GameManager.sExp > 200) {
				num = num + 3;
			} else if (GameManager.sExp > 100) {
				num = num + 2;
			} else if (GameManager.sExp > 50) {
				num++;
			}
			
			Debug.Log("========= Calc_Achievement ================= ");
			Debug.Log("TIME : " + time);
			Debug.Log ("enemyDeathCount :  " + GameManager.enemyDeathCount);
			Debug.Log ("sExp : " + GameManager.sExp);
			Debug.Log("========= Calc_Achievement ================= ");
			
			if (num >= 3) {
				num = 3;
			}
			
			GameManager.m_archievement_score = num;
			
			// The stored record is only raised, never lowered.
			int ret = GameManager.GetAchievementRecord (stage_no);
			if (ret < num){
				pl_data.StageData_SetArchivement (stage_no, num);
			}
		}

		return num;
	}

	public static int GetAchievement_ThisGame()
	{
		return GameManager.m_archievement_score;
	}

	public static int GetAchievement(int stage_no)
	{
		pl_data = PlayerData.GetInstance();
		return pl_data.StageData_GetArchivement (stage_no);
	}
	
	public static int GetAchievementRecord(int stage_no)
	{
		pl_data = PlayerData.GetInstance();
		if (pl_data == null) {
			Debug.Log ("PlayerData null");
		}
		return pl_data.StageData_GetArchivement (stage_no);
	}

	/// <summary>
	/// Runs at stage end before the next Init. It stores the achievement rank and takes the ship
	/// order from the controller. It copies the current lives into playerLifeInit, so the next
	/// stage starts from them plus one. The scene object then receives a Result message with the
	/// clear flag.
	/// </summary>
	public static void Result(bool flag)
	{
		int time = (int)GameManager.game_time;
		int stage_no = GameManager.GetStageNumber ();
		int ret = GameManager.Calc_Achievement (stage_no, time, flag);
		
		GameManager.shipOrder = GameManager.refPlayerController.GetShipOrder();
		for (int i = 0; i < GameManager.playerLifeInit.Length; i++)
		{
			GameManager.playerLifeInit[i] = GameManager.playerLife[i];
		}
		GameManager.nowScene.SendMessage("Result", flag);
	}

	public static int GetExp()
	{
		return GameManager.sExp;
	}

	public static int GetTotalExp()
	{
		return GameManager.totalExp;
	}

	/// <summary>
	/// 100 points per experience point.
	/// </summary>
	public static int GetEXPScore()
	{
		return GameManager.sExp*100;
	}

	public static int GetShieldNum()
	{
		return GameManager.playerLife[0];
	}

	/// <summary>
	/// 1000 points per remaining life on ship 0, or 0 if lives were never set up.
	/// </summary>
	public static int GetShieldScore()
	{
		if (GameManager.playerLife == null) {
			Debug.Log("playerLife[0] NULL");
			return 0;
		}
		return GameManager.playerLife [0] * 1000;

	}

	public static int GetTimeCount()
	{
		return (int)GameManager.boss_time;
	}

	/// <summary>
	/// The base bonus is 10000 times (level + 1) for levels 0 to 3, minus 100 per whole boss-phase
	/// second, floored at 0; levels 4 and above give 0. Example: stage 250 with boss_time 37.8
	/// gives 20000 - 3700 = 16300.
	/// </summary>
	public static int GetTimeScore()
	{
		int num = GameManager.GetStageNumber();
		int num2;
		num2 = num / 200;
		// The cast applies before the multiply, so the seconds are truncated first.
		int num3 = (int)GameManager.boss_time * 100;
		int num4 = 0;
		switch (num2)
		{
		case 0:
			num4 = 10000 - num3;
			break;
		case 1:
			num4 = 20000 - num3;
			break;
		case 2:
			num4 = 30000 - num3;
			break;
		case 3:
			num4 = 40000 - num3;
			break;
		}
		if (num4 < 0)
		{
			num4 = 0;
		}
		return num4;
	}

	public static int GetWeaponLevel()
	{
		return GameManager.sSelectWeaponLevel;
	}

	public static void SetWeaponLevel(int level)
	{
		GameManager.sSelectWeaponLevel = level;
	}

	public static int GetScore()
	{
		return Score.GetScore();
	}

	/// <summary>
	/// Bonuses for experience, shields and time count only after SetResultFlag(true).
	/// </summary>
	public static int GetStageScore()
	{
		int num = 0;
		num += GameManager.GetScore();
		if (GameManager.GetResultFlag())
		{
			num += GameManager.GetEXPScore();
			num += GameManager.GetShieldScore();
			num += GameManager.GetTimeScore();
		}
		return num;
	}
	
	/// <summary>
	/// Computes the same sum as GetStageScore.
	/// </summary>
	public static int GetStageScore_Simple()
	{
		int num = 0;
		num = GameManager.GetScore();
		if (GameManager.GetResultFlag())
		{
			num += GameManager.GetEXPScore();
			num += GameManager.GetShieldScore();
			num += GameManager.GetTimeScore();
		}
		return num;
	}

	/// <summary>
	/// Carried total score plus this stage's score with bonuses.
	/// </summary>
	public static int GetTotalScore()
	{
		int num = Score.GetTotalScore();
		num += GameManager.GetStageScore_Simple();
		return num;
	}

	/// <summary>
	/// Assumes SetNextStageNumber has already moved the stage on, so results go under the stage
	/// number minus 1. When the stage could not advance, the term flag makes it use the current
	/// number instead. Score.SetTotalScore receives the stage score with bonuses.
	/// </summary>
	public static void RecordScore()
	{
		PlayerData playerData = PlayerData.GetInstance();
		int num = Score.GetTotalScore();
		Score.SetTotalScore(GameManager.GetStageScore_Simple());
		GameManager.sRecordExp += GameManager.sExp;
		playerData.Set(3, GameManager.sRecordExp);
		playerData.Set(4, GameManager.sRecordExp);
		int stage_no=GetStageNumber()-1;
		if (flg_NextStage_Term)
		{
			stage_no=GetStageNumber();
			flg_NextStage_Term = false;
		}
		num = GameManager.GetStageScore_Simple();
		playerData.StageData_SetBestScore (stage_no, num);
		int besttime = playerData.StageData_GetBestTime (stage_no);
		// The best time is replaced only when this run's whole boss seconds are lower.
		if (GameManager.GetTimeCount () < besttime) {
			playerData.StageData_SetTime (stage_no, GameManager.GetTimeCount ());
		}
		playerData.Save();
	}

	public static int GetRecordHighScore()
	{
		return GameManager.recordHighscore;
	}

	public static int GetRecordTotalExp()
	{
		return GameManager.recordTotalExp;
	}

	public static int GetRecordPlayCount()
	{
		return GameManager.recordPlayCount;
	}

	public static int GetRecordStageNumber()
	{
		return GameManager.recordStageNumber;
	}

	public static int GetRecordLoopCount()
	{
		return GameManager.recordLoopCount;
	}

	public static void SetPlayerInvalid(bool flag)
	{
		GameManager.isPlayerInvalid = flag;
	}

	public static void DebugSetPlayerMuteki(bool flag)
	{
		GameManager.isDebugMuteki = flag;
	}

	public static int GetEnemyTableNumber()
	{
		return GameManager.enemyGeneratorClass.GetTableNumber();
	}

	public static void SetEnemyGeneratorClass(EnemyGenerator generator)
	{
		GameManager.enemyGeneratorClass = generator;
	}

	public static int GetBossType()
	{
		return GameManager.enemyGeneratorClass.GetOldBossType();
	}

	public static EnemyGenerator GetEnemyGenerator()
	{
		return GameManager.enemyGeneratorClass;
	}


	public static void WaitEnemyGenerator()
	{
		GameManager.enemyGeneratorClass.WaitGenerator();
	}

	/// <summary>
	/// Stages 9 to 11 map to entries 0 to 2.
	/// </summary>
	public static int GetExBossType(int stage)
	{
		return GameManager.exBossType[stage - 9];
	}

	public static void SetResultFlag(bool flag)
	{
		GameManager.sGameResult = flag;
	}

	public static bool GetResultFlag()
	{
		return GameManager.sGameResult;
	}

	/// <summary>
	/// Applies background number change, from 0 to 10, to the down face of the current skybox and
	/// to the back material. In capture mode only the back material changes, to the capture
	/// background.
	/// </summary>
	public static void ChangeSkyBox(int change)
	{
		string[] tex_kind = new string[]
		{
			"_FrontTex",
			"_BackTex",
			"_LeftTex",
			"_RightTex",
			"_UpTex",
			"_DownTex"
		};
		string[] tex_name = new string[]
		{
			"001",
			"002",
			"003",
			"004",
			"005",
			"006", 
			"007",
			"008",
			"009",
			"010",
			"011"
		};

		Material skybox = RenderSettings.skybox;
		Material material_back = (Material)Resources.Load ("True/Back/Skyboxes/back");
		string str2 = string.Empty;

		if(CAPTURE_FLG==true)
		{
			Texture texture;
			texture = (Texture)(MonoSingleton<Stg2AbMan>.instance.Get("Skyboxes", "True/Back/Skyboxes/cap_bg"));

			material_back.SetTexture ("_MainTex", texture);
			
			return;
			
		}

		while (true) {
			string next = tex_name[change];
			if (next.CompareTo (str2) == 0) {
				change = UnityEngine.Random.Range (0, 11);
			} else {
				break;
			}
		}

		// The texture is fetched through Ngui_Lib by its three-digit name.
		Texture texture_down = Ngui_Lib.Set_AB_GamePlay_BackGround (tex_name [change]);

		if (skybox != null) 
		{
			skybox.SetTexture(tex_kind[5], texture_down);
		}

		material_back.SetTexture ("_MainTex", texture_down);

		return;
	}

	public static void SetRestartFlag()
	{
		isRestart = true;
	}

	private static bool isGameClear_Once = false;

	public static void Set_GameClear_Once( bool flg )
	{
		GameManager.isGameClear_Once = flg;
	}

	public static bool Get_GameClear_Once()
	{
		return GameManager.isGameClear_Once;
	}

	public static bool Get_DialogActivece()
	{
		return dialog_active;
	}
	
	public static void Set_DialogActivece( bool flg )
	{
		dialog_active = flg;
	}

	// Colony Color
	private static int col_material_num = 1;
	/// <summary>
	/// The first four colony materials. They take the stage tint alone on stages 3 and 6, while the
	/// five section materials are reset to grey.
	/// </summary>
	private static string[] colony_obj_name = new string[] {
		"garasu" ,
		"garasu_02",
		"colony_mae",
		"colony_out_naibu",
	};
	
	private static string[] colony_obj_reset_name = new string[] {
		"Colony01_kukaku_1" ,
		"Colony01_kukaku_2",
		"Colony01_kukaku_3",
		"Colony01_kukaku_4",
		"Colony01_kukaku_5",
	};
	
	private static string[] colony_obj_all_name = new string[] {
		"garasu" ,
		"garasu_02",
		"colony_mae",
		"colony_out_naibu",
		"Colony01_kukaku_1" ,
		"Colony01_kukaku_2",
		"Colony01_kukaku_3",
		"Colony01_kukaku_4",
		"Colony01_kukaku_5",
	};
	
	/// <summary>
	/// Holds the materials of the last batch ChangeColonyColor loaded.
	/// </summary>
	private static Material[] colMaterial;
	private static Color  colColor;
	/// <summary>
	/// Tints colony materials by stage. Stages 2, 5 and 8 (stage minus 1 equal to 1, 4 or 7) get
	/// orange-red on all nine materials. Stages 3 and 6 get blue on the first four, and the five
	/// section materials are set to grey. Every other stage gets grey on all nine.
	/// </summary>
	public static void ChangeColonyColor()
	{
		bool isAll = true;
		colColor.r = 0.78f;
		colColor.g = 0.78f;
		colColor.b = 0.78f;

		switch (GetStageNumber()-1)
		{
		case 0:
		default:
			colColor.r = 0.78f;
			colColor.g = 0.78f;
			colColor.b = 0.78f;
			isAll = true;
			break;
		case 1:
		case 4:
		case 7:
			colColor.r = 1f;
			colColor.g = 0.4f;
			colColor.b = 0.2f;
			isAll = true;
			break;
		case 2:
		case 5:
			colColor.r = 0.4f;
			colColor.g = 0.4f;
			colColor.b = 0.8f;
			isAll = false;
			break;
		}

		if(isAll==true){
			col_material_num=colony_obj_all_name.Length;
			colMaterial = new Material[col_material_num];
			for(int i=0;i<col_material_num;i++)
			{
				// Resources.Load returns the shared material assets, so SetColor changes them for
				// every renderer using them. Names that fail to load are skipped.
				colMaterial[i] = (Material)Resources.Load("True/Colony3/Materials/"+colony_obj_all_name[i]);
				if (colMaterial[i] != null)
				{
					colMaterial[i].SetColor("_Color", colColor);
				}
			}
		}
		else{
			col_material_num=colony_obj_name.Length;
			colMaterial = new Material[col_material_num];
			for(int i=0;i<col_material_num;i++)
			{
				colMaterial[i] = (Material)Resources.Load("True/Colony3/Materials/"+colony_obj_name[i]);
				if (colMaterial[i] != null)
				{
					colMaterial[i].SetColor("_Color", colColor);
				}
			}


			// reset
			colColor.r = 0.78f;
			colColor.g = 0.78f;
			colColor.b = 0.78f;
			
			// colMaterial is replaced here, so afterwards it holds only this reset batch.
			col_material_num=colony_obj_reset_name.Length;
			colMaterial = new Material[col_material_num];
			for(int i=0;i<col_material_num;i++)
			{
				colMaterial[i] = (Material)Resources.Load("True/Colony3/Materials/"+colony_obj_reset_name[i]);
				if (colMaterial[i] != null)
				{
					colMaterial[i].SetColor("_Color", colColor);
				}
			}
		}

	}

//  振動制御
	/* バイブ時間設定
	 * 
	 */
	public static void Set_Viberate( float time )
	{
		// Vibration only starts when the configuration bit is set.
		PlayerData pl_data = PlayerData.GetInstance ();
		int otherFlag = pl_data.Get (42);
		if ((otherFlag & PlayerData.CONFIG_VIBRATION_MASK) != 0) {
			vibration_time = time;
			vibration_flg = true;
		}
	}

	/// <summary>
	/// Stops vibration at once, whatever time remains.
	/// </summary>
	public static void Reset_Viberate()
	{
		vibration_time = 0f;
		vibration_flg = false;
	}

	/// <summary>
	/// Vibrates on every call while active, including the call in which the time runs out.
	/// </summary>
	private static void Update_Viberate()
	{
		if( vibration_flg == false ){ return; }
		vibration_time -= Time.deltaTime;
		if (vibration_time < 0f) {
			vibration_time = 0f;
			vibration_flg = false;
		}
		Handheld.Vibrate ();
	}

	// 旧ボス戦利用
	protected static int old_boss_type = -1;
	/// <summary>
	/// Remaining old-boss life. It is persisted to PlayerData key 114 only through OldBoss_SetLife.
	/// </summary>
	protected static int old_boss_life = 1000;
	protected static bool old_boss_killed = false;

	/// <summary>
	/// Restores the old-boss state from keys 112 (enabled flag), 113 (boss type) and 114 (life).
	/// The type stays -1 when the flag is 0 or the stored type is -1, and a stored life of 0 marks
	/// the boss as already killed.
	/// </summary>
	public static void OldBoss_Initalize()
	{
		pl_data = PlayerData.GetInstance();

		int chg_flg = pl_data.Get(112);
		int start_boss_type = pl_data.Get(113);
		int start_boss_life = pl_data.Get(114);

		old_boss_type = -1;
		old_boss_killed = false;
		if(chg_flg==0){ return; }
		if(start_boss_type==-1){ return; }

		old_boss_type = start_boss_type;
		old_boss_life = start_boss_life;

		if(start_boss_life==0){
			old_boss_type = -1;
			old_boss_killed = true;
			old_boss_life = 0;
		}

		start_boss_type = pl_data.Get(113);
		start_boss_life = pl_data.Get(114);
	}

	/// <summary>
	/// The argument is ignored; the type is reread from key 113 unless the boss is marked killed.
	/// It reads the pl_data field, so a method that assigns it, such as OldBoss_Initalize or
	/// TitleInit, must have run first.
	/// </summary>
	public static void OldBoss_SetType(int type)
	{
		if (old_boss_killed ==true){
			old_boss_type = -1;
		}else{
			old_boss_type = pl_data.Get(113);
		}
	}
	public static int OldBoss_GetType()
	{
		return old_boss_type;
	}
	
	/// <summary>
	/// Changes only the in-memory life, with no floor.
	/// </summary>
	public static void OldBoss_Damage(int damage)
	{
		old_boss_life -= damage;
	}
	
	/// <summary>
	/// Writes the current life to key 114, first zeroing it and marking the boss killed when
	/// kill_flg is set.
	/// </summary>
	public static void OldBoss_SetLife(bool kill_flg)
	{
		if (kill_flg ==true) {
			old_boss_type = -1;
			old_boss_killed = true;
			old_boss_life = 0;
		}
		pl_data.Set (114, old_boss_life);
	}
	
	/// <summary>
	/// A life at or below 0 is reset to 100 and kept, so this getter also changes old_boss_life,
	/// which the next OldBoss_SetLife(false) would store.
	/// </summary>
	public static int OldBoss_GetLife()
	{
		if(old_boss_life <= 0){
			old_boss_life = 100;
		}

		return old_boss_life;
	}

}
