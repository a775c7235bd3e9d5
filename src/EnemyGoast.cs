/*
 * Enemy that moves toward a random target with x across the screen and z between 20% and 85% of
 * screenTop. Each frame it runs MoveUpdate with the screen-out callback cleared and its rotation
 * held at identity.
 */
using UnityEngine;

public class EnemyGoast : Enemy
{
	// Use this for initialization
	void Start()
	{
		targetPosition.x = Random.Range(screenLeft, screenRight);
		targetPosition.y = 0f;
		targetPosition.z = Random.Range(screenTop * 0.2f, screenTop*0.85f);
	}
	
	// Update is called once per frame
	void Update()
	{
		time += Time.deltaTime;

		isScreenOutFunc = null;
		MoveUpdate();
        transform.localRotation = Quaternion.identity;
	}

	protected override void DeathUpdate()
	{
	}
    public void SetVelocity(float speed)
    {
        // Integer division, so stage 450 gives rank 2, which selects the column of the
        // MOVE_VELOCITY rank table.
        int rank = GameManager.GetStageNumber() / 200;
        moveVelocity = (speed * EnemyParameter.readRankTable[(int)EnemyParameter.RATIO_MENU.MOVE_VELOCITY][rank]);
        nowVelocity = (speed * EnemyParameter.readRankTable[(int)EnemyParameter.RATIO_MENU.MOVE_VELOCITY][rank]);
    }
}
