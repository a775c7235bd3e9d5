using UnityEngine;

/// <summary>
/// Base for the native dialog; every Show overload forwards to the Java object built in the
/// constructor, so it only works on an Android player.
/// </summary>
public class AndroidDialog : NativeDialog
{

	private AndroidJavaClass m_UnityPlayer;
	private AndroidJavaObject m_NativeObject;

	/// アクティビティ
	private AndroidJavaObject m_CurrentActivity;

	/// <summary>
	/// Uses the native android.
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	public AndroidDialog(string gameObject) : base(gameObject)
	{
		//呼び出し
		m_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// The current activity is passed to the Java side so it can open dialogs on the running
		// Unity activity.
		m_CurrentActivity = m_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		m_NativeObject = new AndroidJavaObject("jp.co.lanvivia.rmc.DialogRMC");
		// The game object name is handed over so button presses can come back as Unity messages to
		// that object; renaming the object after this breaks the callback.
		m_NativeObject.Call("init", m_CurrentActivity,m_GameObjectName);
	}

	/// <summary>
	/// Show the specified str_title, str_message and str_button0.
	/// </summary>
	/// <param name="str_title">String_title.</param>
	/// <param name="str_message">String_message.</param>
	/// <param name="str_button0">String_button0.</param>
	public override void Show(string str_title, string str_message, string str_button0)
	{
		// Only a log marker; the one-button overload is told apart from the others by argument
		// count alone.
		Debug.Log("Show1");
		//Dialogの表示
		m_NativeObject.Call("show", str_title, str_message, str_button0);
	}

	/// <summary>
	/// Show the specified str_title, str_message, str_button0 and str_button1.
	/// </summary>
	/// <param name="str_title">String_title.</param>
	/// <param name="str_message">String_message.</param>
	/// <param name="str_button0">String_button0.</param>
	/// <param name="str_button1">String_button1.</param>
	public override void Show (string str_title, string str_message, string str_button0, string str_button1)
	{		
		// Two-button form, used for YES/NO and RETRY/CANCEL choices.
		Debug.Log("Show2");
		//Dialogの表示
		m_NativeObject.Call("show", str_title, str_message, str_button0, str_button1);
	}

	/// <summary>
	/// Show the specified str_title, str_message, str_button0, str_button1 and str_button2.
	/// </summary>
	/// <param name="str_title">String_title.</param>
	/// <param name="str_message">String_message.</param>
	/// <param name="str_button0">String_button0.</param>
	/// <param name="str_button1">String_button1.</param>
	/// <param name="str_button2">String_button2.</param>
	public override void Show(string str_title, string str_message, string str_button0, string str_button1, string str_button2)
	{
		// Three-button form; no caller in these files uses it.
		Debug.Log("Show3");
		//Dialogの表示
		m_NativeObject.Call("show", str_title, str_message, str_button0, str_button1, str_button2);
	}
}
