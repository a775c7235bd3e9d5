/// <summary>
/// AmoAdManager
/// </summary>
public class AmoAdManager : UnityEngine.MonoBehaviour, IAdManagerEvent {

	#region Member

	/// <summary>
	/// Each ad is tracked by its slot id string: the id a slot is registered with in Init is the
	/// one later passed to Show, Hide and the interstitial calls.
	/// </summary>
	private static string m_header_iOS_Sid = "YOUR_AMOAD_HEADER_IOS_SID";
	private static string m_header_Android_Sid = "YOUR_AMOAD_HEADER_ANDROID_SID";

	private static string m_footer_iOS_Sid = "YOUR_AMOAD_FOOTER_IOS_SID";
	private static string m_footer_Android_Sid = "YOUR_AMOAD_FOOTER_ANDROID_SID";

	private static string m_interstitial_iOS_Sid = "YOUR_AMOAD_INTERSTITIAL_IOS_SID";
	private static string m_interstitial_Android_Sid = "YOUR_AMOAD_INTERSTITIAL_ANDROID_SID";

	/// <summary>
	/// Panel image that SetInterstitialPanel attaches to the interstitial slot.
	/// </summary>
	private static string PANEL_IMAGE_NAME = "amoad_panel.png";

	#endregion

	#region IADManagerEvent

	/// <summary>
	/// Registers the header, footer and interstitial slots in that order; Show and Hide identify
	/// slots only by the ids registered here.
	/// </summary>
	public void Init() {

		InitHeader();
		InitFooter();
		InitInterstitial();

	}

	public void InitHeader() {
		// Header slot: a 320x50 banner centred horizontally at the top, with responsive adjust
		// mode and no rotate or click transitions in either set of platform options.
		AMoAdUnityPlugin.Register(m_header_Android_Sid
			, AMoAdUnityPlugin.BannerSize.B320x50
			, AMoAdUnityPlugin.HorizontalAlign.Center
			, AMoAdUnityPlugin.VerticalAlign.Top
			, AMoAdUnityPlugin.AdjustMode.Responsive
			, AMoAdUnityPlugin.RotateTransition.None
			, AMoAdUnityPlugin.ClickTransition.None
			, "initialImage.png"
			, 0
			, 0
			, AMoAdUnityPlugin.AndroidRotateTransition.None
			, AMoAdUnityPlugin.AndroidClickTransition.None);
		UnityEngine.Debug.Log("InitHeader Android");
	}

	public void InitFooter() {
		// Identical to InitHeader apart from the footer id and the bottom vertical alignment.
		AMoAdUnityPlugin.Register(m_footer_Android_Sid
			, AMoAdUnityPlugin.BannerSize.B320x50
			, AMoAdUnityPlugin.HorizontalAlign.Center
			, AMoAdUnityPlugin.VerticalAlign.Bottom
			, AMoAdUnityPlugin.AdjustMode.Responsive
			, AMoAdUnityPlugin.RotateTransition.None
			, AMoAdUnityPlugin.ClickTransition.None
			, "initialImage.png"
			, 0
			, 0
			, AMoAdUnityPlugin.AndroidRotateTransition.None
			, AMoAdUnityPlugin.AndroidClickTransition.None);
		UnityEngine.Debug.Log("InitFooter Android");
	}

	public void InitInterstitial() {
		// The slot is registered before its panel image is set, so SetInterstitialPanel refers to
		// a slot that already exists.
		AMoAdUnityPlugin.RegisterInterstitialAd(m_interstitial_Android_Sid);
		AMoAdUnityPlugin.SetInterstitialPanel(m_interstitial_Android_Sid, PANEL_IMAGE_NAME);
		UnityEngine.Debug.Log("Init Interstitial Android");
	}

	public void ShowHeaderAd() {
		AMoAdUnityPlugin.Show(m_header_Android_Sid);
		UnityEngine.Debug.Log("Show HeaderAd Android");
	}

	public void HideHeaderAd() {
		AMoAdUnityPlugin.Hide(m_header_Android_Sid);
		UnityEngine.Debug.Log("Hide HeaderAd Android");
	}

	public void ShowFooterAd() {
		AMoAdUnityPlugin.Show(m_footer_Android_Sid);
		UnityEngine.Debug.Log("Show Footer Android");
	}

	public void HideFooterAd() {
		AMoAdUnityPlugin.Hide(m_footer_Android_Sid);
		UnityEngine.Debug.Log("Hide Footer Android");
	}

	public void ShowInterstitial() {
		AMoAdUnityPlugin.ShowInterstitialAd(m_interstitial_Android_Sid);
		UnityEngine.Debug.Log("Show Interstitial Android");
	}

	/// <summary>
	/// Closes the interstitial through the plugin, so Hide has an effect here, unlike the empty
	/// HideInterstitial in AdmobManager.
	/// </summary>
	public void HideInterstitial() {
		AMoAdUnityPlugin.CloseInterstitialAd(m_interstitial_Android_Sid);
		UnityEngine.Debug.Log("Hide Interstitial Android");
	}

	#endregion
}
