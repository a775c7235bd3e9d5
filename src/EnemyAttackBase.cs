/// <summary>
/// Receiving any AddDamage message destroys this enemy attack.
/// </summary>
public class EnemyAttackBase : AttackBase
{
	protected virtual void AddDamage (float damage)
	{
		UnityEngine.Object.Destroy (gameObject);
	}
}
