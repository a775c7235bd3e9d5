/*
 * A shot that flies along world +z, with its speed raised by the weapon's speed parameter. On
 * touching an Enemy it spawns two flash effects and a slash-hit effect, damages the enemy directly
 * and plays the flash sound. It also creates an area object whose SetDamage applies 1 damage to
 * enemies and removes enemy shots within a level-based radius. Once two seconds have passed, it
 * checks the screen area every frame.
 */
using UnityEngine;

public class Weapon_Flash : AttackBase {
	public float velocity;
	private float time;
	
	private float VELOCITY = 25.0f;
	/////////////////////////////////////////
	////初期化
	protected override void InitEachClass() {
		int level = GameManager.GetWeaponLevel();
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;

		int weapon_slot = pl_data.getPlayerEquipWeapon();
		int weapon_id = pl_data.weapon_box_Contents_Get( weapon_slot );

		// A speed parameter of 5 gives 25 + 5 * 2 = 35 units per second.
		VELOCITY += PlayerData.GetWeaponParam( weapon_id, PlayerData.PARAM.SPEED ) * 2.0f;

		Vector3 direction = Vector3.forward;
		
		GetComponent<Rigidbody>().velocity = direction * VELOCITY;
		refTransform.forward = direction;
		time = 2.0f;

		waitAttackFrame = 1;
		
	}
	/////////////////////////////////////////
	////更新処理
	protected override void UpdateEachClass() {
		time -= Time.deltaTime;
		// The screen check starts only after 2 seconds and then runs every frame.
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
			GameObject prefab = (GameObject)Resources.Load("Prefab/Effect/Eff_Flash");

			int weapon_slot = pl_data.getPlayerEquipWeapon();
			int weapon_id = pl_data.weapon_box_Contents_Get( weapon_slot );

			// The direct hit uses the weapon's plain damage, with no critical bonus.
			attackPoint = PlayerData.GetWeaponParam( weapon_id, PlayerData.PARAM.DAMAGE );

			GameObject obj = (GameObject)Instantiate( prefab );
			obj.transform.position = refTransform.position;

			obj = (GameObject)Instantiate( prefab );
			obj.transform.position = refTransform.position;

			obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Effect/Eff_SlashHit"));

			obj.transform.position = refTransform.position;

			// The slash-hit effect sits at the shot's position, and that point becomes the centre
			// of the area damage.
			Vector3 boom_pos = obj.transform.position;
			
			other.gameObject.SendMessage("AddDamage", attackPoint);

			MySound.Play( MySound.SOUND_LIST.SE_WEAPON_FLASH_BOMB, MySound.SOUND_MENU.ONCE );


			obj = (GameObject)Instantiate( Resources.Load("SpecialShot/Weapon_FlashDeadArea") );
			obj.transform.position = refTransform.position;
			obj.transform.localRotation = Quaternion.Euler( 90f, 0f, 0f );

			// 何度もコンポーネント取るのは重いのでここでコンポーネントを取る
			Weapon_Flash_DeadArea weapon_flash_area = obj.GetComponent<Weapon_Flash_DeadArea>();

			int weapon_level = pl_data.weapon_getLevel( weapon_id );

			// Radius by weapon level, used directly as the index: 0 gives 8, 1 gives 10, 2 gives
			// 12, and 3 and 4 give 15.
			float[] dist_table = { 8f, 10f, 12f, 15f, 15f };

			// ダメージ量、有効範囲を設定
			weapon_flash_area.SetDamage( boom_pos, 1.0f, dist_table[weapon_level] );

			GameObject.Destroy( gameObject );
		}
	}
}
