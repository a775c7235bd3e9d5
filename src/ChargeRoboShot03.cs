/*
 * Homing player missile built on MonoBehaviour directly, not on AttackBase. Init sets speed, start
 * direction and target. Start faces moveVector, so Init has to run before the first frame. Start
 * also attaches one effectParticle instance as a child. Each Update bends the heading toward the
 * target for up to four seconds, moves at constant speed, faces the direction of travel and reads
 * damage from the weapon. The missile is destroyed off screen. Its first trigger contact damages
 * an Enemy or Item object, spawns the effect there, and destroys the missile.
 */
using UnityEngine;

/*主人公の発射するチャージショットの弾*/
public class ChargeRoboShot03 : MonoBehaviour
{
    /* メンバ変数
     * ======================================== */

    public GameObject hitEffectPrefab;		//衝突エフェクトのプレハブ定義
    public GameObject effectParticle;

    private float     attackPoint;
    private float velocity;
    private Vector3 moveVector;
    private Vector3 move;
    private Vector3 beforePosition;
    private Transform refTargetTransform;
    private float deg2Rad;

    private Transform refTransform;
    private float waitChangeMoveTime;

    private Transform[] refEffectTransform;
    private float limitTime;
    void Start()
    {
	    limitTime				= 4.0f;
            refTransform = transform;
            refTransform.forward = moveVector;

	    refEffectTransform		= new Transform[1];
	    refEffectTransform[0]	= ((GameObject)Instantiate(effectParticle)).transform;
            refEffectTransform[0].position = refTransform.position;
            refEffectTransform[0].parent = transform;

	    // Starting damage, replaced on every Update by the equipped weapon's damage.
	    attackPoint				= 10.0f;

    }

	// Update is called once per frame
    void Update()
    {
		float deltaTime = Time.deltaTime;
		Vector3 pos = refTransform.position;
	    limitTime				-= deltaTime;
	
	    // After four seconds, or once the target is gone, the missile keeps its last heading.
	    if( limitTime > 0.0f && refTargetTransform != null )
	    {
		    //現在の移動ベクトルの方向へ移動
		    Vector3 nowDirection	= refTargetTransform.position - pos;
		    nowDirection			= nowDirection.normalized;
		    // Adds a fifth of the unit direction to the target and renormalizes, so the turn is
		    // per frame. Heading (1,0,0) with the target along +z becomes (1,0,0.2) normalized,
		    // about an 11 degree turn.
		    moveVector += nowDirection * 0.2f;
		    moveVector				= moveVector.normalized;
	    }

	    move				= moveVector * velocity * deltaTime;
	    pos					+= move;
	    refTransform.position = pos;
	    refTransform.forward	= moveVector;

		//画面外に出たら削除
		if( Hit.HitScreenOutSurplus( ref pos ) )
		{
		 	Destroy(gameObject);
		}

		//プレイヤーの攻撃力の更新		
		PlayerData pl_data		= PlayerData.GetInstance();
		int weapon_ID			= pl_data.getPlayerEquipWeapon();
	    int WeaponCONT			= pl_data.weapon_box_Contents_Get( weapon_ID );

		//攻撃力取得
		attackPoint				= PlayerData.GetWeaponParam(WeaponCONT, PlayerData.PARAM.DAMAGE);
		float critical			= PlayerData.GetWeaponParam(WeaponCONT, PlayerData.PARAM.CRITICAL);
		if( critical > 0.1f ){
			attackPoint += UnityEngine.Random.Range(0,critical);
		}
    }
	
	public void Init(float velocity, float angle, Transform target)
	{
		refTargetTransform			= target;
		this.velocity				= velocity;
		// deg2Rad is the degree-to-radian factor, so P_Angle is the angle in radians.
		deg2Rad						= 0.0174532925f;
		float	P_Angle				= angle * deg2Rad;

		// Cos and sin go in x and y with -1 on z, then the vector is normalized. Angle 0 gives
		// about (0.707,0,-0.707).
		moveVector					= new Vector3(MyMath.t_Cos(P_Angle), MyMath.t_Sin(P_Angle), - 1.0f);
		moveVector.Normalize();
	}


	void OnTriggerEnter(Collider other)
	{
		Vector3 pos = other.gameObject.transform.position;
		//入ってきた対象の名前を判定
		if( other.gameObject.tag  == "Enemy" )
		{
			other.gameObject.SendMessage("AddDamage", attackPoint);
		}
		else if ( other.gameObject.tag  == "Item" )
		{
			other.gameObject.SendMessage("AddDamage", attackPoint);
		}

		//エフェクト
		GameObject effect			= (GameObject)Instantiate(hitEffectPrefab);
		effect.transform.position	= pos;
		MySound.Play(MySound.SOUND_LIST.SE_HIT_LAUNCHAR, MySound.SOUND_MENU.CREATE_ONCE);
		Destroy(gameObject);
	}
}
