/*
 * A spinning shot that flies along world +z at 25 units per second. On its first contact with an
 * Enemy it recomputes damage from the equipped weapon and scatters (level + 1) * 2 fragment shots
 * from its position. It then shows an explosion, damages the enemy and destroys itself. Once two
 * seconds have passed, it checks every frame whether it is outside the screen area.
 */
using UnityEngine;

public class Weapon_Cracker : AttackBase {
	public GameObject Weapon_CrackerBullet;
	public float velocity;
	private float time;
	private float angle;

	private float VELOCITY = 25.0f;
	/////////////////////////////////////////
	////初期化
	protected override void InitEachClass() {
		int level = GameManager.GetWeaponLevel();
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
		Vector3 direction = Vector3.forward;
		
		// The direction is world +z whatever rotation the shot was spawned with.
		GetComponent<Rigidbody>().velocity = direction * VELOCITY;
		refTransform.forward = direction;
		time = 2.0f;
		
		waitAttackFrame = 1;
		
		attackPoint = 2.0f;
		
		// ダメージ量を設定
		attackPoint = 5.0f;

		Weapon_CrackerBullet = (GameObject)Resources.Load("SpecialShot/Weapon_Cracker_bullet");

		angle = 0f;
	}
	/////////////////////////////////////////
	////更新処理
	protected override void UpdateEachClass() {

		// Spins at 500 degrees per second. Resetting to 0 instead of subtracting 360 drops the
		// small overshoot.
		angle += Time.deltaTime * 500f;
		if( angle > 360f ){
			angle = 0f;
		}

		// Changing the rotation does not change the rigidbody velocity set at init, so the spin
		// does not alter the flight path.
		transform.localRotation = Quaternion.Euler( 90f, angle, 0f );

		time -= Time.deltaTime;
		// For the first 2 seconds no screen check runs. After that it runs every frame, since time
		// is not reset.
		if( time < 0.0f ){
			if( Hit.HitScreenOutSurplus( refTransform.position.x, refTransform.position.z ) == true ){
				GameObject.Destroy( gameObject );
			}
		}
	}
	private void OnTriggerEnter(Collider other) {
		// 攻撃していなければ何もしない
		if( attackFlag == false ) {
			return;
		}

		string tag = other.gameObject.tag;
		
		if( tag == "Enemy" ) {

			// ダメージ量にプレイヤーの射撃ステータスを加算
			int weapon_slot = pl_data.getPlayerEquipWeapon();
			int weapon_id = pl_data.weapon_box_Contents_Get( weapon_slot );

			attackPoint = PlayerData.GetWeaponParam( weapon_id, PlayerData.PARAM.DAMAGE );

			float critical_rate = PlayerData.GetWeaponParam( weapon_id, PlayerData.PARAM.CRITICAL );
			if( critical_rate > 0.1f ) {
				attackPoint += Random.Range(0f, critical_rate );
			}
			
			// Level 0 gives 2 fragments, level 2 gives 6 and level 5 gives 12. Each fragment picks
			// its own random heading in its init.
			int bullet_count = (GameManager.GetWeaponLevel()+1) * 2;
			for( int i=0; i<bullet_count; ++i ){
				GameObject obj = (GameObject)Instantiate( Weapon_CrackerBullet );
				obj.transform.position = refTransform.position;
				obj.transform.localRotation = Quaternion.Euler( 90f, 0f, 0f );
			}

			GameObject explosion = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Effect/eff_Explosion"));
			Eff_Exp eff = (Eff_Exp)explosion.GetComponent("Eff_Exp");
			eff.SetPos( refTransform.position );
			
			other.gameObject.SendMessage("AddDamage", attackPoint);
			
			MySound.Play( hitSound, MySound.SOUND_MENU.ONCE );
			GameObject.Destroy( gameObject );
		}
	}

}
