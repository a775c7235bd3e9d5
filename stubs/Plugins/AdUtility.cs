// Stand-in for the maker's native ad utility library (namespace jp.co.lanvivia.ggg.ad), only what
// src/ngui_credit.cs calls: the screen's scale against the 640-pixel-wide layout the screens are made for.
using UnityEngine;

namespace jp.co.lanvivia.ggg.ad {
	public static class AdUtilityScript {
		public static float GetScreenScale() {
			return Screen.width / 640f;
		}
	}
}
