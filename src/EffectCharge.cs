/*
 * Charge effect that shrinks by scaleSpeed each frame and jumps back to SCALE_MAX once below
 * SCALE_MIN. It loops like this while the game is not paused.
 */
using UnityEngine;

public class EffectCharge : MonoBehaviour {
	const		float		SCALE_MAX = 2.0f;
	const		float		SCALE_MIN = 0.5f;

	public		float		scaleSpeed;
	
	Transform				refTransform;	
	
	void Awake () 
	{
		refTransform	= transform;
	}
	
	void Update () 
	{
		if( Time.timeScale == 0.0f ){
			return;
		}
		
		Vector3 scale = refTransform.localScale;
		// The change is per frame, not per second, and only a scaleSpeed below 1 ever reaches the
		// reset.
		scale	*= scaleSpeed;
		if( scale.x < SCALE_MIN ){
			scale.x = scale.y = scale.z = SCALE_MAX;
		}
		refTransform.localScale	= scale;
	}
}
