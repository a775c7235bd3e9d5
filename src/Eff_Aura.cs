/*
 * Gives an aura mesh a random width between 0.5 and 1 on x and z, an opaque white colour and a
 * random start angle. Each frame it spins the mesh about y by a fixed random step between -1 and 1
 * degree, and the mesh lives until Delete is called.
 */
using UnityEngine;

/// <summary>
/// オーラ
/// </summary>
public class Eff_Aura : MonoBehaviour
{
	private MeshRenderer m_MeshRender;
	private float time;
	private Vector3 scale;
	private float alpha;
	private Transform refTransform;
	private float angle;
	private float offset_y;
	private float w_scale;
	private float w_rot_speed;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		refTransform = transform;
		m_MeshRender = gameObject.GetComponent<MeshRenderer>();
		time = 0.0f;
		
		w_scale = Random.Range( 0.5f,1.0f );
		scale = new Vector3( w_scale, 1, w_scale );
		refTransform.localScale = scale;
		
		const float x = 1.0f;
		const float y = 1.0f;
		const float z = 1.0f;
		const float a = 1.0f;
		
		//4つの情報から、いらい情報を作る
		Color color = new Color( x,y,z,a );
		m_MeshRender.materials[0].color = color;
		
		alpha = 1.0f;
		
		angle = Random.Range( 0,360 );
		refTransform.rotation = Quaternion.Euler( 0,angle,0 );
		
		offset_y = 0;
		
		w_rot_speed = Random.Range( -1.0f, 1.0f );

	}
	
	public void Delete()
	{
		Destroy(gameObject);
	}

	void Update()
	{
		time += Time.deltaTime;
		
		// The step is applied per frame, not per second, so the spin speed follows the frame rate.
		angle += w_rot_speed;
		Mathf.Clamp( angle, 0, 360 );
		refTransform.rotation = Quaternion.Euler( 0,angle,0 );
	}
}
