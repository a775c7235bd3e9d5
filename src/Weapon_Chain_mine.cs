/*
 * A mine that slides out along the angle and speed given by setParam, slowing every update. It
 * blinks between two textures every 0.2 seconds. On touching an Enemy it deals a direct hit,
 * spawns an explosion and an area blast, reports the crash to the player's gun and destroys
 * itself. Send_DeadMessage sets time to zero, which makes the next update detonate it the same way
 * and report through a different gun method.
 */
using UnityEngine;

public class Weapon_Chain_mine : AttackBase {
	public float velocity;
	private float time;
	private Vector3 direction;

	private float anim_time;
	bool anim_flg;
	private Texture[] tex;

	private float m_angle;
	private float m_speed;

	private float VELOCITY = -15.0f;
	/////////////////////////////////////////
	////初期化
	protected override void InitEachClass() {
		int level = GameManager.GetWeaponLevel();
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
		direction = Vector3.zero;

		// Both blink textures are loaded once per mine at init. Index 0 is shown while anim_flg is
		// true and index 1 while it is false.
		tex = new Texture[2];
		tex[0] = (Texture)Resources.Load("True/Effect/weapon_chain_mine");
		tex[1] = (Texture)Resources.Load("True/Effect/weapon_chain_mine_off");

		time = 5.0f;

		waitAttackFrame = 1;

		// ダメージ量にプレイヤーの射撃ステータスを加算
		int weapon_slot = pl_data.getPlayerEquipWeapon();
		int weapon_id = pl_data.weapon_box_Contents_Get( weapon_slot );

		// Damage is the equipped weapon's damage plus a random bonus up to its critical value,
		// when that value exceeds 0.1. It is fixed here for the mine's whole life.
		attackPoint = PlayerData.GetWeaponParam( weapon_id, PlayerData.PARAM.DAMAGE );

		float critical_rate = PlayerData.GetWeaponParam( weapon_id, PlayerData.PARAM.CRITICAL );
		if( critical_rate > 0.1f ) {
			attackPoint += Random.Range(0f, critical_rate );
		}

		anim_time = 1f;
		anim_flg = false;
	}
	/////////////////////////////////////////
	////位置だけ返してくれるメソッド
	public Vector3 GetPosition(){
		return refTransform.position;
	}

	/////////////////////////////////////////
	////更新処理
	protected override void UpdateEachClass() {
		Vector3 direction;
		direction.x = MyMath.t_Sin( m_angle ) * m_speed;
		direction.z = MyMath.t_Cos( m_angle ) * m_speed;
		direction.y = 0.0f;
		refTransform.position = refTransform.position + direction;

		// Speed decays per update, not per second. A starting speed of 1 moves 1, 0.75, 0.5625 and
		// so on, adding up to at most 4 in total before the mine is effectively still.
		m_speed *= 0.75f;

		// Within this class, only Send_DeadMessage brings time below 0.01. The timed detonation
		// places an area object without calling its SetDamage, tells the gun through
		// SubWeapon_ChainMine_Dec, and returns so the blink code does not touch the destroyed
		// object.
		if( time < 0.01f ){
			GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Effect/eff_Explosion"));
			Eff_Exp eff = (Eff_Exp)obj.GetComponent("Eff_Exp");
			eff.SetPos( refTransform.position );

			// 範囲爆弾
			obj = (GameObject)GameObject.Instantiate( Resources.Load("SpecialShot/Weapon_FlashDeadArea") );
			obj.transform.position = refTransform.position;

			PlayerController playerController = GameManager.GetPlayerController();
			PlayerGun playerGun = playerController.GetGunScript();
			playerGun.SubWeapon_ChainMine_Dec();
			
			MySound.Play( hitSound, MySound.SOUND_MENU.ONCE );
			GameObject.Destroy( gameObject );
			return;
		}

		anim_time -= Time.deltaTime;
		// The first texture flip happens after 1 second, then every 0.2 seconds, swapping material
		// 0's main texture.
		if( anim_time < 0f ){
			anim_time = 0.2f;
			if( anim_flg ){
				anim_flg = false;
			}
			else{
				anim_flg = true;
			}
			
			MeshRenderer render = gameObject.GetComponent<MeshRenderer>();
			if( anim_flg ){
				render.materials[0].SetTexture("_MainTex", tex[0]);
			}
			else{
				render.materials[0].SetTexture("_MainTex", tex[1] );
			}

		}

	}

	public void Send_DeadMessage(){
		time = 0.0f;
	}
	private void OnTriggerEnter(Collider other) {
		// 攻撃していなければ何もしない
		if( attackFlag == false ) {
			return;
		}
		
		string tag = other.gameObject.tag;
		
		// Only Enemy-tagged objects set the mine off. Anything else leaves it in place.
		if( tag == "Enemy" ) {
			GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Effect/eff_Explosion"));
			Eff_Exp eff = (Eff_Exp)obj.GetComponent("Eff_Exp");
			eff.SetPos( refTransform.position );
			
			// The enemy is hit directly, and then the area blast below also damages everything
			// within 10 units.
			other.gameObject.SendMessage("AddDamage", attackPoint);

			// 範囲爆弾
			obj = (GameObject)GameObject.Instantiate( Resources.Load("SpecialShot/Weapon_FlashDeadArea") );
			Weapon_Flash_DeadArea flash = (Weapon_Flash_DeadArea)obj.GetComponent("Weapon_Flash_DeadArea");
			flash.SetDamage( refTransform.position, attackPoint, 10.0f );
			obj.transform.position = refTransform.position;

			PlayerController playerController = GameManager.GetPlayerController();
			PlayerGun playerGun = playerController.GetGunScript();
			// Enemy contact reports through SubWeapon_ChainMine_Crash, while the timed path uses
			// SubWeapon_ChainMine_Dec.
			playerGun.SubWeapon_ChainMine_Crash();

			MySound.Play( hitSound, MySound.SOUND_MENU.ONCE );
			GameObject.Destroy( gameObject );
		}
	}

	/// <summary>
	/// Sets the slide for UpdateEachClass: the angle passed to MyMath.t_Sin/t_Cos and the starting
	/// distance per update.
	/// </summary>
	public void setParam( float angle, float speed ){
		m_angle = angle;
		m_speed = speed;
	}
}
