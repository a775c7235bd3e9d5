/*
 * Expands a ring from scale 3, by 10% per frame during the first second and 0.4% after, while its
 * alpha and red-green fall 4% per frame.
 */
using UnityEngine;

public class Eff_FlashRing : MonoBehaviour
{
	private MeshRenderer m_MeshRender;
	private float time;
	private Vector3 scale;
	private float alpha;
	private Transform refTransform;

	void Start()
	{
		refTransform = transform;
		m_MeshRender = gameObject.GetComponent<MeshRenderer>();
		time = 0.0f;
		scale = new Vector3( 3.0f, 3.0f, 3.0f );
		
		const float x = 1.0f;
		const float y = 1.0f;
		const float z = 1.0f;
		const float a = 1.0f;
		
		//4つの情報から、いらい情報を作る
		Color color = new Color( x,y,z,a );
		m_MeshRender.materials[0].color = color;
		
		alpha = 1.0f;
	}

	void Update()
	{
		time += Time.deltaTime;
		
		if( time < 1.0f ){
			scale *= 1.1f;
		}else{
			scale *= 1.004f;
		}
		refTransform.localScale = scale;
		
		Color color = new Color( alpha, alpha, 1, alpha );
		m_MeshRender.materials[0].color = color;
		// Alpha passes below 0.1 after 57 frames, so at 60 frames per second the ring is gone
		// before the slower growth begins.
		alpha *= 0.96f;
		
		if( alpha <0.1f ){
			Destroy(gameObject);
		}
	}
}
