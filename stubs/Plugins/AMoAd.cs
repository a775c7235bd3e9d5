// Stand-in for the AMoAd ad network's Unity plug-in (AMoAdUnityPlugin), global namespace, only what
// src/AmoAdManager.cs calls. It shows no ad: every call is logged.
using UnityEngine;

/// <summary>
/// Each call only writes a line to Unity's log and shows no ad; Register logs just the id, size and
/// alignments and ignores its other arguments.
/// </summary>
public static class AMoAdUnityPlugin {
	public enum BannerSize { B320x50 }
	public enum HorizontalAlign { Center }
	public enum VerticalAlign { Top, Bottom }
	public enum AdjustMode { Responsive }
	public enum RotateTransition { None }
	public enum ClickTransition { None }
	public enum AndroidRotateTransition { None }
	public enum AndroidClickTransition { None }

	public static void Register( string sid, BannerSize bannerSize, HorizontalAlign horizontalAlign,
		VerticalAlign verticalAlign, AdjustMode adjustMode, RotateTransition rotateTransition,
		ClickTransition clickTransition, string imageName, int x, int y,
		AndroidRotateTransition androidRotateTransition, AndroidClickTransition androidClickTransition ) {
		Debug.Log( "AMoAdUnityPlugin.Register " + sid + " " + bannerSize + " " + horizontalAlign + " " + verticalAlign );
	}

	public static void RegisterInterstitialAd( string sid ) {
		Debug.Log( "AMoAdUnityPlugin.RegisterInterstitialAd " + sid );
	}

	public static void SetInterstitialPanel( string sid, string imageName ) {
		Debug.Log( "AMoAdUnityPlugin.SetInterstitialPanel " + sid + " " + imageName );
	}

	public static void Show( string sid ) {
		Debug.Log( "AMoAdUnityPlugin.Show " + sid );
	}

	public static void Hide( string sid ) {
		Debug.Log( "AMoAdUnityPlugin.Hide " + sid );
	}

	public static void ShowInterstitialAd( string sid ) {
		Debug.Log( "AMoAdUnityPlugin.ShowInterstitialAd " + sid );
	}

	public static void CloseInterstitialAd( string sid ) {
		Debug.Log( "AMoAdUnityPlugin.CloseInterstitialAd " + sid );
	}
}
