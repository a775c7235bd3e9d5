/*
 * Runs two groups side by side, each trailing its own ghost in the three-column layout, with both
 * ghost types taken from one random row of ghost_pattern. Spawning is overridden so that each wave
 * adds one member to each group, with waves paced every 6 frames by its own counter. Init must run
 * before Ready, and Ready before the first Update.
 */
using UnityEngine;

public class Enemy_Compliance_Group_02: Enemy_Compliance_Group_Base {
	
	private const int FRAME_INTERVAL = 6;
	private float  m_colum_space;
	/// <summary>
	/// Counts the spawn waves fired so far. It is reset only in Init, not in Ready.
	/// </summary>
	private float  m_create_count;

	public override void Init (){
		enemyGroupNum = 2;
		appearTime = new float[enemyGroupNum];
		appearTime[0] = 0.0f;
		
		refEnemyObjects = new GameObject[enemyGroupNum][];
		refEnemyScripts = new Enemy[enemyGroupNum][];
		
		createNumbers = new int[enemyGroupNum];
		
		frame_interval	= FRAME_INTERVAL;
		m_create_count	= 0.0f;
	}
	
	public override void Ready( int type, int enemy_num ){
		// Each group gets enemy_num members; for example, enemy_num 5 gives allNum 10 and enemyNum
		// {5, 5}.
		allNum = enemyGroupNum * enemy_num;
		enemyType = type;
		
		refGhostObject	= new GameObject[enemyGroupNum];
		refGhostScript	= new Enemy_Compliance_Ghost[enemyGroupNum];
		
		enemyScript = new Enemy[ enemyGroupNum ];
		
		enemyNum	= new int[ enemyGroupNum ];
		enemyNum[0] = allNum / enemyGroupNum;
		enemyNum[1] = allNum / enemyGroupNum;
		for( int loop = 0; loop < enemyGroupNum; loop++ ){
			enemyNum[loop] = allNum / enemyGroupNum;
		}

		allNum = 0;
		// allNum is rebuilt as the sum of the group sizes, so it counts exactly the members still
		// to spawn. The base Update ends the group only once this value reaches 0 or below.
		for( int loop = 0; loop < enemyGroupNum; loop++ ){
			allNum = allNum + enemyNum[loop];
		}
		
		startTime = Time.time;
		
		frameCount = 0;
		
		float	left	= MyMath.GetScreenLeftOfWorld();
		float	right	= MyMath.GetScreenRightOfWorld();
		float	top		= MyMath.GetScreenTopOfWorld();

		appearPosition.x = 0.0f;
		appearPosition.z = top + 1.0f;
		appearPosition.y = 0.0f;
		
		// Set Column Space.
		m_colum_space = right / 3.0f;

		int[,]		ghost_pattern = new int[6,2] 
												{
													{ 1, 2 },
													{ 3, 4 },
													{ 7, 8 },
													{ 9, 10 },
													{ 11, 12 },
													{ 13, 14 }
												};

		// Random.Range with int bounds excludes the upper bound, so a row from 0 to 5 is picked.
		// Column 0 gives group 0's ghost type and column 1 gives group 1's. Row 4 pairs types 11
		// and 12, whose points are mirrored left to right.
		int	ghost_pattern_num	= Random.Range( 0, 6 );

		int ghost_id;

		for( int loop = 0; loop < enemyGroupNum; loop++ ){
			createNumbers[loop] = 0;
			refEnemyObjects[loop] = new GameObject[enemyNum[loop]];
			refEnemyScripts[loop] = new Enemy[enemyNum[loop]];

			// DEBUG GHOST DESTROY
			if( refGhostObject[loop] != null ){
				Object.Destroy( refGhostObject[loop] );
			}

			ghost_id = ghost_pattern[ghost_pattern_num, loop];
			refGhostObject[loop] = CreateGhost( ghost_id , loop );

		}
	}

	protected override void EnemyGenerate_Sequence(){
		// frameCount is already 1 on the first Update. Because the count advances after each wave,
		// waves fire at frames 1, 6, 12, 18 and so on.
		if( frameCount < ( m_create_count ) * frame_interval ){
			return;
		}

		for( int loop = 0; loop < enemyGroupNum; loop++ ){
			// Each wave adds at most one member per group, and only into the next empty slot.
			if( createNumbers[loop] < enemyNum[loop] && refEnemyObjects[loop][createNumbers[loop]] == null ){
				Enemy	newEnemy = CreateEnemy( loop );
				newEnemy.SetId( enemyId );
				createNumbers[loop]++;
				allNum--;
			}
		}
		// The counter advances whenever the gate opens, even if no group had room.
		m_create_count = m_create_count + 1.0f;
	}

	
	protected override Enemy CreateEnemy( int groupId){
		
		GameObject	m_enemyObject;
		
		m_enemyObject = Object.Instantiate( enemyPrefab[enemyType] ) as GameObject;
		
		int	number	= createNumbers[groupId];
		
		m_enemyObject.transform.position = appearPosition;

		refEnemyObjects[groupId][number] = m_enemyObject;
		refEnemyScripts[groupId][number] = (Enemy)m_enemyObject.GetComponent("Enemy");
		refEnemyScripts[groupId][number].SetFormation( refEnemyObjects[groupId][0], 18, 1, 0.0f, 0.0f );
		refEnemyScripts[groupId][number].SetTimeOut( 3.0f );
		
		return refEnemyScripts[groupId][number];
	}
	
	
	protected override void MoveUpdate(){
		
		Vector3  	target;
		Vector3  	direction;
		float		direction_rotation_org = 0.0f;
		float   	direction_rotation = 0.0f;

		int column_id;

		float space = m_colum_space;

		for( int loop1 = 0; loop1 < enemyGroupNum; loop1++ ){
			for( int loop2 = 0; loop2 < enemyNum[loop1]; loop2++ ){
				if( refEnemyObjects[loop1][loop2] == null ){
					continue;
				}
				
				refEnemyScripts[loop1][loop2].isFront = false;
				
				// Group loop1 follows ghost loop1, and member k reads buffer index k·6.
				direction = refGhostScript[loop1].getBufferPosition( loop2 * frame_interval );
				direction_rotation_org = refGhostScript[loop1].getBufferAngle( loop2 * frame_interval );
				direction_rotation = direction_rotation_org;
				
				// Index modulo 3 picks the column: +π/2 sideways, −π/2 sideways, or on the trail.
				// The side columns sit m_colum_space away from the trail.
				column_id = loop2 % 3;
				switch(column_id){
				case 0:{
					direction_rotation = direction_rotation + ( Mathf.PI / 2.0f );
				}break;
					
				case 1:{
					direction_rotation = direction_rotation - ( Mathf.PI / 2.0f );
				}break;
				}
				if( column_id != 2 ){
					if( direction_rotation > Mathf.PI ){
						direction_rotation -= ( 2.0f * Mathf.PI );
					}else if( direction_rotation < -Mathf.PI ){
						direction_rotation += ( 2.0f * Mathf.PI );
					}
					
					target.x = MyMath.t_Sin( direction_rotation ) * space + direction.x;
					target.z = MyMath.t_Cos( direction_rotation ) * space + direction.z;
					
				}else{
					target.x = direction.x;
					target.z = direction.z;
				}
				
				target.y = 0;
				
				refEnemyObjects[loop1][loop2].transform.position = target;
				
				// Facing is the buffered heading reversed by π and wrapped. It is then applied
				// after a 270° tilt about x.
				direction_rotation_org = direction_rotation_org + Mathf.PI;
				if( direction_rotation_org > Mathf.PI ){
					direction_rotation_org = direction_rotation_org - ( 2.0f * Mathf.PI );
				}else if( direction_rotation_org < -Mathf.PI ){
					direction_rotation_org = direction_rotation_org + ( 2.0f * Mathf.PI );
				}
				
	            refEnemyObjects[loop1][loop2].transform.rotation = Quaternion.AngleAxis( 270.0f, Vector3.right ) * Quaternion.AngleAxis( direction_rotation_org * Mathf.Rad2Deg, Vector3.forward );
			}
		}
	}
	
}
