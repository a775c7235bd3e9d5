/*
 * Destroys its object 4 s after it starts.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ダミーのコアのクラス
/// </summary>
public class Eff_DuumyCore : MonoBehaviour
{
	IEnumerator  Start()
	{
		yield return new WaitForSeconds(4.0f);

		Destroy(gameObject);
	}
}
