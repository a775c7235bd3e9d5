/*
 * Slash hit mark with a random yaw that swells quickly for 0.1 s, then grows slowly while fading.
 * It is destroyed once 0.25 s have passed.
 */
using UnityEngine;

public class Eff_SlashHit : MonoBehaviour
{
	float				time;
	Vector3				scale;
	float				alpha;
	Transform			refTransform;
	MeshRenderer		m_MeshRender;
	// Use this for initialization
	void Start ()
	{
		time			= 0.0f;
		this.scale		= new Vector3( 1, 1, 1 );
		refTransform= transform;
		
		float angle = Random.Range(0,360);
		
		refTransform.rotation		= Quaternion.Euler( 0, angle, 0);
		refTransform.localScale		= scale;
		
		m_MeshRender = this.gameObject.GetComponent<MeshRenderer>();
		alpha = 1.0f;
	}
	
	public void SetPos( Vector3 pos ){
		Vector3 wk = pos;
		// The mark is placed 10 units further along z than the position passed in.
		wk.z += 10.0f;
		this.transform.position = wk;

		
			
	}
	
	// Update is called once per frame
	void Update ()
	{
		time	+= Time.deltaTime;
		
		// Rates are per frame: 6% growth at full opacity at first, then 1% growth with alpha cut
		// to 70% each frame.
		if( time < 0.1f ){
			this.scale	*= 1.06f;
		}else{
			this.scale	*= 1.01f;
			
			Color col = new Color( 1, 1, 1, alpha );
			m_MeshRender.materials[0].color = col;
			alpha	*= 0.7f;
		}


		refTransform.localScale	= this.scale;

		if( time > 0.25f )
		{
			GameObject.Destroy(gameObject);
			return;
		}
		
	}
}
