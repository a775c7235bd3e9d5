/*
 * Result overlay that runs a SEQUENCE state machine from its own Update while updateFlag is true.
 * SetResultFlag records clear or game over and plays the matching jingle. Once WAIT has lasted
 * over two real seconds with no telop showing, Init freezes time, disables every enabled
 * MonoBehaviour except UISprite ones, and re-enables the ones the result screen needs. The result
 * menu then leads either straight to a scene change or to a flight effect that moves the ships
 * forward before CHANGE_SCENE. PauseOff runs before leaving, restoring the saved time scale and
 * every component Init disabled.
 */
using UnityEngine;

public class Result : MonoBehaviour {

	/// <summary>
	/// Taken from real time since startup, which the timeScale change in Init does not affect.
	/// </summary>
	private float startTime;
	private float timeScale;
	/// <summary>
	/// Same length as the array found in Init, with null in the slots that were skipped; PauseOff
	/// re-enables only the non-null entries.
	/// </summary>
	private MonoBehaviour[] refActiveMonoScript;
    /// <summary>
    /// Cleared just before changing scene so Update stops driving the sequence.
    /// </summary>
    private bool updateFlag;
    private int state;
    private string nextScene;
    private enum SEQUENCE {
        WAIT,
        INIT,
        UPDATE_NEXT_STAGE,
        PURCHASE_NEXT_STAGE,
        EQUIP,
        EFFECT, 
        CHANGE_SCENE,
        MAX
    } ;
    private bool isResult;
    private float nowSpeed;
    private float addSpeed = 1.0f;
    private float time = 1.0f;
    /// <summary>
    /// Advances 0 to 1 to 2 on frames where every moved ship is off screen; the countdown runs only
    /// at 2.
    /// </summary>
    private int effectState;

	// Use this for initialization
	void Awake () {
		this.startTime = Time.realtimeSinceStartup;
        this.state = 0;
        this.updateFlag = true;

        // FadeObject削除
        GameObject existObj = GameObject.Find("FadePrefab(Clone)");
        // Removes an existing fade instance by its object name, if one is present.
        if (existObj != null) {
            Object.Destroy(existObj );
        }
	}
    public void SetResultFlag(bool flag) {
        this.isResult = flag;

        // Stops current sound before the jingle for the outcome plays.
        MySound.Stop();

        if (flag) {
            MySound.Play(MySound.SOUND_LIST.JINGLE_CLEAR,MySound.SOUND_MENU.ONCE);
        } else {
            MySound.Play(MySound.SOUND_LIST.JINGLE_GAME_OVER, MySound.SOUND_MENU.ONCE);
        }

        // Only game over shows the telop, triggers the player's death effect and plays the game
        // over voice.
        if( ! isResult)
        {
            ngui_interface.set_telop(ngui_interface.TELOP.GAMEOVER);
            PlayerController Pc = GameManager.GetPlayerController();
            Pc.SetDeadEffect();

            MySound.PlayVoice_GameOver();
        }

        GameManager.SetResultFlag(flag);
    }
    private void Init( ) {

        // Saves the current time scale so PauseOff can restore it after 0 freezes time-based
        // updates.
        timeScale = Time.timeScale;
        Time.timeScale = 0.0f;

        MonoBehaviour[] activeMonoScript  = (MonoBehaviour[])FindObjectsOfType(typeof(MonoBehaviour));
		MonoBehaviour[] uiSpriteMonoscript = (MonoBehaviour[])FindObjectsOfType(typeof(UISprite));
		
		// アクティブなモノビヘイビアのうち、UISPriteにアタッチされいてるモノビヘイビアを除く全てのモノビヘイビアのStopしたかを記録
		refActiveMonoScript = new MonoBehaviour[activeMonoScript.Length];
		int length = (int)activeMonoScript.Length;
		int uiSpriteLength = (int)uiSpriteMonoscript.Length;
		// Each found MonoBehaviour is compared against every UISprite, so the cost grows with the
		// product of the two counts; matches and components already disabled stay null in
		// refActiveMonoScript and are left as they are.
		for(int i=0; i<length; ++i) {
			bool isFind = false;
			for(int j=0; j<uiSpriteLength; ++j) {
				if(activeMonoScript[i] == uiSpriteMonoscript[j]) {
					isFind = true;
					break;
				}
			}
			// UISpriteを検出したら、それ以上UISpriteの検索を続けない
			if(false == isFind && activeMonoScript[i].enabled) {
				refActiveMonoScript[i] = activeMonoScript[i];
				activeMonoScript[i].enabled = false;
			}
		}

		// Result自身のモノビヘイビアは動かす
		MonoBehaviour mono = (MonoBehaviour)this.GetComponent("MonoBehaviour");
		// The loop above disabled every non-UISprite component, including this one, so a component
		// on this object, fetched by the type name MonoBehaviour, is enabled again to keep the
		// sequence running.
		mono.enabled = true;

		//私を動かす
		GameObject obj = GameObject.Find("universe_01");
		MonoBehaviour del = (MonoBehaviour)obj.GetComponent("MonoBehaviour");
		del.enabled = true;

        //ngui のポーズ

        obj = GameObject.Find("UI Root (2D)");
        // Each of the three UI roots is walked in full, so their components run while the rest
        // stays frozen.
        NguiPauseOff(obj.transform);
        obj = GameObject.Find("Scroll_UI");
        NguiPauseOff(obj.transform);
        obj = GameObject.Find("EquipUI");
        NguiPauseOff(obj.transform);

        //自分を動かす
        obj = GameObject.Find("Temp Instance of TimeCtrl");
        
       
        // A component on the TimeCtrl instance object is enabled again the same way.
        del = (MonoBehaviour)obj.GetComponent("MonoBehaviour");
        del.enabled = true;

        ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_ALL, false);

        ngui_result.init(this.isResult);

        // 原因不明。。。PLAYの時に初期化しているが、ここでも初期化をかけないと、画面遷移後のステージ番号が大きくなる。
        PlayerData playerData = PlayerData.GetInstance();
        playerData.Set_BgmOpen();

        GameManager.Save();
    }
	// Update is called once per frame
	void Update () {
        if (this.updateFlag) {
            if (state == (int)SEQUENCE.WAIT) {
                ngui_interface.update();
                // Uses real time elapsed since Awake, e.g. when started at 10.0, WAIT ends after
                // 12.0 once no telop is showing.
                if (Time.realtimeSinceStartup - startTime > 2f && ! ngui_interface.is_telop()) {
                    this.state = (int)SEQUENCE.INIT;
                }
            } else if (state == (int)SEQUENCE.INIT) {
                Init();
                AdBannerObserver.Set_IconAd_MaskFlg(true);
                // Moving on in the same frame makes Init and the ad mask call run only once.
                this.state= (int)SEQUENCE.UPDATE_NEXT_STAGE;
            } else if (state == (int)SEQUENCE.UPDATE_NEXT_STAGE) {
                ngui_result.update();
                if (ngui_result.exit_result()) {
                    MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
                    // タイトルに戻る処理かシーンロード 
                    if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.ToLower() == "play") {
                        if (this.isResult) {
                            // On a clear, the panel children are hidden and SetNextStageNumber is
                            // called for the current stage before moving to PURCHASE_NEXT_STAGE.
                            this.NguiPanelStop();
                            int stageNumber = GameManager.GetStageNumber();
                            if (GameManager.SetNextStageNumber(stageNumber)) {
                                this.state = (int)SEQUENCE.PURCHASE_NEXT_STAGE;
                            }
                            else {
                                this.state = (int)SEQUENCE.PURCHASE_NEXT_STAGE;
                            }
                        }
                        else {
                            // Game over goes straight to stage select.
                            this.nextScene = "stage_select";
                            this.state = (int)SEQUENCE.CHANGE_SCENE;
                        }
                    }
                }
            } else if (state == (int)SEQUENCE.PURCHASE_NEXT_STAGE) {
                // result_mode true means leaving for equip or stage select; false means continuing
                // to the next stage through the flight effect.
                if (ngui_result.result_mode()) {
                    // 購入画面に戻る == 装備画面に遷移
                    if (ngui_result.result_equip_mode()) {
                        Debug.Log("=== SELECT EQUIP ");
                        this.nextScene = "equip_new";
                        GameManager.call_result_class= true;
                    } else {
                        Debug.Log("=== SELECT STAGE_SELEECT ");
                        this.nextScene = "stage_select";
                    }
                    this.state = (int)SEQUENCE.CHANGE_SCENE;
                    // Time and components are restored and updateFlag cleared before
                    // GameManager.ChangeScene, the same steps CHANGE_SCENE takes, so the scene is
                    // left within this frame.
                    this.PauseOff();
                    this.updateFlag = false;
                    GameManager.ChangeScene(nextScene);
                    // The score is recorded only for a clear.
                    if (this.isResult) {
                        GameManager.RecordScore();
                    }
                } else {
                    if (this.isResult) {
                        GameManager.RecordScore();
                    }
                    Debug.Log("=== SELECT NEXT STAGE ");
                    // Stores the stage number GameManager reports now, then starts the flight
                    // effect toward the play scene.
                    GameManager.SetStageNumber(GameManager.GetStageNumber());
                    this.nextScene = "play";
                    this.state = (int)SEQUENCE.EFFECT;
                    GameObject DirectinalLightObj = GameObject.Find("Directional light");
                    DirectinalLightObj.GetComponent<Light>().color = new Color(0.75f, 0.75f, 0.75f);

                    MySound.Play(MySound.SOUND_LIST.SE_BOOST, MySound.SOUND_MENU.ONCE);
                 }
            } else if (state == (int)SEQUENCE.EQUIP) {
                ngui_equipment.update();
                if (ngui_equipment.is_active()) {
                    if (this.isResult) {
                        GameManager.RecordScore();
                    }
                    this.state = (int)SEQUENCE.EFFECT;
                    if (ngui_equipment.get_return_title()) {
                        nextScene = "title";
                        this.state = (int)SEQUENCE.CHANGE_SCENE;
                        MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE);
                    } else {
                        GameObject DirectinalLightObj = GameObject.Find("Directional light");
                        DirectinalLightObj.GetComponent<Light>().color = new Color(0.75f, 0.75f, 0.75f);
                        nextScene = "play";
                        //移動演出開始
                        MySound.Play(MySound.SOUND_LIST.SE_BOOST, MySound.SOUND_MENU.ONCE);
                    }
                }
            } else if (state == (int)SEQUENCE.EFFECT) {
                int[] order = GameManager.GetShipOrder();
                int length = (int)order.Length;
                bool isFinished = true;
                // Looks up ships named Player/0 to Player/2; missing or inactive ones are skipped
                // and do not hold back isFinished.
                for (int i = 0; i < 3; ++i) {
                    GameObject shipObj = GameObject.Find("Player/" + i);
                    if (shipObj == null) { continue; }
                    if (!shipObj.active) { continue; }
                    shipObj.transform.gameObject.SetActiveRecursively(true);
                    shipObj.transform.GetChild(0).gameObject.SetActiveRecursively(true);
                    shipObj.transform.GetChild(0).GetComponent<Renderer>().enabled = true;
                    // nowSpeed grows once per moved ship, so with three ships it rises by 3 each
                    // frame and their steps grow that much faster.
                    nowSpeed += addSpeed;
                    Vector3 pos = shipObj.transform.position;
                    pos.z += (nowSpeed * 1.0f / 60f);
                    shipObj.transform.position = pos;
                    // isFinished stays true only if every moved ship is off screen this frame.
                    if (!Hit.HitScreenOutObject(ref pos)) { isFinished = false; }
                }
                // Two frames with every ship off screen are needed before the countdown; time then
                // drops by 1/60 per frame and reaches CHANGE_SCENE after about a second.
                if (this.effectState == 0) {
                    if (isFinished) { effectState++; }
                } else if (this.effectState == 1) {
                    if (isFinished) { effectState++; }
                } else if (this.effectState == 2) {
                    time -= (1.0f / 60f);
                    //変更スペースが出現したてからは少しタイム余計に確保
                    if (time < 0.0f) { this.state = (int)SEQUENCE.CHANGE_SCENE; }
                }
            } else if (state == (int)SEQUENCE.CHANGE_SCENE) {
                // Restores the time scale and the disabled components first, since the time scale
                // carries over into the next scene.
                this.PauseOff();
                this.updateFlag = false;
                GameManager.ChangeScene(nextScene);
            }
        }
    }

    /// <summary>
    /// Recursive depth-first walk: a node's children are handled first, then its own MonoBehaviour
    /// is enabled if it has one; a leaf only enables its own.
    /// </summary>
    protected void NguiPauseOff( Transform parent ) {
        //ここがパネルだったら
        int num = parent.childCount;
        if (num == 0) {
            MonoBehaviour mono = (MonoBehaviour)parent.gameObject.GetComponent("MonoBehaviour");
            if (mono != null) mono.enabled = true;
        } else {
            for( int i = 0; i < num; ++i) {
                NguiPauseOff( parent.GetChild(i) );
            }
            MonoBehaviour mono = (MonoBehaviour)parent.gameObject.GetComponent("MonoBehaviour");
            if (mono != null) mono.enabled = true;
        }
    }

	/// <summary>
	/// Relies on Init having filled refActiveMonoScript, which holds because only states after INIT
	/// call this.
	/// </summary>
	private void PauseOff() {
		Time.timeScale = timeScale;
		for(int i=0; i < (int)refActiveMonoScript.Length; ++i) {
			if(refActiveMonoScript[i] != null) {
				refActiveMonoScript[i].enabled = true;
			}
		}
    }
    
    private void NguiPanelStop() {

        // 初回nguiパネルが動いていない
        Transform parent = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel").transform;
        int num = parent.GetChildCount();
        for( int i = 0; i < num; ++i) {
            parent.GetChild(i).gameObject.SetActiveRecursively(false);
        }
    }

}
