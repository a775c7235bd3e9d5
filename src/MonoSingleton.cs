using UnityEngine;

/// <summary>
/// Base of the managers that exist once. instance finds the component already in the scene (e.g. on
/// the persistent GlobalScriptMan) or, if there is none, creates it on a new GameObject named
/// "Temp Instance of " + the type name (Continue and Result look that name up). Init runs once, when
/// the instance is first obtained, because subclasses declare their own Awake.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T m_Instance = null;

	public static T instance
	{
		get
		{
			// A destroyed instance compares equal to null, so it is looked up or created again.
			if( m_Instance == null ){
				m_Instance = (T)FindObjectOfType( typeof(T) );
				if( m_Instance == null ){
					m_Instance = new GameObject( "Temp Instance of " + typeof(T).ToString() ).AddComponent<T>();
				}
				m_Instance.Init();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// Set-up of the subclass; runs once per instance, from the instance getter.
	/// </summary>
	public virtual void Init()
	{
	}
}
