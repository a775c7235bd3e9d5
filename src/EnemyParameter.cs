/*
 * Works out each enemy's combat values (move speed, attack interval, shot speed, bullet counts,
 * HP) from the stage number and game rank that GameManager reports, and holds the static
 * enemy-shot prefabs and boss materials that all enemies share. Awake builds the two static tables
 * if they are still null, calls the overridable SetParameter, then applies the rank-table column
 * for the current stage, sets the random attack spacing, and calls EachAwake last. The rank step
 * multiplies moveVelocity and waitAttackTime, but it overwrites animSpeed and the three bullet
 * counts, so those four are lost if set in SetParameter. LoadEnemyShot fills the prefab array that
 * GetEnemyShot reads, and rebuilds both tables.
 */
using UnityEngine;

public class EnemyParameter : MonoBehaviour
{
	/**********************************/
	// 定数
	/**********************************/
	// 移動速度
	public float moveVelocity = 0;
	
	// 同時攻撃人数
	public int attackNum = 1;

	// 弾の攻撃発射弾数
	protected int attackNumWay = 0;
	/// <summary>
	/// Bullet counts per pattern. Awake overwrites all three from the rank table, so values set
	/// earlier are discarded.
	/// </summary>
	protected int attackNumShotGun = 0;
	protected int attackNumHorming = 0;
	
	// HP
	protected float hitPoint = 0;
	
	// 弾の移動速度
	protected float shotVelocity = 0;
	
	// 経過時間
	protected float attackTime = 0;
	
	// 攻撃を行う間隔
	protected float waitAttackTime = 0;
	
	// アニメーションの再生速度
	protected float animSpeed = 0;

	// 攻撃間隔の場当たり的なランダム
	protected float waitRandomAttackTime = 0;
	/// <summary>
	/// Set by Awake from the stage index: 20 for the first ten stages, then 20 minus the index,
	/// never below 5.
	/// </summary>
	protected int denominator = 0;

	/// <summary>
	/// 敵比率設定関数
	/// </summary>
	protected enum RATIO_MENU
	{
		/// <summary>
		/// Row indexes into readRankTable. MAX is the row count used to size it, so a new row needs
		/// an enum entry placed before MAX.
		/// </summary>
		MOVE_VELOCITY = 0,
		ATTACK_SPAN,
		ANIMTION_SPEED,
		WAY_NUM,
		SHOTGUN_NUM,
		HORMING_NUM,
		DENOMINATOR,
		MAX
	}
	
	
	//各ステージ表の数値を格納する配列
	private enum STAGE_BALANCE
	{
		/// <summary>
		/// Row indexes into readStageTable, which has one column per stage.
		/// </summary>
		RANDOM_ATTACK_TIME = 0,
		DENOMINATOR,
	}
	
	/// <summary>
	/// 敵の弾の種類
	/// </summary>
	public enum SHOT_TYPE
	{
		/// <summary>
		/// Indexes into shotPrefab. LoadEnemyShot sizes that array from MAX and fills one slot per
		/// entry before it.
		/// </summary>
		RING = 0,
		HORMING,
		LASER,
		CIRCLE,
		CHARGE,
		MAX
	}

	/*******************************************************************/

	// 取得したアイテム数によって敵のHPを減らす境界線
	protected const float HIT_POINT_BOSS_STOP_ITEM = 60.0f;	
	
	// 各ゲームランク(1～10)での敵の最低の弾速度
	protected const float SHOT_VELOCITY_MIN = 15.5f;
	// 各ゲームランク(1～10)での敵の最大の弾速度
	private const float SHOT_VELOCITY_MAX = 25.0f;
	// 攻撃間隔
	private const float ATTACK_WAIT_ZAKO = 5.0f;
	/// <summary>
	/// Base boss interval. It is also the fourth column of the first readStageTable row.
	/// </summary>
	private const float ATTACK_WAIT_BOSS = 0.4f;
	private const float RANK_ATTACK_WAIT = 0.05f;
	// ゲームランクによるHP
	private const float HIT_POINT_ZAKO = 1.0f;
	
	/// <summary>
	/// HP_MIDDLE plus HIT_POINT_MIDDLE_STAGE for each stage, capped at 50 in SetMiddleParameter.
	/// </summary>
	private const float HIT_POINT_MIDDLE = 30.0f;
	private const float HIT_POINT_BOSS = 80.0f;
	
	private const float HIT_POINT_MIDDLE_STAGE = 2.0f;
	//各ステージでの中ボス攻撃間隔をへらす	
	private const float ATTACK_WAIT_MIDDLE_STAGE = 0.08f;

	/// <summary>
	/// The score constants below also act as stage-number thresholds in SetZakoParameter and
	/// SetMiddleParameter (100 and 50).
	/// </summary>
	protected const int SCORE_ZAKO = 10;

	protected const int SCORE_MIDDLE = 50;

	protected const int SCORE_BOSS_PART = 50;

	protected const int SCORE_BOSS_CORE = 100;

	/******************************/
	// 変数
	/******************************/
	// 攻撃パターンのプレハブ情報
	static GameObject[] shotPrefab;
	
	/// <summary>
	/// 起動時の処理
	/// </summary>
	private void Awake()
	{
		// 難易度の表を読み込んでいない場合は、ここで作成しておく
		if( readRankTable == null )
		{
			// Each row has five columns, and Awake picks one with stage number / 200: stages 1–199
			// read column 0, 200–399 column 1, and so on.
			readRankTable = new float[(int)RATIO_MENU.MAX][]{
				new float[]{0.7f	, 0.85f	, 1.0f	, 1.0f	, 1.0f},
				new float[]{3.0f	, 2.0f	, 1.0f	, 1.0f	, 1.0f},
				new float[]{0.25f	, 0.5f	, 1.0f	, 1.0f	, 1.0f},
				new float[]{1.0f	, 3.0f	, 5.0f	, 5.0f	, 5.0f},
				new float[]{1.0f	, 3.0f	, 5.0f	, 5.0f	, 7.0f},
				new float[]{1.0f	, 1.0f	, 2.0f	, 3.0f	, 3.0f},
				new float[]{13.0f	, 5.0f	, 0.0f	, -2.0f	, -3.0f},
			};
			// Same data as LoadEnemyShot builds, so Awake still works if LoadEnemyShot has not
			// run.
			readStageTable = new float[][]{
				new float[]{1.0f, 0.6f, 0.5f, ATTACK_WAIT_BOSS, 0.3f, 0.3f, 0.2f, 0.2f, 0.5f, 0.2f, 0.2f},
				new float[]{12.0f, 7.0f, 6.0f, 5.0f, 6.0f, 5.0f, 5.0f, 9.0f, 10.0f, 7.0f, 5.0f},
			};
		}

		// パラメーターの設定
		SetParameter();

		// ステージ数から難易度表の列を決める
		int rank = GameManager.GetStageNumber() / 200;
		// Integer division picks the column. Stage 450 gives rank 2, so wayNum is 5.0.
		float wayNum = (int)readRankTable[(int)RATIO_MENU.WAY_NUM][rank];
		// For columns 2–4 the way count is raised to attackNum if attackNum is larger. For
		// example, attackNum 7 at rank 3 gives 7 instead of 5.
		if( 2 <= rank && rank <= 4 && attackNum > wayNum )
		{
			wayNum = attackNum;
		}
		// Multiplies the value set by SetParameter. At rank 0, moveVelocity drops to 70% and
		// waitAttackTime triples.
		moveVelocity *= readRankTable[(int)RATIO_MENU.MOVE_VELOCITY][rank];
		waitAttackTime *= readRankTable[(int)RATIO_MENU.ATTACK_SPAN][rank];
		// Replaces animSpeed outright: 0.25 at rank 0 and 1.0 from rank 2.
		animSpeed = readRankTable[(int)RATIO_MENU.ANIMTION_SPEED][rank];
		attackNumWay = (int)wayNum;
		attackNumShotGun = (int)readRankTable[(int)RATIO_MENU.SHOTGUN_NUM][rank];
		attackNumHorming = (int)readRankTable[(int)RATIO_MENU.HORMING_NUM][rank];

		// 攻撃間隔のランダム
		int stageIndex = GameManager.GetStageNumber() - 1;
		// For stages 1–10, the spacing is 3 / stage with a floor of 0.5: stage 1 gives 3.0, stage
		// 4 gives 0.75, stage 6 and later give 0.5.
		if( stageIndex < 10 )
		{
			waitRandomAttackTime = 3.0f / (stageIndex + 1);
			if( waitRandomAttackTime < 0.5f )
			{
				waitRandomAttackTime = 0.5f;
			}
			denominator = 20;
		}
		else
		{
			waitRandomAttackTime = 0.5f;
			// Stage 12 (index 11) gives 9. From index 15 on, the value is held at 5.
			denominator = 20 - stageIndex;
			if( denominator < 5 )
			{
				denominator = 5;
			}
		}

		// Runs after all scaling, so a subclass sees the final values here.
		EachAwake();
	}

	/// <summary>
	/// Subclass hook with an empty default.
	/// </summary>
	protected virtual void EachAwake(){}

	// ステージの難易度に関する情報
	static protected float[][] readRankTable = null;
	/// <summary>
	/// Shared by every enemy instance. Whichever of Awake or LoadEnemyShot runs first creates them.
	/// </summary>
	static protected float[][] readStageTable = null;

	/// <summary>
	/// パラメーターの設定
	/// </summary>
	protected virtual void SetParameter()
	{
	}

	/// <summary>
	/// ザコのパラメーター設定
	/// </summary>
	protected virtual void SetZakoParameter()
	{
		// コアでの計算と同じ
		// ゲームランク
		float gameRank = GameManager.GetGameRank() - 1;
		// ゲームランクの最大値
		float gameRankMax = 9.0f;
		// ステージのパネル数を取得
		int stageNumber = GameManager.GetStageNumber();


		// gameRank runs 0–9, so the shot speed runs linearly from 15.5 at rank 1 to 25.0 at rank
		// 10 (15.5 + 9.5).
		float velocity_rang = 9.5f;
		// 弾速度
		shotVelocity = SHOT_VELOCITY_MIN + (velocity_rang * ( gameRank / gameRankMax ));
		
		// 攻撃を行う間隔
		waitAttackTime = ATTACK_WAIT_ZAKO + (RANK_ATTACK_WAIT * (gameRankMax - gameRank));
		// Rank 1 gives (5 + 0.05 × 9) × 2.5 = 13.625 s. Rank 10 gives 5 × 2.5 = 12.5 s.
		waitAttackTime *= 2.5f;
		// Past stage 100 (the value of SCORE_BOSS_CORE), the interval becomes 5000 s.
		if ( stageNumber > SCORE_BOSS_CORE )
		{
			waitAttackTime = 5000.0f;
		}

		// 攻撃間隔が最大値だった時は攻撃をしないように
		if( gameRank == gameRankMax )
		{
			// At the top rank the timer starts at 80% of the wait, so the first attack comes after
			// the remaining 20%.
			attackTime = waitAttackTime * 0.8f;
		}

		// ライフ
		hitPoint = HIT_POINT_ZAKO;
		// The multiplier steps up with the stage: 1–50 gives 2, 51–100 gives 3, 101–200 gives 4,
		// above 200 gives 5. After the ×10, HP is 20–50.
		if ( stageNumber > 200 )
		{
			hitPoint = HIT_POINT_ZAKO*5.0f;
		}
		else if( stageNumber > 100 )
		{
			hitPoint = HIT_POINT_ZAKO*4.0f;
		}
		else if( stageNumber > 50 )
		{
			hitPoint = HIT_POINT_ZAKO*3.0f;
		}
		else
		{
			hitPoint = HIT_POINT_ZAKO*2.0f;
		}
		// 大幅に増やす為に*10
		hitPoint *= 10.0f;
	}

	/// <summary>
	/// 中ボスのパラメーター設定
	/// </summary>
	protected virtual void SetMiddleParameter()
	{
		// コアでの計算と同じ
		// ゲームランク
		float gameRank = GameManager.GetGameRank() - 1;
		// ゲームランクの最大値
		float gameRankMax = 9.0f;
		// ステージのパネル数を取得
		int stageNumber = GameManager.GetStageNumber();
		
		// ゲームオブジェクトの名前
		string objectName = this.gameObject.name;
		// ゲームオブジェクトの名前が一致した時の添字番号
		int bossName = -1;
		// Matches exact clone names. Any other name leaves bossName at -1, and waitAttackTime
		// keeps its earlier value.
		if( objectName.CompareTo( "middle_boss_01(Clone)" ) == 0 )
		{
			bossName = 0;
		}
		else if( string.Compare( objectName, "middle_boss_02(Clone)" ) == 0 )
		{
			bossName = 1;
		}
		else if( string.Compare( objectName, "middle_boss_03(Clone)" ) == 0 )
		{
			bossName = 2;
		}
		

		float velocity_rang = 9.5f;
		// 弾速度
		shotVelocity = SHOT_VELOCITY_MIN + (velocity_rang * ( gameRank / gameRankMax ));
		// 攻撃を行う間隔
		if( bossName == 0 )
		{
			waitAttackTime = 2.0f;
		}
		else if( bossName == 1 )
		{
			waitAttackTime = 2.0f;
		}
		else if( bossName == 2 )
		{
			waitAttackTime = 4.0f;	
		}

		// Subtracts 0.08 s per stage, with a floor of 0.05 s. Boss index 2 at stage 20 gives 4.0 −
		// 1.6 = 2.4 s.
		waitAttackTime -= (float)stageNumber*ATTACK_WAIT_MIDDLE_STAGE;
		if( waitAttackTime < RANK_ATTACK_WAIT )
		{
			waitAttackTime = RANK_ATTACK_WAIT;
		}

		
		// ライフ
		hitPoint = HIT_POINT_MIDDLE + HIT_POINT_MIDDLE_STAGE*(float)stageNumber;
		// 30 + 2 × stage reaches the 50 cap at stage 10.
		if( hitPoint > 50.0f )
		{
			hitPoint = 50.0f;
		}


		// The score constants serve as stage thresholds: above 100 the interval is halved, and
		// above 50 it is cut to 75%.
		if ( stageNumber > SCORE_BOSS_CORE )
		{
			waitAttackTime *= 0.5f;
		}
		else if( stageNumber > SCORE_MIDDLE )
		{
			waitAttackTime *= 0.75f;
		}
	}

	/// <summary>
	/// 敵の弾を読み込む
	/// </summary>
	public static void LoadEnemyShot()
	{
		// Must run before any GetEnemyShot call, because shotPrefab stays null until then.
		int NUM = (int)SHOT_TYPE.MAX;
		shotPrefab = new GameObject[NUM];
		shotPrefab[(int)SHOT_TYPE.RING] = ( GameObject )Resources.Load( "Prefab/Attack/EnemyAttackRing" );
		shotPrefab[(int)SHOT_TYPE.HORMING] = ( GameObject )Resources.Load( "Prefab/Attack/EnemyAttackGuideShot" );
		shotPrefab[(int)SHOT_TYPE.LASER] = ( GameObject )Resources.Load( "Prefab/Attack/EnemyAttackLaser" );
		shotPrefab[(int)SHOT_TYPE.CIRCLE] = ( GameObject )Resources.Load( "Prefab/Attack/EnemyShotGun" );
		shotPrefab[(int)SHOT_TYPE.CHARGE] = ( GameObject )Resources.Load( "Prefab/Attack/EnemyAttackCharge" );

		for( int i = 0; i < NUM; i++ )
		{
			// Each prefab is instantiated once and destroyed straight away.
			Object.Destroy( Object.Instantiate( shotPrefab[i] ) );
		}

		// ボス専用
		sRefMaterial = new Material[8];
		for( int i = 0; i < 8; i++ )
		{
			// Loads eight materials, with suffixes 1 to 8, into the shared boss array.
			sRefMaterial[i] = (Material)Resources.Load( "True/Other/boss_st" + (i+1) );
		}
		//--表の作成順に変更--//
		//RATIO_TABLE読み込み
		//--ここから--//
		readRankTable = new float[(int)RATIO_MENU.MAX][]{
			
			//重い順
			new float[]{0.7f	, 0.85f	, 1.0f	, 1.0f	, 1.0f},	
			//上と同じやつを逆にして決まった間隔
			new float[]{3.0f	, 2.0f	, 1.0f	, 1.0f	, 1.0f},	
			//遅い順
			new float[]{0.25f	, 0.5f	, 1.0f	, 1.0f	, 1.0f},	
			//増えていく順
			new float[]{1.0f	, 3.0f	, 5.0f	, 5.0f	, 5.0f},	
			//順
			new float[]{1.0f	, 3.0f	, 5.0f	, 5.0f	, 7.0f},	
			//順
			new float[]{1.0f	, 1.0f	, 2.0f	, 3.0f	, 3.0f},	
			//逆
			new float[]{13.0f	, 5.0f	, 0.0f	, -2.0f	, -3.0f},	
			
		};
		//--ここまで--//
		//ステージの難易度設定のためのデータベース
		//配列「名前除いて」で決めてるので下の表は
		//ちゃんと配列のデータの形にあったデータを設定してください
		//注意:　左右をひっくり返すと縦の数が増えて
		//　　　横の数が増えるとごっちゃになるるるる
		//--ここから--//
		readStageTable = new float[][]{				
			
			//先制攻撃までの時間
			new float[]{1.0f, 0.6f, 0.5f, ATTACK_WAIT_BOSS, 0.3f, 0.3f, 0.2f, 0.2f, 0.5f, 0.2f, 0.2f},	
			//出現時間
			new float[]{12.0f, 7.0f, 6.0f, 5.0f, 6.0f, 5.0f, 5.0f, 9.0f, 10.0f, 7.0f, 5.0f},
		
		};
		// --ここまで--//
	}
	
	/// <summary>
	/// 敵の弾を取得する
	/// </summary>
	public static GameObject GetEnemyShot( SHOT_TYPE type )
	{
		// Returns the prefab cached by LoadEnemyShot for the given type.
		return shotPrefab[(int)type];
	}

	/// <summary>
	/// ボスのパラメーター設定
	/// </summary>
	protected virtual void SetBossParameter()
	{
		// コアでの計算と同じ
		// ゲームランク
		float gameRank = 1.0f;
		// ゲームランクの最大値
		float gameRankMax = 9.0f;
		// ステージのパネル数を取得
		int stageNumber = 1;


		// The rank and stage are fixed at 1 here. Shot speed is 15.5 + 9.5/9 ≈ 16.56, and the
		// interval is (0.4 + 0.05 × 8) × 3 = 2.4 s.
		float velocity_rang = 9.5f;
		// 弾速度
		shotVelocity = SHOT_VELOCITY_MIN + (velocity_rang * ( gameRank / gameRankMax ));
		// 攻撃を行う間隔
		waitAttackTime = ATTACK_WAIT_BOSS + (RANK_ATTACK_WAIT * (gameRankMax - gameRank));
		// 雑魚とボスを混ぜて出現させる場合は約3倍の遅さにする
		waitAttackTime *= 3.0f;

		// 攻撃間隔が最大値だった時は攻撃をしないように
		if( gameRank == gameRankMax )
		{
			attackTime = waitAttackTime * 0.75f;
		}

		// ボスのライフ
		hitPoint = GameManager.OldBoss_GetLife();

		// 各ボスごとにLIFEの設定を変更する
		int                        stageNum                 = GameManager.GetStageNumber();
		string[]          partsName =  new string[0];
		float[]           lifes     =  new float[0];
		int partsNumber   = 0;	// パーツの総数
		int bossType      = GameManager.GetBossType();
		// Overall multiplier applied to the chosen part life. Every branch leaves it at 1.
		float koekitu     = 1f;  // 倍率
		float nisi        =  2f; // 名称を間違えた時
		float big         =  4f; // 名称を間違えて、設定値が大きい時
		
		// ボスごとに切り分ける
		if( bossType == 0 )
		{
			// The first name in each list is the boss core object, which keeps the base life. The
			// other entries are its parts, which get multiples of it.
			partsNumber   = 5;
			partsName =  new string[]{"boss_st1(Clone)","back", "front1a","left_wing1a","right_wing1a"};
			lifes     =  new float[]  { hitPoint ,   hitPoint*nisi, hitPoint*nisi,hitPoint*big,hitPoint*big};
		}
		else if( bossType == 1 )
		{
			big = 9;
			float medium = 7;
			partsNumber   = 5;
			partsName =  new string[]{"boss_st2(Clone)","left_arm1","left_leg1","right_arm1","right_leg1"};
			lifes     =  new float[]  { hitPoint , hitPoint*big, hitPoint*medium, hitPoint*big, hitPoint*medium};
		}
		else if( bossType == 2 )
		{
			nisi = 3.3f;
			big = 9;
			float nisi2 = 2;
			partsNumber   = 7;
			partsName =  new string[]{"boss_st3(Clone)","back","front","left_arm1","right_arm1","left_wing","right_wing" };
			// For example, the wing parts get hitPoint × 3.3 × 2 = 6.6 times the base life.
			lifes     =  new float[]  { hitPoint ,   hitPoint*nisi,  hitPoint*big,    hitPoint*big,   hitPoint*big,  hitPoint*nisi*nisi2, hitPoint*nisi*nisi2};
		}
		else if( bossType == 3 )
		{
			nisi = 4;
			big = 8;
			partsNumber   = 5;
			partsName =  new string[]{ "boss_st4(Clone)", "back","front","left_wing1","right_wing1"};
			lifes     =  new float[]  { hitPoint ,   hitPoint*nisi, hitPoint*nisi,hitPoint*big,hitPoint*big};
		}
		else if( bossType == 4 )
		{
			big = 8;
			partsNumber   = 5;
			partsName =  new string[]{"boss_st5(Clone)","bl_arm1","br_arm1","fl_arm1","fr_arm1"};
			lifes     =  new float[]  { hitPoint ,   hitPoint*big, hitPoint*big, hitPoint*big,hitPoint*big};
		}
		else if( bossType == 5 )
		{
			big = 6;
			nisi = 4;
			partsNumber   = 5;
			partsName =  new string[]{"boss_st6(Clone)","back","front","left_wing1","right_wing1"};
			lifes     =  new float[]  { hitPoint ,   hitPoint*nisi, hitPoint*nisi,hitPoint*big, hitPoint*big};
		}
		else if( bossType == 6 )
		{
			big = 14;
			nisi = 5.3f;
			partsNumber   = 5;
			partsName =  new string[]{"boss_st7(Clone)","back1","front1","left_wing1","right_wing1"};
			lifes     =  new float[]  { hitPoint ,  hitPoint*big, hitPoint*big, hitPoint*nisi,hitPoint*nisi};
		}
		else if( bossType == 7 )
		{
			big = 5;
			nisi = 3;
			koekitu = 1;  // 倍率
			partsNumber   = 8;
			partsName =  new string[]{"boss_st8(Clone)","back","front_left","front_right","left_arm1","left_wing1","right_arm1","right_wing1"};
			lifes     =  new float[]  { hitPoint ,   hitPoint*nisi, hitPoint*big, hitPoint*big,hitPoint*big,hitPoint*big,hitPoint*big,hitPoint*big};
		}
		
		// パーツの名前を調べる
		for( int i = 0; i < partsNumber; i++ )
		{
			// Compares this GameObject's name with each part name. The first match sets the life.
			// With no match, or a bossType outside 0–7, the base OldBoss_GetLife value stays.
			if ( name.CompareTo( partsName[i] ) == 0 )
			{
				hitPoint = lifes[i]*koekitu;
				break;
			}
		}
		
		// ボスのアニメーションスピード
		animSpeed = 1.0f;
		
		// コアのマテリアルを参照
		GameObject core = GameObject.Find( "core" );
		// Needs an object named "core" in the scene. Its shared material is kept in refMaterial.
		refMaterial = core.GetComponent<Renderer>().sharedMaterial;
	}
	
	/******************************/
	//ボス専用変数
	/******************************/
	static protected Material[] sRefMaterial = null;	// 色を変更する情報
	/// <summary>
	/// Per-instance color state used alongside refMaterial.
	/// </summary>
	protected float defaultColor = 0.0f;		// デフォルトの状態
	protected float targetColor = 0.0f;			// ターゲット色
	protected float changeColor = 0.0f;			// 色の配色割合
	protected Color setColor;	// 計算した値を保存
	protected Material refMaterial = null;		// 変更した情報を保存
	protected string colorName = null;        // はじめに参照する色名
};
