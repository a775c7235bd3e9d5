/*
 * Shrinks the object linearly from its starting scale to zero over scaleTime seconds, then
 * destroys it or hides its renderer. Init restarts the shrink and shows it again.
 */
using UnityEngine;

public class EffectScaleLinear : MonoBehaviour {
	public		bool			isDeath;
	public		float			scaleTime;
	
	float		time;
	Vector3		scale;
	Transform	refTransform;
	
	// Use this for initialization
	void Start () {
		time			= scaleTime;
		refTransform	= transform;
		scale			= refTransform.localScale;
	}
	
	// Update is called once per frame
	void Update () 
	{
		time	-= Time.deltaTime;
		if( time < 0.0f ){
			time	= 0.0f;
			if( isDeath ){
				GameObject.Destroy( gameObject );
			} else {
				GetComponent<Renderer>().enabled = false;
			}
		}
		// With scaleTime 0.5, after 0.25 s the rate is 0.5 and the scale is half. Once expired,
		// time stays at 0, so the scale stays at zero.
		float rate	= time/scaleTime;
		Vector3 localscale	= scale * rate;
		refTransform.localScale	= localscale;
	}
	
	public void Init() {
		time		= scaleTime;
		GetComponent<Renderer>().enabled = true;
	}
	
	public void SetDeath() {
		isDeath = true;
	}
}
