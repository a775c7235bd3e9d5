/*
 * Enemy charge-up shot. Start takes the rigidbody's velocity, stops the rigidbody and calls
 * _CYBERIA.BossMsnsger_addBalcanEffect with 1. For one second it follows the object named
 * "center_core_C", if one exists, at its starting offset. Then it spawns chargePrefab with the
 * stored velocity and the same facing, calls the same effect method on the spawned shot with 2,
 * and destroys itself.
 */
using UnityEngine;

public class EnemyAttackCharge : MonoBehaviour
{
    /* メンバ定数
     * ======================================== */
    /// <summary>チャージ完了までの時間</summary>
    private const float CHARGE_TIME = 1.0f;


    /* メンバ変数
     * ======================================== */
    /// <summary>生成するチャージ弾プレハブ</summary>
    public GameObject chargePrefab;
    /// <summary>計測時間</summary>
    private float time;
    /// <summary>移動方向</summary>
    private Vector3 moveVector;
    private GameObject mCoreObj;
    private Vector3 mCoreOfs = Vector3.zero;

    void Start()
    {
        moveVector = GetComponent<Rigidbody>().velocity;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        _CYBERIA.BossMsnsger_addBalcanEffect( gameObject, 1 );

        mCoreObj = GameObject.Find("center_core_C");
        if( mCoreObj != null ) {
            // The offset is taken once, so the charge keeps the same place relative to the core
            // while that moves.
            mCoreOfs = transform.position - mCoreObj.transform.position;
        }

    }
    void Update()
    {
        time += Time.deltaTime;

		// Checked every frame, so the shot fires on the first frame after one full second.
		if(time > CHARGE_TIME)
        {
            //弾の生成
            GameObject shot = (GameObject)Instantiate(chargePrefab);
            shot.transform.position = transform.position;
            shot.transform.forward = transform.forward;
            shot.GetComponent<Rigidbody>().velocity = this.moveVector;
            //エフェクト
            _CYBERIA.BossMsnsger_addBalcanEffect( shot, 2 );
            
            //自分を削除
            Destroy(gameObject);
        }
        else {
            if( mCoreObj != null ) {
                transform.position = mCoreObj.transform.position + mCoreOfs;
            }
        }
    }
}
