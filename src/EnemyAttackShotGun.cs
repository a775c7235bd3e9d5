/*
 * Bullet spawner. After Init, each Update fires one bullet from attackPrefab at this position by
 * setting its rigidbody velocity. Speed varies randomly within 5% either way, and angle within
 * randomAngle degrees of moveAngle. Once createNum bullets are made, the spawner destroys itself.
 * Bullets come one per frame, so a burst of N takes N frames.
 */
using System;

using UnityEngine;

public class EnemyAttackShotGun : MonoBehaviour
{
    /* メンバ定数
    * ======================================== */
    private const float		RANDOM_ANLGE	= 30.0f;
    private const float		VELOCITY_MIN	= 2.0f;

    /* メンバ変数
    * ======================================== */
    public GameObject		attackPrefab;

    private Transform		refTransform;
    private int				createNum;
    private float			moveVelocity;
    private float			moveAngle;

    private float			deg2Rad;
    private float			randomAngle;

    //クラス初期化
    public void Init(int num, float velocity, float angle)
    {
        createNum			= num;
        moveVelocity		= velocity;
        moveAngle			= angle;

        deg2Rad			= 0.0174532925f;
        randomAngle		= RANDOM_ANLGE;
    }
    public void Init(int num, float velocity, float angle, float random)
    {
        // Same as the first overload, but with its own spread in place of the 30-degree default.
        Init(num,velocity,angle);
        randomAngle		= random;
    }

    // Use this for initialization
    void Awake()
    {
        refTransform		= transform;
    }

    // Update is called once per frame
    void Update()
    {
        // createNum defaults to 0, so without Init the spawner is destroyed on its first Update.
        if (createNum <= 0)
        {
            Destroy(gameObject);
            return;
        }

        //出現させる弾の速さ、方向をランダムでずらす
        float velocity	= UnityEngine.Random.Range( moveVelocity * 0.95f , moveVelocity * 1.05f );
        float firstAngle = moveAngle;
        // A spread of 0 turns off the random angle.
        if (randomAngle != 0.0f )
            firstAngle += UnityEngine.Random.Range(-randomAngle, randomAngle);
        float rad	= firstAngle * deg2Rad;
        // Angle 0 points along +x and 90 along +z: moveAngle 90 at speed 4 gives about (0,0,4).
        Vector3 move = new Vector3( MyMath.t_Cos(rad), 0.0f, MyMath.t_Sin(rad)) * velocity;

        //弾の生成
        GameObject shot		= (GameObject)Instantiate(attackPrefab);
        shot.transform.position					= refTransform.position;
        shot.GetComponent<Rigidbody>().velocity	= move;
        createNum--;
    }
}
