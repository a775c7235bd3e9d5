/*
 * Runs two follower groups that enter from opposite screen sides, each with its own lead object
 * from enemyPrefab[11] and its own route ring. Ready(type,num) sets an even follower count split
 * between the groups, placing lead 0 just past the left edge and lead 1 just past the right edge
 * at random heights. Ready(type) is empty, so only the two-argument form prepares the groups. Each
 * Update spawns followers on the FRAME_INTERVAL cadence, places each on its group's delayed route
 * point, turns them every 2 seconds, and records both lead positions. Update returns false once
 * nothing is left to spawn and both leads are gone.
 */
using UnityEngine;

public class EnemyGroup17 : EnemyGroup
{
	private const int FRAME_INTERVAL = 10;
	private GameObject[] refGoastObject;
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
	
	
	/// <summary>
	/// Seconds accumulated toward the next body-angle call. Passing 2 triggers Set_BodyAngle(90)
	/// and resets the count.
	/// </summary>
	private float rot_time;


	public override void Init()
	{
		enemyGroupNum = 2;
	
		appearTime = new float[enemyGroupNum];
		appearTime[0] = 0.0f;
		
		int num = 10 * FRAME_INTERVAL + 1;
		// Only route[0] is sized here, and Ready replaces both rings.
		route = new Vector3[enemyGroupNum][];//敵の数、初期化
		route[0] = new Vector3[num];

		refEnemyObjects = new GameObject[enemyGroupNum][];
		refEnemyScripts = new Enemy[enemyGroupNum][];
		createNumbers = new int[enemyGroupNum];
		
		changeTime = 5;//間隔が開くまでの時間
		changeAngle = 6;//大きさが変わるまでの時間

		attack_timer = 2.0f;

		float TopOfWorld;
        float BottomOfWorld;
        TopOfWorld = MyMath.GetScreenTopOfWorld();
        BottomOfWorld = MyMath.GetScreenBottomOfWorld();
		attack_under_line = (TopOfWorld+BottomOfWorld)/2;

	}

	public override void Ready(int type)
	{
	}

	public override void Ready(int type,int num)//敵生成前に生成
	{
		allNum  = num+ Random.Range(0,3);//敵の生成
		// Rounds up to even. For example, num 7 with a roll of 0 gives 8, which is 4 per group.
		if(allNum % 2 != 0)
			allNum++;
		enemyType = type;
		
		enemyScript = new Enemy[enemyGroupNum];
		enemyNum = new int[enemyGroupNum];
			enemyNum[0] = (int)(allNum / enemyGroupNum);
			enemyNum[1] = (int)(allNum / enemyGroupNum);
				
		startTime = Time.time;
		
		// Each ring gets 10*allNum+1 slots. For example, allNum 8 gives 81, well beyond the
		// deepest lag of (allNum/2)*10 = 40.
		int num1 = (FRAME_INTERVAL * allNum + 1);
		route = new Vector3[enemyGroupNum][];
		route[0] = new Vector3[num1];
		route[1] = new Vector3[num1];
		
		for(int i = 0; i < enemyGroupNum; i++)
		{
			createNumbers[i] = 0;

			refEnemyObjects[i] = new GameObject[enemyNum[i]];
			refEnemyScripts[i] = new Enemy[enemyNum[i]];
		}
		frameCount = 0;
		nextRouteId = 0;
		refGoastObject = new GameObject[enemyGroupNum];

        float LeftOfWorld;
        float RightOfWorld;
        float TopOfWorld;
        float BottomOfWorld;
        LeftOfWorld = MyMath.GetScreenLeftOfWorld();
        RightOfWorld = MyMath.GetScreenRightOfWorld();
        TopOfWorld = MyMath.GetScreenTopOfWorld();
        BottomOfWorld = MyMath.GetScreenBottomOfWorld();

		// appearPosition is overwritten for each group, so after the loop it holds group 1's
		// right-side point, where CreateEnemy instantiates followers of both groups.
		for(int i = 0; i < enemyGroupNum; i++)
		{
			if(i == 0)
			{
			    appearPosition.x = LeftOfWorld-1f;
			}
			else
			{
			    appearPosition.x = RightOfWorld+1f;
			}
		    // Random z anywhere between the top and bottom screen bounds.
		    appearPosition.z = Random.Range(TopOfWorld,BottomOfWorld);
		    appearPosition.y = 0.0f;
			
			int routeNum = route[i].Length;
			for(int j = 0; j < routeNum; j++)
			{
				route[i][j] = appearPosition;
			}
			
			if(refGoastObject[i] != null)
			{
				Object.Destroy(refGoastObject[i]);
			}

			refGoastObject[i] = (GameObject)Instantiate(enemyPrefab[11]);
			refGoastObject[i].transform.position = appearPosition;
	    
			//各ステータスの設定
			EnemyGoast refGoastScript = (EnemyGoast)refGoastObject[i].GetComponent("EnemyGoast");
			
		int pt = GameManager.GetGameLevel();
		pt = GameManager.GetStageNumber()/15;
		// Lead speed is 17 plus one per 15 stages, capped at 30.
		float velocity = 17 + pt;
		if(velocity>30)
			velocity = 30;
		
			refGoastScript.SetVelocity(velocity);//速度
			
			refGoastScript.SetId(enemyId);//id

			refGoastScript.SetFormation(null,13,0,changeTime,changeAngle);
			
			GameManager.GetEnemyGenerator().Set_CautionMark(appearPosition);
		}
	}

	public override bool Update()//生成処理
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
				Enemy script = CreateEnemy(i);
				script.SetId(enemyId);

				createNumbers[i]++;
				allNum--;
			}
		}
		
		num = allNum;
		
		//攻撃処理
		bool is_shot = false;
		int weakly = 0;
		int shot_type = 1;
		
		attack_timer -= Time.deltaTime;
		if(attack_timer < 0.0f)
		{
			// Volleys come every 0.5 seconds using the same rules as EnemyGroup15: tier from stage
			// + 1, and weakly = 100 - pt/8 floored at 20.
			attack_timer = 0.5f;
			is_shot = true;
			int pt = GameManager.GetStageNumber();
			pt = pt + 1;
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


			pt = pt / 8;
			weakly = 100 - pt;
			if(weakly < 20)
				weakly = 20;
		}
		
		int routeNum = route[0].Length;
		
		// One nextRouteId serves both rings because they have equal length.
		nextRouteId++;
		
		if(nextRouteId >= routeNum)
		{
			nextRouteId = 0;
			isOneLoop = true;
		}
		
		bool is_angle = false;
		rot_time+=Time.deltaTime;
		// Once more than 2 seconds have accumulated, every live follower gets Set_BodyAngle(90) on
		// this call.
		if(rot_time > 2f)
		{
			rot_time = 0;
			is_angle = true;
		}
		

        for (int i = 0; i < enemyGroupNum; i++)
		{
			for(int j = 0; j < createNumbers[i]; j++)
			{
				if(refEnemyObjects[i][j] != null)
				{
					// Lag is measured on this group's own ring. For example, with routeNum 81,
					// nextRouteId 3 and j 1, the index is (3 - 20 + 81) % 81 = 64.
					int id = (nextRouteId - ((j + 1) * FRAME_INTERVAL)) + routeNum;
					id %= routeNum;
					refEnemyScripts[i][j].refReaderObject = refGoastObject[i];
					
					refEnemyScripts[i][j].SetPosition(ref route[i][id]);
					refEnemyScripts[i][j].SetAttackFunc(-1,0);
					
					if(is_angle)
						refEnemyScripts[i][j].Set_BodyAngle(90);
					
					if(is_shot && attack_under_line < route[i][id].z)
						if(Random.Range(0,weakly) == 0)
							refEnemyScripts[i][j].SetAttackFunc(0,shot_type);
					num++;
				}
	    	}
	    	
			// num carries over from group 0 into group 1. Lead 0 is checked against the to-spawn
			// count plus group 0's live followers, and lead 1 against the total for both groups.
			if(refGoastObject[i] != null)
			{
				route[i][nextRouteId] = refGoastObject[i].transform.position;
				route[i][nextRouteId].y = 0.0f;
				
				if(num <= 0)
				{
					Object.Destroy(refGoastObject[i]);
					refGoastObject[i] = null;
				}
			}
		}
		// Both leads must be gone and nothing left to spawn before the group reports finished.
		if(refGoastObject[0] == null && refGoastObject[1] == null && allNum <= 0)
		{
			return false;
		}
		return true;
	}



	/// <summary>
	/// SetFormation gets 1 for both groups, plus the group's first follower. The new object starts
	/// at appearPosition, which is group 1's spawn point after Ready.
	/// </summary>
	protected override Enemy CreateEnemy(int groupId)
	{
	    GameObject refObject;

	    refObject = (GameObject)Instantiate(enemyPrefab[enemyType]);
	    refObject.transform.position = appearPosition;
        refObject.transform.localScale = refObject.transform.localScale * 0.9f;
	    
	    refEnemyObjects[groupId][createNumbers[groupId]] = refObject;
	    refEnemyScripts[groupId][createNumbers[groupId]] = (Enemy)refObject.GetComponent("Enemy");
		refEnemyScripts[groupId][createNumbers[groupId]].SetFormation(refEnemyObjects[groupId][0],13,1,changeTime,changeAngle);

        // Update decrements allNum after each spawn, so successive followers take descending
        // indices in the inherited array.
        refEnemyObject[allNum] = refObject;

		return refEnemyScripts[groupId][createNumbers[groupId]];
	}
}
