/*
 * A forward shot that sends Stop with 20 to every enemy it touches, along with a hit effect and
 * sound, and keeps flying. Every 0.2 seconds it destroys itself if the screen check returns true.
 */
using UnityEngine;

public class StanShot : AttackBase
{
	public float velocity;
	float time;
	
	float stopTime;
	
	// Use this for initialization
	protected override void InitEachClass ()
	{
		waitAttackFrame = 1;
		stopTime = 20;
		// Velocity is set only once here, from the public velocity field.
		GetComponent<Rigidbody>().velocity = Vector3.forward*velocity;
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
	}
	
	// Update is called once per frame
	protected override void UpdateEachClass ()
	{
		time -= Time.deltaTime;
		if( time < 0 ) {
			time = 0.2f;
			if( Hit.HitScreenOutSurplus( refTransform.position.x, refTransform.position.z ) ) {
				Destroy( gameObject );
			}
		}
	}
	
	void OnTriggerEnter( Collider other )
	{
		// attack add p-data.
		if( other.gameObject.tag == "Enemy" ) {
			other.gameObject.SendMessage( "Stop", stopTime );
			
			GameObject hit = (GameObject)Instantiate( hitEffectPrefab );
			hit.transform.position = refTransform.position;
			
			MySound.Play( MySound.SOUND_LIST.SE_HIT_VALCAN, MySound.SOUND_MENU.ONCE );
		}
	}
}
