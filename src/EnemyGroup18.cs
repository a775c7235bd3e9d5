/*
 * Runs a wave in which two ghost leader objects move across the field and four groups of enemies
 * trail their recorded paths. Ready spawns both ghosts off-screen and fills one circular route
 * buffer per ghost with that ghost's spawn point. Each Update then spawns members every
 * FRAME_INTERVAL frames and seats each member a fixed number of slots behind the newest entry,
 * with groups 0 and 1 on ghost 0 and groups 2 and 3 on ghost 1. It then stores each ghost's
 * current position into its buffer. Init must run before Ready, because Ready fills arrays that
 * Init allocates.
 */
using UnityEngine;

public class EnemyGroup18 : EnemyGroup {
  /// <summary>
  /// Frame spacing used twice: between spawns within a group, and between neighbouring members
  /// along a recorded route.
  /// </summary>
  private const int FRAME_INTERVAL = 10;

	// 幽霊オブジェクト
	private GameObject[] refGoastObject;

	// 各エネミーオブジェクトへの参照
	private GameObject[][] refEnemyObjects;

	// 各エネミースクリプトへの参照
	private Enemy[][] refEnemyScripts;

	// 各グループの生成数
	private int[] createNumbers;

	// フレーム数
	private int frameCount;

	// 次の予定座標
	private int nextRouteId;

	/// <summary>
	/// Passed to every SetFormation call, for ghosts and enemies alike.
	/// </summary>
	private float changeTime;
	private float changeAngle;

  /// <summary>
  /// After Ready this holds ghost 1's mirrored spawn point, and CreateEnemy puts each new enemy
  /// there until Update moves it onto a route.
  /// </summary>
  private Vector3 appearPosition;

  // ルートを１周したかどうか
  private bool isOneLoop;

  // 攻撃タイマー
  private float attack_timer;
  /// <summary>
  /// World z halfway between screen top and bottom; attacks are only rolled for members whose route
  /// z is below it.
  /// </summary>
  private float attack_under_line;

  // 使用中のリーダー番号
  private int reader_no;

  // ルートリストの長さ
  private int m_list_length;

  // 回転用
  private float rot_time;
		
  public EnemyGroup18(){}

	// 初期化
	public override void Init(){

		enemyGroupNum = 4;
    
		appearTime = new float[enemyGroupNum];
    // ぐーるぐーる(自機を中心にぐるぐるまわる、ロシアンカトンみたいな)
    appearTime[0] = 0.0f;
    appearTime[1] = 0.0f;
    appearTime[2] = 0.0f;
    appearTime[3] = 0.0f;

    refGoastObject = new GameObject[2];

    // Ready reallocates both route buffers from the enemy count, so this size only holds until
    // then.
    int len = 50 * 2 + 1;

    route = new Vector3[2][];
    route[0] = new Vector3[len];
    route[1] = new Vector3[len];
    refEnemyObjects = new GameObject[enemyGroupNum][];
    refEnemyScripts = new Enemy[enemyGroupNum][];
    createNumbers = new int[enemyGroupNum];

    changeTime = 0.9f;
    changeAngle = 6.0f;

    // The first attack roll comes 2 seconds in; Update resets the timer to 1 second after each
    // roll.
    attack_timer = 2.0f;
    float top = MyMath.GetScreenTopOfWorld();
    float bottom = MyMath.GetScreenBottomOfWorld();
    attack_under_line = (top + bottom) / 2.0f;
  }

  // 敵登場前に必要な初期化 全体数が変更
	public override void Ready(int type){
	}

	// 敵登場前に必要な初期化
	public override void Ready(int type, int num){
		// 振り分けた数をランダムで余りを増やす
		allNum = num + Random.Range(0, 3);
		// Rounds down to a multiple of four so every group gets the same count; e.g. num 10 plus
		// 0, 1 or 2 gives 10, 11 or 12, which become 8, 8 or 12.
		allNum = (allNum - (allNum % enemyGroupNum));
		enemyType = type;
		enemyScript = new Enemy[enemyGroupNum];
		enemyNum = new int[enemyGroupNum];
		enemyNum[0] = (allNum/enemyGroupNum);
		enemyNum[1] = (allNum/enemyGroupNum);
		enemyNum[2] = (allNum/enemyGroupNum);
		enemyNum[3] = (allNum/enemyGroupNum);

		startTime = Time.time;


    // e.g. allNum 8 gives (10*8+1)*2 = 162 slots per ghost.
    int len = FRAME_INTERVAL * allNum + 1;
    len *= 2;

    route = new Vector3[2][];
    route[0] = new Vector3[len];
    route[1] = new Vector3[len];

    for(int j = 0; j < enemyGroupNum; j++){
			createNumbers[j] = 0;
			refEnemyObjects[j] = new GameObject[enemyNum[j]];
			refEnemyScripts[j] = new Enemy[enemyNum[j]];
		}
		frameCount = 0;
		nextRouteId = 0;

		float left = MyMath.GetScreenLeftOfWorld();
		float right = MyMath.GetScreenRightOfWorld();
		float top = MyMath.GetScreenTopOfWorld();
		float bottom = MyMath.GetScreenBottomOfWorld();

    int game_level = GameManager.GetGameLevel();
    int stage_no = GameManager.GetStageNumber();
    int add_vel = stage_no / 15;

    // 17 plus stage/15, capped at 30; stage 45 gives 20, stage 195 and up gives 30.
    float Velocity = 17.0f + add_vel;
    Velocity = (Velocity > 30.0f) ? 30.0f : Velocity;

    for(int i = 0; i < 2; i++) {
      if(i == 0) {
        appearPosition.x = Random.Range(left, right);
			  appearPosition.z = top + 1.0f;
      }
      else {
        appearPosition.x = left - 1.0f;
			  appearPosition.z = Random.Range(top, bottom);
      }
			
			appearPosition.y = 0.0f;

      int rlen = route[i].Length;
      for(int n = 0; n < rlen; n++) {
				// Pre-filling every slot with the spawn point makes members that read slots not
				// yet recorded sit at the ghost's start.
				route[i][n] = appearPosition;
			}

			// Removes a ghost left over from an earlier Ready call before creating its
			// replacement.
			if(refGoastObject[i] != null) {
				Object.Destroy(refGoastObject[i]);
			}
			
			refGoastObject[i] = Object.Instantiate(EnemyGroup.enemyPrefab[11]) as GameObject;
			refGoastObject[i].transform.position = appearPosition;
			
			EnemyGoast goast = (EnemyGoast)refGoastObject[i].GetComponent("EnemyGoast");
			goast.SetVelocity( Velocity );

			goast.SetId(enemyId);
			goast.SetFormation( null, 13, 0, changeTime, changeAngle );

      GameManager.GetEnemyGenerator().Set_CautionMark(appearPosition);

			// Flips x so a second caution mark shows at the mirrored point; the flipped value
			// stays in appearPosition after the loop.
			appearPosition.x *= -1.0f;
      GameManager.GetEnemyGenerator().Set_CautionMark(appearPosition);
    }

  }


	// 進行・更新
	public override bool Update(){

    int allLeftNum = 0;
		
		frameCount++;
		
		// 生成
		for(int i = 0; i < enemyGroupNum; i++) {
      // Member k of each group spawns once frameCount reaches 10*(k+1), all four groups on the
      // same frames; the null check keeps a filled slot from being overwritten.
      if (frameCount >= (createNumbers[i]+1) * FRAME_INTERVAL
          && createNumbers[i] < enemyNum[i]
          && refEnemyObjects[i][createNumbers[i]] == null
        ) {

        reader_no = i/2;

				Enemy enemyScript = CreateEnemy(i);
				enemyScript.SetId(enemyId);
				createNumbers[i]++;
				// allNum counts members not yet spawned, and CreateEnemy uses it as a registry
				// index, so it must drop only after CreateEnemy returns.
				allNum--;
			}
		}

    allLeftNum = allNum;
		
		// 各フレームに予定座標を記録する
		int rlen = route[0].Length;

    bool isRot = false;
    rot_time += Time.deltaTime;
    // Every 1.5 seconds, all live members get a body angle of 70 for that frame.
    if(rot_time > 1.5f) {
      rot_time = 0.0f;
      isRot = true;
    }

    bool isAttack = false;
    int spanID = 0;
    int typeID = 1;
    attack_timer -= Time.deltaTime;
    if(attack_timer < 0.0f) {
      attack_timer = 1.0f;
      isAttack = true;

      // add_span is stage/10, each member's chance is 1 in spanID (150 minus add_span, at least
      // 20), and typeID rises with add_span; e.g. stage 300 gives add_span 30, a 1-in-120 chance,
      // and type 3 or 1 at random.
      int add_span = GameManager.GetStageNumber() / FRAME_INTERVAL;
      spanID = 150 - add_span;
      spanID = (spanID < 20) ? 20 : spanID;

      typeID = 1;
      if(add_span > 200) {
        int r = Random.Range(0,2);
        typeID = (r == 0) ? 5 : 4;
      } else if(add_span > 100) {
        int r = Random.Range(0,2);
        typeID = (r == 0) ? 3 : 2;
      } else if(add_span > 50) {
        typeID = 5;
      } else if(add_span > 20) {
        int r = Random.Range(0,2);
        typeID = (r == 0) ? 3 : 1;
      }
    }

    for(int i = 0; i < enemyGroupNum; i++) {

      int reader_no = (int)(i / 2);

			for(int j = 0; j < createNumbers[i]; j++) {
				if(refEnemyObjects[i][j] != null) {

          // With rlen 162 and nextRouteId 5: list_no is 4, member 0 reads (4 - 10 + 162) % 162 =
          // 156 and member 1 reads 146, ten slots further back each.
          int list_no = nextRouteId - 1;
          if(list_no < 0) { list_no = rlen + list_no; }

          int route_id = list_no - (j+1) * FRAME_INTERVAL + rlen;
          route_id = route_id % rlen;
          if(route_id < 0) {
            route_id = (rlen - 1) + route_id;
          }

          refEnemyScripts[i][j].refReaderObject = refGoastObject[reader_no];

          refEnemyScripts[i][j].SetPosition( ref route[reader_no][route_id] );

          // Clears the attack setting every frame, so typeID is only set on the frame a roll
          // succeeds.
          refEnemyScripts[i][j].SetAttackFunc(-1, 0);

          if(isRot) {
            refEnemyScripts[i][j].Set_BodyAngle(70.0f);
          }

          if(isAttack && (attack_under_line > route[reader_no][route_id].z) && (Random.Range(0, spanID) == 0) ) {
            refEnemyScripts[i][j].SetAttackFunc(0, typeID);
          }

					// allLeftNum ends as unspawned plus live members; when it reaches zero, the
					// ghosts are removed below.
					allLeftNum++;
				}
			}

    }

		nextRouteId++;
		// The index wraps on reaching rlen, so recording uses slots 0 to rlen-1.
		if(nextRouteId >= rlen) {
			nextRouteId = 0;
			isOneLoop = true;
		}

    for(int j = 0; j < 2; j++) {
		  // 幽霊座標記録
		  if(refGoastObject[j] != null) {
			  // Written after nextRouteId advances, so next frame list_no points one slot before
			  // this entry; y is forced to 0 like the spawn points.
			  route[j][nextRouteId] = refGoastObject[j].transform.position;
        route[j][nextRouteId].y = 0.0f;

	  		if(allLeftNum <= 0) {
		  		// 残りの敵がいなければ幽霊ちゃんを破棄
			  	Object.Destroy(refGoastObject[j]);
          refGoastObject[j] = null;
        }
      }
		}

		
		// The wave ends only when both ghosts are gone and nothing is left to spawn.
		if(refGoastObject[0] == null && refGoastObject[1] == null && allNum <= 0) {
			return false;
		}
		
		return true;
	}

	// 作成
	protected override Enemy CreateEnemy(int groupId){
		GameObject enemyObject = Object.Instantiate(EnemyGroup.enemyPrefab[(int)enemyType]) as GameObject;

    // Members are drawn at 90% of the prefab's scale.
    enemyObject.transform.localScale *= 0.9f;

		// Uses createNumbers[groupId] before Update increments it, so the slot matches the
		// member's index.
		refEnemyObjects[groupId][createNumbers[groupId]] = enemyObject; // 管理用配列へ格納
		refEnemyScripts[groupId][createNumbers[groupId]] = (Enemy)enemyObject.GetComponent("Enemy"); enemyObject.transform.position = appearPosition;

		// 編隊設定
		refEnemyScripts[groupId][createNumbers[groupId]].SetFormation(
      refEnemyObjects[groupId][0],
			13,
			groupId%2 + 1, 
			changeTime, 
			changeAngle
		);

		// Indexed by allNum before Update decrements it, so a wave of 8 fills slots 8 down to 1.
		EnemyGroup.refEnemyObject[allNum] = enemyObject; // エネミー本体側に格納
		
		return refEnemyScripts[groupId][createNumbers[groupId]];
	}

}
