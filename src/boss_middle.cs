/*
 * Drives a middle boss enemy. Start adds its collider, tag and movement component, sets
 * stage-scaled hit points, recolors its armor parts and collects their glow children. Update fades
 * those glows, turns the boss gradually toward the player and banks it while it turns. AddDamage
 * lowers hit points and, on death, drops one power-up, plays the explosion and destroys the
 * object. SetType must be called before Start runs, because Start passes the stored types to
 * BossMove.
 */
using UnityEngine;

public class boss_middle : Enemy
{
	private int hitpoint = 10;
	private GameObject middle_explosionPrefab = null;

	private float m_effect_delay_time;
	private bool m_item_create_flg = false;
	private GameObject[] glow_parts_obj;
	private float alpha = 0;
	private int parts_index = 0;

	private int m_have_item = -1;

	private BossMove boss_move = null;
	private int body_twist_step = 0;
	private float body_twist_angle = 0.0f;
	private int body_twist_dir = 0;

	private int setType = 0;
	private int set_AttackType = 0;

	private float befor_target_angle = 0.0f;
		
	private bool init_flg = false;
	private Vector3 befor_pos;
	private Vector3 angle_work;

	private float angle_timer = 0;
	private int angle_mode = 0;

	private Vector3 target_vec;

	
	public void SetType(int type, int attack_type) {
		setType = type;
		set_AttackType = attack_type;
	}

    void Start () {
		GameObject EnemyGeneratorObject     = GameManager.GetEnemyGenerator().GetCustomizerObject();
		Customizer _CustomizerScript              = (Customizer)EnemyGeneratorObject.GetComponent("Customizer");

		middle_explosionPrefab   = GameManager.GetEnemyGenerator().GetMiddleBoss_ExplosionPrefab();

		gameObject.AddComponent<BoxCollider>();
		gameObject.tag    = "Enemy";
		gameObject.layer  = LayerMask.NameToLayer("Enemy");

		boss_move = gameObject.AddComponent<BossMove>();
		boss_move.setCoreParam(gameObject, setType, set_AttackType);
		boss_move.setActive(true);

		// Hit points scale with the stage number and are then multiplied by ten: stage 10 gives
		// (10·2+30)·10 = 500, stages 30 to 99 give 1000, and stage 700 and above give 5500.
		int st_no = GameManager.GetStageNumber();
		if(st_no < 30) {
			hitpoint = st_no * 2 + 30;
		}
		else if (st_no < 100) {
			hitpoint = 100;
		}
		else if (st_no < 300) {
			hitpoint = 150;
		}
		else if (st_no < 500) {
			hitpoint = 250;
		}
		else if (st_no < 700) {
			hitpoint = 300;
		}
		else {
			hitpoint = 550;
		}
		hitpoint *= 10;

		glow_parts_obj = new GameObject[2];
		parts_index = 0;
		
		m_have_item = PlayerData.SelectPowerupItemLevel();

		Transform[] trans = this.transform.GetComponentsInChildren<Transform>();
		foreach(Transform child in  trans) {
			// Strips Unity's seven-character "(Clone)" suffix so the underscore tokens below match
			// the part names.
			if(child.name.IndexOf('(') > 0) {
				int len = child.name.Length;
				child.name = child.name.Substring(0,len - 7);
			}
			string[] tokens = child.name.Split('_');

			switch(tokens[0]) {
			 case "hub":
			 case "back":
			 case "base":
			 case "front":
			 case "frame":
			 case "wing":
				// Parts with these prefixes need at least three underscore-separated tokens and a
				// child named glow. glow_parts_obj holds only two entries, so at most two parts
				// may match.
				if(tokens[2] == "L" || tokens[2] == "R" || tokens[2] == "C" || tokens[2] == "L2" || tokens[2] == "R2") {
					_CustomizerScript.changeMaterial(child.gameObject, m_have_item);

					glow_parts_obj[parts_index] = child.gameObject.transform.FindChild("glow").gameObject;
					parts_index++;
				}
				break;
			}
		}
		
		m_effect_delay_time = 0.0f;
		alpha = 0.0f;
		body_twist_step = 0;
		body_twist_angle = 0.0f;

		init_flg = false;
	}

	void Update () {
		if(!init_flg) {
			init_flg = true;
			// Seeds the tracked heading from the player's direction, on the first frame only.
			target_vec = refPlayerTransform.position - refTransform.position;

			befor_target_angle = Mathf.Atan2 (target_vec.z, target_vec.x);
			befor_target_angle *= -1.0f;
			befor_target_angle *= rad2Deg;
		}
		
		if(m_effect_delay_time > 0.0f) {
			m_effect_delay_time -= Time.deltaTime;
		}
		else {
			// Clamping to exactly zero is what lets AddDamage test for equality with 0.0 when
			// deciding whether to play the hit effect.
			m_effect_delay_time = 0.0f;
		}
			
		Vector3 offpos = transform.position;
		// Shifts the test point forward by the renderer's depth, so the boss is destroyed only
		// once that point has dropped below the bottom of the screen.
		offpos.z += GetComponent<Renderer>().bounds.size.z;
		offpos = Camera.main.WorldToScreenPoint(offpos);
	
		if(offpos.y < 0.0f) {
			Destroy(gameObject);
		}

		alpha = GameManager.GetEnemyGenerator().getMiddleBossAlpha();
		// Copies the shared fade alpha into each collected glow material while keeping its color.
		for(int i=0; i<parts_index; i++) {
			MeshRenderer material = glow_parts_obj[i].GetComponent<MeshRenderer>();
			
			Material mat = material.materials[0];
			Color col = mat.color;
			Color fadeColor = new Color(col.r, col.g, col.b, alpha);
			mat.color = fadeColor;
			
			material.materials[0] = mat;
		}

		target_vec = refPlayerTransform.position - refTransform.position;
		float target_angle = Mathf.Atan2 (target_vec.z, target_vec.x);
		target_angle *= -1;	
		float action_angle = rad2Deg * target_angle;
		float set_angle = action_angle - 90.0f;

		if(boss_move.checkTurn()) {
			body_twist_step = 1;
			if(boss_move.checkTurnDir()) {
				body_twist_dir = 1;
			}
			else {
				body_twist_dir = 0;
			}

			// A turn starts the bank only when the boss is not escaping and no bank is already in
			// progress.
			if(boss_move.m_Escape_flg == false && angle_mode == 0) {
				angle_mode = 1;
			}
		}

		Vector3 befor_vec = Vector3.zero;
		befor_vec.x = MyMath.t_Sin(befor_target_angle * deg2Rad);
		befor_vec.z = MyMath.t_Cos(befor_target_angle * deg2Rad);

		target_vec.Normalize();
		// befor_target_angle moves a fixed 0.5 degrees each frame. The sign of the dot product
		// between the current heading (sin, cos) and the direction to the player picks which way,
		// so the heading turns gradually instead of snapping.
		if(target_vec.x * befor_vec.x + target_vec.z * befor_vec.z > 0) {
			befor_target_angle -= 0.5f;
		}
		else {
			befor_target_angle += 0.5f;
		}
		set_angle = befor_target_angle - 90.0f;

		Vector3 real_angle = transform.position - befor_pos;
		real_angle.Normalize();
		// Banking tilts along the last frame's movement direction, scaled by angle_timer, so the
		// tilt reaches about 40 degrees at its peak.
		real_angle.x = angle_timer * real_angle.x * 40.0f;
		real_angle.y = set_angle;
		real_angle.z = angle_timer * real_angle.z * 40.0f;

		// Mode 1 raises angle_timer by 0.05 per frame until it passes 1 (about 21 frames). Mode 2
		// then lowers it by 0.01 per frame until it is below 0 (about 100 frames), and mode 0
		// holds it.
		switch(angle_mode) {
		 case 0:
			break;
		 case 1:
			angle_timer += 0.05f;
			if(angle_timer > 1.0f) {
				angle_mode = 2;
			}
		break;
		 case 2:
			angle_timer -= 0.01f;
			if(angle_timer < 0.0f) {
				angle_mode = 0;
			}
		break;
		}
		real_angle.y += 180.0f;

		transform.rotation = Quaternion.Euler(real_angle.x, real_angle.y , real_angle.z);

		// Kept so the next frame can derive the movement direction.
		befor_pos = transform.position;
	}

	public void AddDamage(int damage) {
		hitpoint -= damage;

		// Only a negative total kills, so hit points at exactly zero survive.
		if(hitpoint < 0) {
			// The flag limits the drop, explosion and vibration to one, even if more damage
			// arrives before the object is gone.
			if(m_item_create_flg == false) {
				m_item_create_flg = true;

				GameObject ItemGeneratorObject = GameObject.Find("ItemGenerator");
				ItemGenerator _ItemGeneratorScript  = 
                    (ItemGenerator)ItemGeneratorObject.GetComponent("ItemGenerator");

				int item_lev = m_have_item;
				// Integer Range excludes the upper bound, so item types 0 to 17 are possible.
				int item_type = Random.Range(0,18);
                Debug.Log("MIDDLE BOSS " + item_type + " ::: " + item_lev + "]");
				GameObject item = _ItemGeneratorScript.Create_PowerupItem(
                    transform.position, item_type, item_lev);

				Instantiate(middle_explosionPrefab, transform.position, Quaternion.identity);
				MySound.Play(MySound.SOUND_LIST.SE_EXPLOSION_MBOSS,MySound.SOUND_MENU.ONCE);
				GameManager.Set_Viberate(0.5f);
			}
			Destroy(gameObject);
		}
		else {
			effectDamage_Popup(transform.position, damage);
			// The popup shows on every hit, but the hit effect plays at most once per 0.1 seconds.
			if(m_effect_delay_time == 0.0f) {
				effectDamage(transform.position, 3);
				m_effect_delay_time = 0.1f;
			}
		}
	}	
}
