/*
 * Destroys the parent object once this child's world z drops below zero, checking once per second,
 * so removal can lag the crossing by up to a second.
 */
using UnityEngine;
using System.Collections;

public class Deletter : MonoBehaviour {
	Transform refTransform;
	GameObject colonyObject;
	
	// Use this for initialization
	void Start () {
		refTransform = transform;
		colonyObject = refTransform.parent.gameObject;
		StartCoroutine("UpdateDelete");
	}
	
	/**
	 * Zが0になったら消す
	 */
	IEnumerator UpdateDelete() {
		while(true){
			if(refTransform.position.z < 0.0f)
			{
				Destroy(colonyObject);
				break;
			}
			yield return new WaitForSeconds(1.0f);
		}
	}
}
