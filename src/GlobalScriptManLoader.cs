/*
 * Makes sure one GlobalScriptMan object exists when a scene starts. It looks it up by name, and if
 * it finds none it loads the prefab from Resources, instantiates it and renames it. The loader
 * then destroys its own component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GlobalScriptManLoader : MonoBehaviour
{
	public const string GLOBAL_SCRIPT_MAN_NAME 	= "GlobalScriptMan";
	public const string GLOBAL_SCRIPT_MAN_PREFAB 	= "Prefab/Other/GlobalScriptMan";

	void Awake()
	{
		//GlobalScriptManがシーンに存在しているかチェック
		GameObject golbalScriptManObj = null;
		golbalScriptManObj = GameObject.Find(GLOBAL_SCRIPT_MAN_NAME);
		
		GameObject golbalScriptObj = null;
		// GameObject.Find matches the exact name, so an instance that still has the suffix
		// Instantiate adds is looked up separately.
		golbalScriptObj = GameObject.Find("GlobalScriptMan(Clone)");

		if( golbalScriptManObj == null && golbalScriptObj == null)
		{
			//存在していない場合
			//Resources からGlobalScriptManを探す
			GameObject golbalManPrefab = ( GameObject )Resources.Load( GLOBAL_SCRIPT_MAN_PREFAB, typeof( GameObject ) );
			
			//見つかったらゲームオブジェクトとして作成
			GameObject golbalMan = ( GameObject )Instantiate( golbalManPrefab );

			//名前を変える(Clone)がついてしまうので
			golbalMan.name = GLOBAL_SCRIPT_MAN_NAME;
		}

		//このAwakeを行うオブジェクトは消しておく
		Destroy( this );
	}
}
