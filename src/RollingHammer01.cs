/*
 * Spawns a ring of child hammers when it starts and destroys them together with itself. Levels 0
 * to 5 give one to six hammers and any other level gives one. Each hammer gets its index, this
 * object's attackPoint, an evenly spaced start angle and a radius of 6.25. A rolling sound repeats
 * every 0.75 seconds.
 */
using UnityEngine;

public class RollingHammer01 : AttackBase
{
	public GameObject rollingHammerPrefab;

	protected GameObject[] rollingHammerObject;
	
	float se_play_time;

	// Use this for initialization
	protected override void StartEachClass ()
	{
		int weapon_level = GameManager.GetWeaponLevel();
		int num = 1;
		float r = 0;
		float len = 0;
		
		len = 5f;
		switch( weapon_level ) {
			case 0:
				len *= 1.25f;
				num = 1;
			break;
			
			case 1:
				len *= 1.25f;
				num = 2;
			break;
			
			case 2:
				len *= 1.25f;
				num = 3;
			break;
			
			case 3:
				len *= 1.25f;
				num = 4;
			break;
			
			case 4:
				len *= 1.25f;
				num = 5;
			break;
			
			case 5:
				len *= 1.25f;
				num = 6;
			break;
		}
		
		rollingHammerObject = new GameObject[num];
		
		for( int j = 0; j < num; j ++ ) {
			rollingHammerObject[j] = (GameObject)Instantiate( rollingHammerPrefab );
			rollingHammerObject[j].transform.position = refTransform.position;
			
			// Parenting lets each hammer take this object as its orbit center in its own start
			// step, before it detaches.
			rollingHammerObject[j].transform.parent = refTransform;
			
			RollingHammer02 hammer = (RollingHammer02)rollingHammerObject[j].GetComponent( "RollingHammer02" );
			// Start angles are 2π/num apart, e.g. four hammers get 0, π/2, π and 3π/2 before
			// RADREV.
			r = ( Mathf.PI*2 ) / num * j;
			RADREV( ref r );
			hammer.Set( j, attackPoint, r, len );
		}
	}
	
	// Update is called once per frame
	protected override void UpdateEachClass ()
	{
		se_play_time -= Time.deltaTime;
		if( se_play_time < 0 ) {
			MySound.Play( MySound.SOUND_LIST.SE_WEAPON_ROLLING, MySound.SOUND_MENU.ONCE );
			se_play_time = 0.75f;
		}
	}
	
	public override void MyDestroy()
	{
		for( int i = 0, cnt = rollingHammerObject.Length; i < cnt; i ++ ) {
			if( rollingHammerObject[i] != null ) {
				Destroy( rollingHammerObject[i] );
			}
		}

		Destroy( gameObject );
	}
}
