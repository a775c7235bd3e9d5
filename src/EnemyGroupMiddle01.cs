/*
 * Spawns two enemies, one per group, on an identical three-point route; group 1's appearTime is 2
 * seconds after group 0's. Spawning is left to the inherited Update, because only setup and
 * creation are defined here.
 */
using UnityEngine;

// <summary>
// 移動のみ
// </summary>

public class EnemyGroupMiddle01 : EnemyGroup {

	public EnemyGroupMiddle01(){}

	// 初期化
	public override void Init(){
	
		enemyGroupNum = 2;  // 生成するグループ数
		appearTime = new float[enemyGroupNum];
		
		appearTime[0] = 0.0f;
		appearTime[1] = 2.0f;

    int len = 3;

    route = new Vector3[enemyGroupNum][];
    route[0] = new Vector3[len];
    route[1] = new Vector3[len];
    float[,,] route0 = new float[,,] {
      { {3,-1.5f}, {3,1.5f}, {3,5.5f} },
      { {3,-1.5f}, {3,1.5f}, {3,5.5f} }
    };
    SetRouteBoss(route0);
  }
  

  // 敵登場前に必要な初期化
	public override void Ready(int type){
		allNum = 2;
		enemyType = type;
		enemyScript = new Enemy[enemyGroupNum];
		enemyNum = new int[enemyGroupNum];
	
		// allNum 2 split over two groups gives one enemy per group.
		enemyNum[0] = (allNum/enemyGroupNum);
		enemyNum[1] = (allNum/enemyGroupNum);
		
		startTime = Time.time;
	}
	
	// 作成
	protected override Enemy CreateEnemy(int i){
		return CreateEnemyLinearLoop(9, route[i], 0);
	}
	
}
