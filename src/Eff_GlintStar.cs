/*
 * Grows a star 1% per frame for 0.2 s, then shrinks it 20% per frame and destroys it after 0.5 s.
 */
using UnityEngine;

/// <summary>
/// 一瞬だけきらめく星のエフェクトのクラス
/// </summary>
public class Eff_GlintStar : MonoBehaviour
{
	private MeshRenderer m_MeshRender;
	private float time;
	private Vector3 scale;
	private Transform refTransform;

	/// <summary>
	/// Awake does not touch scale, so a call right after Instantiate sets the starting size;
	/// without that call scale stays zero.
	/// </summary>
	public void SetScale(Vector3 w_scale)
	{
		scale = w_scale;
	}
	
	void Awake()
	{
		refTransform = transform;
		m_MeshRender = gameObject.GetComponent<MeshRenderer>();
		time = 0.0f;
	}

	void Update()
	{
		time += Time.deltaTime;
		
		if(time < 0.2f)
		{
			scale *= 1.01f;
		}else{
			scale *= 0.8f;
		}
		
		refTransform.localScale = scale;
		if( time > 0.5f )
		{
			Destroy(gameObject);
		}
	}
}
