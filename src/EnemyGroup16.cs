/*
 * Runs two follower groups off one lead object made from enemyPrefab[11] just above the top of the
 * screen, and both groups read the same route ring. Ready sets an even follower count, splits it
 * equally between the groups, and places caution marks at the spawn x and at its mirror.
 * Afterwards appearPosition keeps the mirrored x, so CreateEnemy instantiates followers there
 * before Update moves them onto the route. Each Update places the j-th follower of both groups on
 * the same delayed point and records the lead position. Update returns false once nothing is left
 * to spawn and the lead object is gone.
 */
using UnityEngine;

public class EnemyGroup16 : EnemyGroup
{
	private const int FRAME_INTERVAL = 10;
	private GameObject refGoastObject;
	private GameObject[][] refEnemyObjects;
	private Enemy[][] refEnemyScripts;
	private int[] createNumbers;
	private int frameCount;
	private int nextRouteId;
	private float changeTime;
	private float changeAngle;
	private Vector3 appearPosition;
	private bool isOneLoop;
	private float attack_timer = 0;
	private float attack_under_line; //敵の攻撃開始するラインYの位置
	private int m_list_length;


	public override void Init()
	{
		// Two groups, but route holds a single ring that both groups share.
		enemyGroupNum = 2;
	
		appearTime = new float[enemyGroupNum];
		appearTime[0] = 0.0f;
		appearTime[1] = 0.0f;
		
		int num = 10 * FRAME_INTERVAL + 1;//10*10+1 = 101
		route = new Vector3[1][];//敵の数、初期化
		route[0] = new Vector3[num];//101

		refEnemyObjects = new GameObject[enemyGroupNum][];
		refEnemyScripts = new Enemy[enemyGroupNum][];
		createNumbers = new int[enemyGroupNum];
		
		// These values reach only the SetFormation calls in this class.
		changeTime = 0.9f;
		changeAngle = 6;

		attack_timer = 2.0f;

		float TopOfWorld;
        float BottomOfWorld;
        TopOfWorld = MyMath.GetScreenTopOfWorld();
        BottomOfWorld = MyMath.GetScreenBottomOfWorld();
		attack_under_line = (TopOfWorld+BottomOfWorld)/2;

	}

	public override void Ready(int type)
	{
		//敵生成前に生成
		allNum  = FRAME_INTERVAL + Random.Range(0,3) * 2;//10 + 0~2 * 2 (１つのルート10このみ）
		enemyType = type;
		
		enemyScript = new Enemy[enemyGroupNum];
		
		// Each group gets half of allNum, which is always even here; for example, 14 gives 7 per
		// group.
		enemyNum = new int[enemyGroupNum];
			enemyNum[0] = (int)(allNum / enemyGroupNum);
			enemyNum[1] = (int)(allNum / enemyGroupNum);
		
		startTime = Time.time;
		
		int num = (FRAME_INTERVAL * allNum + 1);
		// The ring is doubled to (10*allNum+1)*2 slots. For example, allNum 12 gives 242 slots,
		// far more than the deepest lag of (allNum/2)*10 + 1 = 61.
		num = num*2;
		
		route = new Vector3[1][];
		route[0] = new Vector3[num];
		
		for(int i = 0; i < enemyGroupNum; i++)
		{
			createNumbers[i] = 0;

			refEnemyObjects[i] = new GameObject[enemyNum[i]];
			refEnemyScripts[i] = new Enemy[enemyNum[i]];
		}
		frameCount = 0;
		nextRouteId = 0;

        float  LeftOfWorld;
        float RightOfWorld;
        float TopOfWorld;
        LeftOfWorld = MyMath.GetScreenLeftOfWorld();
        RightOfWorld = MyMath.GetScreenRightOfWorld();
        TopOfWorld = MyMath.GetScreenTopOfWorld();

	    appearPosition.x = Random.Range(LeftOfWorld, RightOfWorld);
	    appearPosition.z = TopOfWorld + 1.0f;//zは上下
	    appearPosition.y = 0.0f;
		
		for(int i = num, j = 0; j < i; j++)
		{
			route[0][j] = appearPosition;
		}
		
		if(refGoastObject != null)
		{
			Object.Destroy(refGoastObject);
		}
		
		refGoastObject = (GameObject)Instantiate(enemyPrefab[11]);
		refGoastObject.transform.position = appearPosition;

		//各ステータスの設定
		EnemyGoast refGoastScript = (EnemyGoast)refGoastObject.GetComponent("EnemyGoast");
		float[] head_angle = new float[]{19,18,14,20,23,15,22,17,21,16};//頭の角度
		refGoastScript.SetVelocity(24);//速度
		refGoastScript.SetId(enemyId);//id

		refGoastScript.SetFormation(null,13,0,changeTime,changeAngle);
		GameManager.GetEnemyGenerator().Set_CautionMark(appearPosition);
		
		// Negating x mirrors the second mark about x = 0 and leaves appearPosition mirrored for
		// CreateEnemy.
		appearPosition.x *= -1f;
		GameManager.GetEnemyGenerator().Set_CautionMark(appearPosition);

	}
	
		public override void Ready(int type,int num)
	{
		//敵生成前に生成
		allNum  = num+ Random.Range(0,3) ;
		// Rounds down to an even count so the two halves match. For example, num 7 with a roll of
		// 2 gives 9, then 8.
		allNum = allNum-allNum%2;
		enemyType = type;
		
		enemyScript = new Enemy[enemyGroupNum];
		
		enemyNum = new int[enemyGroupNum];
			enemyNum[0] = (int)(allNum / enemyGroupNum);
			enemyNum[1] = (int)(allNum / enemyGroupNum);
		
		startTime = Time.time;
		
		int num2 = (FRAME_INTERVAL * allNum + 1);
		num2 = num2*2;
		
		route = new Vector3[1][];
		route[0] = new Vector3[num2];
		
		for(int i = 0; i < enemyGroupNum; i++)
		{
			createNumbers[i] = 0;

			refEnemyObjects[i] = new GameObject[enemyNum[i]];
			refEnemyScripts[i] = new Enemy[enemyNum[i]];
		}
		frameCount = 0;
		nextRouteId = 0;

        float  LeftOfWorld;
        float RightOfWorld;
        float TopOfWorld;
        LeftOfWorld = MyMath.GetScreenLeftOfWorld();
        RightOfWorld = MyMath.GetScreenRightOfWorld();
        TopOfWorld = MyMath.GetScreenTopOfWorld();

	    appearPosition.x = Random.Range(LeftOfWorld, RightOfWorld);
	    appearPosition.z = TopOfWorld + 1.0f;//zは上下
	    appearPosition.y = 0.0f;
		
		int routeNum = route[0].Length;
		for(int i = 0; i < routeNum; i++)
		{
			route[0][i] = appearPosition;
		}
		
		if(refGoastObject != null)
		{
			Object.Destroy(refGoastObject);
		}
		
		refGoastObject = (GameObject)Instantiate(enemyPrefab[11]);
		refGoastObject.transform.position = appearPosition;

		//各ステータスの設定
		EnemyGoast refGoastScript = (EnemyGoast)refGoastObject.GetComponent("EnemyGoast");
		
		int pt = GameManager.GetGameLevel();
		pt = GameManager.GetStageNumber()/15;
		float velocity = 17 + pt;
		if(velocity>30)
			velocity = 30;
		
		refGoastScript.SetVelocity(velocity);//速度
		refGoastScript.SetId(enemyId);//id

		refGoastScript.SetFormation(null,13,0,changeTime,changeAngle);
		GameManager.GetEnemyGenerator().Set_CautionMark(appearPosition);
		
		appearPosition.x *= -1f;
		GameManager.GetEnemyGenerator().Set_CautionMark(appearPosition);

	}



	public override bool Update()
	{
		
		int num = 0;
		frameCount++;

		
		// create Instance
		for(int i = 0; i < enemyGroupNum; i++)
		{
			if(frameCount >= (createNumbers[i] + 1) * FRAME_INTERVAL && 
				createNumbers[i] < enemyNum[i] && 
				refEnemyObjects[i][createNumbers[i]] == null)
			{
				Enemy script2 = CreateEnemy(i);
				script2.SetId(enemyId);


				createNumbers[i]++;
				allNum--;
			}
		}
		num = allNum;
		
		int routeNum = route[0].Length;

		//攻撃処理
		bool is_shot = false;
		int weakly = 0;
		int shot_type = 1;
		
		attack_timer -= Time.deltaTime;
		// Volleys come every second after the first 2-second wait. Here pt is stage/10, so the
		// tiers below test pt rather than the stage. For example, stage 250 gives pt 25, which is
		// in the above-20 tier, for shot type 1 or 3.
		if(attack_timer < 0.0f)
		{
			attack_timer = 1f;
			is_shot = true;
			int pt = GameManager.GetStageNumber()/10;
			// For example, stage 500 gives pt 50 and weakly 100, a 1-in-100 chance per follower
			// per volley. The floor of 20 applies from pt 130.
			weakly = 150 - pt;
			if(weakly < 20)
				weakly = 20;
			
			shot_type = 1;
			if(pt > 200)
			{
				if(Random.Range(0,2) == 0)
					shot_type = 5;
				else
					shot_type = 4;
			}
			else if(pt > 100)
			{
				if(Random.Range(0,2) == 0)
					shot_type = 3;
				else
					shot_type = 2;
			}
			else if(pt > 50)
			{
				shot_type = 5;
			}
			else if(pt > 20)
			{
				if(Random.Range(0,2) == 0)
					shot_type = 3;
				else
					shot_type = 1;
			}

		}
		
        for (int i = 0; i < enemyGroupNum; i++)
		{
			for(int j = 0; j < createNumbers[i]; j++)
			{
				if(refEnemyObjects[i][j] != null)
				{
					// The newest point was written on the previous call at the current
					// nextRouteId, so id is one slot behind it and follower j lags
					// (j+1)*FRAME_INTERVAL + 1 calls. The id < 0 branch wraps the first call's -1
					// to the last slot.
					int id = nextRouteId - 1;
					if(id < 0)
						id = routeNum + id;
					
					// Both groups use the same j offset on the same ring, so the j-th followers of
					// the two groups get the same point. The groups differ only in the groupId+1
					// passed to SetFormation.
					int id2 = (id - ((j + 1) * FRAME_INTERVAL)) + routeNum;
					id2 %= routeNum;
					if(id2 < 0)
						id2 = routeNum - 1 + id2;
					
					
					refEnemyScripts[i][j].refReaderObject = refGoastObject;
					
					refEnemyScripts[i][j].SetPosition(ref route[0][id2]);
					refEnemyScripts[i][j].SetAttackFunc(-1,0);
					// In this class followers fire only while their point's z is below
					// attack_under_line.
					if(is_shot && attack_under_line > route[0][id2].z)
						if(Random.Range(0,weakly) == 0)
							refEnemyScripts[i][j].SetAttackFunc(0,shot_type);
					
					num++;
				}
	    	}
		}
		
		// The ring advances only while the lead object exists, so once it is gone the followers
		// stay on their last route points.
		if(refGoastObject != null)
		{
			nextRouteId++;
			// Wraps at routeNum, so every slot is written in turn.
			if(nextRouteId >= routeNum)
			{
				nextRouteId = 0;
				isOneLoop = true;
			}
			route[0][nextRouteId] = refGoastObject.transform.position;
			route[0][nextRouteId].y = 0.0f;//zは上下 位置固定
			
			// num counts followers still to spawn plus live followers in both groups. At zero the
			// lead object is removed.
			if(num <= 0)
			{
				Object.Destroy(refGoastObject);
				refGoastObject = null;
			}
		}

		if(refGoastObject == null && allNum <= 0)
		{
			return false;
		}

		return true;
	}



	/// <summary>
	/// Spawns at appearPosition, which Ready left at the mirrored x. SetFormation gets groupId+1,
	/// so group 0 passes 1 and group 1 passes 2, along with that group's first follower.
	/// </summary>
	protected override Enemy CreateEnemy(int groupId)
	{
	    GameObject refObject;
	    refObject = (GameObject)Instantiate(enemyPrefab[enemyType]);
	    refObject.transform.position = appearPosition;
        refObject.transform.localScale = refObject.transform.localScale * 0.9f;
	    
	    refEnemyObjects[groupId][createNumbers[groupId]] = refObject;
	    refEnemyScripts[groupId][createNumbers[groupId]] = (Enemy)refObject.GetComponent("Enemy");
		refEnemyScripts[groupId][createNumbers[groupId]].SetFormation(refEnemyObjects[groupId][0],13,groupId+1,changeTime,changeAngle);
	   
        // Update decrements allNum after each spawn, so followers of both groups take descending
        // indices in the inherited array.
        refEnemyObject[allNum] = refObject;
		
		return refEnemyScripts[groupId][createNumbers[groupId]];
	}
}
