/*
 * A singleton that starts the Resume sequence when the app is paused. It keeps m_ResumeFlag true
 * until the sequence reaches END. Callers must run UpdateResume each frame while IsResume is true.
 */
using UnityEngine;

public class ResumeMan : MonoSingleton<ResumeMan>
{
	private bool m_ResumeFlag;
	private Resume m_Resume;

	public override void Init()
	{
		m_Resume	= new Resume();
	}

	public void ReadyResume()
	{
		m_ResumeFlag		= true;
		m_Resume.Init();
	}

	public bool IsResume()
	{
		return m_ResumeFlag;
	}

	public void UpdateResume()
	{
		if( m_Resume.IsEnd() ){
			m_ResumeFlag	= false;
		} else {
			m_Resume.Update();
		}
	}

	public void OffResume()
	{
		m_ResumeFlag = false;
	}

	void OnApplicationPause( bool flag )
	{
		if( !flag ){
			return;
		}
		if( !m_ResumeFlag ){
			m_ResumeFlag	= true;
			m_Resume.Init();
		}
	}
}
