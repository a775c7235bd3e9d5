/*
 * Drives one enemy through its life each frame. Update runs timers and, while the enemy is alive,
 * calls updateFunc: UpdateMain normally, or UpdateStop after Stop. UpdateMain calls MoveUpdate,
 * which runs the moveFunction that SetMoveFunction picked from a MOVE_PATTERN, handles screen
 * entry and exit, and turns the model; UpdateMain then calls Attack while the enemy is in the
 * attack area. Attacking is a delegate chain: a judge raises isAttackJudgeFlag, an attack function
 * aims at the player and queues attackShotFunc, and Attack fires it once. Spawners call SetRoute
 * or SetFormation after Awake so route, moveVector and moveFunction exist. AddDamage lowers
 * hitPoint and at zero runs DeathUpdate for score, effects, drops and a chance-based parting shot.
 */
using UnityEngine;

public partial class Enemy : EnemyParameter
{
    /// <summary>
    /// Scales only the part of shotVelocity above SHOT_VELOCITY_MIN; e.g. with a minimum of 5 and
    /// shotVelocity 15 the real speed is (15-5)*0.8+5 = 13.
    /// </summary>
    const float SHOT_VAR_VELOCITY_RATIO = 0.8f;

    public int bossType;
    //攻撃用プレハブ
    public GameObject explosionPrefab;
    /// <summary>
    /// Every way and ring creator in this class instantiates element 0, so the array needs at least
    /// one prefab before those creators fire.
    /// </summary>
    public GameObject[] attackPrefab;
    //攻撃専用リング
    protected GameObject ringPrefab;
    /// <summary>
    /// Set in EachAwake before Init runs, because Init copies it into attackParameter.
    /// </summary>
    protected Transform refTransform;
    //現在の速度
    public float nowVelocity;
    //移動ベクトル
    protected Vector3 moveVector;
    /// <summary>
    /// Units per second at which UpdateStop pushes a stopped enemy along world -z; Init sets 5.
    /// </summary>
    protected float stopVelocity;

    //無効状態フラグ
    protected bool isInvalid;

    //死んだかどうかのフラグ
    protected bool isDeath;
    //死亡までの時間
    protected float deathTime = 2;
    //出現してからの現在時間
    protected float time;
    /// <summary>
    /// Seconds spent in the current phase of the FANNEL, FORMATION and SPLINE patterns; each phase
    /// change resets it to 0.
    /// </summary>
    protected float movePassTime;
    //移動の形態を変える時の時間
    protected float moveSpanTime;
    /// <summary>
    /// Holds the duration passed to Stop.
    /// </summary>
    protected float stopTime;
    //移動様態
    protected int moveState;
    //敵がベクトル方向を調整できない移動方法を使っているとき、移動ベクトル方向の目標とする角度
    protected float moveTargetAngle;
    //攻撃持続時間
    protected float attackContinueTime;
    //攻撃を一定数連続で行う時に使用
    protected int attackCount;

    protected float attackVelocity;
    /// <summary>
    /// Set in EachAwake. Most patterns move through controller.Move, but the circle patterns,
    /// SetPosition and the reflection clamp write refTransform.position directly.
    /// </summary>
    protected CharacterController controller;
    /// <summary>
    /// Set once in EachAwake; every aiming step and the seal-distance check read its position.
    /// </summary>
    protected Transform refPlayerTransform;
    /// <summary>
    /// Angle to the player in the x–z plane from Atan2(dz, dx), measured from +x toward +z;
    /// playerAngle holds the same angle in degrees and is the centre line for way shots.
    /// </summary>
    protected float playerRadian;
    protected float playerAngle;
    //enemy's moveVector angle deg
    protected float moveAngle;
    //angle adjust when being in circlemove
    protected float moveChangeAngle;
    /// <summary>
    /// Copies of the Mathf conversion constants and of PI, set in Init.
    /// </summary>
    protected float deg2Rad;
    protected float rad2Deg;
    protected bool isReflection;
    protected float pai;
    /// <summary>
    /// World-space screen edges from MyMath, read once in Init; SetPosition and FormationMove pick
    /// random targets as fractions of them.
    /// </summary>
    protected float screenTop;
    protected float screenBottom;
    protected float screenLeft;
    protected float screenRight;
    public bool isFront;
    /// <summary>
    /// Stored as a float by SetId; MoveUpdate, DeathUpdate and SetId branch on id ranges.
    /// </summary>
    protected float enemyId;
    /// <summary>
    /// Steering goal for SplineCalculate. SPLINE, TARGET and FORMATION set it, and SetPosition sets
    /// it once the leader is gone.
    /// </summary>
    protected Vector3 targetPosition;
    //フォーメーション用
    public GameObject refReaderObject;
    protected int numberInTeam;
    /// <summary>
    /// Index of the next waypoint in route. It starts at 0, and SetRoute places the enemy on
    /// route[0] and leaves this at 1. AttackJudgePoint fires when it differs from beforeTargetId.
    /// </summary>
    protected int targetId;
    protected int beforeTargetId;
    //ルートベクトル 
    protected Vector3[] route;
    /// <summary>
    /// Speed factors, one per waypoint, from the speed overload of SetRoute. The LINEAR_SPEED
    /// patterns index it by targetId while targetId is below route.Length, so it must be at least
    /// as long as route.
    /// </summary>
    protected float[] routeSpeed;
    /// <summary>
    /// Predicate delegate. IsEnemyAttack gates all attacks through GameManager; isScreenOutFunc
    /// decides when an enemy that has entered the screen is destroyed, and null turns that check
    /// off.
    /// </summary>
    protected delegate bool IsFlag();
    protected IsFlag IsEnemyAttack;
    protected IsFlag isScreenOutFunc;
    /// <summary>
    /// attackJudgeFunc raises isAttackJudgeFlag. attackFunc uses up the flag to aim and queue
    /// attackShotFunc, and attackShotFunc is a one-shot creator that Attack clears after firing.
    /// </summary>
    protected delegate void AttackType();
    protected AttackType[] attackFuncs;
    protected AttackType[] attackJudgeFuncs;
    protected AttackType attackFunc;
    protected AttackType attackJudgeFunc;
    protected AttackType attackShotFunc;
    /// <summary>
    /// Hand-off between judge and attack functions: judges raise it only while it is clear, and
    /// attack functions clear it once they queue a shot.
    /// </summary>
    protected bool isAttackJudgeFlag;
    /// <summary>
    /// Compared with the squared x–z distance to the player, so Init's value of 100 blocks shots
    /// within 10 units.
    /// </summary>
    protected float attackSealDistance;
    /// <summary>
    /// Indices into attackJudgeFuncs; MAX is the array length.
    /// </summary>
    public enum ATTACK_JUDGE
    {
        TIMER,
        POINT,
        RANDOM,
        MAX
    }
    /// <summary>
    /// Indices into attackFuncs: SHOT_WAY maps to AttackWayNormalShot and SHOT_GUN to AttackShotGun
    /// in Init; MAX is the length.
    /// </summary>
    protected enum ATTACK_TYPE
    {
        SHOT_WAY,
        SHOT_GUN,
        MAX
    }
    protected enum ATTACK_SHOT_TYPE
    {
        SHOT,
        GUIDE_SHOT,
        LASER,
        SHOT_GUN,
        MAX
    }
    /// <summary>
    /// Bank roll in radians, applied about the model's forward axis in MoveUpdate; it swings out to
    /// a magnitude just over 1 and then decays to 0.
    /// </summary>
    protected float body_angle;
    protected AttackParameter attackParameter;
    /// <summary>
    /// Bundle passed to the shot creators. Init fills attackNum, refTransform and shotVelocity;
    /// CalculateToPlayer fills targetAngle and targetRadian before a shot.
    /// </summary>
    public class AttackParameter
    {
        public GameObject attackPrefab;
        public Transform refTransform;
        public Vector3 launchVector;
        public float targetAngle;
        public float targetRadian;
        public float shotVelocity;
        public float slipAngle;
        public float time;
        public int attackNum;
    }
    /// <summary>
    /// updateFunc is what Update calls on each live frame. Init fills only the MAIN and STOP slots
    /// of the table.
    /// </summary>
    protected delegate void UpdateType();
    protected UpdateType[] updateFuncs;
    protected UpdateType updateFunc;
    protected enum UPDATE_TYPE
    {
        MAIN,
        STOP,
        EFFECT,
        MAX
    }

    /// <summary>
    /// fq is last frame's position and fr last frame's unit travel direction; MoveUpdate crosses
    /// the new direction with fr to detect turns that start a bank.
    /// </summary>
    protected Vector3 fq,fr;
    protected bool oneGameLoopFlag;
    /// <summary>
    /// Grey Diffuse copy of the renderer's material, built on the first UpdateStop frame so a
    /// stopped enemy looks darkened.
    /// </summary>
    protected Material stopMaterial;

    /// <summary>
    /// MOVE_PATTERN value as an int, stored by SetRoute and SetFormation before SetMoveFunction
    /// turns it into moveFunction.
    /// </summary>
    protected int move;
    /// <summary>
    /// Callers pass these as ints that SetMoveFunction casts back, so reordering the members
    /// changes which pattern each number selects.
    /// </summary>
    public enum MOVE_PATTERN
    {
        LINEAR,//直線移動
        LINEAR_SPEED_00,//移動速度が変化する直線移動
        LINEAR_SPEED_01,//指定した速度まで徐々になる直線移動
        LINEAR_SPECIAL_00,//特別なパターンの直線移動
        LINEAR_NO_AJUST,
        LINEAR_LOOP,//ループする直線移動
        CIRCLE,//円運動
        CIRCLE_LOOP,//ループする円運動
        SIN,//sin波運動
        COS_LOOP,//cos波小ループ移動
        COS_LOOP_VER_2,//cos波小ループ移動
        REFLECTION,//画面の端で反射移動
        FANNEL,//ファンネル
        FORMATION,
        TARGET,//ターゲットリングを追尾してくる
        SPLINE,//スプライン曲線移動
        SPLINE_LOOP,//ループするスプライン曲線移動(x,z=0の番号0からn からまたスタート0に戻る)
        BOSS,//ボス移動
        COMPLIANCE,//画面外から追尾する
        ESCAPE,	//遠ざかる動き
        MAX
    }
    /// <summary>
    /// MoveUpdate calls moveFunction without a null check, so one of the SetRoute or SetFormation
    /// methods must run before the first Update.
    /// </summary>
    protected delegate void MovePattern();
    protected MovePattern moveFunction;

    /// <summary>
    /// Bank state. flg marks a bank in progress, rev_flg marks the return toward 0, and dir_flg
    /// true banks toward negative angles.
    /// </summary>
    bool body_angle_flg = false;
    bool body_angle_rev_flg = false;
    bool body_angle_dir_flg = false;

    /// <summary>
    /// Caches the player, the controller and the transform before Init, which reads refTransform.
    /// </summary>
    protected override void EachAwake()
    {
        refPlayerTransform = GameManager.GetPlayerTransform();
        controller = gameObject.GetComponent<CharacterController>();
        refTransform = transform;
        Init();
    }

    /// <summary>
    /// Resets per-spawn state and builds the delegate tables. By default it picks a random
    /// attackFunc and the timer judge; SetRoute, SetId and SetAttackFunc may replace them later.
    /// isInvalid starts true, so the enemy can be neither hit nor attack until it first enters the
    /// screen. InitEachClass runs after the base tables exist, so subclasses can override entries.
    /// </summary>
    public virtual void Init()
    {
        fr = Vector3.zero;
        isInvalid = true;
        time = 0;
        movePassTime = 0;
        moveSpanTime = 1;
        // moveVelocity comes from EnemyParameter; the speed-scaled routes multiply this starting
        // value.
        nowVelocity = moveVelocity;
        stopVelocity = 5;
        isScreenOutFunc = CheckScreenOut01;
        pai = Mathf.PI;
        screenBottom = MyMath.GetScreenBottomOfWorld();
        screenTop = MyMath.GetScreenTopOfWorld();
        screenLeft = MyMath.GetScreenLeftOfWorld();
        screenRight = MyMath.GetScreenRightOfWorld();
        isFront = true;
        attackSealDistance = 100;
        IsEnemyAttack = GameManager.IsEnemyAttack;
        deg2Rad = Mathf.Deg2Rad;
        rad2Deg = Mathf.Rad2Deg;

        attackFuncs = new AttackType[(int)ATTACK_TYPE.MAX];
        attackFuncs[(int)ATTACK_TYPE.SHOT_WAY] = AttackWayNormalShot;
        attackFuncs[(int)ATTACK_TYPE.SHOT_GUN] = AttackShotGun;
        // The integer Random.Range leaves out its upper bound, so index 0 or 1 is chosen with
        // equal odds.
        attackFunc = attackFuncs[Random.Range(0,(int)ATTACK_TYPE.MAX)];

        attackJudgeFuncs = new AttackType[(int)ATTACK_JUDGE.MAX];
        attackJudgeFuncs[(int)ATTACK_JUDGE.TIMER] = AttackJudgeTimer;
        attackJudgeFuncs[(int)ATTACK_JUDGE.POINT] = AttackJudgePoint;
        attackJudgeFuncs[(int)ATTACK_JUDGE.RANDOM] = AttackJudgeRandom;
        attackJudgeFunc = attackJudgeFuncs[(int)ATTACK_JUDGE.TIMER];

        attackParameter = new AttackParameter();
        attackParameter.attackNum = attackNum;
        attackParameter.refTransform = refTransform;
        attackParameter.shotVelocity = shotVelocity;

        updateFuncs = new UpdateType[(int)UPDATE_TYPE.MAX];
        updateFuncs[(int)UPDATE_TYPE.MAIN] = UpdateMain;
        updateFuncs[(int)UPDATE_TYPE.STOP] = UpdateStop;
        updateFunc = updateFuncs[(int)UPDATE_TYPE.MAIN];

        InitEachClass();
        // Loads the shared effect prefabs only on the first call, guarded by the static null
        // check.
        effectDamage_Init();
    }

    protected virtual void InitEachClass()
    {
    }

    void Start()
    {
        EachStart();
    }

    protected virtual void EachStart()
    {
    }

    /// <summary>
    /// timeOut counts down from spawn on every frame, even while dead or stopped; MoveUpdate and
    /// SetPosition use it to end leader-driven movement.
    /// </summary>
    protected virtual void Update()
    {
        float deltaTime = Time.deltaTime;
        time += deltaTime;
        timeOut -= deltaTime;

        // A dead enemy neither moves nor attacks. AddDamage reset time to 0, so this destroys it
        // once deathTime seconds have passed.
        if(isDeath){
            if(time > deathTime){
                Destroy(gameObject);
            }
            return;
        }

        updateFunc();
    }

    /// <summary>
    /// Moves first, then attacks. Attacking also needs the enemy inside Hit's attack area,
    /// GameManager's global permission and a finished screen entry.
    /// </summary>
    protected virtual void UpdateMain()
    {
        MoveUpdate();

        if(Hit.HitAttackArea(refTransform.position.x,refTransform.position.z) && IsEnemyAttack() && !isInvalid){
            Attack();
        }
    }

    /// <summary>
    /// Replaces normal movement after Stop. The enemy drifts toward -z at stopVelocity with no
    /// attack. Because Stop set CheckScreenOut00, it is destroyed once z drops below -5.
    /// </summary>
    protected virtual void UpdateStop()
    {
        controller.Move(Vector3.back*stopVelocity*Time.deltaTime);

        if(stopMaterial == null){
            // The material is copied first, so the shader and colour change only this enemy's
            // renderer.
            stopMaterial = new Material(GetComponent<Renderer>().material);
            stopMaterial.shader = Shader.Find("Diffuse");
            GetComponent<Renderer>().material = stopMaterial;
            GetComponent<Renderer>().material.SetColor("_Color",new Color(0.3f,0.3f,0.3f,1));
        }

        if(isInvalid){
            if(Hit.HitScreenOutObject(refTransform.position.x,refTransform.position.z) == false){
                isInvalid = false;
            }
        }else if(isScreenOutFunc != null){
            if(isScreenOutFunc() == true){
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// The order matters. The judge may raise the flag, attackFunc uses it up in the same frame and
    /// queues a creator, and that creator fires at once unless the player is inside the seal
    /// distance. When sealed, the queued creator stays pending and fires on a later frame after the
    /// player moves away, while the judge flag is cleared.
    /// </summary>
    protected virtual void Attack()
    {
        if(attackJudgeFunc != null){
            attackJudgeFunc();
        }
        if(attackFunc != null){
            attackFunc();
        }
        if(attackShotFunc != null){
            if(IsAttackSealJudge()){
                attackCount = 0;
                isAttackJudgeFlag = false;
            }else{
                attackShotFunc();
                attackShotFunc = null;
            }
        }
    }

    /// <summary>
    /// attackTime grows only while the flag is down; with waitAttackTime 2, the flag rises on the
    /// first frame past 2 s and the count restarts at 0.
    /// </summary>
    protected virtual void AttackJudgeTimer()
    {
        if(!isAttackJudgeFlag){
            attackTime += Time.deltaTime;
            if(attackTime > waitAttackTime){
                isAttackJudgeFlag = true;
                attackTime = 0;
            }
        }
    }

    /// <summary>
    /// Raises the flag once for each new waypoint, recording the id so the same waypoint does not
    /// trigger twice.
    /// </summary>
    protected virtual void AttackJudgePoint()
    {
        if(!isAttackJudgeFlag && targetId != beforeTargetId){
            isAttackJudgeFlag = true;
            beforeTargetId = targetId;
        }
    }

    /// <summary>
    /// A denominator of -1 turns random attacks off. Otherwise one roll is made every
    /// waitRandomAttackTime seconds with a 1 in denominator chance, so 4 gives 25% per interval.
    /// The timer resets whether the roll hits or not.
    /// </summary>
    protected virtual void AttackJudgeRandom()
    {
        if(denominator == -1){
            return;
        }
        if(!isAttackJudgeFlag){
            attackTime += Time.deltaTime;
            if(attackTime > waitRandomAttackTime){
                if(Random.Range(0,denominator) == 0){
                    isAttackJudgeFlag = true;
                }
                attackTime = 0;
            }
        }
    }

    /// <summary>
    /// Aims only when the judge has raised the flag. It stores playerRadian and playerAngle for
    /// CreateShotWay and queues that creator for Attack to fire.
    /// </summary>
    protected virtual void AttackWayNormalShot()
    {
        if(isAttackJudgeFlag){
            playerRadian = Mathf.Atan2(refPlayerTransform.position.z - refTransform.position.z,
                                       refPlayerTransform.position.x - refTransform.position.x);
            playerAngle = rad2Deg*playerRadian;
            attackParameter.targetAngle = playerAngle;
            attackShotFunc = CreateShotWay;
            isAttackJudgeFlag = false;
        }
    }

    /// <summary>
    /// Same aiming as AttackWayNormalShot, but queues CreateShotGun instead.
    /// </summary>
    protected virtual void AttackShotGun()
    {
        if(isAttackJudgeFlag){
            playerRadian = Mathf.Atan2(refPlayerTransform.position.z - refTransform.position.z,
                                       refPlayerTransform.position.x - refTransform.position.x);
            playerAngle = rad2Deg*playerRadian;
            attackParameter.targetAngle = playerAngle;
            attackShotFunc = CreateShotGun;
            isAttackJudgeFlag = false;
        }
    }

    public void Set_BodyAngle(float angle)
    {
    }


    /// <summary>
    /// For ids 15–18 the pattern always runs. For the other ids from 13 to 21, it runs only while
    /// timeOut is positive. After that the enemy coasts straight at nowVelocity along its last
    /// moveVector and switches to CheckScreenOut01, so it can leave the screen and be destroyed.
    /// </summary>
    protected virtual void MoveUpdate()
    {
        if(enemyId == 15 || enemyId == 16||enemyId == 17||enemyId == 18){
            moveFunction();

        }else if(enemyId >= 13 && enemyId <= 21){//味方側のキャラの動き


            if(timeOut>0){

                moveFunction();

            }else{

                // The coast writes the transform directly instead of calling controller.Move.
                Vector3 refPos = refTransform.position;
                refPos += moveVector.normalized * Time.deltaTime * nowVelocity;
                refTransform.position = refPos;

                // A coasting enemy becomes hittable even if it never passed the entry check.
                isInvalid = false;
                isScreenOutFunc = CheckScreenOut01;

            }



        }else{

            moveFunction();
        }
	
        //出現した直後の場合
        if(isInvalid){
            // isInvalid clears on the first frame Hit reports the position as on screen, which
            // enables damage and attacks. Only after that can isScreenOutFunc destroy the enemy,
            // so an enemy spawned off screen is not removed before it enters.
            if(Hit.HitScreenOutObject(refTransform.position.x,refTransform.position.z) == false){
                isInvalid = false;
            }
        }else if(isScreenOutFunc != null){
            if(isScreenOutFunc() == true){
                Destroy(gameObject);
            }
        }

        // Atan2(x, z) gives the yaw from +z toward +x, the same sense as Unity's rotation about
        // the up axis; moveVector (1,0,0) gives 90 degrees.
        float look = Mathf.Atan2(moveVector.x, moveVector.z) ;
       
        //モデルの移動方向に向くように回転させる
        refTransform.rotation = Quaternion.AngleAxis(look*rad2Deg, Vector3.up) * Quaternion.AngleAxis(body_angle*rad2Deg , Vector3.forward);
        // Rebuilds the rotation as the yaw, then a local roll of body_angle converted to degrees.
        refTransform.rotation = Quaternion.AngleAxis(look*rad2Deg, Vector3.up);
        refTransform.Rotate(Vector3.forward,body_angle*rad2Deg);

        //モデルがZ軸に対しUP方向を向いているのでRight方向にして調整
        refTransform.Rotate(Vector3.right, 270);

        if(rotationFlag){
        }

        // A new bank starts only when none is running. The sign of the cross product between the
        // current travel direction and fr tells the turn side. For example, fr (0,0,1) and a new
        // direction (0.1,0,0.995) give zz = 0.1*1 - 0.995*0 = 0.1 > 0, so the bank goes positive.
        if(!body_angle_flg){

            // Id 14 never banks, and because it returns here it also skips the fq update at the
            // end.
            if(enemyId == 14){
                return;
            }


            // With no movement this frame the difference is zero, and normalized returns zero, so
            // zz is 0, no bank starts and fr becomes zero.
            Vector3 tmpPos= (refTransform.position-fq).normalized;
            float zz = tmpPos.x*fr.z - tmpPos.z*fr.x;
            fr = tmpPos;
            // Ignores direction changes whose cross product is 0.01 or smaller.
            if(Mathf.Abs(zz) > 0.01f){

                if(zz < 0){

                    body_angle_flg = true;
                    body_angle_rev_flg = false;
                    body_angle_dir_flg = true;
                    body_angle = 0;                
                }
                if(zz > 0){

                    body_angle_flg = true;
                    body_angle_rev_flg = false;
                    body_angle_dir_flg = false;
                    body_angle = 0;

                }


            }
        }


        // The bank moves in steps per frame, not scaled by deltaTime. It changes 0.01 rad per
        // frame until the magnitude passes 1 (about 101 frames), then multiplies by 0.998 each
        // frame until below 0.01, which takes about ln(0.01)/ln(0.998) ≈ 2300 frames. No new bank
        // can start meanwhile.
        if(body_angle_flg){
            if(body_angle_rev_flg){
                body_angle *= 0.998f;

                if(Mathf.Abs(body_angle) < 0.01f){
                    body_angle = 0;
                    body_angle_flg = false;
                    body_angle_rev_flg = false;
                }
            }else{

                if(body_angle_dir_flg){
                    body_angle -= 0.01f;

                }else{
                    body_angle += 0.01f;
                }
                
                if(Mathf.Abs(body_angle) > 1){
                    body_angle_rev_flg = true;
                }
            }
        }

        // Saved for next frame's direction estimate.
        fq = refTransform.position;//今いる位置を記録



    }

    /// <summary>
    /// Counts as off screen only past the bottom: any z below -5, whatever the x.
    /// </summary>
    public bool CheckScreenOut00()
    {
        if(refTransform.position.z < -5){
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses Hit's margin test; Init installs this as the default screen-out rule.
    /// </summary>
    public bool CheckScreenOut01()
    {
        if(Hit.HitScreenOutSurplus(refTransform.position.x,refTransform.position.z)){
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ignored while isInvalid, so an enemy that has not entered the screen takes no damage.
    /// Otherwise it shows a popup, subtracts the damage, and at hitPoint 0 or less marks death,
    /// runs DeathUpdate and destroys the object. Every path returns null.
    /// </summary>
    public virtual GameObject AddDamage(float damage)
    {

        if(isInvalid == true){

            return null;
        }
        if(!isDeath){

            // popup
            effectDamage_Popup(this.transform.position, damage);

            hitPoint -= damage;
            if(hitPoint <= 0){
                isDeath = true;
                time = 0;
                DeathUpdate();
                // Unity runs Destroy at the end of the frame, after DeathUpdate has read
                // refTransform; OnDestroy then counts the kill because isDeath is set.
                Destroy(gameObject);
            }
        }


        return null;
    }
    /// <summary>
    /// Adds 10 score, spawns the explosion and an experience item where the enemy died, may fire a
    /// parting shot past stage 20, and picks the boss or regular explosion sound by id range 19–23.
    /// </summary>
    protected virtual void DeathUpdate()
    {
        Score.AddScore(10);
        GameObject obj = Instantiate(explosionPrefab) as GameObject;
        obj.transform.position = refTransform.position;
        GameObject expObj = Instantiate(Resources.Load("Prefab/Other/ExpItem")) as GameObject;
        expObj.transform.position = refTransform.position;
        // GameManager's stage number starts at 0, so num starts at 1.
        int num = GameManager.GetStageNumber()+1;

        if(num > 20){

            int[] jyouRituList = new int[11]{
                50, 
                25, 
                15,
                10,
                5,
                6,
                7,
                5,
                4,
                4,
                4,

            };

            // The row is the hundreds digit of num: num 150 gives index 1, a 1 in 25 chance, and
            // num 21–99 gives 1 in 50. The table has 11 rows, covering num below 1100.
            int jouRitu = jyouRituList[num / 100];

            if(Random.Range(0, jouRitu) == 0){

                // Above num 300 the shot has 1 or 2 ways, since Random.Range(0,2) yields 0 or 1.
                if(num > 300){

                    attackNumWay = Random.Range(0,2) + 1;
                }else{
                    attackNumWay = 1;
                }

                // Aims from the death position before CreateShotWay reads playerAngle.
                CalculateToPlayer(attackParameter);
                CreateShotWay();
            }
        }


        if((19 <= enemyId) && (enemyId <= 23)){
            MySound.Play(MySound.SOUND_LIST.SE_EXPLOSION_BOSS, MySound.SOUND_MENU.CREATE_ONCE);
        }else{
            MySound.Play(MySound.SOUND_LIST.SE_EXPLOSION_ZAKO, MySound.SOUND_MENU.CREATE_ONCE);
        }
    }
    /// <summary>
    /// Fires attackNumWay shots spread evenly over 360 degrees, starting at the player direction
    /// and spawned at y 0. For example, 4 ways at playerAngle 30 fire at 30, 120, 210 and 300
    /// degrees.
    /// </summary>
    protected virtual void CreateAttack()
    {
        int num = attackNumWay;
        Vector3 position = refTransform.position;
        position.y = 0;
        Vector3 vector = Vector3.forward;
        float radian = playerRadian;
        float angle = radian*rad2Deg;
        float addAngle = 360/(float)num;
        float realShotVelocity = ((shotVelocity - SHOT_VELOCITY_MIN) * SHOT_VAR_VELOCITY_RATIO) + SHOT_VELOCITY_MIN;

        for(int i=0; i<num; i++){
            GameObject attack = Instantiate(attackPrefab[0]) as GameObject;
            attack.transform.position = position;
            float finRad = (angle + addAngle*i)*deg2Rad;
            vector.x = MyMath.t_Cos(finRad);
            vector.y = 0;
            vector.z = MyMath.t_Sin(finRad);
            attack.GetComponent<Rigidbody>().velocity = realShotVelocity*vector;
        }
    }
    /// <summary>
    /// Fan of attackNumWay shots 9 degrees apart around playerAngle. Because num/2 is integer
    /// division, 3 ways at 90 give 81, 90 and 99, while 4 ways give 72, 81, 90 and 99. Directions
    /// are (cos, 0, sin), the same convention as the Atan2(dz, dx) aim.
    /// </summary>
    protected virtual void CreateShotWay()
    {
        int num = attackNumWay;
        Vector3 position = refTransform.position;
        Vector3 vector = Vector3.zero;
        float addAngle = 9;
        float angle = playerAngle - (addAngle*(num/2));
        float realShotVelocity = ((shotVelocity - SHOT_VELOCITY_MIN) * SHOT_VAR_VELOCITY_RATIO) + SHOT_VELOCITY_MIN;
        for(int i=0; i<num; i++){
            GameObject attack = Instantiate(attackPrefab[0]) as GameObject;
            attack.transform.position = position;
            float finRad = (angle + addAngle*i)*deg2Rad;
            vector.x = MyMath.t_Cos(finRad);
            vector.z = MyMath.t_Sin(finRad);
            attack.GetComponent<Rigidbody>().velocity = realShotVelocity*vector;
        }
    }
    /// <summary>
    /// Same fan, with the spacing given by the caller; slipAngle 0 sends every shot along
    /// playerAngle.
    /// </summary>
    protected virtual void CreateShotWay(float slipAngle)
    {
        int num = attackNumWay;
        Vector3 position = refTransform.position;
        Vector3 vector = Vector3.zero;
        float angle = playerAngle - (slipAngle*(num/2));
        float realShotVelocity = ((shotVelocity - SHOT_VELOCITY_MIN) * SHOT_VAR_VELOCITY_RATIO) + SHOT_VELOCITY_MIN;

        for(int i=0; i<num; i++){
            GameObject attack = Instantiate(attackPrefab[0]) as GameObject;
            attack.transform.position = position;
            float finRad = (angle + slipAngle*i)*deg2Rad;
            vector.x = MyMath.t_Cos(finRad);
            vector.z = MyMath.t_Sin(finRad);
            attack.GetComponent<Rigidbody>().velocity = realShotVelocity*vector;
        }
    }
    /// <summary>
    /// Full ring of attackNum shots starting 5 degrees past playerAngle; attackNum 4 at playerAngle
    /// 0 fires at 5, 95, 185 and 275. The local deg2Rad hides the field of the same name and holds
    /// the same value.
    /// </summary>
    public virtual void CreateSlipAttack()
    {
        float slipAngle = 5;
        Vector3 position = refTransform.position;
        Vector3 vector;
        vector.y = refTransform.position.y;
        float deg2Rad = Mathf.Deg2Rad;
        float angle = playerAngle;
        angle += slipAngle;
        float addAngle = 360/(float)attackNum;
        float realShotVelocity = ((shotVelocity - SHOT_VELOCITY_MIN) * SHOT_VAR_VELOCITY_RATIO) + SHOT_VELOCITY_MIN;

        for(int i=0; i<attackNum; i++){
            GameObject attack = Instantiate(attackPrefab[0]) as GameObject;
            attack.transform.position = position;
            float finRad = (angle + addAngle*i)*deg2Rad;
            vector.x = MyMath.t_Cos(finRad);
            vector.z = MyMath.t_Sin(finRad);
            attack.GetComponent<Rigidbody>().velocity = realShotVelocity*vector;
        }
    }
    /// <summary>
    /// Expects targetId still at 0. It puts the enemy on route[0], moves targetId to 1 and aims
    /// moveVector at route[1], so route needs at least two points. It installs the pattern and the
    /// judge, then adjusts for SIN and FANNEL. beforeTargetId is synced last, so AttackJudgePoint
    /// waits for the next waypoint.
    /// </summary>
    public void SetRoute(int moveType,Vector3[] route,int attackJudge = (int)ATTACK_JUDGE.TIMER)
    {
        //目的地を入れながらスタートしてもらわないと正確にさせないくくなるため、最初の場所もfor文で
        this.route = route;
        refTransform.position = route[targetId++];
        moveVector = (route[targetId] - route[0]).normalized;

        //動き格納
        move = moveType;
        SetMoveFunction(move);
        // attackJudge must be a valid ATTACK_JUDGE index below MAX.
        attackJudgeFunc = attackJudgeFuncs[attackJudge];

        //それぞれ個別に調整

        if(moveType == (int)MOVE_PATTERN.SIN){
            // SIN enemies die only below z -5, so swings past the side edges do not remove them.
            isScreenOutFunc = CheckScreenOut00;
			
        }
        //ファンネルの動き
        else if(moveType == (int)MOVE_PATTERN.FANNEL){
            // FANNEL first flies from route[0] to route[1] in moveSpanTime seconds; with Init's
            // span of 1 and points 6 apart, nowVelocity becomes 6. Screen-out destruction and the
            // normal attack chain are switched off, and ringPrefab is loaded for CreateRingShot.
            nowVelocity = Vector3.Distance(route[1],route[0])/moveSpanTime;
            moveChangeAngle = Random.Range(10,30);
            isScreenOutFunc = null;
            attackJudgeFunc = null;
            attackFunc = null;
            ringPrefab = EnemyParameter.GetEnemyShot(SHOT_TYPE.RING);
        }

        beforeTargetId = targetId;
    }

    /// <summary>
    /// Speed overload. It leaves attackJudgeFunc as it is and stores routeSpeed. For
    /// LINEAR_SPEED_01 and LINEAR_NO_AJUST the starting speed is scaled by routeSpeed[0], so
    /// moveVelocity 10 with factor 0.5 starts at 5. REFLECTION turns off screen-out destruction so
    /// the bouncing enemy stays.
    /// </summary>
    public void SetRoute(int moveType,Vector3[] route,float[] speed)
    {
        this.route = route;
        routeSpeed = speed;
        refTransform.position = route[targetId++];
        moveVector = (route[targetId] - route[0]).normalized;
        move = moveType;
        SetMoveFunction(move);

        if(moveType == (int)MOVE_PATTERN.LINEAR_SPEED_01 || moveType == (int)MOVE_PATTERN.LINEAR_NO_AJUST){
            nowVelocity *= routeSpeed[0];
        }


        if(moveType == (int)MOVE_PATTERN.REFLECTION){

            isScreenOutFunc = null;

        }

        beforeTargetId = targetId;
    }
    /// <summary>
    /// Runs the judge overload, then makes route[1] the spline target. The SPLINE patterns start at
    /// moveAngle 270, which in the (cos, 0, sin) convention points along -z.
    /// </summary>
    public void SetRoute(int moveType,Vector3[] route,int judge,bool front)
    {
        isFront = front;
        SetRoute(moveType,route,judge);
        targetPosition = route[targetId];
        move = moveType;
        SetMoveFunction(move);

        if(moveType == (int)MOVE_PATTERN.SPLINE || moveType == (int)MOVE_PATTERN.SPLINE_LOOP){
            moveAngle = 270;
        }

        beforeTargetId = targetId;
    }
    /// <summary>
    /// Follower setup. The enemy keeps its current position, heads along -z, and stores the leader,
    /// state and timing used by SetPosition and the chosen pattern. moveState 0 ignores the leader,
    /// 1 copies its positions and 2 mirrors them in x.
    /// </summary>
    public void SetFormation(GameObject reader,int moveType, int state, float changeTime, float changeAngle)
    {
        refReaderObject = reader;
        moveAngle = 270;
        moveVector = Vector3.back;
        move = moveType;

        SetMoveFunction(move);
        moveChangeAngle = changeAngle;
        moveSpanTime = changeTime;
        moveState = state;
        beforeTargetId = targetId;
    }


    /// <summary>
    /// -1 removes the attack function. Any other value indexes attackFuncs (0 way, 1 shotgun) and
    /// raises the flag directly, so the next Attack aims and queues a shot without waiting for the
    /// judge.
    /// </summary>
    public void SetAttackFunc(int no,int attack_num)
    {
        if(no == -1){
            attackFunc = null;
            isAttackJudgeFlag = false;
        }else{
            attackFunc = attackFuncs[no];
            attackNumWay = attack_num;
            isAttackJudgeFlag = true;
        }
    }

    public void SetTimeOut(float time)
    {
        timeOut = time;
    }



    /// <summary>
    /// Seconds left of leader-driven or scripted movement. It starts at 10, Update lowers it, and
    /// each leader step in SetPosition refills it to 10.
    /// </summary>
    protected float timeOut = 10;
    protected bool rotationFlag = true;
    //NextEnemyの座標に近づく
    public void SetPosition(ref Vector3 nextPosition)
    {
        // Leader-driven step, given the next position to take. Once timeOut runs out it does
        // nothing and MoveUpdate's coast takes over; moveState 0 ignores the leader too.
        if(timeOut < 0){
            return;
        }


        if(moveState == 0){
            return;
        }

        // State 1 jumps to the given point and state 2 to its mirror in x. moveVector becomes the
        // direction of that jump, and each jump refills timeOut.
        if(moveState == 1){

            moveVector = (nextPosition - refTransform.position).normalized;
            refTransform.position = nextPosition;
            timeOut = 10;

        }else if(moveState == 2){
            Vector3 addPosition = nextPosition;
            addPosition.x *= -1;
            moveVector = (addPosition - refTransform.position).normalized;
            refTransform.position = addPosition;
            timeOut = 10;
        }

        // Once the leader object is gone (Unity's == treats a destroyed object as null), the
        // follower breaks off. It goes to moveState 0 with a random target in the middle half of
        // the width, between 30% and 75% of screenTop.
        if(refReaderObject == null){
            moveState = 0;
            targetPosition.x = Random.Range(screenLeft*0.5f,screenRight*0.5f);
            targetPosition.y = 0;
            targetPosition.z = Random.Range(screenTop*0.3f,screenTop*0.75f);
            moveVector = (targetPosition - refTransform.position).normalized;
            movePassTime = 0;
            moveAngle =  Mathf.Atan(moveVector.z/moveVector.x)*rad2Deg;
        }

        //モデルが移動方向に向くように回転させる
        if(moveVector != Vector3.zero){
            refTransform.forward = moveVector;
            refTransform.Rotate(Vector3.right,270);
        }
    }

    /// <summary>
    /// Escape_Move state. flg marks a flight in progress, dir picks the turn side, the angles are
    /// yaw in radians from Atan2(x, z), and Escape_time counts down in fixed steps per frame.
    /// </summary>
    bool Escape_flg;
    bool Escape_dir;
    float Escape_now_angle;
    float Escape_target_angle;
    float Escape_time;

    /// <summary>
    /// Follows the route like LINEAR_NO_AJUST. Within 5 units of the player in x, each frame has a
    /// 1 in 10 chance to start fleeing toward the bottom corner on the enemy's side. The turn lasts
    /// 20 frames (1.0 in steps of 0.05) at up to 0.075 rad per frame. Speed grows 1% per frame,
    /// about 1.22x over the turn, and keeps growing after it.
    /// </summary>
    public void Escape_Move()
    {

        Vector3 dis = Vector3.zero;

        LinearMoveNoAjust();
        if(!Escape_flg)
        {
            if(Mathf.Abs( (refTransform.position.x) - (refPlayerTransform.transform.position.x) ) < 5.0f){

                if(Random.Range(0,10) == 0){
                    Vector3 ee = Vector3.zero;
                    float left = MyMath.GetScreenLeftOfWorld();
                    float right = MyMath.GetScreenRightOfWorld();
                    float bot = MyMath.GetScreenBottomOfWorld();
                    // Left of the player it heads for the bottom-left corner with a rising angle;
                    // right of the player, for the bottom-right with a falling angle.
                    if(refTransform.position.x < refPlayerTransform.transform.position.x){
                        ee.x = left;
                        ee.z = bot;
                        Escape_dir = false;
                    }else{

                        ee.x = right;
                        ee.z = bot;
                        Escape_dir = true;
                    }
                    Escape_now_angle = Mathf.Atan2(moveVector.x,moveVector.z);
                    dis = (ee - refTransform.position).normalized;
                    Escape_target_angle = Mathf.Atan2(dis.x,dis.z);
                    Escape_time = 1.0f;
                    Escape_flg = true;
                }
            }
        }else{

            nowVelocity *= 1.010f;
            Escape_time -= 0.05f;
            if(Escape_time > 0){
                // Turning stops within 0.1 rad of the target. The angle is wrapped into -π..π to
                // stay in Atan2's range.
                if(Mathf.Abs(Escape_now_angle - Escape_target_angle) > 0.1f){
                    if(!Escape_dir){
                        Escape_now_angle += 0.075f;
                    }else{
                        Escape_now_angle -= 0.075f;
                    }
                    if(Escape_now_angle > pai){
                        Escape_now_angle -= 2*Mathf.PI;
                    }else if(Escape_now_angle < -pai){
                        Escape_now_angle += 2*Mathf.PI;
                    }
                }
                dis.y = 0;
                dis.x = MyMath.t_Sin(Escape_now_angle);
                dis.z = MyMath.t_Cos(Escape_now_angle);
                moveVector =dis;
            }
        }
        
        // Escaping enemies destroy themselves on Hit's margin test, whatever isScreenOutFunc
        // holds.
        if(Hit.HitScreenOutSurplus(refTransform.position.x,refTransform.position.z)){
            Destroy(gameObject);
        }

    }
    //ベクトルだけ決まってる移動
    public void LinearMove()
    {

        // Moves first, then checks whether the current waypoint was passed on either axis in the
        // direction of travel: heading +x toward x 5, reaching x 5.2 counts as passed. On a pass
        // it snaps exactly onto the waypoint and aims at the next one. After the last it keeps
        // going straight.
        controller.Move(moveVector*Time.deltaTime*nowVelocity);

        if(targetId >= route.Length){
            return;
        }

        bool isPassedTarget = false;
        float x = refTransform.position.x;
        float z = refTransform.position.z;
        float routex = route[targetId].x;
        float routez = route[targetId].z;

        // An axis with zero movement is skipped, so a path along z alone tests only z.
        if(moveVector.x < 0){
            if(x < routex){
                isPassedTarget = true;
            }
        }else if(moveVector.x > 0){
            if(x > routex){
                isPassedTarget = true;
            }
        }

        if(moveVector.z < 0){
            if(z < routez){
                isPassedTarget = true;
            }
        }else if(moveVector.z > 0){
            if(z > routez){
                isPassedTarget = true;
            }
        }

        if(isPassedTarget){
            refTransform.position = route[targetId];

            //増やした一番目のベクトル
            targetId++;

            if(targetId < route.Length){
                moveVector = (route[targetId] - refTransform.position).normalized;

            }
        }
    }

    /// <summary>
    /// Speed is set outright to routeSpeed[targetId] times moveVelocity for the current leg, so
    /// factor 1.5 and moveVelocity 4 give 6. After the last waypoint the last speed is kept.
    /// </summary>
    private void LinearSpeedMove00()
    {
        if(targetId < route.Length){
            nowVelocity = routeSpeed[targetId]*moveVelocity;
        }

        LinearMove();
    }

    /// <summary>
    /// Multiplies speed by routeSpeed[targetId] every frame, so factors below 1 slow it down frame
    /// by frame: 10 with factor 0.9 drops below 1 after 22 frames. That drop moves to the next leg,
    /// aimed along the route segment rather than from the current position, and speed is not
    /// restored. A next factor of 1 or less therefore moves on a leg every frame.
    /// </summary>
    private void LinearSpeedMove01()
    {
        bool isChanged = false;
        if(targetId < route.Length){
            nowVelocity *= routeSpeed[targetId];
            if(nowVelocity < 1.0f){
                isChanged = true;
            }
        }

        controller.Move(moveVector*nowVelocity*Time.deltaTime);


        if(targetId >= route.Length){
            return;
        }
        if(isChanged){
            targetId++;
            if(targetId < route.Length){
                moveVector = (route[targetId] - route[targetId-1]).normalized;
            }
        }

    }

    /// <summary>
    /// Goes straight until below the player's z or below twice the screen bottom, then turns to the
    /// next route segment's direction, without the axis pass test or snapping of LinearMove.
    /// </summary>
    private void LinearSpecialMove00()
    {
        controller.Move(moveVector*Time.deltaTime*nowVelocity);


        if(targetId >= route.Length){
            return;
        }

        bool isPassedTarget = false;
        float bottom = MyMath.GetScreenBottomOfWorld()*2.0f;

        if(refTransform.position.z < refPlayerTransform.position.z){
            isPassedTarget = true;
        }else if(refTransform.position.z < bottom){
            isPassedTarget = true;

        }

        if(isPassedTarget){

            //増やした一番目のベクトル
            targetId++;

            if(targetId < route.Length){
                moveVector = (route[targetId] - route[targetId - 1]).normalized;

            }
        }
     }
    /// <summary>
    /// Same pass test as LinearMove but without snapping, so overshoot carries into the next leg,
    /// which is aimed from the actual position.
    /// </summary>
    private void LinearMoveNoAjust()
    {
        controller.Move(moveVector*Time.deltaTime*nowVelocity);

        if(targetId >= route.Length){
            return;
        }

        bool isPassedTarget = false;
        float x = refTransform.position.x;
        float z = refTransform.position.z;
        float routex = route[targetId].x;
        float routez = route[targetId].z;

        if(moveVector.x < 0){
            if(x < routex){
                isPassedTarget = true;
            }
        }else if(moveVector.x > 0){
            if(x > routex){
                isPassedTarget = true;
            }
        }

        if(moveVector.z < 0){
            if(z < routez){
                isPassedTarget = true;
            }
        }else if(moveVector.z > 0){
            if(z > routez){
                isPassedTarget = true;
            }
        }

        if(isPassedTarget){

            //増やした一番目のベクトル
            targetId++;

            if(targetId < route.Length){
                moveVector = (route[targetId] - refTransform.position).normalized;
            }
        }
    }
    /// <summary>
    /// After the last waypoint it restarts at route[1]; index 0 is only the spawn point that
    /// SetRoute places the enemy on.
    /// </summary>
    protected void LinearMoveLoop()
    {
        LinearMoveNoAjust();
        if(targetId == route.Length){
            targetId = 1;
            moveVector = (route[targetId] - refTransform.position).normalized;
        }
    }
    /// <summary>
    /// Four-state cycle. State 0 flies straight for moveSpanTime. State 1 spins by moveChangeAngle
    /// degrees per frame for half a span and may aim at the player. State 2 spins another half
    /// span, then picks a random point near the top of the screen. State 3 spins until facing that
    /// point and returns to 0, with speed set to reach the point in one span.
    /// </summary>
    protected void FannelMove()
    {
        if(moveState == 0){
            movePassTime += Time.deltaTime;

            // The spin rate is drawn again between 10 and 20 degrees per frame at every loop.
            if(movePassTime >= moveSpanTime){
                movePassTime = 0;
                moveChangeAngle = Random.Range(10.0f,20.0f);
                moveState++;
                return;
            }
            controller.Move(Time.deltaTime*moveVector*nowVelocity);

        }else if(moveState == 1){
            movePassTime += Time.deltaTime;
            moveAngle += moveChangeAngle;
            float radian = moveAngle*deg2Rad;
            moveVector.x = MyMath.t_Cos(radian);
            moveVector.z = MyMath.t_Sin(radian);

            if(movePassTime >= moveSpanTime/2.0f){

                int difficultLevel = GameManager.GetGameLevel();

                if(Hit.HitAttackArea(refTransform.position.x,refTransform.position.z)){


                    int num = GameManager.GetStageNumber()+1;

                    // Past stage 30, a 1 in jouRitu chance updates playerAngle and
                    // attackParameter's target; num 250 uses index 2, a 1 in 14 chance.
                    if(num > 30){

                        int[] jyouRituList = new int[11]{
                            20, 
                            16, 
                            14,
                            12,
                            10,
                            8,
                            6,
                            4,
                            2,
                            2,
                            2,

                        };

                        int jouRitu = jyouRituList[num / 100];

                        if(Random.Range(0, jouRitu) == 0){
                            CalculateToPlayer(attackParameter);
                        }
                    }

                }
                moveState++;
            }

        }else if(moveState == 2){
            movePassTime += Time.deltaTime;
            if(movePassTime >= moveSpanTime){
                float edge = 5.0f;
                Vector3 tmpPos;
                float dist;
                
                float yy = Screen.height;
                int num = GameManager.GetStageNumber()+1;

                Vector3 rand;
                
                // The target band is screen height / 5 times (num/200 + 1), with integer division.
                // A 1000 px screen at num 250 gives 1000/5*2 = 400, so targets come from the top
                // 400 px.
                yy = yy / edge * (float)(num / 200 + 1);

                yy = Screen.height - yy;
                

                // Draws again until the point is at least 5 world units away, so the speed
                // dist/moveSpanTime never uses a tiny distance. The screen point's z is the depth
                // from the camera, and y is then forced to 0.
                do{
                    rand.x = Random.Range(0, Screen.width);
                    rand.y = Random.Range(yy, Screen.height);
                    rand.z = Camera.main.transform.position.y;
                    tmpPos = Camera.main.ScreenToWorldPoint(rand);

                    tmpPos.y = 0;

                    
                    dist = Vector3.Distance(tmpPos, refTransform.position);
                }while(dist < edge);

                nowVelocity = dist/moveSpanTime;
                movePassTime = 0;

                // Target heading is put in 0..360, then raised above the current number of full
                // turns so that moveAngle, which only increases, can reach it. moveAngle 700 (one
                // full turn) and a target of 45 give 45 + 720 = 765.
                moveTargetAngle = Mathf.Atan2(tmpPos.z - refTransform.position.z, tmpPos.x - refTransform.position.x)*rad2Deg;

                if(moveTargetAngle < 0){
                    moveTargetAngle += 360.0f;
                }

                int moveAngleInt = (int)(moveAngle / 360.0f);
                moveTargetAngle += (moveAngleInt+1)*360.0f;

                moveState++;

                // If one more step would reach the target, it snaps there and skips state 3.
                if(moveAngle + moveChangeAngle >= moveTargetAngle){
                    moveAngle = moveTargetAngle;
                    float radian = moveAngle*deg2Rad;
                    moveVector.x = MyMath.t_Cos(radian);
                    moveVector.z = MyMath.t_Sin(radian);
                    moveState = 0;
                    return;
                }
            }

            moveAngle += moveChangeAngle;
            float rad = moveAngle*deg2Rad;
            moveVector.x = MyMath.t_Cos(rad);
            moveVector.z = MyMath.t_Sin(rad);
        }else if(moveState == 3){

            moveAngle += moveChangeAngle;
            if(moveAngle >= moveTargetAngle){
                moveAngle = moveTargetAngle;
                moveState = 0;
                // Wrapped into 0..360 once the enemy faces the target, so moveAngle does not grow
                // over repeated cycles.
                moveAngle %= 360;
            }
            float rad = moveAngle*deg2Rad;
            moveVector.x = MyMath.t_Cos(rad);
            moveVector.z = MyMath.t_Sin(rad);
        }
    }
    /// <summary>
    /// Three phases by targetId. First it flies to route[1]. Then it makes one full circle around
    /// route[2] with radius route[1].z - route[2].z. Then it continues toward route[3] and beyond,
    /// so route needs at least four points.
    /// </summary>
    protected virtual void CircleMove()
    {
        if(targetId == 1){
            LinearMoveNoAjust();
            if(targetId == 2){
                moveAngle = 0;
                // moveAngle 0 is the top of the circle, dist above route[2] in z, which is
                // route[1] when the two share x.
                moveVector = (route[3] - route[1]).normalized;
            }
        }else if(targetId == 2){
            Vector3 beforePos = refTransform.position;

            float dist = route[1].z - route[2].z;

            //一周の大きさの円
            float span = (pai*2)*dist;
            //時間当たり速度
            float wayVelocity = span/(nowVelocity*Time.deltaTime);
            // Degrees per frame that cover the circle at nowVelocity. With dist 5 the
            // circumference is about 31.4; at speed 10 and 1/60 s a frame covers 0.167, so
            // addAngle ≈ 360*0.167/31.4 ≈ 1.9 degrees.
            float addAngle = 360/wayVelocity;

            moveAngle -= addAngle;

            float ratioAngle = 90;
            // After -360 degrees, a full turn, targetId becomes 3 and later frames use
            // LinearMoveNoAjust.
            if(moveAngle <= -360){
                targetId++;
                moveAngle = 360;
                moveVector = (route[3] - route[1]).normalized;
            }

            float rad = deg2Rad*(ratioAngle + moveAngle);
            float x = MyMath.t_Cos(rad)*dist;
            float z = MyMath.t_Sin(rad)*dist;
            Vector3 tmpPos = route[2];
            tmpPos.x += x;
            tmpPos.z += z;
            refTransform.position = tmpPos;
            // moveVector becomes the chord just travelled, so the model faces along the circle.
            moveVector = (tmpPos - beforePos).normalized;
        }else{
            LinearMoveNoAjust();
        }
    }
    /// <summary>
    /// Endless loop. Each frame adds a turning vector of length dist, scaled by deltaTime, to the
    /// current position instead of placing the enemy around a fixed centre. Speed along the loop is
    /// dist units per second, and the turn rate comes from nowVelocity. The literal is
    /// degrees-to-radians.
    /// </summary>
    protected virtual void CircleMoveLoop()
    {

        Vector3 beforePos = refTransform.position;

        float dist = route[1].z - route[2].z;

        //一周の大きさの円
        float span = (pai*2)*dist;
        //時間当たり速度
        float wayVelocity = span/(nowVelocity*Time.deltaTime);
        float addAngle = 360/wayVelocity;


        moveAngle += addAngle;

        float ratioAngle = 0;
        float rad = 0.0174532924f*(ratioAngle + moveAngle);
        float x = MyMath.t_Cos(rad)*dist;
        float z = MyMath.t_Sin(rad)*dist;
        Vector3 tmpPos = refTransform.position;
        tmpPos.x += x*Time.deltaTime;
        tmpPos.z += z*Time.deltaTime;
        refTransform.position = tmpPos;
        moveVector = (tmpPos - beforePos).normalized;

    }
    private float sin_move_width = 0.0f;
    private float sin_move_angle = 0.0f;
    /// <summary>
    /// Call before SIN movement begins; a width of 0 gives infinite velocity components in SinMove.
    /// </summary>
    public void SetSinMoveParam(float width , float angle){
        sin_move_width = width;
        sin_move_angle = angle;

    }
    /// <summary>
    /// Moves by last frame's moveVector without multiplying by nowVelocity, since its length
    /// already includes it. It then sets z to -nowVelocity/width and x to
    /// sin(moveAngle)·nowVelocity·(width-1)/width, advancing the phase by sin_move_angle degrees
    /// each frame. nowVelocity 6 and width 3 give forward speed 2 and sideways amplitude 4.
    /// </summary>
    protected virtual void SinMove()
    {
        controller.Move(moveVector*Time.deltaTime);

        float width = sin_move_width;

        float angle = deg2Rad * moveAngle;
        float tmpZ = (-nowVelocity) / width;
        float tmpX = MyMath.t_Sin(angle)*nowVelocity / width * (width -1);

        moveVector.x = tmpX;
        moveVector.z = tmpZ;

        moveAngle += sin_move_angle;


    }

    //小さい半周を繰り返すだけのもの
    protected virtual void CosLoopMove()
    {
        // State 0 heads for route[1] and switches once within 1 unit. After that the direction is
        // (cos 2θ, -sin θ) with θ growing 60 degrees per second, not normalised. Both parts
        // average zero over 360 degrees, so the path is a closed loop that repeats every 6
        // seconds.
        float deltaTime = Time.deltaTime;
        if(moveState == 0){//初期状態(1番目のルートの座標へ進む動作をする)
            moveVector = route[1] - refTransform.position;
            if(moveVector.magnitude < 1){
                moveState++;
            }
            moveVector.Normalize();

        }else{
            float rad = deg2Rad*moveAngle;
            float z = Mathf.Sin(rad)*-1;
            float x = Mathf.Cos(rad*2);
            moveVector.x = x;
            moveVector.z = z;
            moveAngle += deltaTime*60;
        }


        controller.Move(moveVector*nowVelocity*deltaTime);



    }

    protected virtual void CosLoopMoveVer2()
    {

    }

    //画面いっぱいに移動し、画面外に出たら反射したように移動方向が変更する
    //ここで注意なのは、こいつの反射は角度も無視したもので原理上永遠に続くものとする
    protected virtual void ReflectionMove()
    {
        // Follows the route with LinearMoveNoAjust until the last waypoint, then moves freely.
        // HitScreenOutAdjust clamps the position and returns edge bits: bits 1 and 2 flip x, bits
        // 4 and 8 flip z.
        if(targetId == route.Length){
            controller.Move(moveVector*Time.deltaTime*nowVelocity);
            Vector3 tPos = refTransform.position;
            int state = Hit.HitScreenOutAdjust(ref tPos);
            refTransform.position = tPos;
        
            if((state & 1) != 0){
                moveVector.x *= -1;
            }
            if((state & 2) != 0){
                moveVector.x *= -1;
            }
            if((state & 4) != 0){
                moveVector.z *= -1;
            }
            if((state & 8) != 0){
                moveVector.z *= -1;
            }
        }else{
            LinearMoveNoAjust();
        }
    }

    /// <summary>
    /// Only state 0 moves. It steers toward targetPosition at moveChangeAngle degrees per 1/60 s.
    /// It picks a new random target across the full width, between 20% and 85% of screenTop, once
    /// within squared distance 4 (2 units) or after 60 s. moveSpanTime is forced to 60 here,
    /// replacing the value from SetFormation.
    /// </summary>
    protected virtual void FormationMove()
    {
        if(moveState == 0){
            bool moveChange = false;
            if(SplineCalculate(4.0f,moveChangeAngle*Time.deltaTime*60)){
                moveChange = true;
            }else{
                movePassTime += Time.deltaTime;
                moveSpanTime = 60.0f;
                if(movePassTime > moveSpanTime){
                    moveChange = true;
                }
            }
            if(moveChange){
                targetPosition.x = Random.Range(screenLeft,screenRight);
                targetPosition.y = 0;
                targetPosition.z = Random.Range(screenTop*0.2f,screenTop*0.85f);
                movePassTime = 0;
            }

            controller.Move(moveVector*Time.deltaTime*nowVelocity);

        }

    }

    protected virtual void BossMove()
    {
        LinearMove();
    }


    public bool IsInvalid()
    {
        return isInvalid;
    }


    public bool IsDeath()
    {
        return isDeath;
    }

    /// <summary>
    /// One shot along the param transform's forward axis, with the same speed scaling as the other
    /// shots.
    /// </summary>
    protected virtual void CreateForwardShot(AttackParameter param)
    {
        GameObject attackPrefab = param.attackPrefab;
        Vector3 attackPos = param.refTransform.position;

        GameObject attack = Instantiate(attackPrefab) as GameObject;
        attack.transform.position = attackPos;
        float realShotVelocity = ((param.shotVelocity - SHOT_VELOCITY_MIN) * SHOT_VAR_VELOCITY_RATIO) + SHOT_VELOCITY_MIN;
        attack.GetComponent<Rigidbody>().velocity = realShotVelocity*param.refTransform.forward;
    }

    /// <summary>
    /// One ringPrefab shot at the given angle in degrees, using shotVelocity directly, without
    /// SHOT_VAR_VELOCITY_RATIO.
    /// </summary>
    protected virtual void CreateRingShot(float angle)
    {
        GameObject attack = Instantiate(ringPrefab) as GameObject;
        attack.transform.position = refTransform.position;

        float rad = angle*deg2Rad;

        Vector3 vector = Vector3.zero;
        vector.x = MyMath.t_Cos(rad);
        vector.z = MyMath.t_Sin(rad);

        attack.GetComponent<Rigidbody>().velocity = shotVelocity*vector;

    }
    /// <summary>
    /// Ring of param.attackNum shots from param's transform, starting at targetAngle plus
    /// slipAngle. The spacing divides 360 by the enemy's attackNum field while the count comes from
    /// param. Six shots at 0 with slip 10 fire at 10, 70, ..., 310.
    /// </summary>
    protected virtual void CreateShot(AttackParameter param)
    {
        GameObject attackPrefab = param.attackPrefab;
        Vector3 position = param.refTransform.position;
        int num = param.attackNum;
        float slipAngle = param.slipAngle;
        float angle = param.targetAngle;
        Vector3 vector;
        vector.y = position.y;
        angle += slipAngle;
        float addAngle = 360/(float)attackNum;
        float realShotVelocity = ((shotVelocity - SHOT_VELOCITY_MIN) * SHOT_VAR_VELOCITY_RATIO) + SHOT_VELOCITY_MIN;
        for(int i=0; i<num; i++){
            GameObject attack = Instantiate(attackPrefab) as GameObject;
            attack.transform.position = position;
            float finalRad = (angle + addAngle*i)*deg2Rad;
            vector.x = MyMath.t_Cos(finalRad);
            vector.z = MyMath.t_Sin(finalRad);
            attack.GetComponent<Rigidbody>().velocity = realShotVelocity*vector;
        }

        MySound.Play(MySound.SOUND_LIST.SE_SHOT_VULCAN_MIN,MySound.SOUND_MENU.ONCE);
    }
    /// <summary>
    /// param.attackPrefab must carry an EnemyAttackGuideShot component, which gets the speed,
    /// launch vector and player transform.
    /// </summary>
    protected virtual void CreateGuideShot(AttackParameter param)
    {
        GameObject attack = Instantiate(param.attackPrefab) as GameObject;
        attack.transform.position = param.refTransform.position;
        EnemyAttackGuideShot bullet = (EnemyAttackGuideShot)attack.GetComponent("EnemyAttackGuideShot");
        bullet.Init(param.shotVelocity,ref param.launchVector,refPlayerTransform.transform);
        MySound.Play(MySound.SOUND_LIST.SE_SHOT_LAUNCHAR_MIN,MySound.SOUND_MENU.ONCE);
    }
    /// <summary>
    /// Writes the player direction to the fields and to param; the way creators read the fields, so
    /// calling this first aims them.
    /// </summary>
    protected virtual void CalculateToPlayer(AttackParameter param)
    {
        playerRadian = Mathf.Atan2((refPlayerTransform.position.z - param.refTransform.position.z),
                                 refPlayerTransform.position.x - param.refTransform.position.x);
        playerAngle = rad2Deg*playerRadian;
        param.targetAngle = playerAngle;
        param.targetRadian = playerRadian;
    }

    /// <summary>
    /// Ignored before the enemy enters the screen. It switches Update to UpdateStop, which has no
    /// path back to UpdateMain, and to the -z screen-out rule.
    /// </summary>
    public virtual void Stop(float time)
    {
        if(!isInvalid){
            stopTime = time;
            updateFunc = updateFuncs[(int)UPDATE_TYPE.STOP];
            isScreenOutFunc = CheckScreenOut00;
        }
    }
    /// <summary>
    /// Alternates between chasing the player (state 0) and returning to route[1] (state 1), turning
    /// 2 degrees per 1/60 s. The chase ends within squared distance 150 (about 12.2 units) or once
    /// z is at or below 90% of screenTop. The return ends within squared distance 50 (about 7.1).
    /// </summary>
    protected virtual void TargetMove()
    {
        bool isChanged = false;
        if(moveState == 0){
            targetPosition = refPlayerTransform.position;
            float edge = MyMath.GetScreenTopOfWorld()*0.9f;
            if(refTransform.position.z <= edge){
                isChanged = true;
            }
        }else if(moveState == 1){
            targetPosition = route[1];

        }

        moveChangeAngle = 2;

        float dist = 150;
        if(moveState == 1){
            dist = 50;
        }

        if(SplineCalculate(dist,moveChangeAngle*Time.deltaTime*60) || isChanged){
            if(moveState == 0){
                moveState = 1;
                targetPosition = route[1];
            }else if(moveState == 1){
                moveState = 0;
                targetPosition = refPlayerTransform.position;
            }
        }

        controller.Move(moveVector*Time.deltaTime*nowVelocity);

    }

    /// <summary>
    /// Returns true, without turning, once the squared x–z distance to targetPosition is at most
    /// dist, so dist is a squared radius: 4.0 means 2 units. Otherwise, if moveVector is more than
    /// 2.5 degrees off the target direction, it turns moveAngle by turnAngle toward the shorter
    /// side, rebuilds moveVector as (cos, 0, sin) and returns false.
    /// </summary>
    protected virtual bool SplineCalculate(float dist, float turnAngle)
    {
        bool isChanged = false;
        Vector3 dV = targetPosition - refTransform.position;
        float x = dV.x;
        float z = dV.z;
        float sqrDist = x*x + z*z;
        float touDist = dist;
        if(sqrDist <= touDist){
            isChanged = true;
        }

        if(isChanged){
            return true;
        }
        double tmpAngle;
        float angleMrg = Vector3.Angle(moveVector,dV);
        if(angleMrg > 2.5){
            if(x == 0){
                tmpAngle = pai/2;
            }else{
                // Atan covers -90..90 degrees; adding π for negative x recovers the full heading.
                // dV (-1, 0, -1) gives atan 1 = π/4, plus π = 5π/4, which is 225 degrees.
                tmpAngle = Mathf.Atan(z/x);
            }
            if((x <= 0 && z <= 0) || (x < 0 && z > 0)){
                tmpAngle += pai;
            }
            if(tmpAngle < 0){
                tmpAngle += 2*pai;
            }

            double nowAngle = moveAngle*deg2Rad;
            tmpAngle -= nowAngle;
            if(tmpAngle < 0){
                tmpAngle += 2*pai;
            }
            if(tmpAngle != 0){
                // A difference up to π turns toward larger angles, a larger one toward smaller
                // angles, so the enemy always takes the shorter turn.
                if(tmpAngle <= pai){
                    nowAngle += turnAngle*deg2Rad;
                }else{
                    nowAngle += pai*2 - turnAngle*deg2Rad;
                }
                if(nowAngle >= pai*2){
                    nowAngle -= 2*pai;
                }
            }
            moveAngle = (float)(nowAngle*rad2Deg)%360;
            moveVector.x = MyMath.t_Cos((moveAngle)*deg2Rad);
            moveVector.z = MyMath.t_Sin((moveAngle)*deg2Rad);
            moveVector.y = 0;
        }

        return false;
    }


    /// <summary>
    /// Steers through the route points one by one at 6 degrees per 1/60 s, moving on within squared
    /// distance 3 (about 1.7 units). After the last point, moveState 1 stops steering and the enemy
    /// keeps its last heading.
    /// </summary>
    protected virtual void SplineMove()
    {
        if(moveState == 0){

            moveChangeAngle = 6;
            if(SplineCalculate(3.0f,moveChangeAngle*Time.deltaTime*60)){
                if(targetId < route.Length - 1){
                    targetPosition = route[targetId+=1];
                    movePassTime = 0;
                }else{
                    moveState = 1;
                }
            }
        }

        controller.Move(moveVector*Time.deltaTime*nowVelocity);
    }

    /// <summary>
    /// targetId drops to 0 as soon as the last point becomes the target, so after reaching it the
    /// next target is route[1], not route[0].
    /// </summary>
    protected virtual void SplineLoopMove()
    {
        SplineMove();
        if(targetId == route.Length - 1){
            targetId = 0;
            moveState =0;
        }
    }

    /// <summary>
    /// Does not move the enemy. It keeps screen-out destruction off while timeOut is positive and
    /// turns CheckScreenOut01 on after that.
    /// </summary>
    protected virtual void ComplianceMove()
    {
        if(timeOut > 0){
            isScreenOutFunc = null;
        }
        else{
            isScreenOutFunc = CheckScreenOut01;

        }
    }


    /// <summary>
    /// True blocks the queued shot in Attack; differences in y are ignored.
    /// </summary>
    protected virtual bool IsAttackSealJudge()
    {
        Vector3 dV = refPlayerTransform.position - refTransform.position;
        float x = dV.x;
        float z = dV.z;
        float sqrDist = x*x + z*z;
        float touDist = attackSealDistance;
        if(sqrDist < touDist){
            return true;
        }
        return false;
    }


    /// <summary>
    /// Counts only deaths from damage; enemies destroyed for leaving the screen or through SetDeath
    /// do not count, since isDeath stays false.
    /// </summary>
    void OnDestroy()
    {
        if(isDeath){
            GameManager.AddDeathEnemyCount();
        }
    }
    /// <summary>
    /// Fills the parameter set through SetZakoParameter.
    /// </summary>
    protected override void SetParameter()
    {
        SetZakoParameter();
    }
    /// <summary>
    /// Ids 0–11 switch to the random judge with one projectile for every attack kind. The id also
    /// picks the movement, bank and explosion-sound branches elsewhere in this class.
    /// </summary>
    public void SetId(int id)
    {
        enemyId = id;

        if(0 <= id && id <= 11){
            attackJudgeFunc = AttackJudgeRandom;
            attackNum = 1;
            attackNumWay = 1;
            attackNumShotGun = 1;
            attackNumHorming = 1;
        }
    }

    /// <summary>
    /// Values not listed, MAX included, leave moveFunction unchanged.
    /// </summary>
    protected void SetMoveFunction(int move)
    {
        switch((MOVE_PATTERN)move){
        case MOVE_PATTERN.LINEAR:
            moveFunction = LinearMove;
            break;
        case MOVE_PATTERN.LINEAR_SPEED_00:
            moveFunction = LinearSpeedMove00;
            break;
        case MOVE_PATTERN.LINEAR_SPEED_01:
            moveFunction = LinearSpeedMove01;
            break;
        case MOVE_PATTERN.LINEAR_SPECIAL_00:
            moveFunction = LinearSpecialMove00;
            break;
        case MOVE_PATTERN.LINEAR_NO_AJUST:
            moveFunction = LinearMoveNoAjust;
            break;
        case MOVE_PATTERN.LINEAR_LOOP:
            moveFunction = LinearMoveLoop;
            break;
        case MOVE_PATTERN.CIRCLE:
            moveFunction = CircleMove;
            break;
        case MOVE_PATTERN.CIRCLE_LOOP:
            moveFunction = CircleMoveLoop;
            break;
        case MOVE_PATTERN.SIN:
            moveFunction = SinMove;
            break;
        case MOVE_PATTERN.COS_LOOP:
            moveFunction = CosLoopMove;
            break;
        case MOVE_PATTERN.COS_LOOP_VER_2:
            moveFunction = CosLoopMoveVer2;
            break;
        case MOVE_PATTERN.REFLECTION:
            moveFunction = ReflectionMove;
            break;
        case MOVE_PATTERN.FANNEL:
            moveFunction = FannelMove;
            break;
        case MOVE_PATTERN.FORMATION:
            moveFunction = FormationMove;
            break;
        case MOVE_PATTERN.TARGET:
            moveFunction = TargetMove;
            break;
        case MOVE_PATTERN.SPLINE:
            moveFunction = SplineMove;
            break;
        case MOVE_PATTERN.SPLINE_LOOP:
            moveFunction = SplineLoopMove;
            break;
        case MOVE_PATTERN.BOSS:
            moveFunction = BossMove;
            break;
        case MOVE_PATTERN.COMPLIANCE:
            moveFunction = ComplianceMove;
            break;
        case MOVE_PATTERN.ESCAPE:
            moveFunction = Escape_Move;
            break;
        }
    }

    /// <summary>
    /// Shared by every enemy instance and loaded once by effectDamage_Init.
    /// </summary>
    static GameObject m_HitPrefab;
    static GameObject m_Hit2Prefab;
    static GameObject m_PopUp_Prefab;

    public void effectDamage_Init()
    {
        if(m_HitPrefab == null){
            m_HitPrefab = (GameObject)Resources.Load("Prefab/Effect/Eff_HitDamage");
            m_Hit2Prefab = (GameObject)Resources.Load("Prefab/Effect/Eff_HitDamage2");
            m_PopUp_Prefab = (GameObject)Resources.Load("Prefab/Other/Interface_Popup");
        }
    }

    /// <summary>
    /// Skips the popup unless PlayerData's config value has the popup bit set; the damage is shown
    /// truncated to an int.
    /// </summary>
    public void effectDamage_Popup(Vector3 ref_pos, float damage)
    {
        PlayerData playerData = PlayerData.GetInstance();
        int config = playerData.Get(42);
        if((config & PlayerData.CONFIG_POPUP_MASK) == 0){
            return;
        }

        GameObject obj = Instantiate(m_PopUp_Prefab) as GameObject;
        ngui_popup popup = (ngui_popup)obj.GetComponent("ngui_popup");
        popup.SetScore(ref_pos, (int)damage);
    }

    /// <summary>
    /// Spawns cnt secondary hit effects at random rotations on the exact point, then one main
    /// effect offset by up to ±0.1 in x and -0.1..0.5 in z, and plays the hit sound; cnt 0 gives
    /// only the main effect.
    /// </summary>
    public void effectDamage(Vector3 ref_pos, int cnt)
    {
        GameObject obj;
        Eff_HitDamage2 hitEffect;
        Vector3 pos = ref_pos;

        for(int i=0; i<cnt; i++){
            obj = Instantiate(m_Hit2Prefab) as GameObject;
            hitEffect = (Eff_HitDamage2)obj.GetComponent("Eff_HitDamage2");
            float angle = Random.Range(0.0f, 360.0f);
            hitEffect.SetParam(pos, angle);
        }

        obj = Instantiate(m_HitPrefab) as GameObject;
        pos.x += Random.Range(-0.1f, 0.1f);
        pos.z += Random.Range(-0.1f, 0.5f);
        obj.transform.position = pos;

        MySound.Play(MySound.SOUND_LIST.SE_BOSS_HIT, MySound.SOUND_MENU.CREATE_ONCE);
    }

    /// <summary>
    /// Removes the enemy without score, drops or a death count.
    /// </summary>
    public void SetDeath()
    {
        Destroy(gameObject);
    }

}
