/*
 * A growing forward shot that releases falling fragments. InitEachClass sets its speed from the
 * equipped weapon's speed parameter and its top size from that weapon's level. Each frame the shot
 * grows, releases a burst of Weapon_Nova_Parts every 1.75 seconds, and after two seconds is
 * removed once it is off screen. Enemy contact deals damage at most once per 0.1 seconds.
 */
using UnityEngine;

public class Weapon_Nova : AttackBase {
	public float velocity;
	float time;

	public GameObject Weapon_Nova_Parts;

	float create_timer;
	float attack_timer;

	float scale;
	float scale_max;

	float VELOCITY = 8.0f;

	protected override void InitEachClass(){
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;

		int	eqip_no = pl_data.getPlayerEquipWeapon();
		//武器の個数
		int contents = pl_data.weapon_box_Contents_Get(eqip_no);
		// A speed parameter of 3 gives 8 + 6 = 14 units per second along +z.
		VELOCITY += PlayerData.GetWeaponParam(contents , PlayerData.PARAM.SPEED)*2;	//速度

		Vector3 per = Vector3.forward;
		GetComponent<Rigidbody>().velocity = per * VELOCITY;
		refTransform.forward = per;
		time = 2.0f;
		waitAttackFrame = 1;
		attackPoint = 1.0f;

		create_timer = 0.0f;
		attack_timer = 0.0f;

		Weapon_Nova_Parts = Resources.Load("SpecialShot/Weapon_Nova_Parts") as GameObject;

		int lv_tmp = pl_data.weapon_getLevel(contents) + 1;
		float max_tmp = lv_tmp+3.0f;
		// A weapon level of 0 gives lv_tmp 1 and a top scale of 4.
		scale_max = max_tmp;

		refTransform.localScale = new Vector3(0.1f,0.1f,1.0f);
		scale = 0.1f;
	}

	protected override void UpdateEachClass(){
		time -= Time.deltaTime;
		if(time < 0.0f){
			if(Hit.HitScreenOutSurplus(refTransform.position.x , refTransform.position.z)){
				Destroy(gameObject);
			}
		}

		create_timer += Time.deltaTime;
		if(create_timer > 1.75f){
			create_timer = 0.0f;
			// Weapon level 2 gives (2+1)*2 = 6 fragments per burst.
			int parts_num = (GameManager.GetWeaponLevel()+1)*2;
			for(int u=0;u<parts_num;u++){
				GameObject one_particle = (GameObject) Instantiate (Weapon_Nova_Parts);
				one_particle.transform.position = refTransform.position;
				one_particle.transform.localRotation = Quaternion.Euler(90, 0, 0);
			}
		}

		attack_timer -= Time.deltaTime;

		// From 0.1, growing 20% per frame reaches a top scale of 4 after 21 frames.
		scale *= 1.2f;
		if(scale>scale_max){
			scale = scale_max;
		}
		refTransform.localScale = new Vector3(scale,scale,1.0f);
	}

	/**
	 * 接触判定
	 */
	void OnTriggerEnter(Collider other)
	{
		if(!attackFlag)	return ;
		// After a hit, further contacts are ignored for 0.1 seconds.
		if(attack_timer>0.0f)	return;
		string tag = other.gameObject.tag;
		if(tag=="Enemy"){
			int	eqip_no = pl_data.getPlayerEquipWeapon();
			//武器の個数
			int contents = pl_data.weapon_box_Contents_Get(eqip_no);
			attackPoint = PlayerData.GetWeaponParam(contents , PlayerData.PARAM.DAMAGE);	//威力
			float critical = PlayerData.GetWeaponParam(contents , PlayerData.PARAM.CRITICAL);	//クリティカル率
			// Critical values of 0.1 or less add nothing; otherwise a random bonus up to the
			// critical value is added.
			if(critical>0.1f){
				attackPoint += Random.Range(0.0f , critical);
			}

			GameObject Exp_Object = (GameObject)Instantiate( Resources.Load("Prefab/Effect/eff_Explosion") );
			Eff_Exp explosionscript = (Eff_Exp)Exp_Object.GetComponent("Eff_Exp");	//爆発エフェクト生成
			explosionscript.SetPos(refTransform.position);

			other.gameObject.SendMessage("AddDamage" , attackPoint);
			MySound.Play(hitSound , MySound.SOUND_MENU.ONCE);
			attack_timer = 0.1f;
		}
	}
}
