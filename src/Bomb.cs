/*
 * Screen-clearing bomb that does all its work inside InitEachClass. It removes every object tagged
 * AttackEnemy and sends AddDamage to each Enemy-tagged object that has a collider. It plays one
 * hit sound if any enemy was hit, spawns an effect at the screen centre, then destroys itself.
 * Damage is 50, or 25 below game level 2.
 */
using UnityEngine;

public class Bomb : AttackBase
{
	//クラス初期化
	protected override void InitEachClass()
	{
		waitAttackFrame		= 1;
		hitSound			= MySound.SOUND_LIST.SE_HIT_VALCAN;
		attackPoint			= 50.0f;
        if (GameManager.GetGameLevel() < 2)
        {
            attackPoint = 25.0f;
        }
		foreach(GameObject delObj in GameObject.FindGameObjectsWithTag("AttackEnemy"))
		{
			if(delObj != null)
				Destroy(delObj);
		}
		
		bool hit = false;
		foreach(GameObject delObj in GameObject.FindGameObjectsWithTag("Enemy"))
		{
			if(delObj != null && delObj.GetComponent<Collider>() != null)
			{
				delObj.SendMessage("AddDamage", attackPoint );
				hit = true;
			}
		}
		if( hit == true ){
			MySound.Play(hitSound, MySound.SOUND_MENU.ONCE);
		}

		//エフェクトの生成
        GameObject hitEffectObj = (GameObject)Instantiate(Resources.Load("Prefab/bombEffect"));
        // The camera's height is used as the depth from the camera, so with a camera looking
        // straight down the effect lands at world height zero under the screen centre.
        float distance = Camera.main.transform.position.y;
      
        Vector3 pos3D = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2f, Screen.height/2f, distance));
         
        hitEffectObj.transform.position = pos3D;

		//弾を削除
		Destroy(gameObject);
	}
}
