/*
 * Shows the continue dialog after a 2 s wait. Init freezes the game by setting the time scale to 0
 * and disabling most scripts, keeps NGUI, sound and TimeCtrl running, and instantiates the dialog.
 * Update polls the dialog each frame: yes calls GameManager.Continue, while no disables the enemy
 * generator, hides the boss entrance object and shows the result. Either answer then restores the
 * time scale and scripts and destroys this object.
 */
using UnityEngine;

public class  Continue : MonoBehaviour
{
	private enum	BUTTON_TYPE
	{
		YES = 0,
		NO,
		MAX,
	};

	/// <summary>
	/// Time scale from before Init set it to 0; PauseOff restores it.
	/// </summary>
	private float timeScale;
	private MonoBehaviour[] refActiveMonoScript;

	private bool updateFlag;
	
	private int state;
	protected float WAIT_TIME	= 2.0f;
	
	private float time;
	
	private GameObject dlg_continue_obj;
	private ngui_continue script_continue;

	//NGUIのスクリプトを有効にする
  	protected void NguiPauseOff( Transform parent )
	{
		//子供を調べる
		int child_num = parent.childCount;
		
		//子供がいなければリターン
		if( child_num == 0 ){
			// A leaf enables its own script and returns; an inner node recurses into every child
			// first and enables its own script last, so the whole tree ends up enabled.
			MonoBehaviour script = (MonoBehaviour)parent.gameObject.GetComponent("MonoBehaviour");
			if( script != null ) script.enabled = true;
			return ;
		}
		
		for( int i=0 ; i<child_num ; i++ ) {
			//子供がいたら、子供を取得し、子供に対して処理を行う
			Transform child_obj = parent.GetChild(i);
			NguiPauseOff( child_obj );
		}
		
		//スクリプトを有効にする（この部分は再帰処理でないので最後に置く）
		MonoBehaviour script_main = (MonoBehaviour)parent.gameObject.GetComponent("MonoBehaviour");
		if( script_main != null ) script_main.enabled = true;
	}
	void Awake()
	{
	}
	
	private void Init()
	{
		timeScale = Time.timeScale;
		//一度スクリプトを止める
		Time.timeScale = 0.0f;
		
		// Disables each enabled script except UISprite ones and records it by index; this script
		// is caught too, so it is re-enabled below or Update would stop running.
		MonoBehaviour[] monoScript = (MonoBehaviour[])FindObjectsOfType(typeof(MonoBehaviour));
		MonoBehaviour[] nguiScript = (MonoBehaviour[])FindObjectsOfType(typeof(UISprite));
		refActiveMonoScript = new MonoBehaviour[monoScript.Length];
		
		int monoLength = monoScript.Length;
		int nguiLength = nguiScript.Length;
		
		for(int i = 0; i < monoLength; i++)
		{
			bool ngui = false;
			for(int j = 0; j < nguiLength; j++)
			{
				if(monoScript[i] == nguiScript[j])
				{
					ngui = true;
					break;
				}
			}
			if(!ngui && monoScript[i].enabled)
			{
				refActiveMonoScript[i] = monoScript[i];
				monoScript[i].enabled = false;
			}
		}
		
		//自分は動かす
		MonoBehaviour mono = (MonoBehaviour)GetComponent("MonoBehaviour");
		mono.enabled = true;
		
		//NGUIは更新する
		GameObject nguiObject = GameObject.Find( "UI Root (2D)" );
		NguiPauseOff( nguiObject.transform );
	
		//サウンドは更新する
		GameObject sound_obj = GameObject.Find( "Sound(Clone)" );
		MySound sound_script = (MySound)sound_obj.GetComponent( "MySound" );
		sound_script.enabled = true;
		
		//コンティニューボイス
		MySound.PlayVoice_Continue();
		
		GameObject time_obj = GameObject.Find( "Temp Instance of TimeCtrl" );
		TimeCtrl time_script = (TimeCtrl)time_obj.GetComponent( "TimeCtrl" );
		time_script.enabled = true;
		
		GameObject button_ok_prefab = (GameObject)Resources.Load("material/prefab/Dialog_Continue", typeof(GameObject));
		dlg_continue_obj = (GameObject)Instantiate(button_ok_prefab);
		script_continue = (ngui_continue)dlg_continue_obj.GetComponent("ngui_continue");
		
		updateFlag = true;
	}

	void Update()
	{
		//開始ポーズ用
		if( state == 0 ){
			// Counted while the time scale is still unchanged; after Init sets it to 0, no step
			// below depends on Time.deltaTime.
			time += Time.deltaTime;
			if( time > WAIT_TIME )
			{
				Init();
				state++;
			}
		}else{
			ngui_interface.update();
			
			if(updateFlag)
			{
				MyInput.Update();
				
				int result = -1;
  				// result stays -1 until the dialog reports it has closed; get_continue_result then
  				// picks YES or NO.
  				if( script_continue.Check_Exit() ){
  					if( script_continue.get_continue_result() ){
  						result = (int)BUTTON_TYPE.YES;
  					}else{
  						result = (int)BUTTON_TYPE.NO;
  					}
  				}
				
				if( result != -1 ){
					
					//クリックされた時の音を鳴らす
					MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
					
					switch( result )
					{
					case (int)BUTTON_TYPE.YES:
						GameManager.Continue();
						break;
				
					case (int)BUTTON_TYPE.NO:
						ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_TELOP, false );
						// The enemy generator is dropped from the restore list, so PauseOff leaves
						// it disabled after a no.
						EnemyGenerator enemyGenerator = GameManager.GetEnemyGenerator();
						if(enemyGenerator != null)
						{
							enemyGenerator.enabled = false;
							for(int i = 0; i < refActiveMonoScript.Length; i++)
							{
								if(refActiveMonoScript[i] == enemyGenerator)
									refActiveMonoScript[i] = null;
							}
						}
						
						// Deactivates a running boss entrance so that its Update does not resume
						// once scripts are restored.
						GameObject bossObject = GameObject.Find("BossAppearSequence(Clone)");
						if (bossObject != null) {
							bossObject.SetActiveRecursively(false);
						}
						
						GameManager.Result(false);
						
						break;
					}
					
					// Both answers end here: restore the time scale and scripts, stop polling and
					// destroy this object.
					PauseOff();
					updateFlag = false;
					Destroy(this.gameObject);
				}
			}
		}
	}

  	void PauseOff()
  	{
		Time.timeScale = timeScale;

		for(int i = 0; i < refActiveMonoScript.Length; i++)
		{
			if(refActiveMonoScript[i] != null)
				refActiveMonoScript[i].enabled = true;
		}
  	}
}
