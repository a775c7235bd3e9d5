/// <summary>
/// UnityEditorAdManager
/// </summary>
public class UnityEditorAdManager : UnityEngine.MonoBehaviour, IAdManagerEvent {

	/// <summary>
	/// Init.
	/// </summary>
	public void Init() {

		// Implements IAdManagerEvent through log output only; each method prints its own green
		// line in the Unity console using rich-text color tags.
		UnityEngine.Debug.Log("<color=green>** Admanager Init **</color>");
		
	}
	
	
	/// <summary>
	/// Inits the header.
	/// </summary>
	public void InitHeader() {
		
		UnityEngine.Debug.Log("<color=green>** Admanager InitHeader **</color>");
		
	}

	public void InitFooter() {
		
		UnityEngine.Debug.Log("<color=green>** Admanager InitFooter **</color>");
		
	}
	
	
	public void ShowHeaderAd() {
		
		UnityEngine.Debug.Log("<color=green>** Admanager ShowHeaderAd **</color>");
		
	}
	
	public void HideHeaderAd() {
		
		UnityEngine.Debug.Log("<color=green>** Admanager HideHeaderAd **</color>");
		
	}
	
	public void ShowFooterAd() {
		
		UnityEngine.Debug.Log("<color=green>** Admanager ShowFooterAd **</color>");
		
	}
	
	public void HideFooterAd() {
		
		UnityEngine.Debug.Log("<color=green>** Admanager HideFooterAd **</color>");
		
	}
	

	/// <summary>
	/// No ad is shown; the log line is the only effect, so the order of ad calls can be followed in
	/// the console.
	/// </summary>
	public void ShowInterstitial() {
		
		UnityEngine.Debug.Log("<color=green>** Admanager ShowInterstitial **</color>");

	}

	/// <summary>
	/// Ends the set of logging-only methods; Hide calls have no effect here either.
	/// </summary>
	public void HideInterstitial() {
		
		UnityEngine.Debug.Log("<color=green>** Admanager HideInterstitial **</color>");
		
	}

}
