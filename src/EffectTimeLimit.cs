using UnityEngine;

/// <summary>
/// Destroys its object after timeLimit seconds. At zero it is destroyed on the first frame.
/// </summary>
public class EffectTimeLimit : MonoBehaviour {
	public		float	timeLimit;
	float				time;
	
	// Update is called once per frame
	void Update () {
		time	+= Time.deltaTime;
		if( time > timeLimit ){
			GameObject.Destroy( gameObject );
		}
	}
}
