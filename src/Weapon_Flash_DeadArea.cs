/*
 * An area object that lives 0.5 seconds. Its init sets the sphere collider radius from the
 * weapon's range parameter. Its real work happens at once in SetDamage, which sends damage to
 * every Enemy-tagged object with a collider within ref_dist of pos. It also destroys every
 * AttackEnemy-tagged object in that range. Its trigger handler does nothing beyond the attackFlag
 * check.
 */
using UnityEngine;

public class Weapon_Flash_DeadArea : AttackBase {

	private GameObject prefab_obj;
	private float time;

	/////////////////////////////////////////
	////初期化
	protected override void InitEachClass() {
		int level = GameManager.GetWeaponLevel();
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;

		time = 0.5f;
		
		waitAttackFrame = 1;
		
		attackPoint = 2.0f;
		
		// ダメージ量を設定
		attackPoint = 5.0f;

		prefab_obj = (GameObject)Resources.Load("Prefab/Effect/Eff_Flash");

		// コライダーの有効半径を変更
		int weapon_slot = pl_data.getPlayerEquipWeapon();
		int weapon_id = pl_data.weapon_box_Contents_Get( weapon_slot );
		
		float t_range = PlayerData.GetWeaponParam( weapon_id, PlayerData.PARAM.RANGE );

		Collider collider = gameObject.GetComponent<Collider>();

		(collider as SphereCollider).radius = 3f + t_range;
	}
	/////////////////////////////////////////
	////ダメージ量と有効幅を指定する
	public void SetDamage( Vector3 pos, float damage, float ref_dist ){
		// attackPoint is updated, but the area hit below sends damage directly.
		attackPoint = damage;

		// その範囲内の敵を攻撃する
		Vector3 obj_pos;
		GameObject[] obj_list = GameObject.FindGameObjectsWithTag( "Enemy" );
		for( int i=0; i<obj_list.Length; ++i ){
			Collider col = obj_list[i].GetComponent<Collider>();

			// ダメージ判定の無い敵は飛ばす
			if( col == null ){
				continue;
			}
			
			// Only the target's y is flattened. pos is used as passed, so any y it carries adds to
			// every distance.
			obj_pos = obj_list[i].transform.position;
			obj_pos.y = 0f;

			float len = Vector3.Distance( pos, obj_pos );
			// The comparison is strict, so an enemy exactly at ref_dist takes no damage. The
			// enemy-shot check below uses the same strict bound.
			if( len < ref_dist ){
				// 攻撃できない敵で、殲滅していない敵(殲滅漏れトラブル回避)はダメージを与える
				if( obj_list[i] != null ){
					obj_list[i].gameObject.SendMessage( "AddDamage", damage );
				}
			}
		}
		

		// その範囲内の敵弾を削除する
		obj_list = GameObject.FindGameObjectsWithTag( "AttackEnemy" );
		for( int i=0; i<obj_list.Length; ++i ){
			obj_pos = obj_list[i].transform.position;
			obj_pos.y = 0f;
			
			float len = Vector3.Distance( pos, obj_pos );
			if( ref_dist > len ){
				GameObject.Destroy( obj_list[i] );
			}
		}
	}
	/////////////////////////////////////////
	////更新処理
	protected override void UpdateEachClass() {
		// The object lives 0.5 seconds from init, whether or not SetDamage was called.
		time -= Time.deltaTime;
		if( time < 0.0f ){
			GameObject.Destroy( gameObject );
		}
	}
	private void OnTriggerEnter(Collider other) {
		// 攻撃していなければ何もしない
		if( attackFlag == false ) {
			return;
		}
	}
}
