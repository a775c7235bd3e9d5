/*
 * Keeps a seconds-based game clock made from a base time plus whole seconds since startup, and
 * recovers a play count of at most 5, one per 600 elapsed units. The base is server time when
 * available. setTime runs once, crediting the time passed since the value saved in user slot 4;
 * resetTime restarts the measured interval. Update refreshes workTime every frame, and quitting
 * saves it back to slot 4.
 */
using UnityEngine;
using System;

public class TimeCtrl : MonoSingleton<TimeCtrl> {
    /// <summary>
    /// Used both as seconds per minute and minutes per hour, so ten minutes (600) recover one play.
    /// </summary>
    public  const int       ONE_DAY_PROGRESS = 60;
    public  const long      TIME_LIMIT = 756864000;
    public  const long      INTEGER_LIMIT = 2147483647; //int.MaxValue;
	
	private bool start_flg;
	private long startTime;
	private long workTime;
	private long progress_time;
    private float progress_start_time;
    private bool flg_Setting =  false;

    private DateTime   ServerTime;
    private DateTime   RecordTime;

    void Awake()
    {
		DontDestroyOnLoad(gameObject);
        // Fallback base time until setTime replaces it with the server time.
        ServerTime = DateTime.Now;
        progress_start_time = Time.realtimeSinceStartup;
    }

	private	long ConvertTime(DateTime w_time)
	{
		// Counts a year as 12 * 365 days and every month as 31 days, so values are ordered, but
		// a month shorter than 31 days adds the missing days to a time across its end.
		int year = w_time.Year % 2000;
		return year	* ONE_DAY_PROGRESS* ONE_DAY_PROGRESS *24*12*365
			   + w_time.Month	* ONE_DAY_PROGRESS* ONE_DAY_PROGRESS *24*31
			   + w_time.Day	* ONE_DAY_PROGRESS* ONE_DAY_PROGRESS *24
			   + w_time.Hour * ONE_DAY_PROGRESS* ONE_DAY_PROGRESS
			   + w_time.Minute * ONE_DAY_PROGRESS
			   + w_time.Second;
	}

	/// <summary>
	/// Splits an encoded value back into fields joined by " / ": 3723 gives "0 / 0 / 0 / 1 / 2 /
	/// 3".
	/// </summary>
	private	string ConvertStringTime(long w_time)
	{
		string	time = string.Empty;
		long	check_time = w_time;

		long	change_time = w_time / (365 * ONE_DAY_PROGRESS * ONE_DAY_PROGRESS * 12 * 24);
		time    += change_time.ToString() + " / ";
		w_time  %= (365 * ONE_DAY_PROGRESS * ONE_DAY_PROGRESS * 12 * 24);

		change_time = w_time / (ONE_DAY_PROGRESS * ONE_DAY_PROGRESS * 31 * 24);
		time    += change_time.ToString() + " / ";
		w_time  %= (ONE_DAY_PROGRESS * ONE_DAY_PROGRESS * 31 * 24);

		change_time = w_time / (ONE_DAY_PROGRESS * ONE_DAY_PROGRESS * 24);
		time    += change_time.ToString() + " / ";
		w_time  %= (ONE_DAY_PROGRESS * ONE_DAY_PROGRESS * 24);

		change_time = w_time / (ONE_DAY_PROGRESS * ONE_DAY_PROGRESS);
		time    += change_time.ToString() + " / ";
		w_time  %= (ONE_DAY_PROGRESS * ONE_DAY_PROGRESS);

		change_time = w_time / (ONE_DAY_PROGRESS);
		time    += change_time.ToString() + " / ";
		w_time  %= (ONE_DAY_PROGRESS);

		time    += w_time.ToString();

		return	time;
	}
	
	public void resetTime()
	{
        // Setting start and work to the same moment makes Difference return 0 from here on.
        DateTime now = ServerTime;
        now = now.AddSeconds((int)Time.realtimeSinceStartup);

        startTime = ConvertTime(now);
        workTime = ConvertTime(now);
	}

	public void setTime()
	{
		// Only the first call does anything; later calls return at once.
		if(flg_Setting)		return;
		flg_Setting	=	true;

		//現在時刻を取得
		long	w_nowTime = ConvertTime (DateTime.Now);
        if (MonoSingleton<WwwInitData>.instance != null)
        {
            string ServerTime = MonoSingleton<WwwInitData>.instance.Get_ServerTime();
            DateTime dt = DateTime.Parse(ServerTime);
            w_nowTime = ConvertTime(dt);
            this.ServerTime = dt;
        }

		//記録場所
		string wk_time	= PlayerData.GetInstance().GetUser(4);
		long	w_time = 0;

		// An unreadable saved value counts as now, so no time is credited.
		if( !long.TryParse( wk_time,out w_time ) ){
			w_time = ConvertTime (DateTime.Now);
		}

		//時間操作防止
		if( w_nowTime < w_time ){
			// The clamp keeps the elapsed time non-negative.
			w_time = w_nowTime;
		}

		//移行した時間
		int	time = (int)(w_nowTime - w_time);
		
		//現在の残数データをロード
		int	gameCount = PlayerData.GetInstance().Get(46);
		//加算分足す
		gameCount	+= (time / ONE_DAY_PROGRESS / 10);
		// Example: 1799 elapsed units add 2, capped at 5. The leftover 599 is dropped because
		// resetTime restarts the interval.
		if(gameCount > 5){
			gameCount = 5;
		}
		//残数データをセット
		PlayerData.GetInstance().Set(46,gameCount);

		// Saving now means the next launch credits only time after this point.
		PlayerData.GetInstance().SetUser(4, w_nowTime.ToString());

		resetTime();
	}

	//アプリケーション終了時に記録
	void OnApplicationQuit()
	{
		// workTime at quit becomes the base for the next launch's setTime.
		PlayerData.GetInstance().SetUser(4, workTime.ToString());
        GameManager.Save();
	}
	
	//読み直す
	void updateTime()
	{
        // workTime ends as ConvertTime of ServerTime advanced by whole seconds since startup;
        // progress_time keeps those seconds for Difference.
        progress_time = (long)Time.realtimeSinceStartup;
        workTime = ConvertTime(ServerTime) + progress_time;

        DateTime now = ServerTime;
        now = now.AddSeconds((int)Time.realtimeSinceStartup);
        workTime = ConvertTime(now);
	}

    //時間の計算
    int Difference()
    {
        long Minus = 0;
        //開始時間のほうが大きい(その場しのぎ処理)
        long Difference = (workTime - startTime);
        // A negative or oversized interval restarts both marks and yields 0, so callers never see
        // a negative value.
        if (Difference < 0)
        {
            Minus = ConvertTime (ServerTime) + progress_time;
            startTime = Minus;
            workTime = Minus;
            Difference = 0;
        }

        //不明：表示不可能レベル?
        if (Difference > INTEGER_LIMIT)
        {
            Minus = ConvertTime (ServerTime) + progress_time;
            startTime = Minus;
            workTime = Minus;
            Difference = 0;
        }

        return (int)Difference;
    }

    //リアルタイム回復
	public int Check_RealTime_GameCount()
	{
		PlayerData	pdat	=	PlayerData.GetInstance();
		
		int	gameCount = pdat.Get(46);
		int	difference	=	0;
		
		// A count of exactly 5 returns 0 with no time measured.
		if(gameCount  == 5)
        {
			return 0;
        }

        //計算
        difference = Difference();
        int set_difference = difference / (ONE_DAY_PROGRESS * 10);
		//10分以上経過していた場合
        if (set_difference != 0)
        {
            //差を入れる
            gameCount += set_difference;
            if (gameCount > 5)
            {
                gameCount = 5;
            }
            pdat.Set(46, gameCount);
            resetTime();
        }

        //回復までの時間を返す
        int RecoverTime = (int)(difference % (ONE_DAY_PROGRESS * 10));
        return (ONE_DAY_PROGRESS * 10 - RecoverTime);
	}

    //経過時間を算出する
    public int Difference_MinSec()
    {
        PlayerData pdat = PlayerData.GetInstance();

        //現在の残数データをロード
        int gameCount = pdat.Get(46);
        //残数最大なら更新なしエラー値を飛ばす
        if (gameCount >= 5) return (ONE_DAY_PROGRESS * 10);

        int difference = Difference();

        if (difference > 5999)
        {
            difference = 5999;
        }

        return ((int)difference);
    }
	
	void Update () {
		updateTime();
	}
	
	void Start () {

	}

    /* 戻り値内容(年月日時分秒)
     */ 
    public int GetGameTime()
    {
        return (int)workTime;
    }

    /* 渡された時間からの経過時間を返す
     */ 
    public int CalcGameTime(int w_time)
    {
        int calc_time = 0;

        int nowTime = (int)workTime;
        // Both values share ConvertTime's units: workTime 5000 and w_time 4400 give 600.
        calc_time = nowTime - w_time;

        Debug.Log("<color=yellow>GetPostTime: </color>" + w_time);
        Debug.Log("<color=yellow>NowTime: </color>" + nowTime);
        Debug.Log("<color=yellow>DiffTime: </color>" + calc_time);
        return calc_time;
    }
}
