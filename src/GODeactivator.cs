/*
 * Every frame, for each name in nameList, deactivates the active scene object that GameObject.Find
 * returns; OnDisable re-enables the component.
 */
using System.Collections.Generic;

public class GODeactivator : UnityEngine.MonoBehaviour
{
	// 無効化させたいゲームオブジェクトの名前
	public List<string> nameList;
	
	void Update ()
	{
		//リスト内のゲームオブジェクトを無効にする
		foreach (string target in nameList) {
			if (UnityEngine.GameObject.Find(target) == null) {
				continue;
			}
			UnityEngine.GameObject.Find (target).SetActive (false);
		}
	}

	void OnDisable ()
	{
		enabled = true;
	}
}
