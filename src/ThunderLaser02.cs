/*
 * A laser segment that recomputes damage with a random critical bonus whenever something stays in
 * its trigger, then passes the contact to the base class's UpdateStayPlayer.
 */
using UnityEngine;

public class ThunderLaser02 : AttackBase
{
	// Use this for initialization
	protected override void InitEachClass ()
	{
		waitAttackFrame = 5;
		hitSound = MySound.SOUND_LIST.SE_HIT_LASER;
	}
	
	// Update is called once per frame
	protected override void UpdateEachClass ()
	{
	}
	
	void OnTriggerStay( Collider other )
	{
		// player data.
		int p_ew = pl_data.getPlayerEquipWeapon();
		int select_wp = pl_data.weapon_box_Contents_Get( p_ew );
		
		attackPoint = PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.DAMAGE );
		float critical = PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.CRITICAL );
		// A critical value of 0.1 or less adds no bonus.
		if( critical > 0.1f ) {
			attackPoint += Random.Range( 0, critical );
		}

		UpdateStayPlayer( other );
	}
}
