/*
 * Keeps the GlobalScriptMan object alive across scene loads by marking its game object persistent
 * on Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GlobalScriptMan : MonoSingleton<GlobalScriptMan>
{
	private int m_FrameFreq = 30;


	// Use this for initialization
	void Awake ()
	{
		// シーンを遷移してもオブジェクトを破棄しない
		DontDestroyOnLoad( this.gameObject );
	}

}
