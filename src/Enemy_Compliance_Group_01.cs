/*
 * Spawns one group and lays its members out in three columns that trail a ghost object. Each
 * member takes a delayed position and heading from the ghost's buffer and is offset sideways by a
 * third of the screen's right extent. Spawning uses the base EnemyGenerate_Sequence, and Ready
 * must run after Init and before the first Update.
 */
using UnityEngine;

public class Enemy_Compliance_Group_01: Enemy_Compliance_Group_Base {

	private const int FRAME_INTERVAL = 6;
	private float  m_colum_space;

	public override void Init (){
		enemyGroupNum = 1;
		appearTime = new float[enemyGroupNum];
		appearTime[0] = 0.0f;
		
		refEnemyObjects = new GameObject[enemyGroupNum][];
		refEnemyScripts = new Enemy[enemyGroupNum][];
		
		createNumbers = new int[enemyGroupNum];

		// With interval 6, the base sequence spawns member k once frameCount reaches (k+1)·6.
		// Members therefore appear at frames 6, 12, 18 and so on, one per call at most.
		frame_interval	= FRAME_INTERVAL;
	}
	
	public override void Ready( int type, int enemy_num ){
		allNum = enemy_num;
		enemyType = type;
		
		refGhostObject	= new GameObject[enemyGroupNum];
		refGhostScript	= new Enemy_Compliance_Ghost[enemyGroupNum];
		
		enemyScript = new Enemy[ enemyGroupNum ];
		
		enemyNum	= new int[ enemyGroupNum ];
		enemyNum[0] = allNum / enemyGroupNum;
		
		startTime = Time.time;
		
		for( int loop = 0; loop < enemyGroupNum; loop++ ){
			createNumbers[loop] = 0;
			refEnemyObjects[loop] = new GameObject[enemyNum[loop]];
			refEnemyScripts[loop] = new Enemy[enemyNum[loop]];
		}

		
		frameCount = 0;
		
		float	left	= MyMath.GetScreenLeftOfWorld();
		float	right	= MyMath.GetScreenRightOfWorld();
		float	top		= MyMath.GetScreenTopOfWorld();

		appearPosition.x = 0.0f;
		appearPosition.z = top + 1.0f;
		appearPosition.y = 0.0f;

		// This is the column offset: if right is 9, the side columns sit 3 units to either side of
		// the ghost's trail.
		m_colum_space = right / 3.0f;
		
		for( int loop = 0; loop < enemyGroupNum; loop++ ){
			// DEBUG GHOST DESTROY
			if( refGhostObject[loop] != null ){
				Object.Destroy( refGhostObject[loop] );
			}
			
			refGhostObject[loop] = CreateGhost( m_ghost_type, loop );
		}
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
		
		refEnemyObject[allNum] = m_enemyObject;
		
		return refEnemyScripts[groupId][number];
	}
	
	
	protected override void MoveUpdate(){
		
		Vector3  	target;
		Vector3  	direction;
		float		direction_rotation_org = 0.0f;
		float   	direction_rotation = 0.0f;


		int column_id;

		float space = m_colum_space;

		int loop1 = 0;
		for( int loop2 = 0; loop2 < enemyNum[loop1]; loop2++ ){
			if( refEnemyObjects[loop1][loop2] == null ){
				continue;
			}

			refEnemyScripts[loop1][loop2].isFront = false;

			// Member k reads buffer index k·6, so member 4 reads index 24, and each member reads a
			// larger index than the one before it.
			direction = refGhostScript[loop1].getBufferPosition( loop2 * frame_interval );
			direction_rotation_org = refGhostScript[loop1].getBufferAngle( loop2 * frame_interval );
			direction_rotation = direction_rotation_org;


			// Columns cycle by index. Members 0, 3, 6… are turned +π/2 from the buffered heading,
			// members 1, 4, 7… are turned −π/2, and members 2, 5, 8… stay on the trail itself.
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
				// Only the shifted angles need wrapping, and one ±2π correction is enough when the
				// buffered angle lies in [-π, π].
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

			// Facing is the buffered heading turned by π and wrapped. It is then applied as a 270°
			// tilt about x, followed by a spin about z in degrees.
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
