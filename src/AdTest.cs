/*
 * Draws four immediate-mode GUI buttons every OnGUI pass; each click logs a line and forwards to
 * the matching static AdBannerObserver call, and INIT passes empty IDs with zero refresh.
 */
using UnityEngine;

public class AdTest : MonoBehaviour
{
	void OnGUI ()
	{
		if (GUI.Button (new Rect (0, 0, 200, 100), "SHOW_BANNER")) {
			Debug.Log ("CALL ShowBanner");
			AdBannerObserver.Show ();
		}
		if (GUI.Button (new Rect (0, 200, 200, 100), "HIDE_BANNER")) {
			Debug.Log ("CALL HideBanner");
			AdBannerObserver.Hide ();
		}
		if (GUI.Button (new Rect (0, 400, 200, 100), "SHOW_WALL")) {
			Debug.Log ("CALL ShowWAll");
			AdBannerObserver.Show_AdWall_Imobile ();
		}

		//init bannner ads
		if (GUI.Button (new Rect (400, 400, 200, 100), "INIT")) {
			Debug.Log ("CALL INIT");
			AdBannerObserver.Initialize (string.Empty, string.Empty, 0);
		}
	}
}
