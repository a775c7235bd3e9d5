/// <summary>
/// Gives attack objects a shared lifecycle: Awake sets defaults and then calls InitEachClass, Start
/// calls StartEachClass, and Update steps a frame counter before calling UpdateEachClass, so
/// subclasses hook in through these virtuals. attackFlag is true only on frames where the counter
/// reaches waitAttackFrame, and the four hit handlers do nothing on other frames. A hit sends
/// AddDamage to the target by message, spawns hitEffectPrefab and plays hitSound; the Enter
/// handlers also destroy the attack.
/// </summary>
public class AttackBase : UnityEngine.MonoBehaviour
{
	public float attackPoint = 1;
	//　攻撃力
	public UnityEngine.GameObject hitEffectPrefab;
	//　ヒットエフェクトのゲームオブジェクト
	protected static PlayerController	refPlayerCtrl;
	// プレイヤーのコントローラー参照変数
	protected int				waitAttackFrame;
	//　攻撃間隔のフレーム数
	protected int				passAttackFrame;
	//　以前の攻撃からのフレーム数
	protected UnityEngine.Transform				refTransform;
	//　自分の座標を参照する
	protected bool				attackFlag;
	//　攻撃できるかのフラグ
	protected MySound.SOUND_LIST	hitSound;
	//　攻撃ヒット時のSE
	
	protected bool				deleteFlag;

	protected PlayerData pl_data;

	void Awake ()
	{
		// Defaults are set before InitEachClass, so any value a subclass assigns there, such as
		// hitSound, takes precedence.
		pl_data = PlayerData.GetInstance();
		hitSound = MySound.SOUND_LIST.NO_SOUND;
		refTransform = transform;
		attackFlag = false;
		InitEachClass ();
	}

	void Start ()
	{
		StartEachClass ();
	}

	void Update ()
	{
		passAttackFrame++;
		// With waitAttackFrame 3 the counter goes 1, 2, 3 and then resets, so attackFlag is true
		// every third frame; with 1 it is true every frame.
		if (passAttackFrame == waitAttackFrame) {
			passAttackFrame = 0;
			attackFlag = true;
		} else
			attackFlag = false;

		UpdateEachClass ();
	}

	/// <summary>
	/// Only Enemy-tagged colliders take damage, but once attackFlag is set, the effect, the sound
	/// and the self-destruction happen for any collider.
	/// </summary>
	protected virtual void UpdateEnterPlayer (UnityEngine.Collider collider)
	{
		if (!attackFlag)
			return;
		
		if (collider.gameObject.tag == "Enemy") {
			collider.gameObject.SendMessage ("AddDamage", attackPoint);
		} 
		UnityEngine.GameObject hitEffect = (UnityEngine.GameObject)UnityEngine.Object.Instantiate (hitEffectPrefab);
		hitEffect.transform.position = refTransform.position;
		MySound.Play (hitSound,MySound.SOUND_MENU.ONCE	);
		UnityEngine.Object.Destroy (gameObject);
	}
	
	protected virtual void UpdateStayPlayer (UnityEngine.Collider collider)
	{
		if (!attackFlag)
			return;
		
		if (collider.gameObject.tag == "Enemy") {
			collider.gameObject.SendMessage ("AddDamage", attackPoint);
		}
		MySound.Play (hitSound,MySound.SOUND_MENU.ONCE);
		UnityEngine.GameObject hitEffect = (UnityEngine.GameObject)UnityEngine.Object.Instantiate (hitEffectPrefab);
		hitEffect.transform.position = collider.transform.position;
	}

	protected virtual void UpdateEnterEnemy (UnityEngine.Collider collider)
	{
		if (!attackFlag)
			return;
		
		UnityEngine.GameObject target = collider.gameObject;
		if (target.tag == "Player") {
			// The player receives damage as a negated int: an attackPoint of 1.7 is sent as -1.
			target.SendMessage ("AddDamage", -(int)attackPoint);
			UnityEngine.GameObject hitEffect = (UnityEngine.GameObject)UnityEngine.Object
				.Instantiate (hitEffectPrefab);
			hitEffect.transform.position = refTransform.position;
			MySound.Play (hitSound,MySound.SOUND_MENU.CREATE_ONCE);
			UnityEngine.Object.Destroy (gameObject);
		}
	}
	
	protected virtual void UpdateStayEnemy (UnityEngine.Collider collider)
	{ 
		if (!attackFlag)
			return;
		
		UnityEngine.GameObject target = collider.gameObject;
		if (target.tag == "Player") {
			target.SendMessage ("AddDamage", -(int)attackPoint);
			UnityEngine.GameObject hitEffect = (UnityEngine.GameObject)UnityEngine.Object
				.Instantiate (hitEffectPrefab);
			hitEffect.transform.position = collider.transform.position;
			MySound.Play (hitSound,MySound.SOUND_MENU.ONCE);
		}
	}
	
	protected virtual void UpdateEachClass ()
	{
		
	}

	protected virtual void InitEachClass ()
	{

	}

	protected virtual void StartEachClass ()
	{
		// Flattens the attack onto y = 0; an override that does not call base skips this step.
		UnityEngine.Vector3 pos = refTransform.position;
		pos.y = 0;
		refTransform.position = pos;
	}

	public virtual void MyDestroy ()
	{

	}

	/// <summary>
	/// Applies one 2π step toward [-π, π]: 4.0 becomes about -2.28, but 10.0 only reaches about
	/// 3.72.
	/// </summary>
	protected void RADREV (ref float ang)
	{
		if (ang > UnityEngine.Mathf.PI)
			ang -= 2 * UnityEngine.Mathf.PI;
		else if (ang < -UnityEngine.Mathf.PI)
			ang += 2 * UnityEngine.Mathf.PI;
	}

	//　初期化
	//>@param	Player 　 プレイヤの参照変数
	public static void InitAttackBase(PlayerController player) 
	{ 
		refPlayerCtrl=player;
	}
}
