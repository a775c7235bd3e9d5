/*
 * Short hit flash with a random yaw that grows from a small random size. It then fades, keeps
 * growing and drifts along +z, and destroys itself once 0.2 seconds have passed.
 */
using UnityEngine;

public class Eff_HitDamage : MonoBehaviour {

	const float	BASE_SCALE = 0.5f;
	
	float				time;
	float				w_scale;
	float				alpha;
	Transform			refTransform;
	MeshRenderer		m_MeshRender;

	// Use this for initialization
	void Start () {
		time		= 0.0f;
		refTransform= transform;
		
		float angle = Random.Range(0,360);
		
		refTransform.localScale	= new Vector3( BASE_SCALE, 1.0f, BASE_SCALE );
		refTransform.rotation	= Quaternion.Euler( 0, angle, 0);
		
		m_MeshRender = this.gameObject.GetComponent<MeshRenderer>();
		alpha = 1.0f;
		
		// The first Update applies this random width rather than BASE_SCALE, because both branches
		// overwrite localScale from w_scale.
		w_scale = Random.Range( 0.05f, 0.2f );
	}

	public void SetPos( Vector3 pos ){
	}
	
	// Update is called once per frame
	void Update () {
		time	+= Time.deltaTime;
		
		// Rates are per frame, not per second. For the first 0.05 s the width rises 10% a frame.
		// After that it rises 15% a frame while alpha drops to 75% and the object moves 0.1 on z
		// each frame. The color is written before alpha decays, so the first fading frame is still
		// opaque.
		if( time < 0.05f ){
			w_scale *= 1.1f;
			refTransform.localScale	= new Vector3( w_scale, 1.0f, w_scale );
		}else{
			w_scale *= 1.15f;

			Color col = new Color( 1, 1, 1, alpha );
			m_MeshRender.materials[0].color = col;
			
			alpha *= 0.75f;
			
			Vector3 pos	= refTransform.position;
			pos.z	+= 0.1f;
			refTransform.position	= pos;
			
			refTransform.localScale	= new Vector3( w_scale, 1.0f, w_scale );
		}
		
		if( time > 0.2f){
			GameObject.Destroy(gameObject);
			return;
		}
	}
	

}
