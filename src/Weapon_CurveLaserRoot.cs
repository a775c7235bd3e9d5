/*
 * Builds a chain of 30 laser segments in Awake. Each Update places the first joint just ahead of
 * the root and derives a bend from the root's sideways movement since the last frame. It then lays
 * the remaining joints out one after another, so the chain trails and curves behind the motion.
 * After a lifetime taken from the weapon's interval, it removes every segment and then itself, as
 * MyDestroy also does.
 */
using UnityEngine;

public class Weapon_CurveLaserRoot : AttackBase {

	GameObject Root;
	
	private int JOINT_NUM = 30;
	private float JOINT_SPACE = 2.0f;
	GameObject[] Joint;
	private float[] angle_table;
	private Vector3[] joint_pos;
	private Weapon_CurveLaser[] joint_script;
	private float time;
	private Vector3 befor_pos;
	private float limit_time;
	
	private void Awake(){
		if( pl_data == null ){
			pl_data = PlayerData.GetInstance();
		}
		
		int i;
		
		// ダメージ量にプレイヤーの射撃ステータスを加算
		int weapon_slot = pl_data.getPlayerEquipWeapon();
		int weapon_id = pl_data.weapon_box_Contents_Get( weapon_slot );
		
		int level = pl_data.weapon_getLevel( weapon_id ) + 1;
		// Segment width grows with weapon level. Stored level 0 gives 0.15 and level 4 gives 0.75.
		float scale = level * 0.15f;
		
		Joint = new GameObject[JOINT_NUM];
		joint_script = new Weapon_CurveLaser[JOINT_NUM];
		joint_pos = new Vector3[JOINT_NUM];
		angle_table = new float[JOINT_NUM];
		
		GameObject prefab = (GameObject)Resources.Load("SpecialShot/Weapon_CurveLaser");
		for( i=0; i<JOINT_NUM; ++i ){
			Joint[i] = (GameObject)Instantiate( prefab );
			joint_script[i] = (Weapon_CurveLaser)Joint[i].GetComponent("Weapon_CurveLaser");
			joint_pos[i] = new Vector3( 0f, 0f, JOINT_SPACE * i );
			angle_table[i] = 0f;

			Joint[i].transform.localScale = new Vector3( scale, 0.5f, 0.35f );
		}
		time = 0f;
		// Update reads refTransform and befor_pos from its first frame, so both are set here.
		refTransform = transform;
		befor_pos = transform.position;
	}

	private void Start(){
		pl_data = PlayerData.GetInstance();
		
		// ダメージ量にプレイヤーの射撃ステータスを加算
		int weapon_slot = pl_data.getPlayerEquipWeapon();
		int weapon_id = pl_data.weapon_box_Contents_Get( weapon_slot );

		float interval = PlayerData.GetWeaponParam( weapon_id, PlayerData.PARAM.INTERVAL );

		// An interval parameter of 1 gives a lifetime of 5 + 2 = 7 seconds.
		limit_time = 5.0f + interval * 2f;
	}
	
	private void Update(){
		
		Vector3 now_vec = Vector3.zero;
		float angle = 0f;
		float sub_angle = 0f;
		
		joint_pos[0] = refTransform.position;
		// The head sits 2 units ahead of the root in z, or 1 unit in robo mode.
		joint_pos[0].z += 2f;
		if( GameManager.is_PlayerMode_Robo ){
			joint_pos[0].z -= 1f;
		}

		float t_angle;

		float t_x = joint_pos[0].x - befor_pos.x;
		
		// The bend is |dx| * 10, capped at 1.5 and carrying dx's sign. Moving 0.05 right gives
		// 0.5, and anything beyond 0.15 gives ±1.5.
		sub_angle = Mathf.Abs( t_x );

		sub_angle *= 10f;
		if( sub_angle > 1.5f ){
			sub_angle = 1.5f;
		}
		if( t_x < 0f ){
			sub_angle *= -1f;
		}

		angle_table[0] = sub_angle * 0.05f;

		joint_script[0].SetParam( joint_pos[0], angle_table[0] );
		// The head segment is deactivated every frame, so only joints 1 to 29 show and can hit.
		Joint[0].SetActiveRecursively(false);
		
		for( int i=1; i<JOINT_NUM; ++i ){
			// Each joint's angle eases 10% per frame toward the current bend. The bend passed down
			// the chain shrinks by 0.92 per joint, so the tail curves less and lags behind. Each
			// joint sits JOINT_SPACE from the previous one along its own angle.
			angle_table[i] = (angle_table[i] * 0.9f) + (sub_angle * 0.1f);
			t_angle = angle_table[i];
			joint_pos[i].x = MyMath.t_Sin( t_angle ) * JOINT_SPACE + joint_pos[i-1].x;
			joint_pos[i].z = MyMath.t_Cos( t_angle ) * JOINT_SPACE + joint_pos[i-1].z;
			joint_pos[i].y = 0f;
			joint_script[i].SetParam( joint_pos[i], t_angle );
			sub_angle *= 0.92f;

		}
		
		time += Time.deltaTime;
		
		// Every segment is destroyed before the root, because the segments are separate objects
		// that would otherwise stay behind.
		if( time > limit_time ){
			for( int i=0; i<JOINT_NUM; ++i ){
				// 消滅を受信
				joint_script[i].DestroyObject();
			}
			GameObject.Destroy( gameObject );
		}
		
		// Recorded after the layout, so the next frame's dx measures exactly one frame of root
		// movement.
		befor_pos = refTransform.position;
		
	}

	public override void MyDestroy() {
		for( int i=0; i<JOINT_NUM; ++i ){
			// 消滅を受信
			joint_script[i].DestroyObject();
		}
		GameObject.Destroy( gameObject );
	}
}
