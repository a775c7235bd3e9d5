using UnityEngine;

/// <summary>
/// チュートリアルシーン
/// </summary>
public class Tutorial : GalaxyBaseScene
{
	//プレハブで作成するオブジェクト用.
	private GameObject Interface_Obj;

	//追加したコンポーネントの情報を退避させる変数.
	private ngui_tutorial script;					//ngui_tutorial情報

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Init()
	{
		// フェードをかけるための処理
		Fade.RequestFadeInBlack();

		// Find returns null if the scene has no "Interface" object, and the next line would then
		// throw.
		Interface_Obj = GameObject.Find("Interface");
		
		//スクリプト.
		Interface_Obj.AddComponent<ngui_tutorial>();
		// The component is fetched by type name right after being added, so this finds the
		// instance just created.
		script = (ngui_tutorial)Interface_Obj.GetComponent("ngui_tutorial");
		
		//Prefabにコリジョン用コンポーネントを仕込む.
		StartCoroutine(script.Init_Data());
		
		AdBannerObserver.Show();
		AdBannerObserver.Enable();
	}

	/// <summary>
	/// 演算処理
	/// </summary>
	protected override void UpdatePlay()
	{
		//update.
		script.update ();
		
		//uiyを出し終わったら.
		if(true == script.exit_result()){
			//se鳴らす.
			MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
			
			//前画面に戻る.
			Application.LoadLevel("title");
		}
	}

	/// <summary>
	/// ＧＵＩ表示
	/// </summary>
	protected override void DrawGUI()
	{
	}
}

// ----------------------------------------- [ End of File ] ---------------------------------------------------- //
