/*
 * Plays the sequence for a boss escaping on timeout. Awake clears items and all shots and marks
 * the player invalid. Start waits for the player's change effect to end, disables the player
 * controller and shows the timeout telop. A state machine in Update then moves the boss off the
 * top and starts the background scroll effect. It finishes with the same player moves, mothership
 * arrival and GameManager.Result(true) as the boss-death sequence.
 */
using UnityEngine;
using System.Collections;

public class EffectBossEscape : MonoBehaviour {
	
	float		time;
	int			state;
	GameObject	colonyObject;
	int			count;
	GameObject	motherShip;
	
	PlayerController	refPlayerController;
	Transform			refTransform;
	
	GameObject			bossObject;

	/// <summary>
	/// Stays false until Start finishes its wait, keeping Update idle. The state starts at its
	/// default of 0.
	/// </summary>
	bool		isUpdateFlag;
	
	private		float		scrollSpeed = 7;
	
	// Use this for initialization
	void Awake () 
	{
		refTransform= transform;
		colonyObject = GameObject.Find("Colony ");
		GameObject itemGenerator = GameObject.Find("ItemGenerator");
		if( itemGenerator != null ){
			itemGenerator.SetActiveRecursively(false);
		}
		
		// 消えるアイテム
		GameObject[] itemDestroyUs = GameObject.FindGameObjectsWithTag("Item");
		foreach( GameObject item in itemDestroyUs){
			Destroy( item );
		}
		// 消える敵弾
		GameObject[] shotEnemys = GameObject.FindGameObjectsWithTag("AttackEnemy");
		foreach( GameObject shot in shotEnemys){
			Destroy( shot );
		}
		// 消える味方弾
		GameObject[] shotMans = GameObject.FindGameObjectsWithTag("Attack");
		foreach( GameObject shot in shotMans){
			if( shot != null){
				GameObject.Destroy( shot );
			}
		}

		bossObject = GameManager.GetBossObject();
		
		GameManager.SetPlayerInvalid(true);
	}
	
	IEnumerator Start(){
		isUpdateFlag	= false;
		
		refPlayerController	= GameManager.GetPlayerController();
		
		while(true){
			if( refPlayerController.isChangeEffect() ){
				yield return new WaitForSeconds(1.0f/60.0f);
			}else{
				break;
			}
		}
		
		isUpdateFlag	= true;
		
		// 味方プレイヤー「無敵状態に」
		refPlayerController.StopAttack();
		refPlayerController.InitParamAttack();
		// Disabling stops only the controller's own Unity callbacks, and this script keeps calling
		// its methods directly in Update.
		refPlayerController.enabled = false;
		
		ngui_interface.infomation_disp(	ngui_interface.DISP_MODE.INFO_ALL, false );
		
		// テロップ出力
		ngui_interface.set_telop( ngui_interface.TELOP.TIMEOUT );
	}
	
	// Update is called once per frame
	void Update () {
		if( !isUpdateFlag ){
			return;
		}
		
		time	+= Time.deltaTime;
		
		// テロップ更新
		ngui_interface.update_telop();
		
		if( state == 0 ){
			refPlayerController.ResetRoll();
			// テロップが出て消えて、少しまって背景消滅
			float speed = 10.0f;
			// State 0 moves the boss toward +z at 10 units/s. The background effect starts only
			// once the telop is gone and the boss has passed 1.5 times the screen-top z from
			// MyMath.GetScreenTopOfWorld, both in the same frame.
			Vector3 pos = bossObject.transform.position;
			pos.z += speed * Time.deltaTime;
			bossObject.transform.position = pos;
			
			float limit = MyMath.GetScreenTopOfWorld();
			limit *= 1.5f;
			
			if( !ngui_interface.is_telop() && pos.z >= limit ){
				// 背景を消す
				BackGround backGround = (BackGround)colonyObject.GetComponent("BackGround");
				backGround.SetScrollEffect();
				state++;
			}
		}else if( state == 1 ){
			Vector3 pos = refTransform.position;
			pos.z -= scrollSpeed * Time.deltaTime;
			refTransform.position = pos;
			
			// State 1 scrolls this object and waits until colonyObject, found in Awake, has been
			// destroyed.
			if( colonyObject == null ){
				MonoBehaviour ctrl = (MonoBehaviour)GameObject.Find("Player").GetComponent("MonoBehaviour");
				ctrl.enabled = false;
				
				state++;
			}
		}else if( state == 2 ){
			bool rt	= false;
			
			Vector3 pos = refTransform.position;
			pos.z -= scrollSpeed * Time.deltaTime;
			refTransform.position = pos;
			
			// ベースのクォータニオンに戻す
			if( count == 0){
				rt = refPlayerController.BossDeathMove(	new Vector3(-6,0,8),10.0f,0 );
				if( rt ){
					count++;
				}
			}else{
				rt = refPlayerController.BossDeathMove(	new Vector3(-6,0,8),10.0f,1 );
				count++;
			}
			
			if( count >= 60 && rt ){
				motherShip = GameObject.Instantiate(Resources.Load("Prefab/result_mothership_01")) as GameObject;
				refPlayerController.BossDeathMove(	new Vector3(-6,0,8),10.0f,2 );
				state++;
			}
		}else if( state == 3 ){
			Vector3 pos = refTransform.position;
			pos.z -= scrollSpeed * Time.deltaTime;
			refTransform.position = pos;
			
			pos = motherShip.transform.position;
			pos.z -= Time.deltaTime * 10.0f;
			motherShip.transform.position = pos;
			
			// Once the mothership passes z 10 it is pinned at x -6, z 10.
			if( motherShip.transform.position.z < 10.0f ){
				pos = new Vector3( -6.0f, motherShip.transform.position.y, 10.0f );
				motherShip.transform.position = pos;
				state++;
			}
		}else if( state == 4 ){
			refPlayerController.BossDeathMove(	new Vector3(-6,-1,8),20.0f,3 );
			state++;
		}else if( state == 5 ){
			// Reports the result once, and afterwards state 6 matches no branch.
			GameManager.Result( true );
			state++;
		}
	}
	
}
