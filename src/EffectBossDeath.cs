/*
 * Drives the sequence that follows a boss's destruction. Start waits until the player's change
 * effect is over, then clears shots, positions the effect and raises the boss death flag. Update
 * then runs a state machine: it plays explosion sounds, waits for the "Colony " object to
 * disappear, steps the player through BossDeathMove, flies in a mothership and finally reports a
 * win through GameManager.Result. Update stays idle until Start sets updateFlag, because state and
 * refTransform are only assigned there. The time thresholds count from that moment and are shared
 * across states.
 */
using UnityEngine;
using System.Collections;

public class EffectBossDeath : MonoBehaviour
{
	const	float	WAIT_EXPLOSION_EFFECT		=	4.0f;
	const	float	WAIT_EXPLOSION_SOUND		=	3.0f;
	const	float	WAIT_EXPLOSION_SOUND_RANDOM_MIN	= 0.05f;
	const	float	WAIT_EXPLOSION_SOUND_RANDOM_MAX	= 0.1f;
	const	int		EXPLOSION_SOUND_MAX			=	5;
	
	float		time;
	int			state;
	GameObject	colonyObject;
	int			count;
	GameObject	motherShip;
	
	PlayerController	refPlayerController;
	Transform			refTransform;
	
	bool		updateFlag;
	
	private		float		scrollSpeed = 7;
	float		soundTime;
	/// <summary>
	/// Starts at 1, so state 0 plays at most four SE_EXPLOSION_BOSS sounds before reaching
	/// EXPLOSION_SOUND_MAX.
	/// </summary>
	float		soundCount = 1;
	
	void Awake()
	{
		// Set in Awake, so the player is already marked invalid before this script's Start runs.
		GameManager.SetPlayerInvalid(true);
	}
	
	IEnumerator Start()
	{
		updateFlag	= false;
		
		refPlayerController	= GameManager.GetPlayerController();
		
		// Polls every 1/60 s until the player controller reports its change effect is over, and
		// Update stays idle meanwhile.
		while(true){
			if( refPlayerController.isChangeEffect() ){
				yield return new WaitForSeconds(1.0f/60.0f);
			}else{
				break;
			}
		}
		
		updateFlag	= true;
		
		state		= -1;
		refTransform= transform;
		Vector3 pos	= GameManager.GetBossPosition();
		pos.y	+= 2.0f;
		refTransform.position = pos;

		colonyObject = GameObject.Find("Colony ");
		GameObject itemGenerator= GameObject.Find("ItemGenerator");
		if( itemGenerator )
			itemGenerator.SetActiveRecursively(false);
		
		// Every object tagged Attack or AttackEnemy is destroyed, so no shots remain during the
		// sequence.
		GameObject[] shot1 = GameObject.FindGameObjectsWithTag("Attack");
		foreach( GameObject shot in shot1){
			if( shot != null){
				GameObject.Destroy( shot );
			}
		}
		GameObject[] shot2 = GameObject.FindGameObjectsWithTag("AttackEnemy");
		foreach( GameObject shot in shot2){
			if( shot != null){
				GameObject.Destroy( shot );
			}
		}
		
		// 味方プレイヤー「無敵状態に」
		refPlayerController.StopAttack();
		refPlayerController.InitParamAttack();
		
		// ボス破壊フラグオン
		GameManager.SetBossDeathFlag();
		
		ngui_interface.set_disable_info(true);
		ngui_interface.infomation_disp(	ngui_interface.DISP_MODE.INFO_ALL, false );
	}
	
	void	Update()
	{
		if( !updateFlag ){
			return;
		}
		time	+= Time.deltaTime;
		// State -1 keeps resetting the player's roll. After 3 s it plays the first explosion and
		// arms a 0.05 to 0.1 s delay for the next one.
		if( state == -1 ){
			refPlayerController.ResetRoll();
			
			if( time > 3.0f ){
				// 爆発効果音
				MySound.Play(MySound.SOUND_LIST.SE_EXPLOSION_BOSS_CHILD , MySound.SOUND_MENU.CREATE_ONCE);
				
				float min = WAIT_EXPLOSION_SOUND_RANDOM_MIN;
				float max = WAIT_EXPLOSION_SOUND_RANDOM_MAX;
				soundTime = Random.Range(min, max);

				state++;
			}
		}else if( state == 0 ){
			// State 0 plays a follow-up explosion each time the random delay runs out. At 5 s the
			// boss-dead sound plays however many have played.
			if( soundCount < EXPLOSION_SOUND_MAX ){
				soundTime -= Time.deltaTime;
				if( soundTime < 0.0f ){
					MySound.Play(MySound.SOUND_LIST.SE_EXPLOSION_BOSS , MySound.SOUND_MENU.CREATE_ONCE);
					
					float min = WAIT_EXPLOSION_SOUND_RANDOM_MIN;
					float max = WAIT_EXPLOSION_SOUND_RANDOM_MAX;
					soundTime = Random.Range(min, max);

					soundCount++;
				}
			}

			if( time > 5.0f ){
				MySound.Play(MySound.SOUND_LIST.SE_BOSS_DEAD , MySound.SOUND_MENU.CREATE_ONCE);
				state++;
			}
		}else if( state == 1 ){
			Vector3 pos = refTransform.position;
			pos.z -= scrollSpeed * Time.deltaTime;
			refTransform.position = pos;
			
			// State 1 scrolls toward -z at scrollSpeed until the colony object has been destroyed,
			// since a destroyed object tests false. It then disables the component fetched by the
			// name "MonoBehaviour" on the "Player" object.
			if( !colonyObject ){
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
				
				GameObject obj = GameObject.Find("universe_01");
				BackGroundUVAnim backGround = (BackGroundUVAnim)obj.GetComponent("BackGroundUVAnim");
				backGround.scale_stop();
				
				state++;
			}
		}else if( state == 3 ){
			Vector3 pos = refTransform.position;
			pos.z -= scrollSpeed * Time.deltaTime;
			refTransform.position = pos;
			
			pos = motherShip.transform.position;
			pos.z -= Time.deltaTime * 10.0f;
			motherShip.transform.position = pos;
			
			// State 3 moves the mothership in at 10 units/s and snaps it to x -6, z 10 once it
			// passes z 10.
			if( motherShip.transform.position.z < 10.0f ){
				pos = new Vector3( -6.0f, motherShip.transform.position.y, 10.0f );
				motherShip.transform.position = pos;
				state++;
			}
		}else if( state == 4 ){
			// States 4 and 5 each run once: the final move, then the roll stop and result. State 6
			// matches no branch, so afterwards Update only advances time.
			refPlayerController.BossDeathMove(	new Vector3(-6,-1,8),20.0f,3 );
			state++;
		}else if( state == 5 ){
			refPlayerController.Option_RollStop();
			
			GameManager.Result( true );
			state++;
		}
	}

	void	NguiPanelStop()
	{
		GameObject obj = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel");
		Transform tr = obj.transform;
		int imax = tr.GetChildCount();
		for( int i=0;i<imax;i++ ){
			obj = (GameObject)tr.GetChild(i).gameObject;
			if( obj.active == true ){
				obj.SetActiveRecursively(false);
			}
		}
	}
}
