/*
 * Drives a particle laser that follows its former parent, pushes its particles against sideways
 * movement, and damages whatever the particles collide with. While state is 0, each update sets
 * the emitter speed from the weapon level and refreshes damage. MyDestroy only raises deleteFlag.
 * The next update then stops emission, lets the animator remove the object when its particles are
 * gone, and leaves state 0.
 */
using UnityEngine;

public class LaserBlaster : AttackBase
{

	public float ratio;
	
	ParticleAnimator refParticleAnimator;
	ParticleEmitter refParticleEmitter;
	Vector3 beforePosition;
	int state;
	
	Transform refPlayerTransform;
	float defaultVelocity;
	float angle;
	
	float se_play_time;
	
	// Use this for initialization
	protected override void InitEachClass ()
	{
		refParticleAnimator = (ParticleAnimator)GetComponent( "ParticleAnimator" );
		refParticleEmitter = (ParticleEmitter)GetComponent( "ParticleEmitter" );
		state = 0;
		waitAttackFrame = 3;
		// The prefab's forward world velocity is the base that the level bonus is added to.
		defaultVelocity = refParticleEmitter.worldVelocity.z;
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
		int weapon_level = GameManager.GetWeaponLevel();
	
		attackPoint = 0;
		se_play_time = 0;
	}
	
	void Start()
	{
		// Start takes the parent as the transform to follow and unparents, so the emitter moves in
		// world space.
		beforePosition = refTransform.position;
		refPlayerTransform = refTransform.parent;
		refTransform.parent = null;
	}
	
	// Update is called once per frame
	protected override void UpdateEachClass ()
	{
		if( state == 0 ) {
			int weapon_level = GameManager.GetWeaponLevel();
			
			float velocity = 0;
			
			// Levels 0 to 3 add 0, 3, 6 and 10, levels 4 and 5 add only 4, and any other level
			// leaves velocity at 0.
			switch( weapon_level ) {
				case 0:
					velocity = defaultVelocity;
				break;
				
				case 1:
					velocity = defaultVelocity + 3;
				break;

				case 2:
					velocity = defaultVelocity + 6;
				break;
				
				case 3:
					velocity = defaultVelocity + 10;
				break;
				
				case 4:
				case 5:
					velocity = defaultVelocity + 4;
				break;
			}
			
			refParticleEmitter.worldVelocity = new Vector3( 0, 0, velocity );
			
			refTransform.position = refPlayerTransform.position;
			
			Vector3 sa = refTransform.position - beforePosition;
			float angleSub = 15f;
			float angleSt = 0;
			
			// Moving toward negative x pushes particles right by ratio and aims for +15 degrees;
			// moving toward positive x mirrors this.
			if( sa.x < 0 ) {
				refParticleAnimator.force = Vector3.right*ratio;
				angleSt = angleSub;
			} else if( sa.x > 0 ) {
				refParticleAnimator.force = Vector3.left*ratio;
				angleSt = -angleSub;
			} else {
				refParticleAnimator.force = Vector3.zero;
			}
			// Closes one sixtieth of the gap per frame, e.g. from 0 toward 15 the angle becomes
			// 0.25, then about 0.496.
			angle += ( angleSt - angle ) / 60;
			refTransform.rotation = Quaternion.AngleAxis( angle, Vector3.up );
	
			beforePosition = refTransform.position;
			
			// player data.
			int p_ew = pl_data.getPlayerEquipWeapon();
			int select_wp = pl_data.weapon_box_Contents_Get( p_ew );
			
			attackPoint = PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.DAMAGE );
			float critical = PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.CRITICAL );
			// A critical above 0.1 adds a random bonus between 0 and critical.
			if( critical > 0.1f ) {
				attackPoint += Random.Range( 0, critical );
			}
			
			//  state change.
			if( deleteFlag ) {
				refParticleAnimator.autodestruct = true;
				refParticleEmitter.emit = false;
				refTransform.parent = null;
				state ++;
			}
		}
		
		// The fire sound repeats every 0.4 seconds in every state.
		se_play_time -= Time.deltaTime;
		if( se_play_time < 0 ) {
			MySound.Play( MySound.SOUND_LIST.SE_SHOT_FIRE, MySound.SOUND_MENU.ONCE );
			se_play_time = 0.4f;
		}
	}
	
	void OnParticleCollision( GameObject collider )
	{
		if( collider.tag == "Enemy" ) {
			collider.SendMessage( "AddDamage", attackPoint );
		} else if( collider.tag == "Item" ) {
			collider.SendMessage( "AddDamage", attackPoint );
		}

		MySound.Play( hitSound, MySound.SOUND_MENU.ONCE );
	}
	
	public override void MyDestroy()
	{
		deleteFlag = true;
	}
}
