/*
 * Fires volleys of Valcan projectiles from the player's position on a timer, aimed from the
 * player's movement. Update follows the player through refPlayerCtrl and changes the aim only
 * after the player has moved more than 0.5 units. Every waitTime seconds it spawns the shots
 * listed for the current weapon level and gives each one a position, a velocity and the weapon's
 * damage.
 */
using UnityEngine;

public class SubValcan01 : AttackBase
{
	const float WAIT_TIME = 0.1f;
	const float RADIUS = 1.5f;
	
	public GameObject valcanPrefab;

	float time;
	float angle;
	float valcanSpeed;
	Vector3 valcanMove;
	
	int numMax;
	
	int state;
	
	float waitTime;
	
	int counter;

	Vector3 m_player_befor_pos;
	Vector3 m_player_pos;
	float m_target_angle;
	float m_attack_point;

	/// <summary>
	/// The row is the weapon level and column 0 is the shot count. The next entries are shot types:
	/// 0 fires from the center, 1 and 2 fire offset to opposite sides of the aim, and 3 and 4 use
	/// the same offsets but are also turned 0.2 radians inward or outward.
	/// </summary>
	static int[,] shot_type_table = new int[,] {
		{ 1, 0, -1, -1, -1, -1, -1 },
		{ 2, 1, 2, -1, -1, -1, -1 },
		{ 3, 0, 1, 2, -1, -1, -1 },
		{ 4, 1, 2, 3, 4, -1, -1 },
		{ 5, 0, 1, 2, 3, 4, -1 },
		{ 6, 1, 2, 3, 4, 5, 6 },
	};

	// Use this for initialization
	protected override void InitEachClass ()
	{
		refTransform = transform;
		
		// player data.
		int p_ew = pl_data.getPlayerEquipWeapon();
		int select_wp = pl_data.weapon_box_Contents_Get( p_ew );
		
		float select_interval = PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.INTERVAL );
		// Each INTERVAL point shortens the 0.1 second wait by 0.02, e.g. INTERVAL 2 gives 0.06
		// seconds.
		waitTime = WAIT_TIME - ( select_interval*0.02f );

		m_attack_point = PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.DAMAGE );
		
		valcanSpeed = 30;
		valcanSpeed += PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.SPEED )*2;

		valcanMove = Vector3.forward*valcanSpeed;
		
		counter = 0;
	}

	void RADREV( ref float ang )
	{
		if( ang > Mathf.PI ) {
			ang = ang - 2.0f*Mathf.PI;
		} else if( ang < -Mathf.PI ) {
			ang = ang + 2.0f*Mathf.PI;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		bool valFlag = false;
		
		time -= Time.deltaTime;
		
		m_player_pos = refPlayerCtrl.GetPosition();
		
		if( Vector3.Distance( m_player_pos , m_player_befor_pos ) > 0.5f ) {
			Vector3 ang = m_player_befor_pos - m_player_pos;
			// The angle is taken from the current position back toward the earlier one, using
			// Atan2 of x over z.
			m_target_angle = Mathf.Atan2( ang.x, ang.z );
			m_player_befor_pos = m_player_pos;
		}
		
		if( time < 0 ) {
			time = waitTime;
			
			float ang;
			int weapon_level = GameManager.GetWeaponLevel();
			int fire_table_num = shot_type_table[weapon_level,0];
			Vector3 tmp_vec;
			Vector3 pos;
			
			float se_raius = 0.35f;

			for( int i = 0; i < fire_table_num; i ++ ) {
				
				GameObject val_obj = (GameObject)Instantiate( valcanPrefab );
				
				ang = m_target_angle;
				if( shot_type_table[weapon_level,i+1] == 3 ) {
					ang -= 0.2f;
					if( ang > Mathf.PI ) {
						ang -= Mathf.PI*2;
					} else if( ang < -Mathf.PI ) {
						ang += Mathf.PI*2;
					}
				}
				if( shot_type_table[weapon_level,i+1] == 4 ) {
					ang += 0.2f;
					if( ang > Mathf.PI ) {
						ang -= Mathf.PI*2;
					} else if( ang < -Mathf.PI ) {
						ang += Mathf.PI*2;
					}
				}

				tmp_vec.x = MyMath.t_Sin( ang );
				tmp_vec.z = MyMath.t_Cos( ang );
				tmp_vec.y = 0;
				
				pos = m_player_pos;
				
				// The angle is reset so that the side offset is based on the unturned aim.
				ang = m_target_angle;
				
				if( shot_type_table[weapon_level,i+1] == 1 || shot_type_table[weapon_level,i+1] == 3 ) {
					ang -= Mathf.PI/2;
					if( ang > Mathf.PI ) {
						ang -= Mathf.PI*2;
					} else if( ang < -Mathf.PI ) {
						ang += Mathf.PI*2;
					}
					// Side shots start 0.35 units from the player, a quarter turn off the aim.
					pos.x += MyMath.t_Sin( ang )*se_raius;
					pos.z += MyMath.t_Cos( ang )*se_raius;
				}
				if( shot_type_table[weapon_level,i+1] == 2 || shot_type_table[weapon_level,i+1] == 4 ) {
					ang += Mathf.PI/2;
					if( ang > Mathf.PI ) {
						ang -= Mathf.PI*2;
					} else if( ang < -Mathf.PI ) {
						ang += Mathf.PI*2;
					}
					pos.x += MyMath.t_Sin( ang )*se_raius;
					pos.z += MyMath.t_Cos( ang )*se_raius;
				}
				
				valcanMove = tmp_vec*valcanSpeed;
	
				val_obj.transform.position = pos;
				val_obj.GetComponent<Rigidbody>().velocity = valcanMove;
				
				Valcan valcan_script = (Valcan)val_obj.GetComponent( "Valcan" );
				valcan_script.attackPoint = m_attack_point;
			}
			
			MySound.Play( MySound.SOUND_LIST.SE_WEAPON_NEEDLE, MySound.SOUND_MENU.ONCE );
		}
	}

	public override void MyDestroy()
	{
		Destroy( gameObject );
	}
}
