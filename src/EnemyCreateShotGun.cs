using UnityEngine;

/// <summary>
/// Enemy's shot-gun attack (ATTACK_TYPE.SHOT_GUN), queued by AttackShotGun.
/// </summary>
public partial class Enemy
{
	/// <summary>
	/// Puts a shot-gun spawner (Prefab/Attack/EnemyShotGun) on the enemy; it fires attackNumShotGun
	/// bullets toward the player, one per frame, each spread a little at random.
	/// </summary>
	protected virtual void CreateShotGun()
	{
		GameObject gun = Instantiate(EnemyParameter.GetEnemyShot(SHOT_TYPE.CIRCLE)) as GameObject;
		gun.transform.position = refTransform.position;
		float realShotVelocity = ((shotVelocity - SHOT_VELOCITY_MIN) * SHOT_VAR_VELOCITY_RATIO) + SHOT_VELOCITY_MIN;
		EnemyAttackShotGun shotGun = (EnemyAttackShotGun)gun.GetComponent("EnemyAttackShotGun");
		shotGun.Init(attackNumShotGun, realShotVelocity, playerAngle);
	}
}
