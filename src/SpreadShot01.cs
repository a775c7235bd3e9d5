/*
 * A straight shot that SetData launches at 20 units per second along a direction. On hitting an
 * enemy it bursts into spread objects and removes itself. For an enemy it computes damage with a
 * random critical bonus and places one spread object at height 3, plus one fewer than the weapon
 * level scattered within ±5 in x and z. For an item it places one spread object at the shot's
 * position.
 */
using UnityEngine;

public class SpreadShot01 : AttackBase
{
	const float VELOCITY = 20f;

	public GameObject spreadPrefab;
	
	float time;
	
	// Use this for initialization
	protected override void InitEachClass ()
	{
		waitAttackFrame = 1;
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
	}
	
	// Update is called once per frame
	protected override void UpdateEachClass ()
	{
		time -= Time.deltaTime;
		if( time < 0 ) {
			time = 0.2f;
			if( Hit.HitScreenOutSurplus( refTransform.position.x, refTransform.position.z ) ) {
				Destroy( gameObject );
			}
		}
	}
	
	void OnTriggerEnter( Collider other )
	{
		// attack add p-data.
		if( other.gameObject.tag == "Enemy" ) {
			// player data.
			int p_ew = pl_data.getPlayerEquipWeapon();
			int select_wp = pl_data.weapon_box_Contents_Get( p_ew );
			
			attackPoint = PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.DAMAGE );
			float critical = PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.CRITICAL );
			if( critical > 0.1f ) {
				attackPoint += Random.Range( 0, critical );
			}

			GameObject hit = (GameObject)Instantiate( spreadPrefab );
			Vector3 hit_pos = refTransform.position;
			hit_pos.y = 3;
			hit.transform.position = hit_pos;
			int weapon_level = GameManager.GetWeaponLevel();
			// Levels 0 and 1 add no extra pieces, while level 4 adds three.
			for( int i = 0; i < weapon_level-1; i ++ ) {
				hit = (GameObject)Instantiate( spreadPrefab );
				Vector3 rand = hit_pos;
				rand.x += Random.Range( -5f, 5f );
				rand.z += Random.Range( -5f, 5f );
				
				hit.transform.position = rand;
			}
			Destroy( gameObject );
		} else if( other.gameObject.tag == "Item" ) {
			GameObject hit = (GameObject)Instantiate( spreadPrefab );
			hit.transform.position = refTransform.position;
			Destroy( gameObject );
		}
		
		// The sound plays on every trigger contact, including tags that neither branch handles.
		MySound.Play( MySound.SOUND_LIST.SE_WEAPON_SPRED_BALLET, MySound.SOUND_MENU.ONCE );
	}

	public void SetData( ref Vector3 direction )
	{
		// direction is multiplied directly, so its length scales the speed.
		GetComponent<Rigidbody>().velocity = direction*VELOCITY;
		refTransform.forward = direction;
	}
}
