using UnityEngine;

/// <summary>
/// Bounce wave (EnemyGenerator always gives it model 10): one enemy per group, APPEAR_SPAN seconds
/// apart, drops in from the top, turns to a point on the far side and from there bounces off the
/// screen edges. After BOUNCE_TIME each one keeps its last heading and flies off the screen (its
/// id, 14, is one that moves only while its time-out lasts). The spawning is the base Update's.
/// </summary>
public class EnemyGroup14 : EnemyGroup
{
	private const float APPEAR_SPAN = 0.5f;
	private const float BOUNCE_TIME = 8.0f;
	private static readonly float[] ROUTE_SPEED = new float[]{1.0f, 1.0f, 1.0f};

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
			// ReflectionMove follows the route without snapping to it, then bounces along the
			// heading it has when it passes the last point.
			float x = Random.Range(left * 0.8f, right * 0.8f);
			float z = top - height * Random.Range(0.1f, 0.3f);
			Vector3 start = new Vector3(x, 0.0f, top + 1.0f);
			Vector3 entry = new Vector3(x, 0.0f, z);
			float turnX = (x < (left + right) / 2.0f) ? Mathf.Lerp(left, right, 0.75f) : Mathf.Lerp(left, right, 0.25f);
			Vector3 turn = new Vector3(turnX, 0.0f, z - height * 0.2f);
			route[i] = new Vector3[]{start, entry, turn};
		}
	}

	protected override Enemy CreateEnemy(int i)
	{
		Enemy script = CreateEnemyObject();
		script.SetRoute((int)Enemy.MOVE_PATTERN.REFLECTION, route[i], ROUTE_SPEED);
		script.SetTimeOut(BOUNCE_TIME);
		script.SetId(enemyId);
		return script;
	}
}
