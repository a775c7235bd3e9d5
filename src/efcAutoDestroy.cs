/*
 * Destroys its own game object once its ParticleSystem is no longer alive; objects without one are
 * kept.
 */
using UnityEngine;

public class efcAutoDestroy : MonoBehaviour {
	private		ParticleSystem	mPs;
	public void Start () {
		mPs		= GetComponent<ParticleSystem>();
	}
	
	public void Update () {
		if( mPs != null && false == mPs.IsAlive() ) {
			Destroy( gameObject );
		}
	}
}
