using UnityEngine;

/// <summary>
/// Shares a message through the LINE app, opened by its URL scheme.
/// </summary>
public static class LineManager {

	// LINEアプリのテキスト送信URL
	private const string LINE_MESSAGE_URL = "line://msg/text/";

	/// <summary>
	/// LINE can be reached only on a phone, where its URL scheme opens the app.
	/// </summary>
	public static bool IsAccessibly() {
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	/// <summary>
	/// Opens LINE with the message ready to send.
	/// </summary>
	public static void PostMessage( string message ) {
		Application.OpenURL( LINE_MESSAGE_URL + WWW.EscapeURL( message ) );
	}
}
