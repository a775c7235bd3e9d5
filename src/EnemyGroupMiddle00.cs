/*
 * Spawns two enemies, one per group, on the same four-point route; the second group's appearTime
 * is 2 seconds after the first. Only setup and creation are defined here, so spawning is left to
 * the inherited Update.
 */
using UnityEngine;

// <summary>
// 移動のみ
// </summary>

public class EnemyGroupMiddle00 : EnemyGroup {

	public EnemyGroupMiddle00(){}

	// 初期化
	public override void Init(){
	
		enemyGroupNum = 2;  // 生成するグループ数
		appearTime = new float[enemyGroupNum];
		
		appearTime[0] = 0.0f;
		appearTime[1] = 2.0f;
		
    int len = 4;

    route = new Vector3[enemyGroupNum][];
    route[0] = new Vector3[len];
    route[1] = new Vector3[len];
    float[,,] route0 = new float[,,] {
      { {3,-1.5f}, {3,1.5f}, {1,1.5f}, {5,1.5f} },
      { {3,-1.5f}, {3,1.5f}, {1,1.5f}, {5,1.5f} }
    };
    SetRouteBoss(route0);
  }
  

  // 敵登場前に必要な初期化
	public override void Ready(int type){
		allNum = 2;
		enemyType = type;
		enemyScript = new Enemy[enemyGroupNum];
		enemyNum = new int[enemyGroupNum];
	
		// allNum 2 over two groups gives one enemy each.
		enemyNum[0] = (allNum/enemyGroupNum);
		enemyNum[1] = (allNum/enemyGroupNum);
		
		startTime = Time.time;
	}
	
	// 作成
	protected override Enemy CreateEnemy(int i){
		return CreateEnemyLinearLoop(5, route[i], 0);
	}
}
