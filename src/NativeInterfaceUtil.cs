/*
 * Bridges to native Android code: Awake keeps this object across scenes, fetches the current
 * activity and creates the native object, which OpenElreLinApp later calls with a scheme string
 * and that activity, so Awake must have run before any button uses it.
 */
using UnityEngine;

public class NativeInterfaceUtil : MonoBehaviour
{

	private AndroidJavaClass m_UnityPlayer;
	private AndroidJavaObject m_NativeObject;
	private AndroidJavaObject m_CurrentActivity;


	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		//呼び出し
		m_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		m_CurrentActivity = m_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		m_NativeObject = new AndroidJavaObject("jp.co.lanvivia.rmc.DialogRMC");

		AndroidJavaObject ElreLin = new AndroidJavaObject ("jp.co.lanvivia.rmc.ElreLinActivity");
		// Registers this object's name and a callback method name with a static Java call; keep
		// the string in step with OpenAppFromURLScheme's name.
		ElreLin.CallStatic ("setUnityCallBackAtLaunchAppByURLScheme", gameObject.name, "OpenAppFromURLScheme");
	}

	private void OpenAppFromURLScheme(string rhost)
	{
	}

	/// <summary>
	/// Opens the elrelin app.
	/// </summary>
	public void OpenElreLinApp(){
		Debug.Log ("OpenElreLinApp");
		m_NativeObject.Call("openElreLinApp", "samplebrowser://sample_rmc", m_CurrentActivity);
	}
}
