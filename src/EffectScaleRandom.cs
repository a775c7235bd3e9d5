/*
 * Shrinks over scaleTime, but each frame the scale is a random value between half and all of the
 * remaining fraction, so it flickers as it fades.
 */
using UnityEngine;

public class EffectScaleRandom : MonoBehaviour {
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
		float rate	= time/scaleTime;
		// Halfway through, for example, the rate is 0.5 and the scale lands between 0.25 and 0.5
		// of the start. Without isDeath, time is held at 0 after expiry until Init restarts it.
		Vector3 localscale	= scale * Random.Range( rate*0.5f, rate);
		refTransform.localScale	= localscale;
		
		if( time < 0.0f ){
			time	= 0.0f;
			if( isDeath ){
				GameObject.Destroy( gameObject );
			}
		}
	}
	
	public void Init() {
		time		= scaleTime;
	}
	
	public void SetDeath() {
		isDeath = true;
	}
}
