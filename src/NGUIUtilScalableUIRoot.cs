/*
 * Sets the UIRoot's manual height from the screen aspect at Start and on each Update, also in edit
 * mode, raising it only on screens taller than the manualWidth by manualHeight shape (480 by 800
 * by default).
 */
using UnityEngine;

[ExecuteInEditMode]
public class NGUIUtilScalableUIRoot : MonoBehaviour {

	private UIRoot uiRoot_;

	public int manualWidth = 480;
	public int manualHeight = 800;
	
	void Awake() {
		uiRoot_ = GetComponent<UIRoot>();
	}
	
	// Use this for initialization
	void Start () {
		if(!uiRoot_ || manualWidth <= 0 || manualHeight <= 0) return;

		// 縦方向が基準より長い場合のみ高さを補正
		int curManualHeight = manualHeight;

		// E.g. a 720 by 1440 screen gives 1440*480 / (720*800) = 1.2, so the height becomes 960;
		// wider screens keep 800.
		float heightRatio =
			((float)(Screen.height * manualWidth)) /
			((float)(Screen.width * manualHeight));
		if (heightRatio > 1.0f) {
			curManualHeight = (int)(curManualHeight * heightRatio);
		}

		if(uiRoot_.automatic) uiRoot_.automatic = false;
		if(uiRoot_.manualHeight != curManualHeight)
			uiRoot_.manualHeight = curManualHeight;
	}
	
	// Update is called once per frame
	void Update () {
		if(!uiRoot_ || manualWidth <= 0 || manualHeight <= 0) return;

		// 縦方向が基準より長い場合のみ高さを補正
		int curManualHeight = manualHeight;
		
		float heightRatio =
			((float)(Screen.height * manualWidth)) /
				((float)(Screen.width * manualHeight));
		if (heightRatio > 1.0f) {
			curManualHeight = (int)(curManualHeight * heightRatio);
		}
		
		if(uiRoot_.automatic) uiRoot_.automatic = false;
		if(uiRoot_.manualHeight != curManualHeight)
			uiRoot_.manualHeight = curManualHeight;
	}
}
