/*
 * Shows a mark at scale 0.2 for 2 s, then shrinks it 8% per frame and destroys it about 9 frames
 * later.
 */
using UnityEngine;

/// <summary>
/// ボス登場前の警告マーク
/// </summary>
public class CautionMark : MonoBehaviour
{


	void Update()
	{
		transform.localScale = new Vector3( scale, scale, scale );
		
		timer += Time.deltaTime;
		
		if( timer > 2.0f ){
			scale *= 0.92f;
			if( scale < 0.1f ){
				Destroy( gameObject );
			}
		}
	}
	
	private float timer;
	private float scale = 0.2f;
}
