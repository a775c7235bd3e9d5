/*
 * A forward-flying ring that grows every frame and passes trigger contacts to the base class's
 * UpdateEnterPlayer. Its speed, growth rate and damage, with a random critical bonus, are fixed
 * once at init. Every 0.2 seconds it runs the screen check and destroys itself when that returns
 * true.
 */
using UnityEngine;

public class RingLaser : AttackBase
{
	public float expantion;
	public float velocity;
	
	float time;
	
	// Use this for initialization
	protected override void InitEachClass ()
	{
		GetComponent<Rigidbody>().velocity = Vector3.forward*velocity;
		waitAttackFrame = 1;
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
		int weapon_level = GameManager.GetWeaponLevel();
		
		float[] pattern = new float[2] {
			0.5f, 1f
		};
		
		// Even weapon levels halve the growth rate and odd levels keep it, e.g. level 3 gives 3 %
		// 2 = 1 and factor 1.
		expantion *= pattern[weapon_level%2];
		
		// player data.
		int p_ew = pl_data.getPlayerEquipWeapon();
		int select_wp = pl_data.weapon_box_Contents_Get( p_ew );
		
		attackPoint = PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.DAMAGE );
		
		float critical = PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.CRITICAL );
		if( critical > 0.1f ) {
			attackPoint += Random.Range( 0, critical );
		}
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

		Vector3 sc = refTransform.localScale;
		sc.x += expantion;
		sc.y += expantion;
		// Depth grows at a tenth of the width rate.
		sc.z += expantion*0.1f;
		refTransform.localScale = sc;
	}
	
	void OnTriggerEnter( Collider other )
	{
		UpdateEnterPlayer( other );
	}
}
