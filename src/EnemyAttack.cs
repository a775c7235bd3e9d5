/// <summary>
/// Enemy projectile that faces along its rigidbody velocity and gets a force of 60 times that
/// velocity at start. After 0.1 s it applies the opposite force plus one extra velocity's worth.
/// Every 0.2 s it destroys itself when Hit.HitScreenOutSurplus returns true, and its hits go
/// through UpdateEnterEnemy on every frame.
/// </summary>
public class EnemyAttack : EnemyAttackBase
{
	private float			time;
	private float			disp_time;
	private UnityEngine.MeshRenderer	m_mesh;
	private UnityEngine.Vector3		m_vec;
	private bool			m_reset_force;
	
	protected  override void InitEachClass ()
	{
		attackPoint = 1;
		waitAttackFrame = 1;
		hitSound=MySound.SOUND_LIST.SE_HIT_VALCAN;
		disp_time = 0.5f;
	}

	/// <summary>
	/// Overrides the base method, so this projectile is not flattened to y = 0.
	/// </summary>
	protected  override void StartEachClass ()
	{
		refTransform.forward = GetComponent<UnityEngine.Rigidbody> ().velocity;
		m_vec = GetComponent<UnityEngine.Rigidbody> ().velocity;
		GetComponent<UnityEngine.Rigidbody> ().AddForce (m_vec * 60);
		m_reset_force = true;
		disp_time = 0.1f;
	}

	protected override void UpdateEachClass ()
	{
		disp_time -= UnityEngine.Time.deltaTime;

		if(disp_time < 0 && m_reset_force) {

			GetComponent<UnityEngine.Rigidbody> ().AddForce (m_vec * -60);
			GetComponent<UnityEngine.Rigidbody> ().AddForce (m_vec);
			m_reset_force = false;


		}

		time -= UnityEngine.Time.deltaTime;
		if (time < 0) {
			time = 0.2f;
			if(Hit.HitScreenOutSurplus(refTransform.position.x, refTransform.position.z)) {
				UnityEngine.Object.Destroy (gameObject);
			}
		}
	}
	
	private void OnTriggerEnter (UnityEngine.Collider other)
	{
		UpdateEnterEnemy (other);
	}
}
