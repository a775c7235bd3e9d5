/*
 * A thin line piece placed by SetLocation. An Enemy-tagged collider entering its trigger calls
 * SubWeapon_ChainMine_Crash on the player's gun.
 */
using UnityEngine;

public class Weapon_Mine_Line : AttackBase {

	/**
	 * マップ切り替え時の位置再設定
	 */
	public void SetLocation(Vector3 pos,float angle,float dist){
		transform.position = pos;
		// angle arrives in radians and becomes a yaw about y, and the z scale stretches the line
		// to length dist.
		transform.localRotation = Quaternion.Euler(0, angle*Mathf.Rad2Deg, 0);
		transform.localScale = new Vector3(0.01f,0.0f,dist);
	}

	public void DeadMessage(){
		Destroy(gameObject);
	}

	/**
	 * 接触判定
	 */
	void OnTriggerEnter(Collider other) {
		string tag = other.gameObject.tag;
		if(tag=="Enemy"){
			PlayerController playerCon = GameManager.GetPlayerController();
			PlayerGun gunscript = playerCon.GetGunScript();
			gunscript.SubWeapon_ChainMine_Crash();
		}
	}
}
