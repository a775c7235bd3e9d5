/*
 * Enemy homing shot. Init halves the given speed and stores a normalized heading and a target. For
 * four seconds the heading turns toward the target in the x-z plane, by at most smooth (6) degrees
 * per second. After that it flies straight and is destroyed when off screen. A trigger contact
 * damages the Player, spawns an effect, plays a sound and destroys the shot. The AddDamage
 * override adds the effect and sound before the base handling.
 */
using System;

using UnityEngine;

public class EnemyAttackGuideShot : EnemyAttackBase
{
	/* メンバ変数
	 * ======================================== */
	private float velocity;
	private Vector3 moveVector;
	private Vector3 move;
	private Vector3 beforePosition;
	private float deg2Rad;
	private Transform refTargetTransform;
	
	private float waitChangeMoveTime;

	private float limitTime;
	private int state;

	private float smooth;

	//クラス初期化
	protected override void InitEachClass()
	{
		limitTime			= 4;
		waitAttackFrame		= 1;
		hitSound			= MySound.SOUND_LIST.SE_HIT_VALCAN;

		smooth				= 6.0f;
	}

	protected override void StartEachClass()
	{
	}
	protected override void UpdateEachClass()
	{
		// Despite the name, this is just the frame time.
		float DeltaAngle = Time.deltaTime;
		
		// 方向転換値
		float smoothvalue = smooth;

        if (state == 0)
        {

			//弾の座標
			float shotpoint_x = refTransform.position.x;
			float shotpoint_z = refTransform.position.z;

			//弾の今の方向
			float mvector_x = moveVector.x;
			float mvector_z = moveVector.z;

			//弾の次の方向
			float next_x	= moveVector.x;
			float next_z	= moveVector.z;

			//適切な方向
			float nowdis_x,nowdis_z;
			float enemypoint_x = refTargetTransform.position.x;
			float enemypoint_z = refTargetTransform.position.z;

			//弾から主人公への距離
	        float between = Mathf.Sqrt( ( enemypoint_x - shotpoint_x ) * ( enemypoint_x - shotpoint_x )
										+ ( enemypoint_z - shotpoint_z ) * ( enemypoint_z - shotpoint_z ) );
			//弾の適切な方向
	        if( between != 0 )
	        {
		        nowdis_x =  ( enemypoint_x - shotpoint_x ) / between;
		        nowdis_z =  ( enemypoint_z - shotpoint_z ) / between;
	        }
	        else
	        {
		        nowdis_x = 0;
		        nowdis_z = velocity;				
	        }
				
			//回転角
			float angle = 0.0174532925f * smoothvalue * Time.deltaTime;
			//現在向かっている方向への回転
			float temp_p_x = MyMath.t_Cos(angle) * mvector_x - MyMath.t_Sin(angle) * mvector_z;
			float temp_p_z = MyMath.t_Sin(angle) * mvector_x + MyMath.t_Cos(angle) * mvector_z;

			//現在向かっている方向と敵の方向を比較
			if( mvector_x * nowdis_x + mvector_z * nowdis_z  >= mvector_x * temp_p_x + mvector_z * temp_p_z )
			{
				next_x = nowdis_x;
				next_z = nowdis_z;
			}
			else
			{
				//現在の方向から左に回転変位Pを求める
				float temp_x	= MyMath.t_Cos( angle )  * mvector_x + MyMath.t_Sin(angle) * mvector_z;
				float temp_z	= -MyMath.t_Sin(angle) * mvector_x + MyMath.t_Cos(angle) * mvector_z;
			
				//適切な方向と、それぞれの回転後の方向との内積をとって比較
				float nowvector_x	= enemypoint_x - shotpoint_x;
				float nowvector_z 	= enemypoint_z - shotpoint_z;

				if( nowvector_x * temp_p_x + nowvector_z * temp_p_z >= nowvector_x * temp_x + nowvector_z * temp_z )
				{
					next_x = temp_p_x;
					next_z = temp_p_z;
				}
				else
				{
					next_x = temp_x;
					next_z = temp_z;
				}
			}
			
			//方向のセット
			moveVector.x = next_x;
			moveVector.z = next_z;
			moveVector.y = 0;
			
			limitTime -= DeltaAngle;
			
			if( limitTime < 0 )
			{
				state ++ ;
			}
        }

		Vector3 pos = refTransform.position + moveVector * DeltaAngle * velocity;
		refTransform.position = pos;
		
		refTransform.forward = moveVector;

        // The screen check runs only after homing ends, so a homing shot is never removed for
        // being off screen.
        if (state != 0)
        {
		    if( Hit.HitScreenOutSurplus( refTransform.position.x, refTransform.position.z ) )
		    {
			    Destroy(gameObject);
		    }
        }
	}

	void OnTriggerEnter(Collider other)
	{
		if(!attackFlag){
			return;
		}

		GameObject obj = other.gameObject;
		if( obj.tag == "Player" ){
			// Damage is negated and cut to an int: 3.7 becomes -3.
			obj.SendMessage("AddDamage", -(int)attackPoint);
		}
		
		//エフェクト
		GameObject effect = (GameObject)Instantiate(hitEffectPrefab);
		effect.transform.position = refTransform.position;
		
		//サウンド
		MySound.Play(hitSound, MySound.SOUND_MENU.CREATE_ONCE);
		
		//弾を削除する
		Destroy(gameObject);
	}

	/// <summary>
	/// Both overloads do the same thing; the ref one only reads move. Speed is halved, so 10
	/// becomes 5.
	/// </summary>
	public void	Init(float velocity, ref Vector3 move,Transform target)
	{
		refTargetTransform	= target;
		this.velocity		= velocity * 0.5f;
		moveVector			= move;
		moveVector.Normalize();
	}
	public void	Init(float velocity, Vector3 move,Transform target)
	{
		refTargetTransform	= target;
		this.velocity		= velocity * 0.5f;
		moveVector			= move;
		moveVector.Normalize();
	}
	
	protected override void AddDamage(float damage){

		//エフェクト
		GameObject effect = (GameObject)Instantiate(hitEffectPrefab);
		effect.transform.position = refTransform.position;
		
		//サウンド
		MySound.Play(hitSound, MySound.SOUND_MENU.CREATE_ONCE);
		
		base.AddDamage(damage);
	}
}
