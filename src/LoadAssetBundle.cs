/*
 * Loading scene that runs its own phase machine inside BaseScene's PLAY state. LOAD initialises
 * Stg2AbMan, opens a submit dialog with its button hidden, and starts Stg2AbMan.Load as a
 * coroutine. LOAD_WAIT then polls each frame and shows a per-data progress message until loading
 * ends. At that point it moves to LOAD_FAIL on failure, to ALREADY_READ when the loop counter is
 * under 10, or else to LOAD_SUCCESS; the success and failure phases wait for the dialog to end
 * before changing scene. STANDBY has no case, so the machine idles once a transition is requested.
 */
using UnityEngine;

public class LoadAssetBundle : GalaxyBaseScene
{
    enum ePhase {
        INIT,
        LOAD,
        LOAD_WAIT,
        LOAD_SUCCESS,
        LOAD_FAIL,
        STANDBY,
        ALREADY_READ,
        MAX
    }

    /// <summary>
    /// Set to LOAD by Init; each phase method moves it forward.
    /// </summary>
    ePhase m_Phase;
    
    /// <summary>
    /// Incremented once per LOAD_WAIT frame while loading is still running.
    /// </summary>
    int m_ProgressCount;

    protected override void Init()
    {
        m_Phase = ePhase.LOAD;
        Fade.RequestFadeInBlack();
        Ngui_Lib.init_uifont();
    }
    
    protected override void UpdatePlay()
    {
        switch( m_Phase ){
        case ePhase.LOAD:
            phaseLoad();
            break;
        case ePhase.LOAD_WAIT:
            phaseLoadWait();
            break;
        case ePhase.LOAD_SUCCESS:
            phaseLoadSuccess();
            break;
        case ePhase.LOAD_FAIL:
            phaseLoadFail();
            break;
        case ePhase.ALREADY_READ:
            // Closes the dialog and moves to STANDBY in the same frame, so the title change is
            // requested only once.
            MonoSingleton<Stg2DialogMan>.instance.Kill( );
            MonoSingleton<Stg2DialogMan>.instance.IsEnd();
            m_Phase = ePhase.STANDBY;
            StartChangeScene("title");
            break;
        }
    }

    void phaseLoad()
    {
        MonoSingleton<Stg2AbMan>.instance.Init();

        //*****************************************************
        //ローカルにデータがなかったら
        //ダウンロード中というダイアログを表示する
        //*****************************************************

        //アセットバンドルをダウンロード中ダイアログを表示
        if( PlayerData.flg_LanguageJapanese )
        {
            MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog("データダウンロード中", 30f);
        }
        else
        {
            //English
            MonoSingleton<Stg2DialogMan>.instance.ShowSubmitDialog("Downloading\u3000data", 30f);
        }

        // Parts, user operation and the button are all hidden or blocked during the download;
        // LOAD_WAIT turns them back on when loading ends.
        MonoSingleton<Stg2DialogMan>.instance.DispParts(false);
        MonoSingleton<Stg2DialogMan>.instance.SetOperate(false);
        MonoSingleton<Stg2DialogMan>.instance.DispButton(false);

        //ロードを呼び出す。
        StartCoroutine(MonoSingleton<Stg2AbMan>.instance.Load());

        // Moving to LOAD_WAIT right away keeps Init and Load from being started again on the next
        // frame.
        m_Phase = ePhase.LOAD_WAIT;
    }
    
    void phaseLoadWait()
    {
        //終わったか？
        if( ! MonoSingleton<Stg2AbMan>.instance.IsLoadWait() )
        {
            //足りないデータがある場合とってくる > で判定
            MonoSingleton<Stg2DialogMan>.instance.SetOperate(true);

            // エラー検証
            if( MonoSingleton<Stg2AbMan>.instance.IsLoadFailed() ){
                // On failure, the parts, the failure message and the button are shown, and
                // phaseLoadFail waits for the dialog to be closed.
                MonoSingleton<Stg2DialogMan>.instance.DispParts(true);
                Debug.Log("IsLoadFailed");
                m_Phase = ePhase.LOAD_FAIL;
                MonoSingleton<Stg2DialogMan>.instance.SetMessage(Stg2DialogMan.MES_ASSET_BUNDLE_LOAD_FAIL);
                MonoSingleton<Stg2DialogMan>.instance.DispButton(true);
            }else{
                Debug.Log("getLoopCounter " + AssetBundleManager.getLoopCounter());

                // A loop counter below 10 is handled as data already present: no completion dialog
                // is shown, and the next frame goes straight toward the title.
                if( AssetBundleManager.getLoopCounter() < 10 )//既にロード済み
                {
                    m_Phase = ePhase.ALREADY_READ;                
                }
                else
                {

                    // The completion message and button stay up until phaseLoadSuccess sees the
                    // dialog end.
                    m_Phase = ePhase.LOAD_SUCCESS;
                    if( PlayerData.flg_LanguageJapanese )
                    {
                        MonoSingleton<Stg2DialogMan>.instance.SetMessage(Stg2DialogMan.MES_ASSET_BUNDLE_LOAD_SUCCESS);
                    }else{
                        MonoSingleton<Stg2DialogMan>.instance.SetMessage("Download\u3000Complete");
                    }
                    MonoSingleton<Stg2DialogMan>.instance.DispButton(true);
                }
            }
        }
        else
        {
            //プログレスバー
            if( AssetBundleManager.getLoopCounter() > 10 )
            {
                // During loading, the parts are shown only after the loop counter passes 10.
                MonoSingleton<Stg2DialogMan>.instance.DispParts(true);
            }else{
                MonoSingleton<Stg2DialogMan>.instance.DispParts(false);
            }

            float _progress = AssetBundleManager.getProgress();
            m_ProgressCount++;
            
            string message;
            if( PlayerData.flg_LanguageJapanese )
            {
                // GetProgress_DataCnt picks the line: 0, 1 and 2 name sound, image and boss data,
                // and any other value shows the startup preparation message.
                switch(MonoSingleton<Stg2AbMan>.instance.GetProgress_DataCnt())
                {
                case 0:
                    message = "サウンドデータのダウンロード中\n";
                    break;
                case 1:
                    message = "画像データのダウンロード中\n";
                    break;
                case 2:
                    message = "ボスデータのダウンロード中\n";
                    break;
                default:
                    message = "起動準備中\n";
                    break;
                }
            }else{//English
                switch(MonoSingleton<Stg2AbMan>.instance.GetProgress_DataCnt())
                {
                case 0:
                    message = "Downloading\u3000Sound Data \n";
                    break;
                case 1:
                    message = "Downloading\u3000Image Data．\n";
                    break;
                case 2:
                    message = "Downloading\u3000Boss Data \n";
                    break;
                default:
                    message = "Executing\u3000Game \n";
                    break;
                }
            }

            // The 0 to 1 progress becomes a truncated whole percent, e.g. 0.456 gives 45, which D3
            // formats as 045%, while 1.0 gives 100%.
            int progressPer=(int)(_progress * 100);
            string progressNum = string.Format("{0,0:D3}%", progressPer);
            message += progressNum;

            MonoSingleton<Stg2DialogMan>.instance.SetMessage(message);
        }
    }

    void phaseLoadSuccess()
    {
        // Waits for the dialog to end, then moves to STANDBY so the title change is started once.
        if( MonoSingleton<Stg2DialogMan>.instance.IsEnd() ){
            m_Phase = ePhase.STANDBY;
            StartChangeScene("title");
        }
    }

    void phaseLoadFail()
    {
        Debug.Log("load_asset_bunlde_fail");

        if( MonoSingleton<Stg2DialogMan>.instance.IsEnd() ){
            // Both branches start the change to the logo scene; the quit-on-error branch first
            // runs NetworkUtility.ExcuteOnError.
            if( MonoSingleton<NetworkUtility>.instance.IsQuitOnError() ) {

                MonoSingleton<NetworkUtility>.instance.ExcuteOnError();
                Debug.Log("**network error**");
                StartChangeScene("logo");
            }else{
                m_Phase = ePhase.LOAD_SUCCESS;
                Debug.Log("**network load success**");
                StartChangeScene("logo");
            }
        }

    }
}
