/*
 * Each Update advances a frame counter, spawns members through EnemyGenerate_Sequence, places them
 * through MoveUpdate, and ends the group once all members have been spawned and none remain.
 * CreateGhost builds ghost objects that carry a movement script chosen by type, and subclasses
 * read their buffered positions and angles in MoveUpdate. Subclasses must fill the per-group
 * arrays, createNumbers and enemyNum in Ready before the first Update.
 */
using UnityEngine;

public class Enemy_Compliance_Group_Base: EnemyGroup {
	
	// Ghost
	protected GameObject[]	refGhostObject;
	protected Enemy_Compliance_Ghost[]	refGhostScript;

	/// <summary>
	/// These are indexed [group][member]. A destroyed object then compares equal to null, which
	/// Update relies on to count survivors.
	/// </summary>
	protected GameObject[][]	refEnemyObjects;
	protected Enemy[][]			refEnemyScripts;
	
	/// <summary>
	/// Holds the number of members spawned so far in each group, which is also the slot the next
	/// spawn fills.
	/// </summary>
	protected int[]				createNumbers;
	/// <summary>
	/// Reset to 0 in Ready and incremented at the start of each Update, so the first Update sees 1.
	/// </summary>
	protected int				frameCount;

	protected Vector3			appearPosition;

	protected int				frame_interval;

	protected bool				m_screen_out_flg;

	public override void Init (){
	}
	
	public override void Ready( int type ){
	}

	/// <summary>
	/// Needs refGhostScript allocated and appearPosition set first. A type outside 0 to 14 attaches
	/// no movement script and leaves refGhostScript[index] as it was.
	/// </summary>
	public virtual GameObject CreateGhost( int type, int index ){
		GameObject	m_ghostObject;
		m_ghostObject = Object.Instantiate( enemyPrefab[11] ) as GameObject;
		m_ghostObject.transform.position = appearPosition;
		
		// HACK
		// Enemy Ghost Component Delete
		EnemyGoast	m_ghost;
		m_ghost = (EnemyGoast)m_ghostObject.GetComponent("EnemyGoast");
		// Unity's Object.Destroy takes effect at the end of the frame, so the EnemyGoast component
		// is still present while the new script is added.
		Object.Destroy( m_ghost );


		switch( type ){
		case 0:{
			Enemy_Compliance_Ghost_00 script = m_ghostObject.AddComponent<Enemy_Compliance_Ghost_00>();
			script.InitParam( appearPosition );
			refGhostScript[index] = script;
			}break;

		case 1:{
			Enemy_Compliance_Ghost_01 script = m_ghostObject.AddComponent<Enemy_Compliance_Ghost_01>();
			script.InitParam( appearPosition );
			refGhostScript[index] = script;
			}break;

		case 2:{
			Enemy_Compliance_Ghost_02 script = m_ghostObject.AddComponent<Enemy_Compliance_Ghost_02>();
			script.InitParam( appearPosition );
			refGhostScript[index] = script;
			}break;
			
		case 3:{
			Enemy_Compliance_Ghost_03 script = m_ghostObject.AddComponent<Enemy_Compliance_Ghost_03>();
			script.InitParam( appearPosition );
			refGhostScript[index] = script;
			}break;
			
		case 4:{
			Enemy_Compliance_Ghost_04 script = m_ghostObject.AddComponent<Enemy_Compliance_Ghost_04>();
			script.InitParam( appearPosition );
			refGhostScript[index] = script;
			}break;
			
		case 5:{
			Enemy_Compliance_Ghost_05 script = m_ghostObject.AddComponent<Enemy_Compliance_Ghost_05>();
			script.InitParam( appearPosition );
			refGhostScript[index] = script;
			}break;
			
		case 6:{
			Enemy_Compliance_Ghost_06 script = m_ghostObject.AddComponent<Enemy_Compliance_Ghost_06>();
			script.InitParam( appearPosition );
			refGhostScript[index] = script;
			}break;
			
		case 7:{
			Enemy_Compliance_Ghost_07 script = m_ghostObject.AddComponent<Enemy_Compliance_Ghost_07>();
			script.InitParam( appearPosition );
			refGhostScript[index] = script;
			}break;
			
		case 8:{
			Enemy_Compliance_Ghost_08 script = m_ghostObject.AddComponent<Enemy_Compliance_Ghost_08>();
			script.InitParam( appearPosition );
			refGhostScript[index] = script;
			}break;
			
		case 9:{
			Enemy_Compliance_Ghost_09 script = m_ghostObject.AddComponent<Enemy_Compliance_Ghost_09>();
			script.InitParam( appearPosition );
			refGhostScript[index] = script;
			}break;
			
		case 10:{
			Enemy_Compliance_Ghost_10 script = m_ghostObject.AddComponent<Enemy_Compliance_Ghost_10>();
			script.InitParam( appearPosition );
			refGhostScript[index] = script;
			}break;
			
		case 11:{
			Enemy_Compliance_Ghost_11 script = m_ghostObject.AddComponent<Enemy_Compliance_Ghost_11>();
			script.InitParam( appearPosition );
			refGhostScript[index] = script;
			}break;
	
		case 12:{
			Enemy_Compliance_Ghost_12 script = m_ghostObject.AddComponent<Enemy_Compliance_Ghost_12>();
			script.InitParam( appearPosition );
			refGhostScript[index] = script;
			}break;
	
		case 13:{
			Enemy_Compliance_Ghost_13 script = m_ghostObject.AddComponent<Enemy_Compliance_Ghost_13>();
			script.InitParam( appearPosition );
			refGhostScript[index] = script;
			}break;
	
		case 14:{
			Enemy_Compliance_Ghost_14 script = m_ghostObject.AddComponent<Enemy_Compliance_Ghost_14>();
			script.InitParam( appearPosition );
			refGhostScript[index] = script;
			}break;
		}

		return m_ghostObject;
	}

	protected virtual void MoveUpdate(){

	}

	// Normal EnemyGenerate.
	protected virtual void EnemyGenerate_Sequence(){
		for( int loop = 0; loop < enemyGroupNum; loop++ ){
			// Interval zero means spawn everything this frame. The loop ends when allNum
			// reaches zero or this group cannot spawn another member this frame.
			if( frame_interval == 0 && allNum >= 0 ){
				while(true){
				if( createNumbers[loop] < enemyNum[loop] && refEnemyObjects[loop][createNumbers[loop]] == null ){
					Enemy	newEnemy = CreateEnemy( loop );
					newEnemy.SetId( enemyId );
					createNumbers[loop]++;
					allNum--;
					}else{
						break;
					}

					if( allNum <= 0 ){
						break;
					}
				}

			}else{
				// Member k appears once frameCount reaches (k+1)·frame_interval. With interval 6
				// that is frames 6, 12, 18 and so on, and never more than one per group per call.
				if( frameCount >= ( createNumbers[loop] + 1 ) * frame_interval && createNumbers[loop] < enemyNum[loop] && refEnemyObjects[loop][createNumbers[loop]] == null ){
					Enemy	newEnemy = CreateEnemy( loop );
					newEnemy.SetId( enemyId );
					createNumbers[loop]++;
					allNum--;
				}
			}
		}
	}
	
	public override bool Update(){

		int remainNum = 0;
		// The counter advances before spawning, so the interval checks see 1 on the first call.
		frameCount++;

		EnemyGenerate_Sequence();


		// Movement runs after spawning, so members created in this call are placed in the same
		// call.
		MoveUpdate();
		
		for( int loop = 0; loop < enemyGroupNum; loop++ ){
			// Only spawned slots are counted. Unity's overloaded == treats destroyed objects as
			// null, so destroyed members drop out of the count.
			for( int loop2 = 0; loop2 < createNumbers[loop]; loop2++ ){
				if( refEnemyObjects[loop][loop2] != null ){
					remainNum++;
				}
			}
		}

		if( remainNum == 0 ){						// 存在している配列がなければ終了
			// An allNum above 0 means members are still to come, so an empty field before the
			// first spawn does not end the group.
			if( allNum <= 0 ){
				for( int loop = 0; loop < enemyGroupNum; loop++ ){
					Object.Destroy( refGhostObject[loop] );
					refGhostObject[loop] = null;
				}
				// Returns false only after every ghost has been destroyed and its slot cleared.
				return false;
			}
		}
		return true;
	}
}
