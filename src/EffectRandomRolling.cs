/*
 * Turns the object about the up axis by a random angle at random moments, each wait lasting 0 to
 * rollWaitTime seconds.
 */
using UnityEngine;

public class EffectRandomRolling : MonoBehaviour {
	
	public		float		rollWaitTime;
	
	Transform				refTransform;
	float					angle;
	float					deg2Rad;
	float					rollRestTime;
	
	// Use this for initialization
	void Awake()
	{
		refTransform	= transform;
		
		deg2Rad = Mathf.PI / 180.0f;
	}

	// Update is called once per frame
	void Update()
	{
		rollRestTime	-= Time.deltaTime;
		if( rollRestTime < 0.0f ){
			angle	= Random.Range(0.0f,360.0f);
			
			// A random 0–360 degree angle is converted to radians for RotateAround. rollRestTime
			// starts at 0, so the first turn happens on the first frame.
			float rad = angle*deg2Rad;
			refTransform.RotateAround(Vector3.up, rad);
			
			rollRestTime	= Random.Range(0.0f,rollWaitTime);
		}
		
	}
}
