/*
 * Per-platform posting cooldown check. CanPostNextMessage reads the last post time saved in
 * PlayerPrefs for the chosen platform and compares it with TimeCtrl's game time. A stored 0, which
 * is also what GetInt returns for a missing key, counts as no post yet and allows posting.
 * Otherwise posting is allowed only once more than m_PostLimitSec seconds have passed. The values
 * are only read here, so whatever saves them must use the same keys and the same time base.
 */
using UnityEngine;

public class SNSManager {

    //SNSの種類 
    public enum SelectPlatform {
        Facebook,
        Twitter,
        Line
    };
    private SelectPlatform selectPlatform;
    
    //投稿回数制限
    //1時間置きにしてる。
    int m_Hour = 1;//1時間
    /// <summary>
    /// Converts hours to seconds, e.g. m_Hour 1 gives 3600, which m_PostLimitSec returns unchanged.
    /// </summary>
    private int m_ConvertHourToSec {get {return 3600 * m_Hour;}}
    private int m_PostLimitSec { get { return m_ConvertHourToSec;} }

	void Start () {
	
	}

    //投稿をしてから1時間たってるか。
    public bool CanPostNextMessage(SelectPlatform selectPlatform){

        int postLastTimeTwitterSec = PlayerPrefs.GetInt("PostTwitterTimeSec");
        int postLastTimeLineSec = PlayerPrefs.GetInt("PostLineTimeSec");
        int postLastTimeFBSec = PlayerPrefs.GetInt("PostFBTimeSec");
        // Every stored time is subtracted from this value, so both must come from the same clock.
        int _nowSec = MonoSingleton<TimeCtrl>.instance.GetGameTime()  ;
        int diff_sec_time = 0 ;

        switch (selectPlatform) {
	        case SelectPlatform.Twitter:
            diff_sec_time = _nowSec - postLastTimeTwitterSec  ;
		        if( postLastTimeTwitterSec == 0 ){
			        Debug.Log( "<color=blue>Not Post Twitter </color> " );
			        return true;
		        }else{
			        Debug.Log( "<color=yellow>Get post_time_twitter </color> " + postLastTimeTwitterSec );
		        }
		        break;
	        case SelectPlatform.Line:
            diff_sec_time = _nowSec - postLastTimeLineSec  ;
		        if( postLastTimeLineSec == 0 ){
			        Debug.Log( "<color=blue>Not Post LINE </color> " );
			        return true;
		        }else{
			        Debug.Log( "<color=yellow>Get post_time_line </color> " + postLastTimeLineSec );
		        }
		        break;
	        case SelectPlatform.Facebook:
            diff_sec_time = _nowSec - postLastTimeFBSec  ;
		        if( postLastTimeFBSec == 0 ){
			        Debug.Log( "<color=blue>Not Post FB </color> " );
			        return true;
		        }else{
			        Debug.Log( "<color=yellow>Get post_time_facebook </color> " + postLastTimeFBSec );
			
		        }
		        break;
        }

        //デバッグメッセージ
        Debug.Log( "<color=yellow>_nowSec</color> " + _nowSec);
        Debug.Log( "<color=green>DataTime.Now </color>" + System.DateTime.Now );
        Debug.Log( "<color=yellow>** diff_sec_time ** </color>" + diff_sec_time );
        Debug.Log( "<color=yellow>** PostLimitSec ** </color>"+ m_PostLimitSec );

        //投稿回数チェック
        if (diff_sec_time > m_PostLimitSec) {
            Debug.Log("<color=red>** Can post Next Message **</color>");
            return true;
        }
        else {
            Debug.Log("<color=red>** Can not post Next Message **</color>");
            return false;
        }
    }
}
