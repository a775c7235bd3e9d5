/*
 * Spawns a single group all at once and spins its members in a ring of radius 10 around a ghost
 * object. Init must precede Ready, which sizes the per-group arrays, sets the appear point and
 * creates the ghost. After that, the base Update drives spawning, movement and the end check on
 * each call.
 */
using UnityEngine;

public class Enemy_Compliance_Group_00: Enemy_Compliance_Group_Base {

	private const int FRAME_INTERVAL = 0;

	private float	angle;
	private float	div_angle;

	public override void Init (){
		enemyGroupNum = 1;
		appearTime = new float[enemyGroupNum];
		appearTime[0] = 0.0f;
		
		refEnemyObjects = new GameObject[enemyGroupNum][];
		refEnemyScripts = new Enemy[enemyGroupNum][];
		
		createNumbers = new int[enemyGroupNum];
		
		// An interval of 0 makes the base EnemyGenerate_Sequence create every member during its
		// first call, instead of one per interval.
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
		
		// The spacing is even around the ring; for example, 8 members put 2π/8 ≈ 0.785 rad between
		// neighbours.
		div_angle = ( 1.0f * Mathf.PI * 2.0f ) / (float)allNum;
		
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
		// The spawn point sits 10 units past the top edge in z. It must be set before CreateGhost,
		// which places and initialises the ghost there.
		appearPosition.z = top + 10.0f;
		appearPosition.y = 0.0f;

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
		// The group's first member is the formation reference. For member 0, that is the object
		// stored on the line above.
		refEnemyScripts[groupId][number].SetFormation( refEnemyObjects[groupId][0], 18, 1, 0.0f, 0.0f );
		refEnemyScripts[groupId][number].SetTimeOut( 5.0f );

		refEnemyObject[allNum] = m_enemyObject;
		
		return refEnemyScripts[groupId][number];
	}
	
	
	protected override void MoveUpdate(){
	
		Vector3  	direction;
		Vector3  	pos;
		float       direction_rotation = 0.0f;
		
		bool		flg = false;

		for( int loop = 0; loop < enemyGroupNum; loop++ ){
			direction = refGhostScript[loop].getBufferPosition( 1 );
			flg = refGhostScript[loop].get_ScreenOut_Flg();

			for( int loop1 = 0; loop1 < enemyNum[loop]; loop1++ ){
				
				// The offset is below 2π and angle stays within [-π, π], so the sum is under 3π
				// and one 2π correction brings it back into range. For example, with 8 members and
				// angle 3.0, member 7 gives 5.50 + 3.0 = 8.50, which wraps to 2.22.
				direction_rotation = ( div_angle * loop1 ) + angle;
				if( direction_rotation > Mathf.PI ){
					direction_rotation -= ( 2.0f * Mathf.PI );
				}else if( direction_rotation < -Mathf.PI ){
					direction_rotation += ( 2.0f * Mathf.PI );
				}
				
				if( refEnemyObjects[loop][loop1] != null ){
					// Sine feeds x and cosine feeds z, so angle 0 puts a member 10 units along +z
					// from the ghost's buffered position.
					pos.x = MyMath.t_Sin( direction_rotation ) * 10.0f + direction.x;
					pos.z = MyMath.t_Cos( direction_rotation ) * 10.0f + direction.z;
					pos.y = 0.0f;
					refEnemyObjects[loop][loop1].transform.position = pos;
				}
			}
		}
		
		// The ring rotation advances 0.1 rad per call and is wrapped to stay within [-π, π].
		angle += 0.1f;
		if( angle > 3.141592653f ){
			angle -= 2.0f * 3.141592653f;
		}else if( angle < -3.141592653f ){
			angle += 2.0f * 3.141592653f;
		}
	}
}
