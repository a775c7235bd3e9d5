using UnityEngine;

/// <summary>
/// 広告管理
/// Lives on the GameObject "AdManager" (LanguageManager finds it there; Instance creates it when no
/// scene holds one) and is kept across scenes. Init picks the ad network: the editor logs only
/// (UnityEditorAdManager), a Japanese setting on the device uses AMoAd (AmoAdManager), any other
/// AdMob (AdmobManager); every call is handed on to the chosen one. After HideForever (ads bought
/// off) no banner or interstitial is shown again.
/// </summary>
public class AdManager : MonoBehaviour {
	static AdManager m_Instance;

	IAdManagerEvent m_AdEvent;

	bool m_HideForever;

	/// <summary>
	/// 広告を二度と表示しない: bought off in this run (HideForever) or an earlier one (PlayerData.AD_DELETE)
	/// </summary>
	public bool isHideForever { get { return m_HideForever || PlayerData.GetInstance().Get( PlayerData.AD_DELETE ) != 0; } }

	public static AdManager Instance {
		get {
			if( m_Instance == null ) {
				GameObject obj = GameObject.Find( "AdManager" );
				if( obj == null ) {
					obj = new GameObject( "AdManager" );
				}
				m_Instance = obj.GetComponent<AdManager>();
				if( m_Instance == null ) {
					m_Instance = obj.AddComponent<AdManager>();
				}
			}
			return m_Instance;
		}
	}

	void Awake() {
		m_Instance = this;
		DontDestroyOnLoad( gameObject );
	}

	/// <summary>
	/// 初期化: picks the ad network from the platform and LanguageManager's flag, then shows the
	/// banners unless ads are off. LanguageManager calls it again when the native language answer comes.
	/// </summary>
	public void Init() {
		LanguageManager language = (LanguageManager)FindObjectOfType( typeof( LanguageManager ) );
		bool japanese = ( language != null ) && language.m_isJapanese;

		if( Application.isEditor ) {
			m_AdEvent = GetAdEvent<UnityEditorAdManager>();
		} else if( japanese ) {
			m_AdEvent = GetAdEvent<AmoAdManager>();
		} else {
			m_AdEvent = GetAdEvent<AdmobManager>();
		}
		Debug.Log( "** AdManager Init: " + m_AdEvent.GetType().Name );

		m_AdEvent.Init();
		if( !isHideForever ) {
			m_AdEvent.ShowHeaderAd();
			m_AdEvent.ShowFooterAd();
		}
	}

	/// <summary>
	/// 広告を永久に隠す (after the ad-off purchase)
	/// </summary>
	public void HideForever() {
		m_HideForever = true;
		IAdManagerEvent ad = GetInitAdEvent();
		ad.HideHeaderAd();
		ad.HideFooterAd();
		ad.HideInterstitial();
	}

	/// <summary>
	/// リザルト画面のインタースティシャル広告
	/// </summary>
	public void ShowResultDialog() {
		if( isHideForever ) {
			return;
		}
		GetInitAdEvent().ShowInterstitial();
	}

	/// <summary>
	/// The chosen ad network; chooses and initialises one first if Init has not run yet.
	/// </summary>
	IAdManagerEvent GetInitAdEvent() {
		if( m_AdEvent == null ) {
			Init();
		}
		return m_AdEvent;
	}

	T GetAdEvent<T>() where T : MonoBehaviour, IAdManagerEvent {
		T ad = gameObject.GetComponent<T>();
		if( ad == null ) {
			ad = gameObject.AddComponent<T>();
		}
		return ad;
	}
}
