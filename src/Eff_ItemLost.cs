/*
 * Expanding flash that keeps red at full while green, blue and alpha fade, destroying itself once
 * faded.
 */
using UnityEngine;

public class Eff_ItemLost : MonoBehaviour {
	private	MeshRenderer	m_MeshRender;
	private	float			time;
	private	Vector3			scale;
	private float			alpha;
	private	Transform		refTransform;
	// Use this for initialization
	void Start () {
		refTransform	= transform;
		m_MeshRender = this.gameObject.GetComponent<MeshRenderer>();
		time			= 0.0f;
		this.scale		= new Vector3( 1, 1, 1 );

		Color col = new Color( 1, 1, 1, 1 );
		m_MeshRender.materials[0].color = col;
		alpha = 1.0f;
	}
	
	// Update is called once per frame
	void Update () {
		time	+= Time.deltaTime;
		
		this.scale	*= 1.03f;
		refTransform.localScale	= this.scale;

		Color col = new Color( 1, alpha, alpha, alpha );
		m_MeshRender.materials[0].color = col;
		// Alpha falls 10% a frame regardless of frame time. Starting at 1, it first drops below
		// 0.05 on the 29th Update (0.9^29 ≈ 0.047), while the scale grows 3% a frame.
		alpha	*= 0.9f;
		
		if( alpha < 0.05f ){
			Destroy(gameObject);
		}
	}
}
