/*
 * A straight shot that faces along the velocity already on its rigidbody, checks every 0.2 seconds
 * whether it is outside the screen area and destroys itself if so, and passes trigger contacts to
 * the base class's UpdateEnterPlayer.
 */
using UnityEngine;

public class Valcan : AttackBase {

	private float time;

	/////////////////////////////////////////
	////初期化
	protected override void InitEachClass() {
		waitAttackFrame = 1;
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
	}

	protected override void StartEachClass() {
		base.StartEachClass();

		// The facing comes from the rigidbody's current velocity, so whatever sets that velocity
		// has to do so before this runs.
		refTransform.forward = GetComponent<Rigidbody>().velocity;
	}


	/////////////////////////////////////////
	////更新処理
	protected override void UpdateEachClass() {
		time -= Time.deltaTime;
		// time starts at zero, so the first screen check runs on the first update and then repeats
		// every 0.2 seconds instead of every frame.
		if( time < 0.0f ){
			time = 0.2f;
			if( Hit.HitScreenOutSurplus( refTransform.position.x, refTransform.position.z ) == true ){
				GameObject.Destroy( gameObject );
			}
		}
	}

	private void OnTriggerEnter(Collider other) {
		UpdateEnterPlayer( other );
	}
}
