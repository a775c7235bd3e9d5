/*
 * Segment piece of the mine line. Contact with an Enemy-tagged collider calls
 * SubWeapon_ChainMine_Crash on the player's gun, and DeadMessage removes the piece.
 */
using UnityEngine;

public class Weapon_MineParts : AttackBase {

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
