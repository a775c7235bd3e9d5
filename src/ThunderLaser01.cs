/*
 * Spawns a fan of thunder laser objects, keeps them at this object's position each frame and
 * destroys them with itself when its lifetime runs out. Init sets the lifetime and the count. Init
 * has to run before the first Update, which reads the transform array that Init creates.
 */
using UnityEngine;

public class ThunderLaser01 : AttackBase
{
	public GameObject thunderLaserPrefab;
	
	Transform[] refThunderTransform;
	float time;
	
	// Use this for initialization
	protected override void InitEachClass ()
	{
		refTransform = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		for( int i = 0, cnt = refThunderTransform.Length; i < cnt; i ++ ) {
			if( refThunderTransform[i] != null ) {
				refThunderTransform[i].position = refTransform.position;
			}
		}
		
		time -= Time.deltaTime;
		if( time < 0 ) {
			MyDestroy();
		}
	}
	
	public void Init( int num, float time )
	{
		this.time = time;
		CreateThunderLaser( num );
	}
	
	void CreateThunderLaser( int num )
	{
		float[] target;
		float mul = Mathf.Deg2Rad;
		
		// Counts 1 to 6 pick fixed fans of angles in degrees, centred near 90; any other count
		// returns without creating the array.
		switch( num ) {
			case 1:
				target = new float[1] {
					90,
				};
			break;
			
			case 2:
				target = new float[2] {
					75, 105
				};
			break;
			
			case 3:
				target = new float[3] {
					75, 90, 105
				};
			break;
			
			
			case 4:
				target = new float[4] {
					60, 80, 100, 120
				};
			break;
			
			case 5:
				target = new float[5] {
					60, 75, 90, 105, 120
				};
			break;
			
			case 6:
				target = new float[6] {
					55, 70, 85, 95, 110, 125
				};
			break;
				
			default:
				return;
		}
		refThunderTransform = new Transform[num];
		
		for( int i = 0; i < num; i ++ ) {
			refThunderTransform[i] = ((GameObject)Instantiate( thunderLaserPrefab )).transform;
			float angle = target[i]*mul;
			// Each laser's forward vector lies in the x–z plane, built from t_Cos and t_Sin of its
			// angle.
			refThunderTransform[i].forward = new Vector3( MyMath.t_Cos( angle ), 0, MyMath.t_Sin( angle ) );
			refThunderTransform[i].position = refTransform.position;
		}
	}
	
	public override void MyDestroy()
	{
		for( int i = 0, cnt = refThunderTransform.Length; i < cnt; i ++ ) {
			if( refThunderTransform[i] != null ) {
				Destroy( refThunderTransform[i].gameObject );
			}
		}
		
		Destroy( gameObject );
	}
}
