/*
 * Wraps an LWF player that loads a fixed swf in Awake; Play and Stop are only forwarded after
 * SwfLoad has loaded another swf and set m_LoadFlag.
 */
using UnityEngine;
using LWF;

public class GameSwf : LWFPlayer
{
	private bool m_LoadFlag;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		m_LoadFlag = false;
		string[] swfs = new string[] { "swf/sanshin/sanshin",  "swf/sanshin/"};
		
		Load(swfs[0],swfs[1], string.Empty, 0.0f, 1.0f, 0, 0, null, true, false, null, null, null, null, null, null);
	}

	/// <summary>
	/// Swf Load function.
	/// </summary>
	public void SwfLoad(string swf,string texturePath)
	{
		Load(swf,texturePath, string.Empty, 0.0f, 1.0f, 0, 0, null, true, false, null, null, null, null, null, null);
		m_LoadFlag = true;
	}

	public void SwfPlay()
	{
		if (m_LoadFlag) {
			Play ();
		}
	}

	public void SwfStop()
	{
		if (m_LoadFlag) {
			Stop ();
		}
	}

}
