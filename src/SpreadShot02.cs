/*
 * A pulsing area at height 3 that damages what stays inside it through the base class's
 * UpdateStayPlayer. Its uniform scale comes from the weapon's RANGE. It holds full size for a time
 * set by the weapon level, then disables its collider and shrinks linearly over 0.2 seconds until
 * it destroys itself. Damage with a random critical bonus is refreshed every frame.
 */
using UnityEngine;

public class SpreadShot02 : AttackBase
{
	float moyomoyoTime;
	float time;
	Vector3 initScale;
	
	int state;
	
	float angle;
	float changeAngle;
		
	// Use this for initialization
	protected override void InitEachClass ()
	{
		time = 0;
		initScale = refTransform.localScale;
		state = 0;
		angle = 0;
		changeAngle = 15f;
		waitAttackFrame = 3;
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
		
		int weapon_level = GameManager.GetWeaponLevel();
		float[] pattern = new float[2] {
			1.5f, 2.0f
		};
		
		// player data.
		int p_ew = pl_data.getPlayerEquipWeapon();
		int select_wp = pl_data.weapon_box_Contents_Get( p_ew );
		
		// Each RANGE point adds a quarter, e.g. RANGE 2 gives scale 1.5.
		float rangeValue = 1.0f + ( PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.RANGE )*0.25f );

		initScale = new Vector3( rangeValue, rangeValue, rangeValue );
		// Even levels hold for 1.5 seconds and odd levels for 2.0.
		moyomoyoTime = pattern[weapon_level%2];
		
		refTransform.localScale = initScale;
	}
	
	protected override void StartEachClass ()
	{
		Vector3 pos = refTransform.position;
		pos.y = 3;
		refTransform.position = pos;
	}
	
	// Update is called once per frame
	protected override void UpdateEachClass ()
	{
		time += Time.deltaTime;
		angle += changeAngle;

		if( state == 0 ) {
			if( time > moyomoyoTime ) {
				state ++;
			}
		} else {
			Vector3 sca = initScale;
			// The shrink grows from 0 to full size over 0.2 seconds past the hold time, e.g. 0.1
			// seconds in leaves half of initScale.
			float shrink = ( time-moyomoyoTime )/0.2f*initScale.x;
			sca.x -= shrink;
			sca.y -= shrink;
			sca.z -= shrink;
			GetComponent<Collider>().enabled = false;
			
			if( sca.x <= 0 ) {
				Destroy( gameObject );
			} else {
				refTransform.localScale = sca;
			}
		}
		// player data.
		int p_ew = pl_data.getPlayerEquipWeapon();
		int select_wp = pl_data.weapon_box_Contents_Get( p_ew );
		
		attackPoint = PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.DAMAGE );
		float critical = PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.CRITICAL );
		if( critical > 0.1f ) {
			attackPoint += Random.Range( 0, critical );
		}
	}
	
	void OnTriggerStay( Collider other )
	{
		UpdateStayPlayer( other );
	}
}
