/*
 * Spawns two enemies whose seven-point routes mirror each other, each x swapping 1 for 5. Group
 * 1's appearTime is 2 seconds after group 0's. Creation uses CreateEnemyLinearLoop with a last
 * argument of 1, and spawning is left to the inherited Update.
 */
using UnityEngine;

// <summary>
// 移動のみ
// </summary>

public class EnemyGroupMiddle02 : EnemyGroup {

	public EnemyGroupMiddle02(){}

	// 初期化
	public override void Init(){
	
		enemyGroupNum = 2;  // 生成するグループ数
		appearTime = new float[enemyGroupNum];
		
		appearTime[0] = 0.0f;
		appearTime[1] = 2.0f;

    int len = 7;

    route = new Vector3[enemyGroupNum][];
    route[0] = new Vector3[len];
    route[1] = new Vector3[len];
    float[,,] route0 = new float[,,] {
      { {1,-1.5f}, {1,5.5f}, {5,3.5f}, {1,1.5f}, {5,1.5f}, {1,3.5f}, {5,5.5f} },
      { {5,-1.5f}, {5,5.5f}, {1,3.5f}, {5,1.5f}, {1,1.5f}, {5,3.5f}, {1,5.5f} }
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
		for(int i = 0; i < enemyGroupNum; i++){
			enemyNum[i] = (allNum/enemyGroupNum);
		}
		
		startTime = Time.time;
	}
	
	// 作成
	protected override Enemy CreateEnemy(int i){
		return CreateEnemyLinearLoop(16, route[i], 1);
	}
	
}
