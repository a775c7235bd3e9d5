/*
 * Runs the old boss's appearance, battle and exit as a state machine that advances once per frame,
 * and destroys its own object at the end. The Start coroutine removes pickups, enemies and shots,
 * waits for the player's change effect and item boxes to finish, and disables every other enabled
 * script that is not a UISprite. It then sets updateFlag so that Update begins stepping through
 * state. States 0 to 5 play the warning telop, spawn the appearance effects and grow the boss;
 * state 5 re-enables the saved scripts and starts the battle timer. State 50 waits for the boss to
 * die or the timer to run out, states 100 to 103 send a surviving boss off screen, and states 1000
 * to 1001 report the outcome to GameManager.
 */
using UnityEngine;
using System.Collections;

public class OldBossScene : MonoBehaviour {

	/// <summary>
	/// Seconds that state 2 waits on the shared time accumulator before it spawns the boss effect.
	/// </summary>
	const float TELOP_TIME_ONCE		= 1.0f;

	const float EFFECT_APPEAR_TIME = 1.0f;
	/// <summary>
	/// Compared against the same time accumulator, which is not reset after state 2, so the boss
	/// appears about 1.2 seconds after the effect spawns (2.2 total minus the 1.0 already counted).
	/// </summary>
	const float BOSS_APPEAR_TIME = 1.2f+1.0f;

	int seq;
	/// <summary>
	/// Advanced by a fixed 1/60 per frame in states 103 and 1000, so those waits count frames
	/// rather than real seconds.
	/// </summary>
	float event_time;
	/// <summary>
	/// Battle length, copied into battle_time when state 5 starts the fight.
	/// </summary>
	float OLD_BOSS_BATTLE_TIME = 60.0f;
	
	public GameObject	bossEffectPrefab;
	
	// ポーズで停止させないオブジェクト.
	private GameObject[] noStopObject;
	
	private CameraAnimation cameraClass;
	private GameObject cameraObject;
	
	private GameObject bossObject;
	/// <summary>
	/// The boss's own scale, saved before it is shrunk to 0.1, so that state 4 can grow it back to
	/// this size.
	/// </summary>
	private Vector3 bossScale;
	
	/// <summary>
	/// Captured in Start and written back to Time.timeScale by OnDestroyUpdate.
	/// </summary>
	private float timeScale = 0;
	
	// 他にアクティブだったMONOスクリプト.
	MonoBehaviour[] refActiveMonoScript = null;
	
	/// <summary>
	/// Keeps Update idle until Start has finished its waits and setup.
	/// </summary>
	private bool	updateFlag = false;
	
	/// <summary>
	/// Current step of Update: 0 to 5 are the intro, 50 is the battle, 100 to 103 are the timeout
	/// escape, and 1000 to 1001 are the teardown.
	/// </summary>
	private int	state			= 0;
	private Vector3	cameraInitPosition;
	private Quaternion	cameraInitRotation;
	
	private int		touchState		= 0;
	
	private GameObject	bossEffectObject	= null;
	/// <summary>
	/// Seconds accumulated across states 2 and 3 without a reset in between.
	/// </summary>
	private float		time				= 0;
	
	GameObject eff_appear_smoke_Prefab = null;
	GameObject eff_flash_Prefab  = null;
	private float boss_rot = 0.0f;

	/// <summary>
	/// Makes state 3 spawn the smoke and play its sound only on its first frame.
	/// </summary>
	bool	m_effect_smoke_flg = false;
	private float battle_time = 120.0f;

	PlayerController	refPlayerController;

	MeshRenderer	m_bg_MeshRender;
	private	float	m_color;

	/// <summary>
	/// Set to true only when the boss is gone during the battle; it is passed to
	/// GameManager.OldBoss_SetLife.
	/// </summary>
	private bool flg_boss_killed = false;

	/**************************************************
	** 初期化.
	**************************************************/
	IEnumerator Start() {
		seq = 0;
		event_time = 0.0f;

		state = 0;
		updateFlag = false;
		
		refPlayerController = GameManager.GetPlayerController();
		
		GameObject[] powerup;
		// Each powerup item is asked to remove itself, and the loop below waits until the removal
		// effects have ended.
		powerup = GameObject.FindGameObjectsWithTag("PowerupItem"); 
		foreach (GameObject ob in powerup){
			PowerupItem script = (PowerupItem)ob.GetComponent("PowerupItem");
			script.DeleteObject();
		}

		// POWERUP BOXが消えきるまで待ち.
		yield return new WaitForSeconds(1.0f);
		// Checks about every 1/60 second and leaves only once the player's change effect has ended
		// and no item box remains.
		while(true){
			if(!refPlayerController.isChangeEffect() && !ItemBox.IsExistItem()){
				break;
			}
			
			yield return new WaitForSeconds(0.0166666680f);
		}


		// シーン遷移直前だけ、サウンド再生中断.
		MySound.Stop();
		GameObject[] enemies;
		enemies = GameObject.FindGameObjectsWithTag("AttackEnemy");
		foreach (GameObject ob in enemies){
			Destroy(ob);
		}

		GameObject[] attack;
		attack = GameObject.FindGameObjectsWithTag("Attack");
		foreach (GameObject ob in attack){
			Destroy(ob);
		}

		GameObject[] item;
		item = GameObject.FindGameObjectsWithTag("Item");
		foreach (GameObject ob in item){
			Destroy(ob);
		}

		// ゲームBGM再生.
		MySound.Play( MySound.SOUND_LIST.BGM_02, MySound.SOUND_MENU.LOOP );
		
		// Saved so that OnDestroyUpdate can restore Time.timeScale when the intro ends.
		timeScale = Time.timeScale;
		// Update starts stepping states from its next call; the rest of Start runs without another
		// yield, so this setup is complete before then.
		updateFlag = true;
		
		
		state = 0;

		flg_boss_killed = false;
		
		cameraObject = GameManager.GetCameraObject();
		cameraClass = (CameraAnimation)cameraObject.GetComponent("CameraAnimation");
		
		// Each enabled script that is not a UISprite is disabled and stored at its own index in
		// refActiveMonoScript. Other slots stay null, so OnDestroyUpdate re-enables exactly these
		// scripts.
		MonoBehaviour[] monoScript = (MonoBehaviour[])FindObjectsOfType(typeof(MonoBehaviour));
		MonoBehaviour[] nguiScript = (MonoBehaviour[])FindObjectsOfType(typeof(UISprite));
		refActiveMonoScript = new MonoBehaviour[monoScript.Length];
		int monoLength = monoScript.Length;
		int nguiLength = nguiScript.Length;
		for(int i = 0; i < monoLength; i++){
			bool	ngui = false;
			for(int j = 0; j < nguiLength; j++){
				if(monoScript[i] == nguiScript[j]){
					ngui = true;
					break;
				}
			}
			if(ngui == false){
				if(monoScript[i].enabled == true){
					refActiveMonoScript[i] = monoScript[i];
					monoScript[i].enabled = false;
				}
			}
		}
		
		// The loop above also disabled the scripts on this object, so the component returned by
		// this lookup is enabled again.
		MonoBehaviour mono = (MonoBehaviour)GetComponent("MonoBehaviour");
		mono.enabled = true;
		
		// Scripts on BackGround-tagged objects are re-enabled so that the background keeps running
		// during the intro.
		noStopObject = GameObject.FindGameObjectsWithTag("BackGround");
		for(int i = 0; i < noStopObject.Length; i++){
			MonoBehaviour script = (MonoBehaviour)noStopObject[i].GetComponent("MonoBehaviour");
			if(script){
				script.enabled = true;
			}
		}
		
		// The sound manager's script is re-enabled so that the BGM and effects keep playing while
		// other scripts are off.
		GameObject sound_obj = GameObject.Find("Sound(Clone)");
		MySound sound_script = (MySound)sound_obj.GetComponent("MySound");
		sound_script.enabled = true;
		ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_ALL, true);
		
		//NGUI
		GameObject nguiObject = GameObject.Find("UI Root (2D)");
		// Re-enables the scripts throughout the UI tree so the telop and info displays keep
		// updating.
		NguiPauseOff(nguiObject.transform);
		ngui_interface.set_telop(ngui_interface.TELOP.WARNING);
		
		// SE 警告音.
		MySound.Play( MySound.SOUND_LIST.SE_BOSS_APPEAR, MySound.SOUND_MENU.ONCE );

		// JPN遅延対策：ボス出現のボイスを開始.
		MySound.PlayVoice_Warning();

		// 光リング.
		GameObject		pararingPrefab = (GameObject)Resources.Load("Prefab/Effect/Eff_FlashRing");
		eff_flash_Prefab = pararingPrefab;
		
		// 煙.
		GameObject		smokePrefab = (GameObject)Resources.Load("Prefab/Effect/Eff_Boss_Appear");
		// Instantiated once in state 3, at the boss position.
		eff_appear_smoke_Prefab = smokePrefab;

		GameManager.Reset_Viberate();

		ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_ALL, false);

		GameObject		playerObject = GameObject.Find("Player");

		PlayerController	refController = GameManager.GetPlayerController();
		// Sends the player toward (0, 0, 5.5); state 0 repeats this call on every frame while the
		// warning plays.
		refController.BossAppearMove(new Vector3(0.0f, 0.0f, 5.5f), 30.0f);

		if(playerObject != null){
			MonoBehaviour playerScript = (MonoBehaviour)playerObject.GetComponent("MonoBehaviour");
			playerScript.enabled = false;
		}
	}
	
	/**************************************************
	** 更新.
	**************************************************/
	void Update () {
		if(!updateFlag) {
			return;
		}
		// Until the battle state, the boss is fetched lazily, and Update returns without advancing
		// while GameManager has no boss. On the first fetch its scale is saved and it is shrunk to
		// 0.1.
		if(state < 50) {
			if(bossObject == null) {
				bossObject = GameManager.Get_OldBossObject();
				if(bossObject == null) {
					return;
				}
				bossScale = bossObject.transform.localScale;
				bossObject.transform.localScale = new Vector3( 0.1f, 0.1f, 0.1f );
			}
		}

		switch (state) {
		// Stays here until the WARNING telop set in Start has finished.
		case 0:
			refPlayerController.BossAppearMove(new Vector3(0.0f, 0.0f, 5.5f), 30.0f);

			ngui_interface.update_telop();
			if(!ngui_interface.is_telop()){
				state++;
			}
			break;
		case 1:
			state++;
			event_time = 0.0f;
			break;
		case 2:
			// Once time passes 1.0 second, the boss effect is spawned at z = 25, tilted 300
			// degrees about X, and the state moves on.
			time += Time.deltaTime;
			if (time > TELOP_TIME_ONCE) {
				bossEffectObject = (GameObject)Instantiate( bossEffectPrefab );
				bossEffectObject.transform.position = new Vector3( 0, 0, 25f );
				bossEffectObject.transform.rotation = Quaternion.Euler(300.0f,0.0f,0.0f);
				m_color = 0.5f;

				state++;
			}
			break;
		case 3:
			if(!m_effect_smoke_flg)
			{
				GameObject tmp1;
				GameObject	emitobj;
				
				tmp1 = (GameObject)eff_appear_smoke_Prefab;
				emitobj = Instantiate(tmp1) as GameObject;
				emitobj.transform.position = GameManager.GetBossObject().transform.position;
				MySound.Play( MySound.SOUND_LIST.SE_BOSS_DISP, MySound.SOUND_MENU.ONCE );

				m_effect_smoke_flg = true;
			}

			time += Time.deltaTime;
			
			// ボスを爆発の直後にアクティブにする.
			if ( time > BOSS_APPEAR_TIME ) {
				MySound.Play( MySound.SOUND_LIST.SE_BOSS_APPEAR, MySound.SOUND_MENU.ONCE );

				// Reactivates the boss and its children at z = 25, with scale reset to 0.1 for the
				// grow-in of state 4.
				bossObject.SetActiveRecursively(true);
				bossObject.transform.position = new Vector3(0.0f, 0.0f, 25);
				bossObject.transform.localScale = new Vector3( 0.1f, 0.1f, 0.1f );
				bossObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
				Vector3 camera_pos = GameManager.GetBossObject().transform.position;
				state++;
			}
			break;
		case 4:
			// Scales the step to 60 fps (1 at 60 fps, 2 at 30 fps), and each step closes one
			// fifteenth of the gap to bossScale. With bossScale.x = 1 and a scale of 0.1, one
			// frame at 60 fps gives 0.1 + 0.9/15 = 0.16, and the next gives 0.16 + 0.84/15 =
			// 0.216. Growth continues until x passes 0.99.
			float deltaTime = Time.deltaTime / 0.016666668f;
			Vector3 scale = bossObject.transform.localScale;
			Vector3 scaleDecay = Vector3.one * ( ( bossScale.x - scale.x ) / 15.0f );
			scaleDecay *= deltaTime;  
			bossObject.transform.localScale = scaleDecay + scale;
			if ( bossObject.transform.localScale.x > 0.99f ) {
				state++;
			}
			break;
		case 5:
			// Ends the intro: it removes the effect, starts the boss timer, shows the UI, and
			// re-enables the scripts that Start disabled. It then jumps straight to state 50 with
			// 60 seconds on the clock.
			if (bossEffectObject != null) {
				Destroy( bossEffectObject );
			}
			GameManager.SetBossTimer();
			ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_ALL, true );
			ngui_interface.disp_music_plate(false);
			OnDestroyUpdate();
			state = 50;
			battle_time = OLD_BOSS_BATTLE_TIME;
			event_time = 0.0f;
			break;
		case 50:
			// The UI shows the remaining seconds truncated to an int; once the time drops below
			// zero, the state becomes 100 as a timeout.
			ngui_interface.update_time((int)battle_time);
			battle_time -= Time.deltaTime;
			if(battle_time < 0.0f)
			{
				state = 100;
				flg_boss_killed = false;
			}

			// This is checked after the timer, so if both happen in one frame the kill wins: the
			// state becomes 1000 with flg_boss_killed set to true.
			if(bossObject == null){
				state = 1000;
				flg_boss_killed = true;
				//ボス撃破ボーナス
				string raid_boss_item = MonoSingleton<WwwInitData>.instance.Get_RaidBossItem();
				int larid_boss_item_value;
				// A numeric string becomes the bonus (for example "5000" adds 5000); a string that
				// does not parse, such as "abc", adds 1000000 instead.
				if (int.TryParse(raid_boss_item, out larid_boss_item_value)) {
				}else{
					//レイドボス撃破ボーナスアイテムが見つからないときは100万
					larid_boss_item_value = 1000000;
				}
				Score.AddScore(larid_boss_item_value);
			}
			break;
		case 100:
			// On timeout, this hides the info display and clears all enemy and attack objects in a
			// single frame.
			ngui_interface.set_disable_info(true);
			ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_ALL, false );
			
			GameObject[] enemies;
			enemies = GameObject.FindGameObjectsWithTag("AttackEnemy");
			foreach (GameObject ob in enemies){
				Destroy(ob);
			}
			
			GameObject[] attack;
			attack = GameObject.FindGameObjectsWithTag("Attack");
			foreach (GameObject ob in attack){
				if(ob != null){
					Destroy(ob);
				}
			}
			state++;
			break;
		case 101:
			GameManager.Reset_Viberate();
			// 横回転を戻す.
			refPlayerController.ResetRoll();
			bool	playChange = refPlayerController.isChangeEffect();
			// Stays in this state and checks again next frame until isChangeEffect returns false.
			if(playChange){
				break;
			}
			// After the change effect, this resets the player's attack parameters, stops player
			// control, and shows the TIMEOUT telop. It also flags the boss as escaping and
			// disables the boss's scripts, so that only this scene moves it.
			refPlayerController.InitParamAttack();
			refPlayerController.enabled = false;
			
			ngui_interface.set_disable_info(true);
			ngui_interface.infomation_disp(ngui_interface.DISP_MODE.INFO_ALL, false );
			ngui_interface.set_telop(ngui_interface.TELOP.TIMEOUT);
			
			EnemyBoss	enemyBossController = (EnemyBoss)bossObject.GetComponent("EnemyBoss");
			enemyBossController.isEscape = true;
			Sleep_BossScript();
			state++;
			break;
		case 102:
			// Pushes the boss along +z at 10 units per second while the TIMEOUT telop plays, and
			// moves to state 103 when the telop ends.
			float speed = 10.0f;
			
			// ボスを画面外へ移動.
			Vector3	pos;
			pos = bossObject.transform.position;
			pos.z += speed * Time.deltaTime;
			bossObject.transform.position = pos;
			
			// 画面外になるのを判定.
			float top = MyMath.GetScreenTopOfWorld();
			top *= 1.5f;
			
			ngui_interface.update_telop();
			if(!ngui_interface.is_telop()){
				state++;
				event_time = 0.0f;
			}
			break;
		case 103:
			// Keeps moving the boss and the player. event_time grows by 1/60 per frame, so the
			// boss is destroyed after roughly 60 frames whatever the frame rate.
			refPlayerController.BossAppearMove(new Vector3(0.0f, 0.0f, 5.5f), 30.0f);
			
			float speed2 = 10.0f;
			
			// ボスを画面外へ移動.
			Vector3	pos2;
			pos2 = bossObject.transform.position;
			pos2.z += speed2 * Time.deltaTime;
			bossObject.transform.position = pos2;
			
			// 画面外になるのを判定.
			float top2 = MyMath.GetScreenTopOfWorld();
			top2 *= 1.5f;
			
			event_time += 0.016666668f;
			if(event_time > 1.0f){
				Destroy(bossObject);
				state = 1000;
				event_time = 0.0f;
			}
			break;
		case 1000:
			// タイトル側に審査結果を送ってから実行する.
			event_time += 0.016666668f;
			// Waits about six frames; both a kill and the escape end up here, and flg_boss_killed
			// tells GameManager which of the two happened.
			if(event_time > 0.1f){
				// タイトルへ向けてボスの残りHPを設定.
				GameManager.OldBoss_SetLife(flg_boss_killed);
				
				ngui_interface.reset_telop_warning();
				ngui_interface.set_disable_info(true);
				state++;
			}
			break;
			
		case 1001:
			// On the final frame, resets the vanguard timer and destroys this object, which ends
			// the sequence.
			GameManager.vanguard_enemy_time = 0.0f;
			Destroy(this.gameObject);
			break;
		}
	}
	
	/// <summary>
	/// Disables every MonoBehaviour on the boss and its children, so the boss stops acting while
	/// states 102 and 103 move it away.
	/// </summary>
	private void Sleep_BossScript()
	{
		MonoBehaviour[] bossMeshScript = bossObject.transform.GetComponentsInChildren<MonoBehaviour>();
		for(int i = 0; i < bossMeshScript.Length; i++){
			bossMeshScript[i].enabled = false;
		}
	}
	
	/// <summary>
	/// Restores the time scale saved in Start and re-enables each stored script. It skips null
	/// slots, which Unity's equality also reports for scripts destroyed in the meantime.
	/// </summary>
	private void OnDestroyUpdate()
	{
		
		Time.timeScale = timeScale;
		
		for(int i = 0; i < refActiveMonoScript.Length; i++){
			if(refActiveMonoScript[i] != null){
				refActiveMonoScript[i].enabled = true;
			}
		}
	}

	/// <summary>
	/// Walks the tree depth first, handling children before their parent. At each node, the script
	/// returned by the lookup is enabled; a leaf node returns right after enabling its own script.
	/// </summary>
	protected void NguiPauseOff(Transform parent)
	{
		int childCount = parent.childCount;	
		if(childCount == 0){
			MonoBehaviour script = (MonoBehaviour)parent.gameObject.GetComponent("MonoBehaviour");
			if( script != null ) script.enabled = true;
			return;
		}
		
		for(int i = 0; i < childCount; i++){
			NguiPauseOff(parent.GetChild(i));
		}
		MonoBehaviour ob = (MonoBehaviour)parent.gameObject.GetComponent("MonoBehaviour");
		if( ob != null ) ob.enabled = true;
	}
}
