using UnityEngine;

/// <summary>
/// Platform-neutral dialog interface; subclasses display the dialog, and the answer comes back
/// through Unity messages to the named object.
/// </summary>
public abstract class NativeDialog
{
	/// <summary>
	/// The name of the m_ game object.
	/// </summary>
	public string m_GameObjectName = string.Empty;
	
	/// <summary>
	/// The dialog response.
	/// </summary>
	int dialogResponse = -1;
	
	/// <summary>
	/// Gets or sets the m_ dialog response.
	/// </summary>
	public int m_DialogResponse{
		// Plain pass-through with no checks; any int can be stored.
		get{ 
			return dialogResponse;
		}
		set {
			dialogResponse = value;
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="NativeDialog"/> class.
	/// </summary>
	/// <param name="gameObjectName">Game object name.</param>
	protected NativeDialog(string gameObjectName)
	{
		// Stored before any Show call, so subclasses can send it to native code in their own
		// constructors.
		m_GameObjectName = gameObjectName;
	}

	/// <summary>
	/// Show the specified str_title, str_message and str_button0.
	/// </summary>
	/// <param name="str_title">String_title.</param>
	/// <param name="str_message">String_message.</param>
	/// <param name="str_button0">String_button0.</param>
	public abstract void Show(string str_title, string str_message, string str_button0);
	
	/// <summary>
	/// Show the specified str_title, str_message, str_button0 and str_button1.
	/// </summary>
	/// <param name="str_title">String_title.</param>
	/// <param name="str_message">String_message.</param>
	/// <param name="str_button0">String_button0.</param>
	/// <param name="str_button1">String_button1.</param>
	public abstract void Show (string str_title, string str_message, string str_button0, string str_button1);

	/// <summary>
	/// Show the specified str_title, str_message, str_button0, str_button1 and str_button2.
	/// </summary>
	/// <param name="str_title">String_title.</param>
	/// <param name="str_message">String_message.</param>
	/// <param name="str_button0">String_button0.</param>
	/// <param name="str_button1">String_button1.</param>
	/// <param name="str_button2">String_button2.</param>
	public abstract void Show (string str_title, string str_message, string str_button0, string str_button1, string str_button2);
}
