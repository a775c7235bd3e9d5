/*
 * Runs the boss entrance. A coroutine first waits for the field to settle, clears leftover items,
 * enemies and shots, and freezes most scripts. It then hands over to a per-frame state machine in
 * Update, which acts only once updateFlag is set and starts at state 2 (warning telop). Update
 * walks states 2 to 8: it waits for the telop, starts the camera clip, raises the effect camera
 * and spawns the boss effect, darkens the sky, glides the boss in, restores sky and camera, then
 * re-enables the frozen scripts and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class BossAppearSequence : MonoBehaviour
{
	void Awake(){}
	
	private const float TELOP_TIME_ONCE = 1.0f;			//テロップが一定時間に書く時間
	
	private const float EFFECT_APPEAR_TIME = 1.0f;		//エフェクトの表示時間
	private const float BOSS_APPEAR_TIME = 2.2f;			//ボスのアニメーション時間＋エフェクトの出る時間
	
	public GameObject bossEffectPrefab;
	
	private GameObject[] noStopObject;
	private CameraAnimation cameraClass;
	private GameObject cameraObject;
	
	private GameObject bossObject;
	private Vector3 bossScale;
	
	
	private float timeScale;									//スタート時のTimeScale
	/// <summary>
	/// Scripts the sweep in Start disabled, stored at the same index as in the found array; slots
	/// for scripts left alone stay null, and OnDestroyUpdate re-enables only non-null entries.
	/// </summary>
	private MonoBehaviour[] refActiveMonoScript;
	private bool updateFlag;
	
	/// <summary>
	/// Step of the sequence run by Update: 2 waits for the telop, and 3 to 8 play the entrance,
	/// each step advancing by one.
	/// </summary>
	private int state;
	private Vector3 cameraInitPosition;							//カメラの初期座標
	private Quaternion cameraInitRotation;						//カメラの初期回転
	
	private int touchState;
	
	private GameObject	bossEffectObject;							//エフェクトのオブジェクト
	/// <summary>
	/// Seconds accumulated across states 4 and 5 together; it is reset only when state 3 starts the
	/// camera clip.
	/// </summary>
	private float time;
	private GameObject eff_appear_smoke_Prefab;
	private GameObject eff_flash_Prefab;
	private GameObject eff_appear_smoke2_Prefab;
	private float boss_rot;
	private bool m_effect_smoke_flg;
	private MeshRenderer m_bg_MeshRender;
	/// <summary>
	/// Grey level and alpha written to the sky material: set to 0.5 when the boss effect appears,
	/// faded in state 5, raised back to at most 0.5 in state 7.
	/// </summary>
	private float m_color;
	/// <summary>
	/// Counter for the glide in state 6, advanced by 0.05 per frame rather than by elapsed time.
	/// </summary>
	private float w_timer;
	private GameObject player_cam_obj;
	private Camera player_cam;
	
	/// <summary>
	/// Z positions the boss glides between in state 6, set to 70 and 25 when the boss is shown.
	/// </summary>
	float boss_start_pos;
	float boss_end_pos;
	
	IEnumerator  Start()
	{
		player_cam_obj = GameObject.Find("CameraGroup/Effect");
		player_cam = player_cam_obj.GetComponent<Camera>();
		
		
		bossObject = GameManager.GetBossObject();
		bossScale = bossObject.transform.localScale;
		updateFlag = false;
		
		
       PlayerController refPlayerController = GameManager.GetPlayerController();

       	//１秒待ち(強化処理等を待つために)
		yield return new WaitForSeconds(1.0f);

		//都合アイテムがなくなるまで待つ
		while(true){
			// Polls about every 1/60 s until the player's change effect has ended and the item box
			// reports no item.
			if( !refPlayerController.isChangeEffect() && !ItemBox.IsExistItem() )break;
			yield return new WaitForSeconds(0.01666666f);
		}

		//アイテムが倒れる時間を待つ
		GameObject[] game_objects = GameObject.FindGameObjectsWithTag("PowerupItem");
		// Only counts the tagged power-up items; when any exist, the coroutine waits 2 s more
		// before deleting them all below.
		int item_cnt = 0;
		foreach(GameObject ob in game_objects){
			item_cnt++;
		}
		if( item_cnt != 0 ){
			yield return new WaitForSeconds(2.0f);
		}
			
		//全てのアイテムが消滅する
		game_objects = GameObject.FindGameObjectsWithTag("PowerupItem");
		foreach(GameObject ob in game_objects){
			PowerupItem script = (PowerupItem)ob.GetComponent("PowerupItem");
			script.DeleteObject();
		}
		
		MySound.Stop();
		
		//敵の残りと弾を消去する
		GameObject[] attackEnemys = GameObject.FindGameObjectsWithTag("AttackEnemy");
		foreach(GameObject obj in attackEnemys){
			Destroy(obj);
		}
		GameObject[] attackBalls = GameObject.FindGameObjectsWithTag("Attack");
		foreach(GameObject obj in attackBalls){
			Destroy(obj);
		}
		GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
		foreach(GameObject obj in items){
			Destroy(obj);
		}
		
		MySound.Play( MySound.SOUND_LIST.BGM_02, MySound.SOUND_MENU.LOOP );
		
		// Saved so OnDestroyUpdate can put it back. From here to the end of Start there is no
		// yield, so Update cannot see updateFlag true before state, the camera and the prefabs are
		// set.
		timeScale = Time.timeScale;
		updateFlag = true;
		
		
		state = 0;

		cameraObject = GameManager.GetCameraObject();
		cameraClass = (CameraAnimation)cameraObject.GetComponent("CameraAnimation");

		
		// Disables every enabled MonoBehaviour except UISprite ones and records each in
		// refActiveMonoScript; this script, the background scripts, sound and NGUI are caught too
		// and are switched back on right after.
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

		MonoBehaviour mono = (MonoBehaviour)GetComponent("MonoBehaviour");
		mono.enabled = true;
		
		noStopObject = GameObject.FindGameObjectsWithTag("BackGround");
		for(int i = 0; i < noStopObject.Length; ++i)
		{
			MonoBehaviour script = (MonoBehaviour)noStopObject[i].GetComponent("MonoBehaviour");
			if(script)
				script.enabled = true;
		}

		GameObject sound_obj = GameObject.Find( "Sound(Clone)" );
		MySound sound_script = (MySound)sound_obj.GetComponent( "MySound" );
		sound_script.enabled = true;
		ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_ALL, true );
		
		GameObject nguiObject = GameObject.Find( "UI Root (2D)" );
		NguiPauseOff( nguiObject.transform );
		
		ngui_interface.set_telop( ngui_interface.TELOP.WARNING );
		
		
		//SE_BOSS_APPEAR
		MySound.Play( MySound.SOUND_LIST.SE_BOSS_APPEAR, MySound.SOUND_MENU.CREATE_ONCE);
		//警告ボイス
		MySound.PlayVoice_Warning();
		
		
		// Step 2 waits in Update until the warning telop ends; the boss stays hidden until state 5
		// shows it at z = 70.
		state = 2;
		bossObject.SetActiveRecursively( false );
		refPlayerController.InitParamAttack();
		
		eff_flash_Prefab = (GameObject)Resources.Load("Prefab/Effect/Eff_FlashRing");
		eff_appear_smoke_Prefab = (GameObject)Resources.Load("Prefab/Effect/Eff_Boss_Appear");
		eff_appear_smoke2_Prefab = (GameObject)Resources.Load("Prefab/Effect/Eff_BossApper_Prefab");
		
		ngui_interface.disp_music_plate(false);
		m_effect_smoke_flg = false;

		// The first material of this renderer is dimmed in state 5 and brightened again in state
		// 7.
		GameObject SkyObj = GameObject.Find("DummySky");
		m_bg_MeshRender = SkyObj.GetComponent<MeshRenderer>();
		

	}
	
	void Update()
	{
		// Input is updated every frame, even after updateFlag is cleared.
		MyInput.Update();
		if(updateFlag)
		{
			
			// While the sequence runs these calls repeat each frame: the info display is hidden,
			// the player is steered by BossAppearMove, and the Player object's script is kept
			// disabled, so the demo gives no control.
			GameManager.Reset_Viberate();
			ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_ALL, false );
			//デモ中は完全にコントロールを無効にする
			GameObject player_obj;
			player_obj = GameObject.Find("Player");
			PlayerController script = GameManager.GetPlayerController();
			script.BossAppearMove( new Vector3(0,0,5.5f), 30.0f );
			if( player_obj != null ){
				MonoBehaviour player_controller = (MonoBehaviour)player_obj.GetComponent("MonoBehaviour");
				player_controller.enabled=false;
			}
			
			
			ngui_interface.update_telop();
			
			if( state == 0 )
			{
			}
			else if(state == 2) {
				//telopが表示されている間は待つ
				if( !ngui_interface.is_telop() ){
					state ++;
				}
			}
			else if( state == 3 )
			{
				// Starts the camera clip, which state 7 waits on; time is reset here and then
				// shared by states 4 and 5.
				cameraClass.Play(CameraAnimation.ANIM.Boss_camera);
				state++;
				time = 0.0f;
			}
			else if( state == 4 )
			{
				Vector3 pos;
				// Raises the effect camera 0.2 units per frame; state 7 shrinks its y back by 0.94
				// per frame.
				pos = player_cam_obj.transform.localPosition;
				pos.y += 0.2f;
				player_cam_obj.transform.localPosition = pos;
				
				time += Time.deltaTime;
				// After more than 1 s, spawns the boss effect at (0, 4.5, 35) tilted 300 degrees
				// on x, and sets the sky level to 0.5 ready for fading.
				if( time > EFFECT_APPEAR_TIME ){
					
					bossEffectObject = (GameObject)Instantiate(bossEffectPrefab);
					bossEffectObject.transform.position = new Vector3(0, 4.5f, 35);
					bossEffectObject.transform.rotation = Quaternion.Euler( 300, 0, 0);
					m_color = 0.5f;
					state ++;
				}
			}
			else if( state == 5 )
			{
				// Smoke and sound are spawned only once, guarded by m_effect_smoke_flg.
				if(m_effect_smoke_flg == false){
					GameObject obj;
					obj = (GameObject)Instantiate(eff_appear_smoke_Prefab);
					obj.transform.position = GameManager.GetBossObject().transform.position;
					MySound.Play( MySound.SOUND_LIST.SE_BOSS_DISP, MySound.SOUND_MENU.CREATE_ONCE);
					m_effect_smoke_flg = true;
				}
				time += Time.deltaTime;
				// Dims the sky by 2% per frame: from 0.5 it is about 0.5 × 0.98^24 ≈ 0.31 after 24
				// frames.
				m_color *= 0.98f;
				m_bg_MeshRender.materials[0].color = new Color(m_color, m_color, m_color, m_color);
				// time was already past 1.0 on entering this state, so this step lasts about 0.4 s
				// before the boss is shown at z = 70 and a second smoke appears at z = 30.
				if( time > EFFECT_APPEAR_TIME + 0.4f ){
					boss_start_pos = 70.0f;
					boss_end_pos = 25.0f;
					bossObject.SetActiveRecursively( true );
					
					bossObject.transform.position = new Vector3(0, 0, boss_start_pos);
					bossObject.transform.localRotation = Quaternion.Euler( 0, 0, 0);
					
					GameObject obj2;
					obj2 = (GameObject)Instantiate(eff_appear_smoke2_Prefab);
					obj2.transform.position = new Vector3(0,0,30);
					w_timer = 0.0f;
					state ++;
				}
			}
			else if( state == 6)
			{
				w_timer += 0.05f;
				
				Vector3 pos = bossObject.transform.position;
				// Moves 5% of the remaining gap each frame. From 70 the 45-unit gap shrinks to 45
				// × 0.95^120 ≈ 0.1 over the roughly 120 frames w_timer needs to pass 6, and then
				// the boss snaps to 25.
				pos.z = (float)pos.z * (1 - 0.05f) + boss_end_pos *0.05f;
				bossObject.transform.position = pos;
				
				if( w_timer > 6.0f ){
					bossObject.transform.position = new Vector3( 0, 0, boss_end_pos);
					state ++;
				}
			}
			else if( state == 7 )
			{
				// Brightens the sky by 1/6 per second, clamped at 0.5, so from near 0 the climb
				// takes about 3 s.
				m_color += Time.deltaTime/6.0f;
				if( m_color > 0.5f )m_color = 0.5f;
				m_bg_MeshRender.materials[0].color = new Color(m_color, m_color, m_color, m_color);
				
				//カメラ業・戻し
				Vector3 pos;
				pos = player_cam_obj.transform.localPosition;
				pos.y *= 0.94f;
				player_cam_obj.transform.localPosition = pos;
				
				//ツギ
				if( !cameraClass.IsPlay() )
				{
					bossObject.transform.localRotation = Quaternion.Euler( 0, 0, 0);
					cameraClass.Stop();
					state ++;
				}else{
					boss_rot *= 0.94f;
					bossObject.transform.localRotation = Quaternion.Euler( boss_rot, 0, 0);
				}
			}
			else if( state == 8 )
			{
				// Runs once: clears updateFlag so the state machine halts, restores the UI and the
				// player controller, puts back the time scale and the disabled scripts, then
				// destroys this object.
				if( bossEffectObject != null )
					Destroy( bossEffectObject );
				
				
				updateFlag = false;
				GameManager.SetBossTimer();
				state ++;
				
				ngui_interface.set_disable_info( false );
				ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_ALL, true );
				ngui_interface.disp_music_plate( false );
				
				PlayerController script_data = GameManager.GetPlayerController();
				script_data.enabled = true;
				
				OnDestroyUpdate();
				Destroy(gameObject);
			}
		}
	}

  	void OnDestroyUpdate()
  	{
		// Restores the time scale saved in Start and re-enables each script the sweep disabled;
		// null slots were scripts already off or UISprite ones.
		Time.timeScale = timeScale;

		for(int i = 0; i < refActiveMonoScript.Length; i++)
		{
			if(refActiveMonoScript[i] != null)
				refActiveMonoScript[i].enabled = true;
		}
	}
	
	/// <summary>
	/// Walks the hierarchy depth first and enables the script on every node, children before their
	/// parent; a leaf enables its own script and returns.
	/// </summary>
	protected void NguiPauseOff( Transform parent )
	{
		//子供を調べる
		int child_num = parent.childCount;
		
		//子供がいなければリターン
		if( child_num == 0 ){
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
}
