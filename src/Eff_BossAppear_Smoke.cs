/*
 * Pins the smoke at (0, 2, 24) every frame, wherever it was spawned, and destroys it after 3 s.
 */
using UnityEngine;

/// <summary>
/// ボス登場時の煙のクラス
/// </summary>
public class Eff_BossAppear_Smoke : MonoBehaviour
{
	private GameObject core_obj;
	private float time;
	private Transform refTransform;
	
	void Start () 
	{
		core_obj = GameObject.Find( "center_core_C" );
		refTransform = transform;
		time = 3.0f;
	}
	
	void Update()
	{
		refTransform.position = new Vector3( 0 , 2 , 24);
			
		time -= Time.deltaTime;
		if( time < 0 ){
			Destroy(gameObject);
		}
	}
}
