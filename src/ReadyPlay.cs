/*
 * Sends the START request for the saved galaxy id, waits for it to finish, and then changes to the
 * Play scene. A failed request still proceeds, unless NetworkUtility asks to quit on error.
 */
using UnityEngine;

public class ReadyPlay : GalaxyBaseScene {
	
	private enum ePhase {
		WWW_START,
		WWW_START_WAIT,
		READY_PLAY,
		END,
		MAX,
	}
	
	ePhase		m_Phase;

	/**********************************************************
	** 初期化.
	**********************************************************/
	protected override void Init() {
		m_Phase = ePhase.WWW_START;
	}
	
	/**********************************************************
	** 更新.
	**********************************************************/
	protected override void UpdatePlay() {
		switch ( m_Phase ) {
		case ePhase.WWW_START:
			string		stage	= PlayerData.GetInstance().Get( PlayerData.Key.GALAXY_ID ).ToString();
			MonoSingleton< NetworkUtility >.instance.WwwRequest( NetworkUtility.eStub.START, new string[]{ stage } );
			m_Phase	= ePhase.WWW_START_WAIT;
			break;
		case ePhase.WWW_START_WAIT:
			// While the request is running, or after the quit-on-error handler has run, the phase
			// stays here and is checked again on the next frame.
			if ( MonoSingleton< NetworkUtility >.instance.IsEnd() == true ) {
				if ( MonoSingleton< NetworkUtility >.instance.IsSuccess() == true ) {
					m_Phase	= ePhase.READY_PLAY;
				} else {
					if ( MonoSingleton< NetworkUtility >.instance.IsQuitOnError() == true ) {
						MonoSingleton< NetworkUtility >.instance.ExcuteOnError();
					} else {
						m_Phase	= ePhase.READY_PLAY;
					}
				}
			}
			break;
		case ePhase.READY_PLAY:
			StartChangeScene( "Play" );
			// END has no case, so UpdatePlay does nothing more after the scene change has been
			// requested.
			m_Phase	= ePhase.END;
			break;
		}
	}
}
