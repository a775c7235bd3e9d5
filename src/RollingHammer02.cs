/*
 * A single orbiting hammer that circles a followed transform and turns to face along its path. On
 * trigger contact it damages enemies and destroys enemy attacks. Set supplies the attack point,
 * start angle and radius, and StartEachClass then takes the current parent as the orbit center and
 * detaches. Each state-0 update moves the angle backward by rollSpeed times the frame time, places
 * the hammer on the circle and refreshes damage with a random critical bonus.
 */
using UnityEngine;

public class RollingHammer02 : AttackBase
{
	protected Transform refPlayerTransform;
	
	protected float limitLength;
	protected float nowLength;
	protected float lengthSpeed;
	protected float rollSpeed;
	
	protected float rollAngle;
	
	protected float deg2Rad;
	
	protected float time;
	
	protected int state;
	
	protected Rigidbody refRigidbody;
	protected int rollDirection;
	protected Vector3 rollOrigin;
	
	protected EffectRolling effectScript;
	
	// Use this for initialization
	protected override void InitEachClass ()
	{
		waitAttackFrame = 1;
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
		
		limitLength = 5;
		rollSpeed = 8;
		// player data.
		int p_ew = pl_data.getPlayerEquipWeapon();
		int select_wp = pl_data.weapon_box_Contents_Get( p_ew );
		
		// Each ROLL point adds 1.5 to the angular speed, e.g. ROLL 2 gives 8 + 3 = 11.
		rollSpeed += PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.ROLL )*1.5f;
		
		lengthSpeed = 6f;
		deg2Rad = Mathf.PI/180f;
		rollAngle = 0;
		
		refRigidbody = GetComponent<Rigidbody>();
		
		// Set replaces this default radius with the spawner's length.
		nowLength = limitLength;
	}
	
	protected override void StartEachClass ()
	{
		refPlayerTransform = refTransform.parent;
		refTransform.parent = null;
		
		effectScript = (EffectRolling)GetComponent( "EffectRolling" );
		effectScript.enabled = false;
	}
	
	// Update is called once per frame
	protected override void UpdateEachClass ()
	{
		float ds = Time.deltaTime;
		
		if( state == 0 ) {
			rollAngle += rollSpeed*ds*rollDirection;
			RADREV( ref rollAngle );
			float ra = rollAngle;
	
			Vector3 pos = refPlayerTransform.position;
			pos += rollOrigin;
			
			pos.x += MyMath.t_Cos( ra )*nowLength;
			pos.z += MyMath.t_Sin( ra )*nowLength;
			
			refTransform.position = pos;
			
			// Facing is the negated orbit angle plus π/4, wrapped once into −π..π, e.g. ra = π
			// gives −5π/4, which wraps to 3π/4.
			float face_angle = ra;
			face_angle += Mathf.PI/4;
			face_angle *= -1;
			if( face_angle > Mathf.PI ) {
				face_angle -= Mathf.PI*2;
			} else if( face_angle < -Mathf.PI ) {
				face_angle += Mathf.PI*2;
			}
			
			refTransform.localRotation = Quaternion.Euler( 0, face_angle*Mathf.Rad2Deg, 0 );
			
			// player data.
			int p_ew = pl_data.getPlayerEquipWeapon();
			int select_wp = pl_data.weapon_box_Contents_Get( p_ew );
			
			attackPoint = PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.DAMAGE );
			
			float critical = PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.CRITICAL );
			if( critical > 0.1f ) {
				attackPoint += Random.Range( 0, critical );
			}
			
			//  state change.
			if( deleteFlag ) {
				float speed = 0.3f;
				Vector3 vol = new Vector3( Mathf.Cos( ra ), 0, Mathf.Sin( ra ) );
				float t = ( 360/(rollSpeed*speed) );
				float s = limitLength*limitLength*Mathf.PI;
				float sp = s/t;
				GetComponent<Rigidbody>().velocity = vol*sp;
				state = 1;
				Destroy( gameObject );
			}
		} else if( state == 1 ) {
			// State 1 runs the screen check every 0.2 seconds.
			time -= Time.deltaTime;
			if( time < 0 ) {
				time = 0.2f;
				if( Hit.HitScreenOutSurplus( refTransform.position.x, refTransform.position.z ) ) {
					Destroy( gameObject );
				}
			}
		}
	}

	void OnTriggerEnter( Collider collider )
	{
		if( !attackFlag ) return;

		string tag = collider.gameObject.tag;
		
		// attack add p-data.
		if( tag == "Enemy" ) {
			collider.SendMessage( "AddDamage", attackPoint );
		} else if( tag == "AttackEnemy" ) {
			Destroy( collider.gameObject );
		}

		GameObject hit = (GameObject)Instantiate( hitEffectPrefab );
		hit.transform.position = refTransform.position;
		
		MySound.Play( hitSound, MySound.SOUND_MENU.ONCE );
	}
	
	public void Set( int type, float ap, float angle, float length )
	{
		attackPoint = ap;
		rollDirection = -1;
		rollOrigin = new Vector3( 0, 0, 0 );
		
		rollAngle = angle;
		nowLength = length;
	}
	
	public override void MyDestroy()
	{
		deleteFlag = true;
		Destroy( gameObject );
	}
}
