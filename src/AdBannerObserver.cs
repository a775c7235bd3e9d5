/*
 * Keeps one static advertising flag shared by every caller and gates the ad calls on it.
 * setAdvertisingFlg copies the flag into the public m_Adflag and, when it is cleared, hides the
 * banner and calls HideForever on AdManager.Instance. Show and Show_AdWall_Imobile return at once
 * while the flag is false.
 */
using UnityEngine;

public class AdBannerObserver : MonoBehaviour {

	static int bannerAdViewId;
	static int interstitialAdViewId;
	
	private static string PUBLISHER_ID       = "YOUR_PUBLISHER_ID";
	private static string BANNER_SOPT_ID     = "YOUR_BANNER_SPOT_ID";
	private static string INTERSTITIAL_SOPT_ID = "YOUR_INTERSTITIAL_SPOT_ID";
	private static string MEDIA_ID     = "YOUR_MEDIA_ID";
	private static bool adflg = true;
	public static bool m_Adflag = true;

	// Use this for initialization
	void Start () {
	}


	public static void Initialize(string publisherId, string testDeviceId, float refresh)
	{
	}

	public static void Show_AdWall_Imobile(){
		if (!adflg ) return;	//has buy add unit
	}

	public static void Show()
	{
		if (!adflg) return;		//has buy add unit
	}

	public static void Hide()
	{
		Debug.Log ("**** Hide ***");
	}

	/// <summary>
	/// adflg is written before Hide and HideForever run, so any Show call made after this already
	/// sees the cleared flag.
	/// </summary>
	public static void setAdvertisingFlg(bool flg) {
		adflg = flg;
		m_Adflag = adflg;
		Debug.Log ("** setAdvertisingFlg " + flg);
		if (!flg) {
			//広告を削除する
			Hide ();
			AdManager .Instance.HideForever () ;
			Debug.Log ("**** AdManager.Instance.HideForever");
		} else {
			Debug.Log ("** setAdvertisingFlg " + flg);
		}
	}
	public static void Disable()
	{
		Hide ();
	}

	public static void Enable()
	{
	}

	/**
	 * 最上部広告のマスク処理
	 **/
	public static void Hide_TopAd ()
	{
	}

	/**
	 * 最下部例外広告のマスク
	 **/
	public static void Set_IconAd_MaskFlg (bool flg)
	{
	}
	
	public static void Set_IconAd_BottomMaskFlg (bool flg)
	{
	}

	/// <summary>
	/// Quitting runs the same Hide path as Disable.
	/// </summary>
	void OnApplicationQuit() {
		Hide();
	}
}
