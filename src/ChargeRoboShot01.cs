/*
 * Player charge shot that checks every 0.2 seconds whether it is off screen and destroys itself if
 * so. After attackFlag is set, any trigger contact damages Enemy-tagged objects and plays the hit
 * sound with an effect, without destroying the shot.
 */
using UnityEngine;

/*主人公の発射するチャージショットの弾*/
public class ChargeRoboShot01 : AttackBase
{
	/* メンバ変数
	 * ======================================== */
	private float time;
	
	//クラス初期化
	protected override void InitEachClass()
	{
		waitAttackFrame			= 1;
		hitSound				= MySound.SOUND_LIST.SE_HIT_LAUNCHAR;
	}

	// Update is called once per frame
	protected override void UpdateEachClass()
	{
		// time starts at 0, so the first frame checks straight away.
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

	void OnTriggerEnter(Collider other)
	{
		if(!attackFlag){
			return;
		}
		//入ってきた対象の名前を判定
		if( other.gameObject.tag  == "Enemy" )
		{
			other.gameObject.SendMessage("AddDamage", attackPoint );
		}
		MySound.Play(hitSound, MySound.SOUND_MENU.CREATE_ONCE);

		//エフェクト
		GameObject effect = (GameObject)Instantiate(hitEffectPrefab);
		effect.transform.position = refTransform.position;
	}
}
