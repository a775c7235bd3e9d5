/*
 * A state machine that advances one phase step per Update call while the app resumes. It requests
 * resume data, sends the prize and present commits only when there is something to commit, shows
 * any news in a dialog, runs a Gift sequence, then saves player data. Each network step sends one
 * request, then moves to a wait phase that polls NetworkUtility until it reports completion. Any
 * failure shows a network-error dialog and jumps to QUIT, which skips the remaining steps and the
 * save. Init resets to the first phase and resets the Gift, so the sequence can run again.
 */
using UnityEngine;

public class Resume
{
	public enum ePhase
	{
		WWW_RESUME = 0,
		WWW_RESUME_WAIT,

		WWW_PRIZE_COMMIT,
		WWW_PRIZE_COMMIT_WAIT,
		WWW_PRESENT_COMMIT,
		WWW_PRESENT_COMMIT_WAIT,
		WWW_RANKING,
		NEWS,
		NEWS_WAIT,

		GIFT,

		SAVE,

		QUIT,

		END,
		MAX,
	}
	private ePhase m_Phase;

	public Resume()
	{
		m_Phase		= ePhase.WWW_RESUME;
		m_Gift		= new Gift();
	}

	public void Init()
	{
		m_Phase		= ePhase.WWW_RESUME;
		m_Gift.Init();
	}

	public void Update()
	{
		// END, MAX and WWW_RANKING have no case, so Update does nothing once END is reached.
		switch( m_Phase ){
		case ePhase.WWW_RESUME:			phaseWwwResume();			break;
		case ePhase.WWW_RESUME_WAIT:	phaseWwwResumeWait();		break;
		case ePhase.WWW_PRIZE_COMMIT:	phaseWwwPrizeCommit();		break;
		case ePhase.WWW_PRIZE_COMMIT_WAIT:	phaseWwwPrizeCommitWait();	break;
		case ePhase.WWW_PRESENT_COMMIT:	phaseWwwPresentCommit();	break;
		case ePhase.WWW_PRESENT_COMMIT_WAIT:phaseWwwPresentCommitWait();break;
		case ePhase.NEWS:				phaseNews();				break;
		case ePhase.NEWS_WAIT:			phaseNewsWait();			break;


		case ePhase.GIFT:				phaseGift();				break;

		case ePhase.SAVE:				phaseSave();				break;
		case ePhase.QUIT:				phaseQuit();				break;
		}
	}

	//受取中
	private void phaseWwwResume()
	{
		// Returns each call until NetworkUtility reports its current request finished; only then
		// does it clear the old resume data and send RESUME.
		if( !MonoSingleton<NetworkUtility>.instance.IsEnd() ){
			return;
		}
		MonoSingleton<WwwResumeData>.instance.Clear();
		MonoSingleton<NetworkUtility>.instance.WwwRequest( NetworkUtility.eStub.RESUME );
		m_Phase	= ePhase.WWW_RESUME_WAIT;
	}

	//受取中待ち
	private void phaseWwwResumeWait()
	{
		if( MonoSingleton<NetworkUtility>.instance.IsEnd() )
		{
			if( MonoSingleton<NetworkUtility>.instance.IsSuccess() ){
				m_Phase = ePhase.WWW_PRIZE_COMMIT;
			} else {
				MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog( Stg2DialogMan.MES_NETWORK_ERROR, 30.0f );
				m_Phase	= ePhase.QUIT;
			}
		}
	}

	private void phaseWwwPrizeCommit()
	{
		// With zero prizes, both the commit request and its wait phase are skipped.
		if( MonoSingleton<WwwPrizeData>.instance.GetPrizeCount() == 0 ){
			m_Phase	= ePhase.WWW_PRESENT_COMMIT;
			return;
		}
		MonoSingleton<NetworkUtility>.instance.WwwRequest( NetworkUtility.eStub.PRIZE_RETURN );
		m_Phase	= ePhase.WWW_PRIZE_COMMIT_WAIT;
	}
	private void phaseWwwPrizeCommitWait()
	{
		if( MonoSingleton<NetworkUtility>.instance.IsEnd() )
		{
			if( MonoSingleton<NetworkUtility>.instance.IsSuccess() ){
				m_Phase	= ePhase.WWW_PRESENT_COMMIT;
			} else {
				MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog( Stg2DialogMan.MES_NETWORK_ERROR, 30.0f );
				m_Phase	= ePhase.QUIT;
			}
		}
	}

	private void phaseWwwPresentCommit()
	{
		if( MonoSingleton<WwwPrizeData>.instance.GetPresentCount() == 0 ){
			m_Phase = ePhase.NEWS;
			return;
		}
		MonoSingleton<NetworkUtility>.instance.WwwRequest( NetworkUtility.eStub.PRESENT_RETURN );
		m_Phase	= ePhase.WWW_PRESENT_COMMIT_WAIT;
	}
	private void phaseWwwPresentCommitWait()
	{
		if( MonoSingleton<NetworkUtility>.instance.IsEnd() )
		{
			if( MonoSingleton<NetworkUtility>.instance.IsSuccess() ){
				m_Phase	= ePhase.NEWS;
			} else {
				MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog( Stg2DialogMan.MES_NETWORK_ERROR, 30.0f );
				m_Phase	= ePhase.QUIT;
			}
		}
	}
	private void phaseNews()
	{
		string news = MonoSingleton<WwwResumeData>.instance.GetNews();
		// Null or empty news skips both the dialog and its wait phase.
		if( !string.IsNullOrEmpty( news ) ){
			MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog( news, 30.0f );
			m_Phase	= ePhase.NEWS_WAIT;
		} else {
			m_Phase = ePhase.GIFT;
		}
	}
	private void phaseNewsWait()
	{
		if( MonoSingleton<Stg2DialogMan>.instance.IsEnd() )
		{
			m_Phase	= ePhase.GIFT;
		}
	}

	private Gift				m_Gift;
	private void phaseGift()
	{
		// m_Gift.Update is called only while the gift sequence is unfinished; the phase moves to
		// SAVE on the first call that finds it ended.
		if( m_Gift.IsEnd() ){
			m_Phase = ePhase.SAVE;
		} else {
			m_Gift.Update();
		}
	}

	private void phaseSave()
	{
		PlayerData.GetInstance().Save();
		m_Phase	= ePhase.END;
	}
	private void phaseQuit()
	{
		// QUIT waits for the error dialog to close, then ends without saving.
		if( MonoSingleton<Stg2DialogMan>.instance.IsEnd() )
		{
			m_Phase	= ePhase.END;
		}
	}

	public bool IsEnd()
	{
		return ( m_Phase == ePhase.END );
	}
}
