/*
 * Enemy bullet that checks every 0.2 seconds whether it is off screen and destroys itself if so.
 * Trigger entry is handed to the base class's UpdateEnterEnemy.
 */
using UnityEngine;

public class EnemyAttackShotGun2 : EnemyAttackBase
{
	/* メンバ変数
	 * ======================================== */
	private float	time;

	//クラス初期化
	protected override void InitEachClass()
	{
		waitAttackFrame = 1;
		hitSound		= MySound.SOUND_LIST.SE_HIT_VALCAN;
	}

	// Update is called once per frame
	protected override void UpdateEachClass()
	{
		time -= Time.deltaTime;
		if( time < 0.0f )
		{
			time = 0.2f;
			//画面外に出たら、弾自体を削除
			if( Hit.HitScreenOutSurplus( refTransform.position.x, refTransform.position.z ) )
			{
			 	Destroy(gameObject);
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		UpdateEnterEnemy(other);
	}
}
