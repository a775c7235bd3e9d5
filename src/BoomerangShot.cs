/*
 * Player shot that flies straight at a fixed speed and bounces off the screen edges for two
 * seconds. After that it is destroyed once Hit.HitScreenOutSurplus reports it off screen.
 * StartEachClass takes over the rigidbody's launch velocity: its length becomes the speed, its
 * direction becomes the heading angle, and the rigidbody is stopped so that only UpdateEachClass
 * moves the transform. Damage is read again from the equipped weapon every frame. Set stores a
 * damage value and angle and picks a roll direction for the EffectRolling component.
 */
using UnityEngine;

/*主人公の発射するチャージショットの弾*/
public class BoomerangShot : AttackBase
{
    /* メンバ変数
     * ======================================== */
    private Rigidbody	refRigidbody;
    /// <summary>
    /// The transform that parented the shot when it started, kept after the shot is detached; only
    /// the steering path in UpdateEachClass_old reads it.
    /// </summary>
    private Transform	refPlayerTransform;

    private Vector3		moveVector;
    private Vector3		targetPosition;
    private float		time;
    private float		deg2Rad;

    int					state;

    float				angle, changeAngle;
    float				velocity, changeTime;

    float				initAngle;
    float				rollDirection;

    EffectRolling		effectScript;
    float				playerToRadius;
    float				reachTime;
    private	Vector3	befor_pos;		// 移動前の座標
    float stay_time;
	
    //クラス初期化
    protected override void InitEachClass()
    {
	    refRigidbody		= GetComponent<Rigidbody>();
	    waitAttackFrame		= 1;
	    // Degrees-to-radians factor, about pi / 180.
	    deg2Rad			= 0.0174532925f;
	    hitSound		= MySound.SOUND_LIST.SE_HIT_VALCAN;

        effectScript = (EffectRolling)GetComponent("EffectRolling");
    }

    protected override void StartEachClass()
    {
	    refPlayerTransform	= refTransform.parent;
	    // The shot is detached so it moves in world space on its own instead of following its
	    // parent.
	    refTransform.parent	= null;

	    moveVector			= refRigidbody.velocity;

	    velocity			= moveVector.magnitude;
	    refRigidbody.velocity = Vector3.zero;

	    // Example: a launch velocity of (0,0,10) gives speed 10, a target point 10 units ahead
	    // (one second of travel), and angle atan2(10,0) = 90 degrees.
	    targetPosition		= refTransform.position + moveVector;

	    moveVector.Normalize();

	    changeTime			= 0.5f;
	    // Turn rate in degrees per second that makes a half turn in changeTime. With 0.5 seconds
	    // this is 360 degrees per second.
	    changeAngle			= 180.0f / changeTime;
	    // The angle is measured in the x-z plane: 0 points along +x and 90 along +z.
	    angle				= Mathf.Atan2(moveVector.z,moveVector.x) * Mathf.Rad2Deg;
	    // Two seconds of bouncing, counted down in UpdateEachClass.
	    time				= 2.0f;		//待機時間用
	    
	    if(GameManager.GetWeaponLevel() == 4){
	    		// At weapon level 4 the shot is widened 1.5 times in x and z.
	    		refTransform.localScale	= new Vector3(1.5f , 1.0f , 1.5f );
	    }
    }

    protected override void UpdateEachClass()
    {
        befor_pos = refTransform.position;
        
	    float DeltaTime = Time.deltaTime;

	    // ============================
	    // 射程が尽きるまで直進する
	    // ============================
	    moveVector.x	= MyMath.t_Cos(angle * deg2Rad);
	    moveVector.z	= MyMath.t_Sin(angle * deg2Rad);
	
	    Vector3 pos = refTransform.position + moveVector * velocity * DeltaTime;
	    refTransform.position = pos;

	    // If several bounds are crossed in one frame, the last check that matches wins (bottom
	    // over top over right over left), because each one overwrites blockVector.
	    float left = MyMath.GetScreenLeftOfWorld();
	    float right = MyMath.GetScreenRightOfWorld();
	    float top = MyMath.GetScreenTopOfWorld();
	    float bottom = MyMath.GetScreenBottomOfWorld();
	    Vector3 blockVector = Vector3.zero;

	    bool blockFlag = false;

	    if(pos.x < left){
	    	// A wall normal. The reflection below gives the same result whichever way it points.
	    	blockVector = new Vector3(1.0f,0.0f,0.0f);
	    	blockFlag = true;
	    }
	    if(pos.x > right){
	    	blockVector = new Vector3(-1.0f,0.0f,0.0f);
	    	blockFlag = true;
	    }
	    if(pos.z > top){
	    	blockVector = new Vector3(0.0f,0.0f,1.0f);
	    	blockFlag = true;
	    }
	    if(pos.z < bottom){
	    	blockVector = new Vector3(0.0f,0.0f,-1.0f);
	    	blockFlag = true;
	    }

	    // Damage follows the equipped weapon every frame. A critical above 0.1 adds a random
	    // amount up to that value, so damage 10 with critical 5 gives 10 to 15.
	    int weapon_ID= pl_data.getPlayerEquipWeapon();
	    int WeaponCONT = pl_data.weapon_box_Contents_Get( weapon_ID );

	    //攻撃力取得
	    attackPoint = PlayerData.GetWeaponParam(WeaponCONT, PlayerData.PARAM.DAMAGE);
	    float critical = PlayerData.GetWeaponParam(WeaponCONT, PlayerData.PARAM.CRITICAL);
	    if( critical > 0.1f ){
	    	attackPoint += UnityEngine.Random.Range(0,critical);
	    }

	    //障害物を判定
	    time -= Time.deltaTime;
		if(time > 0)
		{
			// 壁に衝突
			if( blockFlag == true ){
				// Dot product of the heading and the wall normal, used in the reflection v' = v -
				// 2(v·n)n. Heading (-0.6,0,0.8) against n = (1,0,0) gives -0.6, so v' =
				// (0.6,0,0.8).
				float ang = blockVector.x * moveVector.x + blockVector.z * moveVector.z;
				Vector3 VecC;

				//壁があったら反射させる
				VecC.x		= moveVector.x - ang * blockVector.x * 2.0f;
				VecC.z		= moveVector.z - ang * blockVector.z * 2.0f;
				VecC.y		= 0;
				// Atan2 takes z first here, as in the call at start.
				angle		= Mathf.Atan2(VecC.z,VecC.x);
			    // The reflected direction is stored back as an angle in degrees, so the cos/sin
			    // rebuild next frame keeps the new heading.
			    angle *= Mathf.Rad2Deg;
			    moveVector.x	= MyMath.t_Cos(angle * deg2Rad);
			    moveVector.z	= MyMath.t_Sin(angle * deg2Rad);
			
			    // A second step this frame along the reflected heading pulls the shot back toward
			    // the screen.
			    pos = refTransform.position + moveVector * velocity * DeltaTime;
			    refTransform.position = pos;

			}

		}
		else
		{
			// 画面外で、射程が尽きたので削除
		    if( Hit.HitScreenOutSurplus( refTransform.position.x, refTransform.position.z ) )
			{
				Destroy(gameObject);
			}
		}

    }
    
    protected void UpdateEachClass_old()
    {
	    float DeltaTime = Time.deltaTime;
	
	    if(state == 0)
	    {
		    // Steers toward targetPosition. temp_c is the 2D cross product of the heading and the
		    // offset to the target, and its sign tells which side the target is on. The angle then
		    // turns changeAngle degrees per second toward that side.
		    float	temp_x	= targetPosition.x - refTransform.position.x;
		    float	temp_z	= targetPosition.z - refTransform.position.z;
		
		    float	temp_c	= moveVector.x * temp_z - moveVector.z * temp_x;
		    if( temp_c < 0 )
		    {
			    angle		-= changeAngle * DeltaTime;
		    }
		    else if( temp_c > 0 )
		    {
			    angle		+= changeAngle * DeltaTime;
		    }
		    
		    time			+= DeltaTime;
		    if(time >= changeTime)
		    {
			    state ++;
			    time		= 0;
			    
			    // Leaving this phase, the angle is reset from initAngle: rollDirection is added at
			    // exactly 90, and 2 degrees are moved toward 90 otherwise.
			    if(initAngle == 90.0f)
			    {
				    angle = initAngle + rollDirection;
			    }
			    else if(initAngle > 90.0f)
			    {
				    angle = initAngle - 2.0f;
			    }
			    else
			    {
				    angle = initAngle + 2.0f;
			    }
		    }
		    
		    moveVector.x	= MyMath.t_Cos(angle * deg2Rad);
		    moveVector.z	= MyMath.t_Sin(angle * deg2Rad);
		
		    Vector3 pos = refTransform.position + moveVector * velocity * DeltaTime;
		    refTransform.position = pos;
	    }
	    else if( state == 1 )
	    {
		    // Same cross-product steering, now toward the player's transform.
		    float	temp_x	= refPlayerTransform.position.x - refTransform.position.x;
		    float	temp_z	= refPlayerTransform.position.z - refTransform.position.z;
		    float	temp_c	= moveVector.x * temp_z - moveVector.z * temp_x;
		    if( temp_c < 0 )
		    {
			    angle		-= changeAngle * DeltaTime;
		    }
		    else if( temp_c > 0 )
		    {
			    angle		+= changeAngle * DeltaTime;
		    }
		    
		    moveVector.x	= MyMath.t_Cos(angle * deg2Rad);
		    moveVector.z	= MyMath.t_Sin(angle * deg2Rad);
		
		    Vector3 pos		= refTransform.position + moveVector * velocity * DeltaTime;
		    refTransform.position = pos;
		    
		    time += DeltaTime;
		    if( time > changeTime )
		    {
			    if( temp_c < 0 )
			    {
				    // The turn-rate sign is flipped when the player lies on the negative side.
				    changeAngle = -changeAngle;
			    }
			    
			    playerToRadius = (refPlayerTransform.position - refTransform.position).magnitude;
			    // Time left to reach the player at the current speed, used by the next phase.
			    reachTime = playerToRadius / velocity;
			    
			    state ++ ;
		    }
		    
		    // Within 1 unit of the player (squared distance below 1) the shot is destroyed.
		    if( temp_x * temp_x + temp_z * temp_z < 1.0f )
		    {
			    Destroy(gameObject);
		    }
	    }
	    else if( state == 2 )
	    {
		    reachTime -= DeltaTime;
		    float restLength = (refPlayerTransform.position - refTransform.position).magnitude;
		
		    if( reachTime > 0 )
		    {
			    // Moves straight toward the player so that it arrives when reachTime runs out,
			    // with the step capped at the remaining distance. Rest 6, reachTime 0.5 and dt
			    // 0.05 give a 0.6 step.
			    float moveLength			= (restLength / reachTime) * DeltaTime;
			    if(moveLength > restLength)
				    moveLength				= restLength;
			    moveVector					= (refPlayerTransform.position - refTransform.position).normalized * moveLength;
			    Vector3 pos					= refTransform.position + moveVector;
			    refTransform.position		= pos;
			    
			    float	temp_x				= refPlayerTransform.position.x - refTransform.position.x;
			    float	temp_z				= refPlayerTransform.position.z - refTransform.position.z;
			    
			    if( temp_x * temp_x + temp_z * temp_z < 1.0f )
			    {
				    Destroy(gameObject);
			    }
		    }
		    else
		    {
			    Destroy(gameObject);
		    }
	    }
	    else
	    {
		    // Any other state only checks every 0.2 seconds whether the shot is off screen.
		    time -= Time.deltaTime;
		    if( time < 0.0f )
		    {
			    time = 0.2f;
			    //画面外に出たら 弾自体を削除
			    if( Hit.HitScreenOutSurplus( refTransform.position.x, refTransform.position.z ) )
			    {
				    Destroy(gameObject);
			    }
		    }
	    }
    }

    /// <summary>
    /// Contact is ignored until the base class sets attackFlag. Enemy-tagged objects get the
    /// current attackPoint. Every other contact, including items, still spawns the hit effect and
    /// plays the sound. The shot is not destroyed here, so it keeps flying after a hit.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
		if(!attackFlag){
			return;
		}
	    //入ってきた対象の名前を判定
	    if( other.gameObject.tag  == "Enemy" )
	    {
		    other.gameObject.SendMessage("AddDamage", attackPoint);
	    }
	    //アイテムに
	    else if ( other.gameObject.tag  == "Item" )
	    {
	    }
	    //エフェクト
	    GameObject effect		= (GameObject)Instantiate(hitEffectPrefab);
	    effect.transform.position = refTransform.position;
	    MySound.Play(hitSound, MySound.SOUND_MENU.ONCE);

    }
	
    public void Set( float ap, float angle )
    {
	    attackPoint			= ap;
	    initAngle =  this.angle	= angle;
	    if( initAngle < 90.0f )
	    {
		    rollDirection = -1.0f;
	    }
	    else if( initAngle > 90.0f )
	    {
		    rollDirection = 1.0f;
	    }
	    else
	    {
		    // Random.Range with ints excludes the upper bound, so this gives 0 or 1 with equal
		    // chance.
		    int rand = UnityEngine.Random.Range(0, 2);
		    if(rand == 0)
			    rollDirection = 1.0f;
		    else
			    rollDirection = -1.0f;
	    }
	    // Roll direction is -1 below 90 degrees and +1 above, random at exactly 90. It is passed
	    // on so the rolling effect spins to match.
	    effectScript.RollDirection(rollDirection);
    }
}
