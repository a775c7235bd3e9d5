/*
 * Grows an orange explosion mesh from scale 0.01, fast for 0.2 s and slowly after that. From 0.25
 * s it turns white and fades, and it is destroyed after 0.5 s.
 */
using UnityEngine;

/// <summary>
/// 爆発
/// </summary>
public class Eff_Exp : MonoBehaviour
{
	private float time;
	public void SetPos(Vector3 pos)
	{
		gameObject.transform.position = pos;
	}
	
	private Vector3 scale;
	private float alpha;
	private Transform refTransform;
	private MeshRenderer m_MeshRender;

	void Start()
	{
		refTransform = transform;
		time = 0.0f;
		scale = new Vector3(0.01f, 0.01f, 0.01f);
		m_MeshRender = gameObject.GetComponent<MeshRenderer>();
		
		const float x = 1.0f;
		const float y = 0.65f;
		const float z = 0.0f;
		const float a = 1.0f;
		
		//4つの情報から、いらい情報を作る
		Color color = new Color( x, y, z, a );
		m_MeshRender.materials[0].color = color;
		
		alpha = 1.0f;

	}
	
	void Update()
	{
		time += Time.deltaTime;
		if(time < 0.2f)
		{
			// Grows 40% per frame: at 60 frames per second that is about 12 frames, taking 0.01 to
			// roughly 0.5.
			scale *= 1.4f;
		}else{
			scale *= 1.02f;
		}
		
		
		if( time > 0.25f )
		{
			Color color = new Color( 1, 1, 1, alpha );
			m_MeshRender.materials[0].color = color;
			alpha *= 0.8f;
		}
		refTransform.localScale = scale;
		if( time > 0.5f )
		{
			Destroy(gameObject);
		}
	}
}
