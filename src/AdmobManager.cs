/// <summary>
/// AdmobManager
/// </summary>
public class AdmobManager : UnityEngine.MonoBehaviour, IAdManagerEvent {

	#region Member
	/// <summary>
	/// The three ad unit ids go to the native side together, in header, footer, interstitial order,
	/// through the setAdId call in InitAndroid.
	/// </summary>
	private static readonly string HeaderBanner = "YOUR_ADMOB_HEADER_BANNER_ID";
	private static readonly string FooterBanner = "YOUR_ADMOB_FOOTER_BANNER_ID";
	private static readonly string Interstitial = "YOUR_ADMOB_INTERSTITIAL_ID";
	#endregion

	#region IADManagerEvent
	//Initialize
	public void Init() {

		// InitiOS has an empty body, so only InitAndroid does any work here.
		InitiOS();
		InitAndroid();

	}

	//iOSの初期化
	public void InitiOS() {
	}

	//Androidの初期化
	public void InitAndroid() {

		// Looks up UnityPlayer and its currentActivity; initAd needs that activity further down.
		_unityPlayer = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
		UnityEngine.Debug.Log("Init UNITY_ANDROID1");
		m_Activity     = _unityPlayer.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
		UnityEngine.Debug.Log("Init UNITY_ANDROID2");
		// Every Show and Hide method calls static methods on m_NativeClass, so InitAndroid
		// (through Init) has to run before any of them.
		m_NativeClass  = new UnityEngine.AndroidJavaClass("jp.co.lanvivia.ad.android.admob.AdMobBannerAd");
		UnityEngine.Debug.Log("Init UNITY_ANDROID3");

		/* Admobコード */
		m_NativeClass.CallStatic("setAdId",HeaderBanner,FooterBanner,Interstitial);
		UnityEngine.Debug.Log("Init UNITY_ANDROID5");
		// setAdId runs first, so the ids are already in place when initAd receives the activity.
		m_NativeClass.CallStatic("initAd",m_Activity);
		UnityEngine.Debug.Log("Init UNITY_ANDROID6");
	}

	//Show
	public void ShowHeaderAd() {

		/* Admobネイティブコード */
		m_NativeClass.CallStatic("showTopBanner");

	}

	/// <summary>
	/// Like the other Show and Hide methods, this calls a Java static method by its name, so a
	/// misspelled name only fails at run time.
	/// </summary>
	public void ShowFooterAd() {

		/* Admobネイティブコード */
		m_NativeClass.CallStatic("showBottomBanner");

	}

	//Hide
	public void HideHeaderAd() {

		/* Admobネイティブコード */
		m_NativeClass.CallStatic("hideTopBanner");

	}

	public void HideFooterAd() {

		/* Admobネイティブコード */
		m_NativeClass.CallStatic("hideBottomBanner");

	}

	//Interstitial
	public void ShowInterstitial() {

		/* Admobネイティブコード */
		m_NativeClass.CallStatic("showInterstitialAd");

	}

	//ヘッダー広告の真初期化
	public void InitHeader() {

		//現在はInitで一緒に実行しているので、空処理。

	}

	//フッター広告の真初期化
	public void InitFooter() {

		//現在はInitで一緒に実行しているので、空処理。

	}

	//インタースティシャル広告を隠す
	public void HideInterstitial() {

		//admobには存在するが現在は使っていないようなので空処理。

	}
	#endregion

	#region iOS Pluginメソッド定義
	/// <summary>
	/// iOS native entry points; "__Internal" means they are linked into the app binary rather than
	/// loaded from a separate library.
	/// </summary>
	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void _InitAd();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void _ShowTopBanner();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void _ShowBottomBanner();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void _HideTopBanner();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void _HideBottomBanner();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void _ShowInterstitialAd();
	#endregion

	#region Android Pluginメソッド定義
	/// <summary>
	/// These handles are static, so the values InitAndroid sets are shared by every AdmobManager
	/// instance.
	/// </summary>
	private static UnityEngine.AndroidJavaClass _unityPlayer;
	private static UnityEngine.AndroidJavaObject m_Activity;
	private static UnityEngine.AndroidJavaClass m_NativeClass;
	#endregion
}
