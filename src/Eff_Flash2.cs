/*
 * Fades like the other flash but more slowly: scale grows only 0.3% per frame from 1.5, and alpha
 * and red-green fall 7% per frame, tinting it toward blue.
 */
using UnityEngine;

public class Eff_Flash2 : MonoBehaviour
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
		scale = new Vector3( 1.5f, 1.5f, 1.5f );
		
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
		
		scale *= 1.003f;
		refTransform.localScale = scale;
		Color color = new Color( alpha, alpha, 1, alpha );
		m_MeshRender.materials[0].color = color;
		// From 1, alpha drops below 0.1 after 32 frames, and the object is destroyed at that
		// point.
		alpha *= 0.93f;
		
		if( alpha <0.1f ){
			Destroy(gameObject);
		}
	}
}
