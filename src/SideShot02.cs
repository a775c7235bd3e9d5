/*
 * A side projectile that receives its damage, direction and width level through Set and applies
 * them when it starts. On touching an enemy it spawns an explosion effect, sends AddDamage, plays
 * the hit sound and removes itself. Set has to run before StartEachClass, which turns the stored
 * angle into a rotation and the level into z scale. Each update destroys the object once the
 * screen check returns true.
 */
using UnityEngine;

public class SideShot02 : AttackBase
{
	protected Transform refPlayerTransform;

	protected float m_angle;
	protected float m_speed;
	protected float m_scale;

	protected Rigidbody refRigidbody;

	// Use this for initialization
	protected override void InitEachClass ()
	{
		waitAttackFrame = 1;
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
	
		refRigidbody = GetComponent<Rigidbody>();
		m_scale = 0.1f;
	}

	protected override void StartEachClass ()
	{
		refPlayerTransform = refTransform.parent;
		refTransform.parent = null;
		
		refTransform.rotation = Quaternion.AngleAxis( m_angle , Vector3.up );
		refTransform.localScale = new Vector3( 1f, 1f, m_scale );
	}
	
	// Update is called once per frame
	protected override void UpdateEachClass ()
	{
		float ds = Time.deltaTime;

		if( Hit.HitScreenOutSurplus( refTransform.position.x, refTransform.position.z ) ) {
			Destroy( gameObject );
		}
	}
	
	void OnTriggerEnter( Collider collider )
	{
		if( !attackFlag ) return;

		string tag = collider.gameObject.tag;
		
		// attack add p-data.
		if( tag == "Enemy" ) {
			GameObject eff_obj = (GameObject)Instantiate( 
				(GameObject)Resources.Load( "Prefab/Effect/eff_Explosion" ) );
			
			Eff_Exp exp = (Eff_Exp)eff_obj.GetComponent( "Eff_Exp" );
			exp.SetPos( refTransform.position );
			
			collider.gameObject.SendMessage( "AddDamage", attackPoint );
			
			MySound.Play( hitSound, MySound.SOUND_MENU.ONCE );
			
			Destroy( gameObject );
		}
	}
	
	public void Set( float ap, float angle, int level )
	{
		attackPoint = ap;
		// player data.
		int p_ew = pl_data.getPlayerEquipWeapon();
		int select_wp = pl_data.weapon_box_Contents_Get( p_ew );
		
		float select_speed = PlayerData.GetWeaponParam( select_wp, PlayerData.PARAM.SPEED );
		// Speed falls by 0.5 for each SPEED point, e.g. SPEED 2 gives 2.0 − 1.0 = 1.0.
		m_speed = 2.0f - ( select_speed*0.5f );
		
		m_angle = angle;

		// Adds a quarter turn, wraps once into −π..π and converts to degrees, e.g. angle π becomes
		// 3π/2, then −π/2, then −90.
		m_angle += Mathf.PI/2;
		if( m_angle > Mathf.PI ) {
			m_angle -= Mathf.PI*2;
		} else if( m_angle < -Mathf.PI ) {
			m_angle += Mathf.PI*2;
		}
		m_angle *= Mathf.Rad2Deg;
		
		m_scale = 0.1f;
		// Levels 0 to 5 map to z scales 0.1 to 0.6 in steps of 0.1; any other level keeps 0.1.
		switch( level ) {
			case 0:
				m_scale = 0.1f;
			break;
			
			case 1:
				m_scale = 0.2f;
			break;
			
			case 2:
				m_scale = 0.3f;
			break;			
			
			case 3:
				m_scale = 0.4f;
			break;
			
			case 4:
				m_scale = 0.5f;
			break;
			
			case 5:
				m_scale = 0.6f;
			break;
		}
	}
	
	public override void MyDestroy()
	{
		deleteFlag = true;
		Destroy( gameObject );
	}
}
