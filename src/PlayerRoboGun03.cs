/*
 * Runs a charged special that fires a burst of shots at random enemies. Update calls base.Update
 * first and then drives a three-state cycle: 0 is idle, 1 is armed, and 2 is cleanup. CreateCharge
 * moves from 0 to 1 when chargeRestTime is below zero and the absorb count is at least 5. On a
 * later call in state 1, it spawns CHARGE_SHOT_NUM shots, each given an enemy transform, and sets
 * state 2. Update then clears the counters and effect. If no burst fires within
 * CHARGE_ATTACK_WAIT_TIME, Update moves state 1 to state 2 anyway.
 */
using UnityEngine;

// 
// サブ武器のメインと一緒
// 

public class PlayerRoboGun03 : PlayerGun
{
	const float	CHARGE_ATTACK_WAIT_TIME	= 5f;		// 強制終了
	const float	CHARGE_SHOT_WAIT_TIME	= 0.01f;	// ほぼ同時に発射
 	const int	CHARGE_SHOT_NUM			= 5;		// 一度に発射する数
	
	int		chargeState;			// 今なにやってるのか
	float	chargeAttackWaitTime;	// 一定時間後＆無敵に強制化(その間は攻撃取り出し禁止)
	
	float	chargeShotWaitTime;		// 発射タイミング
	int		chargeShotNum;			// 何発撃ったか(子機は除く)
	
	protected override void EachStart()
	{
		createAttack[1] = null;					// NULL
	}

	protected override void Init()
	{
		// Attack slot 1 is left empty, so only the main robo attack is wired.
		createAttack[0] = CreateMainRobo;	// MAIN
		createAttack[1] = null;				// NULL
		
		mainRoboType	= 2;
		
		chargeWaitTime = 1.0f;					// 1秒に一回発射
		chargeRestTime = chargeWaitTime;
	}
	
	protected override void Update ()
	{
		base.Update();
		
		float deltaTime = Time.deltaTime;
		
		// Both timers run down every frame in every state, so they go negative while idle. Only
		// their sign is tested.
		chargeAttackWaitTime	-= deltaTime;
		chargeShotWaitTime		-= deltaTime;
		
		// 発射
		if( chargeState == 1 ){
			// After five seconds in state 1 without a burst, the special ends without firing.
			if( chargeAttackWaitTime < 0f ){
				// 次のループで終了する
				chargeState++;
			}
		} else if( chargeState == 2 ){
			// State 2 lasts one Update. It clears the absorb count and restarts both charge
			// timers, so the next special must build up again.
			chargeState					= 0;								// 戻す
			chargeAbsorbNum				= 0;								// 必殺技初期化
			chargeRestTime				= chargeWaitTime;					// 初期化
			chargeReRestTime			= 1.0f;

			if( chargeEffectObject != null ){
				Destroy( chargeEffectObject );								// エフェクトは消す
			}
		}
		
	}
	
	
	// 必殺技の攻撃
	public override void CreateCharge(Vector3 position)
	{
		if( chargeState == 0 ){
			// 必殺技開始
			if( ( chargeRestTime < 0 )&&
				( chargeAbsorbNum >= 5 )
			){
				chargeState	++;
				if( chargeEffectObject != null ){
					Destroy( chargeEffectObject );								// エフェクトは消す
				}
				
				chargeAttackWaitTime= CHARGE_ATTACK_WAIT_TIME;					// 一定時間たっても発射しない場合は、済ませた事にする
				chargeShotNum		= 0;										// 発射数初期化
				// A zero shot wait lets the burst fire on the next CreateCharge call in state 1,
				// because the check skips only when the wait is above zero.
				chargeShotWaitTime	= 0;										// 発射
				StopEnemyAttack();

			}
		} else if( chargeState == 1 ){
			if( chargeShotWaitTime > 0f ){
				return;
			}
			chargeShotWaitTime		= CHARGE_SHOT_WAIT_TIME;
			
			GameObject[] objectList	= GameObject.FindGameObjectsWithTag( "Enemy" );
			GameObject obj			= null;
			
			// A random start index is chosen, then the list is scanned forward with wraparound to
			// the first non-null entry. For example, with 4 enemies and index 2, the order is 2,
			// 3, 0, 1. With no enemies, the scan does nothing and every shot gets a null target.
			int		listLen		= objectList.Length;
			bool	hitFlag		= false;
			
			// 一定数まで射つ
			while( chargeShotNum < CHARGE_SHOT_NUM ){
				int index = Random.Range( 0, objectList.Length );
				for( int i = 0 ; i < listLen ; i++ ){
					int nowIndex = ( i + index ) % listLen;
					if( objectList[ nowIndex ] != null ){
						obj = objectList[ nowIndex ];
						break;
					}
				}
			
				// 発射
				GameObject newObject = (GameObject)Object.Instantiate( chargePrefab );
				newObject.transform.position = chargeTransform.position;
				
				ChargeRoboShot03 roboShot03  = (ChargeRoboShot03)newObject.GetComponent("ChargeRoboShot03");

				// With integer arguments, the angle is a whole number from 0 to 359.
				float angle = Random.Range( 0, 360 );
				
				if( obj != null ){
					roboShot03.Init( chargeVelocity, angle, obj.transform );
				} else {
					roboShot03.Init( chargeVelocity, angle, null );
				}
				
				hitFlag = true;

				chargeShotNum ++;
			}
			
			// 発射した時だけ音鳴らす
			if( hitFlag ){
				MySound.Play( MySound.SOUND_LIST.SE_SHOT_VULCAN_MAX, MySound.SOUND_MENU.ONCE );
			}

			// 次のループで解放
			chargeState			=2;
			
			//
			// 必殺技終了
			//

		}// if
	}
	
	
	public override void InitWeapon( bool chargeOff )
	{
		base.InitWeapon( chargeOff );
		
		// Both InitWeapon and ChangeWeapon return to idle with the timeout at zero. ChangeWeapon
		// also clears the absorb count after the base change has run.
		chargeAttackWaitTime	= 0f;
		chargeState				= 0;
	}
	
	public override void ChangeWeapon()
	{
		base.ChangeWeapon();
		
		chargeAttackWaitTime	= 0f;
		chargeState				= 0;
		chargeAbsorbNum			= 0;
	}
	
	
	public override bool AbsorbAttack(){
		// Absorbing is blocked only in state 1. State 2 still allows it.
		if( chargeState == 1 ){	// 必殺技中は吸収できません
			return false;
		} else {
			return base.AbsorbAttack();
		}
	}
}
