/*
 * Moves the effect to the height given by offset when it starts, keeping its x and z.
 */
using UnityEngine;

public class EffectHit : MonoBehaviour {
	public		float		offset;
	
	void Start()
	{
		Vector3 pos = transform.position;
		pos.y	= offset;
		transform.position	= pos;
	}
}
