/*
 * Spawns one trailing column of enemies that follows a lead object made from enemyPrefab[11] just
 * above the top of the screen. Ready places the lead object and fills route, a ring buffer, with
 * the spawn point. Each Update spawns up to one follower every FRAME_INTERVAL frames and moves
 * follower j to the route point recorded (j+1)*FRAME_INTERVAL calls earlier, then writes the lead
 * object's current position into the ring. Init must run before Ready, because Ready fills arrays
 * that Init allocates. Update returns false once nothing is left to spawn and the lead object is
 * gone.
 */
using UnityEngine;

public class EnemyGroup15 : EnemyGroup
{
	/// <summary>
	/// Frames between follower spawns, and also the ring-slot gap between neighbouring followers,
	/// so spacing along the trail matches the spawn cadence.
	/// </summary>
	private const int FRAME_INTERVAL = 10;
	private GameObject refGoastObject;
	/// <summary>
	/// Indexed [group][spawn order]. A slot stays null until CreateEnemy fills it, and Update skips
	/// followers whose object compares null, which Unity also reports for destroyed objects.
	/// </summary>
	private GameObject[][] refEnemyObjects;
	private Enemy[][] refEnemyScripts;
	/// <summary>
	/// Per-group count of followers spawned so far, which is also the index of the next slot to
	/// fill.
	/// </summary>
	private int[] createNumbers;
	private int frameCount;
	/// <summary>
	/// Ring index into route[0] where the lead object's position is written on each Update.
	/// </summary>
	private int nextRouteId;
	private float changeTime;
	private float changeAngle;
	private Vector3 appearPosition;
	private bool isOneLoop;
	private float attack_timer = 0;
	private float attack_under_line; //敵の攻撃開始するラインYの位置


	/// <summary>
	/// Allocates the per-group arrays and puts the first volley 2 seconds away. The route made here
	/// is replaced in Ready by one sized to the actual enemy count.
	/// </summary>
	public override void Init()
	{
		enemyGroupNum = 1;
	
		appearTime = new float[enemyGroupNum];
		appearTime[0] = 0.0f;
		
		int num = 10 * FRAME_INTERVAL + 1;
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
		// Midpoint between the screen top and bottom. Followers fire only while their route
		// point's z is greater than this value.
		attack_under_line = (TopOfWorld+BottomOfWorld)/2;

	}

	/// <summary>
	/// Uses 10 to 12 followers, since Random.Range with int arguments excludes 3, and a fixed lead
	/// speed of 24.
	/// </summary>
	public override void Ready(int type)
	{
		//敵生成前に生成	
		allNum = FRAME_INTERVAL + Random.Range(0,3);//敵の生成数
		enemyType = type;
		
		enemyScript = new Enemy[enemyGroupNum];
		enemyNum = new int[enemyGroupNum];
		enemyNum[0] = (int)(allNum / enemyGroupNum);
		
		startTime = Time.time;
		
		// The one extra slot keeps the deepest lag inside the ring. For example, allNum 11 gives
		// 111 slots, and the last follower's lag of 110 never reaches the slot being written.
		int num = (FRAME_INTERVAL * allNum + 1);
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

	    // Random x across the screen width, with z one unit past the top edge so the column enters
	    // from off screen.
	    appearPosition.x = Random.Range(LeftOfWorld, RightOfWorld);
	    appearPosition.z = TopOfWorld + 1.0f;//zは上下
	    appearPosition.y = 0.0f;
		
		// Filling every slot with the spawn point keeps followers parked there until the recorded
		// trail grows longer than their lag.
		int routeNum = route[0].Length;
        for (int i = 0; i < enemyGroupNum; i++)
		{
			for(int j = 0; j < routeNum; j++)
			{
				route[i][j] = appearPosition;
			}
		}
		
		// Replaces any lead object left from an earlier Ready before creating a new one.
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
	}
	
		/// <summary>
		/// Same setup, but with num plus 0 to 2 followers and a lead speed of 17 plus one per 15
		/// stages, capped at 30. For example, stage 60 gives 21, and stage 195 or later gives 30.
		/// </summary>
		public override void Ready(int type,int num)
	{
		//敵生成前に生成	
		allNum = num + Random.Range(0,3);//敵の生成数
		enemyType = type;
		
		enemyScript = new Enemy[enemyGroupNum];
		enemyNum = new int[enemyGroupNum];
		enemyNum[0] = (int)(allNum / enemyGroupNum);
		
		startTime = Time.time;
		
		int num3 = (FRAME_INTERVAL * allNum + 1);
		route = new Vector3[1][];
		route[0] = new Vector3[num3];
		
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
        for (int i = 0; i < enemyGroupNum; i++)
		{
			for(int j = 0; j < routeNum; j++)
			{
				route[i][j] = appearPosition;
			}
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
	}



	/// <summary>
	/// frameCount counts calls, so spawn timing is measured in frames while attack timing is
	/// measured in Time.deltaTime seconds.
	/// </summary>
	public override bool Update()
	{
		int num = 0;
		frameCount++;
		
		// create Instance
		for(int i = 0; i < enemyGroupNum; i++)
		{
			// Spawns at most one follower per group per call, at frames 10, 20, 30 and so on.
			// After each spawn, allNum counts followers still waiting to spawn.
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
		
		// num starts at the count still to spawn and gains one for each live follower below, so it
		// is zero only when every follower has spawned and none is alive.
		num = allNum;
		
		//攻撃処理
		bool is_shot = false;
		int weakly = 0;
		int shot_type = 1;
		
		attack_timer -= Time.deltaTime;
		// A volley is considered every 0.5 seconds. With pt = stage + 1, the shot type is 4 or 5
		// above 200, 2 or 3 above 100, 5 above 50, 1 or 3 above 20, and otherwise 1.
		if(attack_timer < 0.0f)
		{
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


			// Each follower fires with chance 1/weakly. For example, pt 400 gives 400/8 = 50 and
			// weakly 50, and the floor of 20 is first reached at pt 640.
			pt = pt / 8;
			weakly = 100 - pt;
			if(weakly < 20)
				weakly = 20;
		}
		
		int routeNum = route[0].Length;
		// The index advances before placement, so followers read relative to the slot that the end
		// of this call will overwrite.
		nextRouteId++;
		
		if(nextRouteId >= routeNum)
		{
			nextRouteId = 0;
			isOneLoop = true;
		}
		
        for (int i = 0; i < enemyGroupNum; i++)
		{
			for(int j = 0; j < createNumbers[i]; j++)
			{
				if(refEnemyObjects[i][j] != null)
				{
					// Adding routeNum before the modulo keeps the index non-negative. For example,
					// with routeNum 111, nextRouteId 5 and j 0, the index is (5 - 10 + 111) % 111
					// = 106.
					int id = (nextRouteId - ((j + 1) * FRAME_INTERVAL)) + routeNum;
					id %= routeNum;
					refEnemyScripts[i][j].refReaderObject = refGoastObject;
					
					refEnemyScripts[i][j].SetPosition(ref route[0][id]);
					// Clears the attack on every call. It is re-armed only for a follower that
					// wins the 1/weakly draw on a volley call while above attack_under_line.
					refEnemyScripts[i][j].SetAttackFunc(-1,0);
					if(is_shot && attack_under_line < route[0][id].z)
						if(Random.Range(0,weakly) == 0)
							refEnemyScripts[i][j].SetAttackFunc(0,shot_type);
					num++;
				}
	    	}
		}
		
		if(refGoastObject != null)
		{
			// Records the lead position only after the followers have read the ring, with y forced
			// to 0 to match the spawn point.
			route[0][nextRouteId] = refGoastObject.transform.position;
			route[0][nextRouteId].y = 0.0f;
			
			// Removes the lead object once num shows nothing left to spawn and no live follower.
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
	/// Instantiates a follower at the spawn point, scaled to 90%, into the slot given by
	/// createNumbers, which Update increments only after this returns. SetFormation receives the
	/// group's first follower, and on the first spawn that is the object just created.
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
	   
        // Also stores the follower in the inherited refEnemyObject at index allNum. Update
        // decrements allNum after each spawn, so successive followers take descending indices.
        refEnemyObject[allNum] = refObject;

		return refEnemyScripts[groupId][createNumbers[groupId]];
	}
}
