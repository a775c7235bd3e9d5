/*
 * Runs a charged special attack built around one RoboShot object. Init wires the main attack to
 * CreateMainRobo and sets a one-second charge wait. While attackType is 2, Update counts down
 * chargeReRestTime, spawns the charge effect once when that timer first crosses zero, and then
 * counts down chargeRestTime. CreateCharge starts the special from state 0 once chargeRestTime is
 * below zero, and sets chargeState to 1. In state 1, normal attacks and absorbing are blocked
 * until the timeout resets the state. Weapon resets and the bomb remove any live RoboShot.
 */
using UnityEngine;

public class PlayerRoboGun02 : PlayerGun
{
	const float CHARGE_ATTACK_WAIT_TIME = 5f;
	
	GameObject refRoboShotObject;		// RoboShot の ゲームオブジェクトを取得しておく

	int chargeState;					// 今なにやってるのか
	float chargeAttackWaitTime;			// 一定時間後＆無敵に強制化(その間は攻撃取り出し禁止)

	protected override void EachStart()
	{
		// Attack slot 1 is left empty, so only the main robo attack is wired.
		createAttack[1] = null;					// NULL
	}

	protected override void Init()
	{
		createAttack[0] = this.CreateMainRobo;	// MAIN
		createAttack[1] = null;					// NULL

		mainRoboType	= 1;
		
		chargeWaitTime = 1.0f;					// 1秒に一回発射
		chargeRestTime = chargeWaitTime;
	}
	
	protected override void Update()
	{
		float deltaTime = Time.deltaTime;
		
		// The absorb count is forced to 5 every frame, so in this class the absorb condition in
		// CreateCharge always passes. A zero set by ChangeWeapon is overwritten on the next frame.
		chargeAbsorbNum = 5;					// 確定
				
		// 
		// 装備共通処理
		// 
		mainWaitTime -= deltaTime;
		subWaitTime -= deltaTime;
		
		// 
		// メインゲームのチャージ
		// 
		if( attackType == 2 ){					// 攻撃モードリクエスト
			float preChargeWaitTime;

			// The value from before this frame's decrement is kept so the effect spawns only on
			// the frame the timer crosses zero. For example, 0.01 minus 0.016 gives -0.006, which
			// spawns the effect. On the next frame the previous value is already negative, so
			// nothing spawns.
			preChargeWaitTime	= chargeReRestTime;
			chargeReRestTime	-= deltaTime;
			if( chargeReRestTime < 0 ){					// チャージに余裕出来たら
				// 一回目の時だけエフェクト
				if( preChargeWaitTime >= 0 ){
					if( chargeEffectObject == null ){
						chargeEffectObject = (GameObject)Object.Instantiate( chargeEffectPrefab );
						chargeEffectObject.transform.position = chargeTransform.position;
						chargeEffectObject.transform.parent = refTransform.parent;
					}
				}
				chargeRestTime -= deltaTime;

			}
		}				
		
		// 自機からの攻撃要求
		optionAttackFlag	= false;

		// 
		// 必殺技発生中は、通常攻撃禁止
		//
		if( chargeState == 0 ){
			// Normal attacks are requested only while no special is running.
			RequestAttack();
		} else {
			// 一定時間で強制終了させる(バグ防止)
			chargeAttackWaitTime -= deltaTime;
			// Five seconds after the special starts, the state returns to 0, the RoboShot is
			// destroyed, and both charge timers restart. The next special therefore needs about
			// one second on each timer again.
			if( chargeAttackWaitTime <= 0f ){
				chargeState	= 0;									// 強制初期化
				if( refRoboShotObject != null ){
					Object.Destroy( refRoboShotObject );			// 終了させる
				}

				chargeRestTime	= chargeWaitTime;
				chargeReRestTime= 1.0f;
			}
		}

		
	}


	public override void InitWeapon( bool chargeOff )
	{
		base.InitWeapon( chargeOff );
		
		// InitWeapon refills the timeout to the full five seconds, whereas ChangeWeapon sets it to
		// zero.
		if( refRoboShotObject != null )	Object.Destroy( refRoboShotObject );
		
		chargeAttackWaitTime	= CHARGE_ATTACK_WAIT_TIME;
		chargeState				= 0;
	}
	
	public override void ChangeWeapon()
	{
		// RoboShot and charge state are cleared before the base weapon change runs.
		if( refRoboShotObject != null )	Object.Destroy( refRoboShotObject );
		
		chargeAbsorbNum			= 0;
		chargeAttackWaitTime	= 0f;
		chargeState				= 0;
		
		base.ChangeWeapon();
	}
	
	public override void CreateCharge( Vector3 position ){
		
		// 必殺技開始
		if( ( chargeState == 0 )&&
			( chargeRestTime < 0 )&&
			( chargeAbsorbNum >= 5 )
		){
			// RoboShot
			refRoboShotObject = (GameObject)Object.Instantiate( chargePrefab );
			refRoboShotObject.transform.position	= chargeTransform.position;
			// Parenting the shot to the charge point keeps it moving with that point.
			refRoboShotObject.transform.parent	= chargeTransform;

			if( chargeEffectObject != null ){
				Destroy( chargeEffectObject );								// エフェクトは消す
			}
			chargeAbsorbNum = 0;
			chargeState++;
			// The timeout starts here and is counted down in Update only while chargeState is 1.
			chargeAttackWaitTime= CHARGE_ATTACK_WAIT_TIME;					// 一定時間たっても発射しない場合は、済ませた事にする
			StopEnemyAttack();
			
			MySound.Play( MySound.SOUND_LIST.SE_SHOT_LASER_MAX, MySound.SOUND_MENU.ONCE );
		}
	}
	
	
	public override bool AbsorbAttack(){
		if( chargeState == 1 ){	// 必殺技中は吸収できません
			return false;
		} else {
			return base.AbsorbAttack();
		}
	}
	
	
	public override bool IsChargeAttacking(){
		// Only state 1 counts as attacking. This class only ever uses the states 0 and 1.
		return ( chargeState == 1 )?( true ):( false );
	}
	
	public override void InitParamWeapon ()
	{
		base.InitParamWeapon ();
		
		chargeAttackWaitTime	= CHARGE_ATTACK_WAIT_TIME;
		chargeState				= 0;

		// 必殺技途中にあれば削除
		if( refRoboShotObject != null )	Object.Destroy( refRoboShotObject );
	}
	
	public override bool AttackBomb(){
		// While the attack animation is playing, the bomb is refused and false is returned.
		if( refAnimation.IsPlaying( ROBO_ANIM.ATTACK.ToString() ) == true )		return false;
		
		// 必殺技途中にあれば削除
		if( refRoboShotObject != null ){
			// InitParamWeapon resets chargeState to 0 and refills the timeout before the shot is
			// removed.
			InitParamWeapon();
			Object.Destroy( refRoboShotObject );
		}
		
		Object.Instantiate( (GameObject)Resources.Load("SpecialShot/Bomb") );
		refTrailRenderer.enabled	= true;										// TrailRenderer ON
		refAnimation.Play( ROBO_ANIM.ATTACK.ToString() );						// 攻撃
		// The trail renderer switched on above is left to the SwordTrailRendererOff coroutine,
		// which is started by name.
		StartCoroutine( "SwordTrailRendererOff" );
		
		return true;
	}
}
