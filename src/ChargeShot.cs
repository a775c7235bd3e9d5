/*
 * Damages what it touches: an enemy contact sends AddDamage with the equipped weapon's DAMAGE
 * value. Each accepted contact plays the hit sound and spawns a hit effect at the shot.
 */
using UnityEngine;

public class ChargeShot : AttackBase
{
	float time;

	// Use this for initialization
	protected override void InitEachClass ()
	{
		waitAttackFrame = 1;
		hitSound = MySound.SOUND_LIST.SE_HIT_LAUNCHAR;
	}
	
	// Update is called once per frame
	protected override void UpdateEachClass ()
	{
		time -= Time.deltaTime;
		if( time < 0 ) {
			if( Hit.HitScreenOutSurplus( refTransform.position.x, refTransform.position.z ) ) {
				Destroy( gameObject );
			}
		}
	}
	
	void OnTriggerEnter( Collider other )
	{
		// Contacts are ignored while attackFlag is false.
		if( !attackFlag ) return;

		// attack add p-data.
		if( other.gameObject.tag == "Enemy" ) {
			// player data.
			int p_ew = pl_data.getPlayerEquipWeapon();
			int select_wp = pl_data.weapon_box_Contents_Get( p_ew );
			
			// Damage is looked up at contact time, so a weapon change applies from the next hit.
			attackPoint = PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.DAMAGE );
			
			other.gameObject.SendMessage ( "AddDamage", attackPoint );
		}
		
		MySound.Play( hitSound, MySound.SOUND_MENU.CREATE_ONCE );

		GameObject hit = (GameObject)Instantiate( hitEffectPrefab );
		hit.transform.position = refTransform.position;
	}
}
