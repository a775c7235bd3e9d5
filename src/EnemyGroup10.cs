using UnityEngine;

/// <summary>
/// Ghost wave: an unseen leader (model 11) wanders the upper screen and drops an enemy from where it
/// is every FRAME_INTERVAL frames. Each enemy weaves down on a sine path, pairs mirrored, and is
/// removed below z -5; the leader is removed once the last one is dropped, which ends the wave.
/// </summary>
public class EnemyGroup10 : EnemyGroup
{
	private const int FRAME_INTERVAL = 12;
	// sin波の幅(1で横に動かない)と1フレームの角度
	private const float SIN_WIDTH = 2.0f;
	private const float SIN_ANGLE = 4.0f;

	private GameObject refGoastObject;
	private int frameCount;
	private int createNumber;
	private float changeTime;
	private float changeAngle;
	private Vector3 appearPosition;

	public override void Init()
	{
		enemyGroupNum = 1;

		changeTime = 5;
		changeAngle = 6;
	}

	public override void Ready(int type, int num)
	{
		allNum = num + Random.Range(0, 3);
		enemyType = type;

		enemyScript = new Enemy[enemyGroupNum];
		enemyNum = new int[enemyGroupNum];
		enemyNum[0] = allNum;

		startTime = Time.time;
		frameCount = 0;
		createNumber = 0;

		appearPosition.x = Random.Range(MyMath.GetScreenLeftOfWorld(), MyMath.GetScreenRightOfWorld());
		appearPosition.z = MyMath.GetScreenTopOfWorld() + 1.0f;
		appearPosition.y = 0.0f;

		if(refGoastObject != null)
		{
			Object.Destroy(refGoastObject);
		}
		refGoastObject = (GameObject)Instantiate(enemyPrefab[11]);
		refGoastObject.transform.position = appearPosition;

		// Same leader speed as the other ghost waves: 17 plus one per 15 stages, capped at 30.
		float velocity = 17 + GameManager.GetStageNumber() / 15;
		if(velocity > 30)
			velocity = 30;

		EnemyGoast refGoastScript = (EnemyGoast)refGoastObject.GetComponent("EnemyGoast");
		refGoastScript.SetVelocity(velocity);
		refGoastScript.SetId(enemyId);
		refGoastScript.SetFormation(null, 13, 0, changeTime, changeAngle);
		GameManager.GetEnemyGenerator().Set_CautionMark(appearPosition);
	}

	public override bool Update()
	{
		frameCount++;

		// The drop point follows the leader while it lives.
		if(refGoastObject != null)
		{
			appearPosition = refGoastObject.transform.position;
			appearPosition.y = 0.0f;
		}

		if(enemyNum[0] > 0 && frameCount >= (createNumber + 1) * FRAME_INTERVAL)
		{
			enemyScript[0] = CreateEnemy(0);
			createNumber++;
			enemyNum[0]--;
			allNum--;
		}

		if(allNum <= 0)
		{
			if(refGoastObject != null)
			{
				Object.Destroy(refGoastObject);
				refGoastObject = null;
			}
			return false;
		}
		return true;
	}

	protected override Enemy CreateEnemy(int groupId)
	{
		// The route only places the enemy and gives its first heading; SinMove steers after that.
		Vector3[] dropRoute = new Vector3[2];
		dropRoute[0] = appearPosition;
		dropRoute[1] = appearPosition + Vector3.back;

		Enemy script = CreateEnemyObject();
		script.SetRoute((int)Enemy.MOVE_PATTERN.SIN, dropRoute, (int)Enemy.ATTACK_JUDGE.TIMER);
		// Every other enemy swings the other way first.
		float angle = (allNum % 2 == 0) ? SIN_ANGLE : -SIN_ANGLE;
		script.SetSinMoveParam(SIN_WIDTH, angle);
		script.SetId(enemyId);
		return script;
	}
}
