/*
 * Sets up five columns of one enemy each, all routes ending between the same two points at x 3.
 * The appearTimes are 3, 1.5, 0, 0 and 4.5 seconds for groups 0 to 4. Ready then removes the
 * centre column, so the spawn order is group 3, group 1, group 0, then group 4. Spawning is left
 * to the inherited Update.
 */
using UnityEngine;

// <summary>
/// 待機して、中央から出現（削除）
// </summary>

public class EnemyGroupMiddle04 : EnemyGroup {

  public EnemyGroupMiddle04() {}

	// 初期化
	public override void Init(){
	
		enemyGroupNum = 5;  // 生成するグループ数
		appearTime = new float[enemyGroupNum];
		
		float t = 1.5f;
		
		appearTime[0] = t*2.0f;
		appearTime[1] = t*1.0f;
		appearTime[2] = t*0.0f;
		appearTime[3] = t*0.0f;
		appearTime[4] = t*3.0f;

    int len = 5;

    route = new Vector3[enemyGroupNum][];

    route[0] = new Vector3[len];
    route[1] = new Vector3[len];
    route[2] = new Vector3[len];
    route[3] = new Vector3[len];
    route[4] = new Vector3[len];

    float[,,] route0 = new float[,,] {
      { {1,-1.5f}, {1,0.5f}, {1,5.5f}, {3,1.5f}, {3,5.5f} },
      { {2,-1.5f}, {2,0.5f}, {2,5.5f}, {3,1.5f}, {3,5.5f} },
      { {3,-1.5f}, {3,1.5f}, {3,5.5f}, {3,1.5f}, {3,5.5f} },
      { {4,-1.5f}, {4,0.5f}, {4,5.5f}, {3,1.5f}, {3,5.5f} },
      { {5,-1.5f}, {5,0.5f}, {5,5.5f}, {3,1.5f}, {3,5.5f} }
    };
    SetRouteBoss(route0);
  }

  // 敵登場前に必要な初期化
	public override void Ready(int type){
		allNum = 5;
		enemyType = type;
		enemyScript = new Enemy[enemyGroupNum];
		enemyNum = new int[enemyGroupNum];
		
		startTime = Time.time;
		
		for(int i = 0; i < enemyGroupNum; i++){
			enemyNum[i] = (allNum/enemyGroupNum);
		}
		// Zeroing group 2 and lowering allNum to 4 keeps the total equal to the sum of enemyNum,
		// so the centre route is never used.
		enemyNum[2] = 0;
		allNum = 4;
	}
	
	// 作成
	protected override Enemy CreateEnemy(int i){
		return CreateEnemyLinearLoop(15, route[i], 1);
	}
}
