/*
 * Spawns a single boss on the same three-point route and creation call as the Boss06 group. Ready
 * sets the count to one and stamps startTime. Update spawns it when the zero delay passes and
 * returns false once allNum reaches zero.
 */
using UnityEngine;

public class EnemyGroupBoss07 : EnemyGroup {

  public EnemyGroupBoss07(){ }

	// 初期化
	public override void Init(){
	
		enemyGroupNum = 1;  // 生成するグループ数
		appearTime = new float[enemyGroupNum];
		
		appearTime[0] = 0.0f;

    int len = 3;

    route = new Vector3[enemyGroupNum][];
    route[0] = new Vector3[len];
    float[,] route0 = new float[,] {{3,-1}, {3,1}, {3,2}};
    SetRouteBoss(route0);
  }

  // 敵登場前に必要な初期化
	public override void Ready(int type){
		allNum = 1;
		enemyType = type;
		enemyScript = new Enemy[enemyGroupNum];
		enemyNum = new int[enemyGroupNum];
	
		enemyNum[0] = (allNum/enemyGroupNum);
		
		startTime = Time.time;
	}


	// 作成
	protected override Enemy CreateEnemy(int i){
		return CreateEnemyLinearLoop(10, route[i], 0);
	}

	// 進行・更新
	public override bool Update(){
    if(allNum != 0) {
      for(int i = 0; i < enemyGroupNum; i++) {
        if (enemyNum[i] != 0 &&
          (enemyScript[i] == null || enemyScript[i].IsInvalid() == false) &&
          appearTime[i] <= Time.time - startTime )
        {
          // The created script is kept in the slot, so it can be checked through IsInvalid on
          // later calls.
          enemyScript[i] = CreateEnemy(i);
          enemyNum[i]--;
          allNum--;
        }
      }
    }
    else {
      return false;
    }
		return true;
	}
}
