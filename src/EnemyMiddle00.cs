/*
 * Middle-boss enemy that picks one of three attack routines from its instance name when it starts
 * and fires that routine on a timer. It doubles its attack seal distance and slows its shots to
 * 75%. On death it adds score and experience, spawns an explosion, and fires one aimed attack at
 * high rank. It then plays a boss or regular explosion sound depending on enemyId.
 */
using UnityEngine;

public class EnemyMiddle00 : Enemy
{
	protected int attackState = 0;
	protected GameObject hormingPrefab;
	public EnemyMiddle00()
	{
	}

	protected override void InitEachClass()
	{
		attackSealDistance = attackSealDistance * 2.0f;
		attackParameter.attackNum = attackNum;
	}

	protected override void SetParameter()
	{
		SetMiddleParameter();
		shotVelocity = shotVelocity * 0.75f;
	}

	protected override void EachStart()
	{
		string name = transform.name;
		int num = -1;

		// Unity names instances after their prefab plus "(Clone)"; a name matching none of the
		// three leaves num at -1, and attackFunc is not assigned here.
		if (name.CompareTo("middle_boss_01(Clone)") == 0)
		{
			num = 0;
		}
		else if (string.Compare(name, "middle_boss_02(Clone)") == 0)
		{
			num = 1;
		}
		else if (string.Compare(name, "middle_boss_03(Clone)") == 0)
		{
			num = 2;
		}

		switch (num)
		{
			case 0:
				attackFunc = Attack_A;
				ringPrefab = EnemyParameter.GetEnemyShot(EnemyParameter.SHOT_TYPE.RING);
			
				break;
			case 1:
				attackFunc = Attack_B;
				hormingPrefab = EnemyParameter.GetEnemyShot(EnemyParameter.SHOT_TYPE.HORMING);
				
				// Three-way spread, used by CreateShotWay in Attack_B.
				attackNumWay = 3;
				break;
			case 2:
				attackFunc = Attack_C;
				break;
		}
	}

	protected override void Attack()
	{
        attackTime += Time.deltaTime;
        // The timer resets every period even when the attack is sealed, so a sealed shot is
        // skipped rather than delayed.
        if (attackTime >= waitAttackTime)
        {
            if (!IsAttackSealJudge())
            {
                attackFunc();
            }
            attackTime = 0.0f;
        }
	}

	protected virtual void Attack_A()
	{
		Vector3 velocity = Vector3.zero;
		float baseAngle = 30.0f;
		for (int i = 0; i < 6; ++i)
		{
			GameObject obj;
			obj = Instantiate(ringPrefab) as GameObject;

			obj.transform.position = refTransform.position;
			// Six rings 60° apart starting at 30°: 30, 90, 150, 210, 270 and 330.
			float angle = (((float)i * 60) + baseAngle) * deg2Rad;
			velocity.x = MyMath.t_Cos(angle);
			velocity.z = MyMath.t_Sin(angle);
			obj.GetComponent<Rigidbody>().velocity = shotVelocity * velocity;
		}
		
	}
	protected virtual void Attack_B()
	{

		Vector3 velocity = Vector3.zero;

		// The first call fires one homing shot at 270°; every later call fires a spread aimed at
		// the player with 60° spacing.
		if (attackState == 0)
		{
			for (int i = 0; i < 1; ++i)
			{
				GameObject obj;
				obj = Instantiate(hormingPrefab) as GameObject;

				obj.transform.position = refTransform.position;
				float angle = 270 * deg2Rad;
				velocity.x = MyMath.t_Cos(angle);
				velocity.z = MyMath.t_Sin(angle);
				EnemyAttackGuideShot horming = (EnemyAttackGuideShot)obj.GetComponent("EnemyAttackGuideShot");
				horming.Init( shotVelocity, velocity, GameManager.GetPlayerTransform());
			}
			++attackState;
		}
		else if (1 == attackState)
		{
			playerRadian = Mathf.Atan2(refPlayerTransform.position.z - refTransform.position.z,
					  refPlayerTransform.position.x - refTransform.position.x);
			playerAngle = rad2Deg * playerRadian;
			attackParameter.targetAngle = playerAngle;
			CreateShotWay(60f);
		}
	}
	protected virtual void Attack_C()
	{
		float shotSpace = 15f;
		if (attackState == 0)
		{
			playerAngle = 270;
			CreateShotWay(shotSpace);
		}
		else if (attackState == 1)
		{
			playerAngle = 0;
			CreateShotWay(shotSpace);
			playerAngle = 180;
			CreateShotWay(shotSpace);
		}
		else if (attackState == 2)
		{
			playerAngle = 270;
			CreateShotWay(shotSpace);
		}
		// Cycles through three steps: 270°, then 0° and 180° together, then 270° again.
		attackState = (attackState + 1 ) % 3;
	}

	protected override void DeathUpdate()
	{
		Score.AddScore(50);
		GameManager.AddExperience(GameManager.EXP.MIDDLE);
		GameObject obj = Instantiate(explosionPrefab) as GameObject;
		
		obj.transform.position = refTransform.position;

		if(GameManager.GetGameRank() == (int)CRIEA_RANK.HIGH)
		{
			attackNum = 1;
			CalculateToPlayer(attackParameter);
			CreateAttack();
		}
		
		// 19 to 23 are the values of MIDDLE_PATTERN_00 to MIDDLE_PATTERN_04 in
		// EnemyGenerator.ENEMY_PATTERN.
		if (enemyId >= 19 && enemyId <= 23)
		{
			MySound.Play(MySound.SOUND_LIST.SE_EXPLOSION_BOSS, MySound.SOUND_MENU.CREATE_ONCE);
		}
		else
		{
			MySound.Play(MySound.SOUND_LIST.SE_EXPLOSION_ZAKO, MySound.SOUND_MENU.CREATE_ONCE);
		}
	}
}
