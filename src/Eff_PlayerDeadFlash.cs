/*
 * Expanding flash that starts at 1.5 scale, keeps blue at full while red, green and alpha fade,
 * and destroys itself once faded.
 */
using UnityEngine;

public class Eff_PlayerDeadFlash : MonoBehaviour {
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
		this.scale		= new Vector3( 1.5f, 1.5f, 1.5f );
		
		Color col = new Color( 1, 1, 1, 1 );
		m_MeshRender.materials[0].color = col;
		alpha = 1.0f;
	}
	
	// Update is called once per frame
	void Update () {
		time	+= Time.deltaTime;
		
		this.scale	*= 1.03f;
		refTransform.localScale	= this.scale;
		
		Color col = new Color( alpha, alpha, 1, alpha );
		m_MeshRender.materials[0].color = col;
		// Decay is per frame, so alpha crosses below 0.1 on the 22nd Update (0.9^22 ≈ 0.098).
		alpha	*= 0.9f;
		
		if( alpha < 0.1f ){
			Destroy(gameObject);
		}
	}
}
