using UnityEngine;

/// <summary>
/// Dash wave: one enemy per group, APPEAR_SPAN seconds apart, enters from the top at one of five
/// columns, brakes to a halt in the upper screen, then dashes off diagonally to the far bottom
/// corner, speeding up until it leaves the screen. The spawning is the base Update's.
/// </summary>
public class EnemyGroup11 : EnemyGroup
{
	private const float APPEAR_SPAN = 0.3f;
	/// <summary>
	/// LINEAR_SPEED_01 factors per route point: the entry speed is doubled once, each frame then
	/// keeps 95% until the speed drops under 1, and the exit grows 6% a frame. The exit factor must
	/// lift that last speed (0.95 or more) back over 1 in one frame, or LinearSpeedMove01 takes the
	/// route's end at once and the enemy creeps on at under 1.
	/// </summary>
	private static readonly float[] ROUTE_SPEED = new float[]{2.0f, 0.95f, 1.06f};

	public override void Ready(int type, int num)
	{
		ReadyOnePerGroup(type, num + Random.Range(0, 3), APPEAR_SPAN);

		float left = MyMath.GetScreenLeftOfWorld();
		float right = MyMath.GetScreenRightOfWorld();
		float top = MyMath.GetScreenTopOfWorld();
		float bottom = MyMath.GetScreenBottomOfWorld();
		float height = top - bottom;

		for(int i = 0; i < enemyGroupNum; i++)
		{
			// Columns go 0, 2, 4, 1, 3 across the screen so neighbours in time are apart.
			float x = Mathf.Lerp(left * 0.8f, right * 0.8f, ((i * 2) % 5) / 4.0f);
			Vector3 start = new Vector3(x, 0.0f, top + 1.0f);
			Vector3 stop = new Vector3(x, 0.0f, top - height * 0.2f);
			Vector3 exit = new Vector3((x < (left + right) / 2.0f) ? right : left, 0.0f, bottom - 2.0f);
			route[i] = new Vector3[]{start, stop, exit};
		}
	}

	protected override Enemy CreateEnemy(int i)
	{
		Enemy script = CreateEnemyObject();
		script.SetRoute((int)Enemy.MOVE_PATTERN.LINEAR_SPEED_01, route[i], ROUTE_SPEED);
		script.SetId(enemyId);
		return script;
	}
}
