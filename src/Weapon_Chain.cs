/*
 * Stores its parent transform as the player reference and zeroes its timer at init, and its
 * per-frame update does nothing.
 */
using UnityEngine;

public class Weapon_Chain : AttackBase {

	const int BUFFER_SIZE = 256;
	
	int buffer_index;

	float set_timer;

	Transform refPlayerTransform;
	public GameObject Weapon_Chain_Mine;

	private float m_angle;
	private float m_speed;

	/////////////////////////////////////////
	////初期化
	protected override void InitEachClass() {

		// Relies on being spawned as a child of the player. Without a parent this is null.
		refPlayerTransform = refTransform.parent;
		set_timer = 0.0f;
	}

	/////////////////////////////////////////
	////更新処理
	protected override void UpdateEachClass() {
	}
}
