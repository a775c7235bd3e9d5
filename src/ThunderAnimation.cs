/*
 * Makes a material flicker by moving its main texture's vertical offset to a random value every
 * 0.025 seconds. Awake first sets the texture scale to the object's x and z scale.
 */
using UnityEngine;

public class ThunderAnimation : MonoBehaviour
{
	const float WAIT_TIME = 0.025f;
	
	Material refMaterial;
	float offset;
	float time;
	
	float ratio = 1;
	
	void Awake()
	{
		refMaterial = GetComponent<Renderer>().material;
		refMaterial.SetTextureOffset( "_MainTex", new Vector2( 0, offset ) );
		refMaterial.SetTextureScale( "_MainTex", 
			new Vector2( transform.localScale.x, transform.localScale.z*ratio ) );
	}
	
	void Update()
	{
		time -= Time.deltaTime;
		if( time > 0 ) {
			return;
		}
		
		offset = Random.Range( 0f, 1f );
		Vector2 v = new Vector2( 0, offset );
		refMaterial.SetTextureOffset( "_MainTex", v );
		time = WAIT_TIME;
	}
}
