/*
 * A fragment that picks a random heading at init and flies at 35 units per second. It ignores
 * contacts for its first 0.2 seconds. On touching an Enemy it deals the equipped weapon's damage,
 * shows an explosion and destroys itself.
 */
using UnityEngine;

public class Weapon_Cracker_bullet : AttackBase {
	public float velocity;
	private float time;
	private float hit_time;
	
	private float VELOCITY = 35.0f;
	/////////////////////////////////////////
	////初期化
	protected override void InitEachClass() {
		int level = GameManager.GetWeaponLevel();
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
		Vector3 direction = Vector3.forward;
		
		// Random 90..270 plus 180 gives 270..450, which wraps to 270..360 or 0..90 before
		// conversion to radians. For example, 150 becomes 330. The heading always lies within 90
		// degrees either side of 0.
		float angle = Random.Range( 90f, 270f ) + 180.0f;
		if( angle > 360f ){
			angle -= 360f;
		}
		angle *= 0.017453292f;
		direction.x = MyMath.t_Sin( angle );
		direction.z = MyMath.t_Cos( angle );
		GetComponent<Rigidbody>().velocity = direction * VELOCITY;
		refTransform.forward = direction;
		time = 2.0f;
		
		waitAttackFrame = 1;
		
		// ダメージ量を設定
		attackPoint = 1.0f;

		// Contacts are ignored until 0.2 seconds have passed, while the fragment is still around
		// the spot where it was spawned.
		hit_time = 0.2f;
	}
	/////////////////////////////////////////
	////更新処理
	protected override void UpdateEachClass() {
		time -= Time.deltaTime;
		if( time < 0.0f ){
			if( Hit.HitScreenOutSurplus( refTransform.position.x, refTransform.position.z ) == true ){
				GameObject.Destroy( gameObject );
			}
		}

		hit_time -= Time.deltaTime;
	}
	private void OnTriggerEnter(Collider other) {
		// 攻撃していなければ何もしない
		if( attackFlag == false ) {
			return;
		}

		if( hit_time > 0f ){
			return;
		}

		// ダメージ量にプレイヤーの射撃ステータスを加算
		int weapon_slot = pl_data.getPlayerEquipWeapon();
		int weapon_id = pl_data.weapon_box_Contents_Get( weapon_slot );

		// Damage is recomputed for every contact past the guards, before the Enemy tag is checked.
		attackPoint = PlayerData.GetWeaponParam( weapon_id, PlayerData.PARAM.DAMAGE );

		float critical_rate = PlayerData.GetWeaponParam( weapon_id, PlayerData.PARAM.CRITICAL );
		if( critical_rate > 0.1f ) {
			attackPoint += Random.Range(0f, critical_rate );
		}
		
		string tag = other.gameObject.tag;
		
		if( tag == "Enemy" ) {
			GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Effect/eff_Explosion"));
			Eff_Exp eff = (Eff_Exp)obj.GetComponent("Eff_Exp");
			eff.SetPos( refTransform.position );
			
			other.gameObject.SendMessage("AddDamage", attackPoint);
			
			MySound.Play( hitSound, MySound.SOUND_MENU.ONCE );
			GameObject.Destroy( gameObject );
		}
	}

}
