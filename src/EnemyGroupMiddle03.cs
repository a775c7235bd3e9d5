/*
 * Spawns three enemies, one per group, with appearTime set 2 seconds apart: 0, 2 and 4 seconds.
 * All three routes hold the same nine points. Creation uses CreateEnemyLinearLoop with a last
 * argument of 1, and spawning is left to the inherited Update.
 */
using UnityEngine;

// <summary>
// 移動のみ
// </summary>

public class EnemyGroupMiddle03 : EnemyGroup {

	public EnemyGroupMiddle03(){}

	// 初期化
	public override void Init(){
	
		enemyGroupNum = 3;  // 生成するグループ数
		appearTime = new float[enemyGroupNum];
		
		for(int i = 0; i < enemyGroupNum; i++){
			appearTime[i] = 2.0f*i;
		}

    int len = 9;

    route = new Vector3[enemyGroupNum][];
    for(int i = 0; i < enemyGroupNum; i++) {
      route[i] = new Vector3[len];
    }

    float[,,] route0 = new float[,,] {
      { {3,-1.5f}, {3,0.5f}, {3,5.5f}, {1,1.5f}, {5,1.5f}, {5,5.5f}, {1,5.5f},    {1,1.5f}, {1,-1.5f}},
      { {3,-1.5f}, {3,0.5f}, {3,5.5f}, {1,1.5f}, {5,1.5f}, {5,5.5f}, {1,5.5f},    {1,1.5f}, {1,-1.5f}},
      { {3,-1.5f}, {3,0.5f}, {3,5.5f}, {1,1.5f}, {5,1.5f}, {5,5.5f}, {1,5.5f},    {1,1.5f}, {1,-1.5f}}
    };
    SetRouteBoss(route0);
  }
  	
  // 敵登場前に必要な初期化
	public override void Ready(int type){
		allNum = 3;
		enemyType = type;
		enemyScript = new Enemy[enemyGroupNum];
		enemyNum = new int[enemyGroupNum];
		
		startTime = Time.time;
		
		// allNum 3 over three groups gives one enemy each.
		for(int i = 0; i < enemyGroupNum; i++){
			enemyNum[i] = (allNum/enemyGroupNum);
		}
	}
	
	// 作成
	protected override Enemy CreateEnemy(int i){
		// Always passes route[0]; because all three rows hold the same points, each group still
		// follows its listed path.
		return CreateEnemyLinearLoop(15, route[0], 1);
	}
}
