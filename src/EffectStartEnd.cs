/*
 * Switches a legacy ParticleEmitter's emission on at start seconds and off at end seconds, counted
 * from the first Update.
 */
using UnityEngine;

public class EffectStartEnd : MonoBehaviour {
	
	public		float		start;
	public		float		end;
	
	float					time;
	ParticleEmitter			refParticleEimmter;
	int						state;
	
	void Awake()
	{
		refParticleEimmter	= GetComponent<ParticleEmitter>();
		refParticleEimmter.emit	= false;
	}
	
	void Update()
	{
		time	+= Time.deltaTime;
		// Each state is passed through once. If end is not later than start, emission stops on the
		// frame after it begins, and state 2 does nothing.
		if( state == 0 ){
			if( time >= start ){
				refParticleEimmter.emit	= true;
				state++;
			}
		}else if( state == 1 ){
			if( time >= end ){
				refParticleEimmter.emit	= false;
				state++;
			}
		}
	}
}
