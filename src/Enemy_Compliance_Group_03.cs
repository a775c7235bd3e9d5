/*
 * Runs four groups, each trailing its own ghost in three columns, with all four ghost types taken
 * from one random row of ghost_pattern. Spawning is overridden to add one member per group per
 * wave, with waves every 8 frames, and the total is capped at 40 members. Init must run before
 * Ready, and Ready before the first Update.
 */
using UnityEngine;

public class Enemy_Compliance_Group_03: Enemy_Compliance_Group_Base {
	
	private const int FRAME_INTERVAL = 8;
	private float  m_colum_space;
	private float  m_create_count;
	
	public override void Init (){
		enemyGroupNum = 4;
		appearTime = new float[enemyGroupNum];
		appearTime[0] = 0.0f;
		
		refEnemyObjects = new GameObject[enemyGroupNum][];
		refEnemyScripts = new Enemy[enemyGroupNum][];
		
		createNumbers = new int[enemyGroupNum];
		
		frame_interval	= FRAME_INTERVAL;
		m_create_count	= 0.0f;
	}
	
	public override void Ready( int type, int enemy_num ){
		// For example, enemy_num 12 gives 48, which is clamped to 40, so each group gets 10.
		// Enemy_num 3 gives 12, or 3 per group.
		allNum = enemyGroupNum * enemy_num;

		if( allNum > 40 ){
			allNum = 40;
		}

		enemyType = type;
		
		refGhostObject	= new GameObject[enemyGroupNum];
		refGhostScript	= new Enemy_Compliance_Ghost[enemyGroupNum];
		
		enemyScript = new Enemy[ enemyGroupNum ];
		
		enemyNum	= new int[ enemyGroupNum ];
		for( int loop = 0; loop < enemyGroupNum; loop++ ){
			enemyNum[loop] = allNum / enemyGroupNum;
		}
		
		// allNum becomes the sum of the group sizes, which is the count the base Update waits on
		// before ending the group.
		allNum = 0;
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
		
		int[,]		ghost_pattern = new int[2,4] 
		{
			{ 7, 8, 9, 10 },
			{ 11, 12, 13, 14 }
		};
		
		// Row 0 or 1 is chosen, since the upper bound is excluded. Row 1 assigns types 11 to 14,
		// whose first points are the top-left, top-right, bottom-left and bottom-right corners for
		// groups 0 to 3.
		int	ghost_pattern_num	= Random.Range( 0, 2 );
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
		// With interval 8, waves fire at frames 1, 8, 16, 24 and so on. m_create_count is reset
		// only in Init.
		if( frameCount < ( m_create_count ) * frame_interval ){
			return;
		}
		
		for( int loop = 0; loop < enemyGroupNum; loop++ ){
			// Each wave adds at most one member per group, placed into the next empty slot.
			if( createNumbers[loop] < enemyNum[loop] && refEnemyObjects[loop][createNumbers[loop]] == null ){
				Enemy	newEnemy = CreateEnemy( loop );
				newEnemy.SetId( enemyId );
				createNumbers[loop]++;
				allNum--;
			}
		}
		// The counter advances whenever the gate opens, whether or not anything spawned.
		m_create_count = m_create_count + 1.0f;
	}
	
	
	protected override Enemy CreateEnemy( int groupId){
		
		GameObject	m_enemyObject;
		
		m_enemyObject = Object.Instantiate( enemyPrefab[enemyType] ) as GameObject;
		
		int	number	= createNumbers[groupId];
		
		m_enemyObject.transform.position = appearPosition;
		
		refEnemyObjects[groupId][number] = m_enemyObject;
		refEnemyScripts[groupId][number] = (Enemy)m_enemyObject.GetComponent("Enemy");
		// The formation reference is the group's first member. For member 0, it is the object just
		// stored.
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
				
				// Member k of group loop1 reads that group's ghost buffer at index k·8; for
				// example, member 3 reads index 24.
				direction = refGhostScript[loop1].getBufferPosition( loop2 * frame_interval );
				direction_rotation_org = refGhostScript[loop1].getBufferAngle( loop2 * frame_interval );
				direction_rotation = direction_rotation_org;
				
				// Index modulo 3 chooses the column: 0 is offset +π/2 from the buffered heading, 1
				// is offset −π/2, and 2 sits on the trail.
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
				
				// Facing is the buffered heading plus π, wrapped to [-π, π]. A 270° tilt about x
				// is then applied before the spin about z.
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
