/*
 * One segment of the curving laser. Its root moves and turns it each frame through SetParam and
 * removes it through DestroyObject, because it never destroys itself. On entering an Enemy it
 * deals the equipped weapon's damage, reloaded every frame. After a hit it stays alive but ignores
 * new contacts for 0.5 seconds.
 */
using UnityEngine;

public class Weapon_CurveLaser : AttackBase {

	public float velocity;
	private float time;
	private float target_angle;
	private float hit_delay;

	/////////////////////////////////////////
	////初期化
	protected override void InitEachClass() {
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;

		int level = GameManager.GetWeaponLevel() + 1;
		// The init value is (level + 1) * 2 * 0.5, so level 2 gives 3. The first update replaces
		// it with the equipped weapon's damage.
		attackPoint = 0.5f * (level * 2);
		attackFlag = true;

		hit_delay = 0f;
	}
	
	/////////////////////////////////////////
	////更新処理
	protected override void UpdateEachClass() {
		// ダメージ量にプレイヤーの射撃ステータスを加算
		int weapon_slot = pl_data.getPlayerEquipWeapon();
		int weapon_id = pl_data.weapon_box_Contents_Get( weapon_slot );

		attackPoint = PlayerData.GetWeaponParam( weapon_id, PlayerData.PARAM.DAMAGE );

		float critical_rate = PlayerData.GetWeaponParam( weapon_id, PlayerData.PARAM.CRITICAL );
		if( critical_rate > 0.1f ) {
			attackPoint += Random.Range(0f, critical_rate );
		}

		hit_delay -= Time.deltaTime;
	}

	public void DestroyObject(){
		// 消滅
		GameObject.Destroy( gameObject );
	}

	private void OnTriggerEnter(Collider other) {
		string tag = other.gameObject.tag;
		// hit_delay keeps counting down below zero between hits. Any value at or below zero lets
		// the next contact through.
		if( hit_delay > 0f ){
			return;
		}

		if( tag == "Enemy" ) {
			GameObject explosion = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Effect/eff_Explosion"));
			Eff_Exp eff = (Eff_Exp)explosion.GetComponent("Eff_Exp");
			eff.SetPos( refTransform.position );
			
			other.gameObject.SendMessage("AddDamage", attackPoint);
			
			MySound.Play( hitSound, MySound.SOUND_MENU.ONCE );
			hit_delay = 0.5f;
		}
	}

	public void SetParam( Vector3 pos, float angle ){
		transform.position = pos;
		// The angle arrives in radians and is turned into degrees for the y rotation, since
		// 57.29578 ≈ 180 / pi.
		transform.localRotation = Quaternion.Euler( 0f, angle * 57.29578f, 0f );
	}
}
