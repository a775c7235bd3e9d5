/*
 * Spark that shoots out along the angle given to SetParam, slowing, stretching and darkening every
 * frame until it removes itself.
 */
using UnityEngine;

public class Eff_HitDamage2 : MonoBehaviour {
	const		float	SCALE_MAX		= 0.75f;
	Transform	refTransform;
	MeshRenderer m_MeshRender;
	
	Vector3		m_vec;
	float		m_alpha;
	float		m_scale_w;

	/// <summary>
	/// Awake runs during Instantiate, so the renderer and starting values are ready when the
	/// spawner calls SetParam straight after.
	/// </summary>
	void Awake(){
		 refTransform = transform;
		
		Color col = new Color( 1, 1, 1, 1 );
		m_MeshRender = this.gameObject.GetComponent<MeshRenderer>();
		m_MeshRender.materials[0].color = col;
		m_alpha = 1.0f;
		
		m_scale_w	= 1.0f;
	}
	
	public void SetParam( Vector3 pos, float angle ){
		refTransform.position = pos;
		float a = Random.Range(0.2f, 1.0f);
		// The angle is in radians, since it goes through Rad2Deg below. Speed is a random 0.2 to 1
		// units per frame along x/z, and the sprite is laid flat and turned to match the
		// direction.
		m_vec.x = MyMath.t_Sin(angle) * a;
		m_vec.z = MyMath.t_Cos(angle) * a;
		m_vec.y = 0.0f;

		angle *= -1.0f;
		float angle2 = angle * Mathf.Rad2Deg;
		refTransform.rotation = Quaternion.Euler(90,0,angle2);
		
		refTransform.position = pos;
	}
	
	void Update(){
		refTransform.position += m_vec;
		m_vec *= 0.92f;
		
		Color col = new Color( m_alpha, m_alpha, m_alpha, m_alpha );
		m_MeshRender.materials[0].color = col;

		Vector3 scale = new Vector3( SCALE_MAX, m_scale_w, 0 );
		refTransform.localScale	= scale;
		
		m_scale_w	*= 1.1f;
		m_alpha	*= 0.7f;

		// Alpha is applied before being cut by 0.7, so the object is destroyed during its seventh
		// Update, when alpha falls to about 0.082.
		if( m_alpha < 0.1f )
		{
			GameObject.Destroy( gameObject );
		}

	}
}
