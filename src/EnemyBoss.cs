using UnityEngine;

/// <summary>
/// The old (surprise) boss. Its life comes from the boss table (SetBossParameter). OldBossScene sets
/// isEscape when the boss time runs out, before it stops the boss's scripts and flies it away.
/// </summary>
public class EnemyBoss : Enemy
{
	// 逃げる状態
	public bool isEscape;

	protected override void SetParameter()
	{
		SetBossParameter();
	}
}
