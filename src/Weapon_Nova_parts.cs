/*
 * Fragment released by the nova shot. It drifts sideways and falls toward negative z faster each
 * frame, deals a fifth of the weapon's damage, and is destroyed on its first enemy hit or once it
 * is off screen after two seconds.
 */
using UnityEngine;

public class Weapon_Nova_parts : AttackBase {
	public float velocity;
	float time;

	Vector3 direction;

	float VELOCITY = -15.0f;

	float m_gravity;	//	重力
	float m_side_vec;	//	横移動

	protected override void InitEachClass(){
		int weapon_no = GameManager.GetWeaponLevel();
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;

		direction = Vector3.forward;
		// The int overload of Random.Range excludes 20, so x is -20 to 19, and Update overwrites
		// this facing on its first frame.
		direction.x = Random.Range(-20,20);
		direction.z = VELOCITY;
		refTransform.forward = direction;
		time = 2.0f;
		waitAttackFrame = 1;
		attackPoint = 2.0f;

		int	eqip_no = pl_data.getPlayerEquipWeapon();
		//武器の個数
		int contents = pl_data.weapon_box_Contents_Get(eqip_no);
		attackPoint = PlayerData.GetWeaponParam(contents , PlayerData.PARAM.DAMAGE);	//威力
		attackPoint /= 5.0f;
		// Damage 12 gives 2.4, while damage 3 gives 0.6, which is raised to 1.
		if(attackPoint<1.0f)	attackPoint = 1.0f;

		m_gravity = Random.Range(0.02f,0.07f);
		m_side_vec = Random.Range(-0.1f,0.1f);

	}
	
	protected override void UpdateEachClass(){
		time -= Time.deltaTime;
		if(time < 0.0f){
			if(Hit.HitScreenOutSurplus(refTransform.position.x,refTransform.position.z)){
				Destroy(gameObject);
				return;
			}
		}

		Vector3 tmp_pos = transform.position;

		tmp_pos.x += m_side_vec;
		tmp_pos.z -= m_gravity;

		// Both changes are per frame, not scaled by frame time: the fall speeds up 2% and the
		// drift fades 1% each frame.
		m_gravity *= 1.02f;
		m_side_vec *= 0.99f;

		transform.position = tmp_pos;
		transform.localRotation = Quaternion.Euler(90, 0, 0);
	}
	
	/**
	 * 接触判定
	 */
	void OnTriggerEnter(Collider other)
	{
		if(!attackFlag)	return ;
		string tag = other.gameObject.tag;
		if(tag=="Enemy"){
		
			GameObject Exp_Object = (GameObject)Instantiate( Resources.Load("Prefab/Effect/eff_Explosion") );
			Eff_Exp explosionscript = (Eff_Exp)Exp_Object.GetComponent("Eff_Exp");	//爆発エフェクト生成
			explosionscript.SetPos(refTransform.position);

			other.gameObject.SendMessage("AddDamage" , attackPoint);
			MySound.Play(hitSound , MySound.SOUND_MENU.ONCE);
			Destroy(gameObject);
		}
	}
}
