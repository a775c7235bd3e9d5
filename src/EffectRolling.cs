/*
 * Spins the object about its local y axis, or holds a fixed angle when updating is switched off
 * through SetUpdateAngleFlg.
 */
using UnityEngine;

public class EffectRolling : MonoBehaviour {
	
	public		float		rollSpeed;
	Transform				refTransform;
	float					angle;
	float					deg2Rad;
	
	private		float		rollDirection;
	private		bool		update_flg;
	
	// Use this for initialization
	void Awake()
	{
		refTransform	= transform;
		
		deg2Rad = Mathf.PI / 180.0f;
		
		rollDirection = 1;
		update_flg = true;
	}

	// Update is called once per frame
	void Update()
	{
		if (update_flg) {
			// This overwrites any inspector value every frame. The angle is in radians, so 30 per
			// second is about 1719 degrees per second, signed by rollDirection.
			rollSpeed = 30.0f;
		
			angle += rollSpeed * Time.deltaTime * rollDirection;
			refTransform.localRotation = Quaternion.Euler( 0, angle*Mathf.Rad2Deg, 0 );
		} else {
			// With updating off, the direction value itself becomes the angle in radians: 1 holds
			// about 57.3 degrees and -1 about -57.3.
			angle = rollDirection;
			refTransform.localRotation = Quaternion.Euler( 0, angle*Mathf.Rad2Deg, 0 );
		}
	}
		
	public void RollDirection(float direction)
	{
		rollDirection = direction;
	}
	
	public void SetUpdateAngleFlg(bool flg)
	{
		update_flg = flg;
	}
}
