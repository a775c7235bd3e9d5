using UnityEngine;

/// <summary>
/// Loop wave: one enemy per group, APPEAR_SPAN seconds apart, dives from the top on the left or the
/// right quarter in turn, flies one clockwise loop and leaves it down and to the right, through the
/// bottom. Each fires when it reaches a route point. The spawning is the base Update's.
/// </summary>
public class EnemyGroup12 : EnemyGroup
{
	private const float APPEAR_SPAN = 0.4f;

	public override void Ready(int type, int num)
	{
		ReadyOnePerGroup(type, num + Random.Range(0, 3), APPEAR_SPAN);

		float left = MyMath.GetScreenLeftOfWorld();
		float right = MyMath.GetScreenRightOfWorld();
		float top = MyMath.GetScreenTopOfWorld();
		float bottom = MyMath.GetScreenBottomOfWorld();
		float width = right - left;
		float radius = width * 0.15f;

		for(int i = 0; i < enemyGroupNum; i++)
		{
			// CircleMove reads the start, the top of the loop and its centre (the radius is the z gap
			// between the two). The loop ends at its top heading right; from there the enemy
			// passes the point beside it and heads for the last one, below the screen.
			float x = (i % 2 == 0) ? left + width * 0.25f : right - width * 0.25f;
			Vector3 start = new Vector3(x, 0.0f, top + 1.0f);
			Vector3 loopTop = new Vector3(x, 0.0f, top - (top - bottom) * 0.25f);
			Vector3 centre = loopTop - new Vector3(0.0f, 0.0f, radius);
			Vector3 aside = loopTop + new Vector3(radius, 0.0f, 0.0f);
			Vector3 exit = new Vector3(aside.x, 0.0f, bottom - 2.0f);
			route[i] = new Vector3[]{start, loopTop, centre, aside, exit};
		}
	}

	protected override Enemy CreateEnemy(int i)
	{
		Enemy script = CreateEnemyObject();
		script.SetRoute((int)Enemy.MOVE_PATTERN.CIRCLE, route[i], (int)Enemy.ATTACK_JUDGE.POINT, true);
		script.SetId(enemyId);
		return script;
	}
}
