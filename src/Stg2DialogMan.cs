/*
 * Singleton that shows and controls one dialog window built from a prefab loaded in Awake. Message
 * texts are static fields that Awake replaces with English when the Japanese flag is off, so every
 * reader sees the chosen language after this object wakes. Showing a dialog destroys any previous
 * one; the other methods act on the current dialog_window component.
 */
using UnityEngine;

public class Stg2DialogMan : MonoSingleton<Stg2DialogMan> {

    
    public static string MES_BUY_SUCCESS			= "購入に成功しました";
    public static string MES_BUY_FAIL				= "購入に失敗しました";
    public static string MES_RESTORE_SUCCESS		= "リストアに成功しました";
    public static string MES_RESTORE_FAIL			= "リストアに失敗しました";
    public static string MES_NETWORK_ERROR			= "通信エラーです\nゲームを終了します";
    public static string MES_ASSET_BUNDLE_LOAD_FAIL	= "ゲームデータのダウンロード\n失敗しました";
    public static string MES_ASSET_BUNDLE_LOAD_SUCCESS	= "ゲームデータのダウンロード\n完了しました";
    public static string MES_ASSET_BUNDLE_IGNORE_LOAD_FAIL = "ゲームデータのダウンロード\n失敗しましたがデバッグのため続行します";

	private string	m_DecideMessage;
	private string	m_CancelMessage;
	private string	m_CloseMessage;
    //初期表示時間
	private float   m_Time;
    //ダイアログオブジェクトのプレハブ
	private GameObject	m_DlgWinPrefab;
    //ダイアログオブジェクト
	private GameObject	m_DlgWinObj;
    //ダイアログスクリプト
	private dialog_window m_DlgWinScr;

    void Awake()
    {
        if (!PlayerData.flg_LanguageJapanese)
        {
            MES_BUY_SUCCESS = "Succeeded　to　purchase";
            MES_BUY_FAIL = "Failed　to　purchase";
            MES_RESTORE_SUCCESS = "Succeeded　to　restore";
            MES_RESTORE_FAIL = "Failed　to　restore";
            MES_NETWORK_ERROR = "Network　Error\nFinish　the　game";

            MES_ASSET_BUNDLE_LOAD_FAIL = "Download　Failed";
            MES_ASSET_BUNDLE_LOAD_SUCCESS = "Download　Complete";
            MES_ASSET_BUNDLE_IGNORE_LOAD_FAIL = "Download　Failed \n continue　for　debugging ";
        }
		//dialogWinプレハブを読み込む
		m_DlgWinPrefab = (GameObject)Resources.Load("material/prefab/DialogWindow");
	}

	//submit付きのダイアログ表示
	public void ShowSubmitDialog(string message, float size = 30)
	{
		//念のためメッセージオブジェクト削除
		if (m_DlgWinObj != null)
		{
			Debug.Log("ダイアログが複数あります、古いのは削除します");
			Destroy(m_DlgWinObj);
		}
		GameObject inst_obj = (GameObject)Instantiate(m_DlgWinPrefab);
		// size scales the object on x and y and is also passed to the component.
		inst_obj.transform.localScale = new Vector3(size,size,1);
		
		dialog_window	inst_scr = (dialog_window)inst_obj.GetComponent("dialog_window");
		inst_scr.SetMessage(message);
		inst_scr.SetSize(size);
		m_DlgWinObj = inst_obj;
		m_DlgWinScr = inst_scr;
    }

	//表示中のメッセージを変える
	public void SetMessage(string message)
	{
		// A dialog must have been shown first, since m_DlgWinScr is used without a check.
		m_DlgWinScr.SetMessage(message);
    }

	//操作可不可
	public void SetOperate(bool on)
	{
		m_DlgWinScr.SetOperate(on);
    }

	//実行終了したか
	public bool IsEnd()
	{
		// Unity's null comparison is also true once the object has been destroyed, so this is true
		// before any dialog and again after the window object is gone.
		return( m_DlgWinObj == null );
    }

	public void Delete()
	{
	}

	//メッセージ削除アニメーション開始
	public void Kill()
	{
		if (m_DlgWinObj != null)
		{
			// Hands closing to the window component; IsEnd turns true only when the object itself
			// is destroyed.
			m_DlgWinScr.Kill();
		}
    }

	//パーツの表示切り替え
	public void DispParts(bool flg)
	{
		if (m_DlgWinObj != null)
		{
			m_DlgWinScr.DispParts(flg);
		}
    }

	//ボタンの表示切り替え
	public void DispButton(bool flg)
	{
		if (m_DlgWinObj != null)
		{
			m_DlgWinScr.Disp_ButtonParts(flg);
		}
    }
}
