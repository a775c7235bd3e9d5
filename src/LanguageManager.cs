/// <summary>
/// LanguageManager
/// </summary>
public class LanguageManager : UnityEngine.MonoBehaviour {

	#region Proparty

	/// <summary>
	/// Set from the device system language in Awake, or from the native iOS callback, which can
	/// overwrite it.
	/// </summary>
	public bool m_isJapanese { get; private set; }

	#endregion

	#region Member

	private AdManager m_adManager;

	#endregion

	#region Method
	
	public void CheckIsJapaneseSettings() {

		if(UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.Japanese) {
			m_isJapanese = true;
			UnityEngine.Debug.Log("** IsJapanese:" + m_isJapanese);
		} else {
			m_isJapanese = false;
			UnityEngine.Debug.Log("** IsJapanese:" + m_isJapanese);
		}

		// Ads are initialised after each language decision, so a later
		// IsJapaneseSettingsIOSCallBack runs AdManager.Init a second time.
		m_adManager.Init();

	}

	#endregion

	#region MonoBehavior

	void Awake() 
	{

		// Requires a scene object named AdManager with an AdManager component, looked up before
		// CheckIsJapaneseSettings uses it.
		m_adManager = UnityEngine.GameObject.Find("AdManager").GetComponent<AdManager>();
		CheckIsJapaneseSettings();
	}

	// Use this for initialization
	void Start () {
		
	}

	#endregion

	#region Native インターフェース定義

	void IsJapaneseSettingsIOSCallBack( string boolMsg ) {

		// Only the exact string "yes" counts as Japanese; any other value, null included, sets
		// false.
		if(boolMsg == "yes") {
			m_isJapanese = true;
			UnityEngine.Debug.Log("** return from native IsJapanese:" + boolMsg);
		}else {
			m_isJapanese = false;
			UnityEngine.Debug.Log("** return from native IsJapanese:" + boolMsg);
		}

		m_adManager.Init();

	}

	#endregion

	#region iOS Pluginメソッド定義
	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void _IsJapanese();
	#endregion

}
