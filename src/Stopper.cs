/*
 * Polls once per second for this object's world z to drop below zero, then stops the parent's
 * BackGround scrolling and destroys itself, so it acts only once.
 */
using UnityEngine;
using System.Collections;

public class Stopper : MonoBehaviour {
	BackGround backGroundScript;
	Transform refTransform;

	void Start () {
		refTransform = transform;
		backGroundScript = (BackGround)refTransform.parent.gameObject.GetComponent("BackGround");
		StartCoroutine("UpdateStop");
	}

	// Z軸を通過したらストップスクリプトを命令
	IEnumerator UpdateStop() {
		
		while(true)
		{
			if(refTransform.position.z < 0.0f)
			{
				backGroundScript.Stop();
				Destroy(gameObject);
				break;
			}
			yield return new WaitForSeconds(1.0f);
		}
	}
}
