/*
 * Drives a mid-boss: it moves a separate core object around the upper half of the screen with one
 * of three movement routines and periodically fires volleys of shot prefabs at or around the
 * player. Start caches the player transform and stage number and loads four shot prefabs.
 * setCoreParam then binds the core object, places it at x = 0 on the top edge, derives attack
 * timers from the stage number and picks the movement routine and the weapon. Update runs the
 * chosen routine only after setCoreParam has supplied a core object and setActive(true) has been
 * called. Every routine counts down a 20 second timer, after which it raises m_Escape_flg and
 * destroys this GameObject once Hit.HitScreenOutSurplus returns true for its position; each also
 * counts down m_AttackFrame to call Core_Attack_MiddleBoss, whose return value sets the next
 * delay.
 */
using UnityEngine;

/// <summary>
/// setCoreParam reads m_StageNo, which only Start assigns, so its stage-based values use whatever
/// m_StageNo holds at the moment of that call.
/// </summary>
public class BossMove : MonoBehaviour
{
	//画面端到着時間
	const float ESCAPE_TIME_OUT = 20.0f;
	
	/// <summary>
	/// Signature of the per-frame movement routine that setCoreParam stores in updateFunc.
	/// </summary>
	protected delegate void UpdateType();
	
	public enum WEAPON_TYPE : int
	{
			VALCAN_0,
			VALCAN_3,
			HATCH,
			MAX,
	}
	
	/// <summary>
	/// Object actually moved and used as the firing origin for aiming; while it is null, Update
	/// does nothing.
	/// </summary>
	GameObject m_core_object;
	int m_move_pattern;
	/// <summary>
	/// Gate for Update; only setActive changes it after Awake.
	/// </summary>
	bool m_active_flg;
	bool m_visible_flg;
	/// <summary>
	/// False until the active routine runs its one-time setup on its first frame; nothing shown
	/// resets it, so that setup happens once per component.
	/// </summary>
	bool m_ready_flg;
	/// <summary>
	/// Side the third routine is heading for: false targets the left screen edge, true the right.
	/// </summary>
	bool m_dir_flg;
	Transform m_refTransform;
	Vector3[] m_work_pos;
	Vector3 m_start_pos;
	/// <summary>
	/// Point the second and third routines steer toward; y is kept at zero.
	/// </summary>
	Vector3 m_target_pos;
	
	protected UpdateType[] updateFuncs;
	/// <summary>
	/// Routine chosen by setCoreParam and invoked on every active frame.
	/// </summary>
	protected UpdateType updateFunc;
	
	protected Transform refPlayerTransform;
	
	/// <summary>
	/// Heading in radians, measured so that sin gives the x step and cos the z step; 0 moves toward
	/// +z and pi toward -z.
	/// </summary>
	protected float m_angle;
	/// <summary>
	/// Seconds until the second routine picks a new random target.
	/// </summary>
	protected float m_time;
	/// <summary>
	/// Seconds left before the boss stops turning back and leaves; each routine loads it with
	/// ESCAPE_TIME_OUT on its first frame.
	/// </summary>
	protected float m_timeout;
	protected bool m_work_flg;
	
	//platform用
	protected int m_StageNo;
	protected int m_Count;
	
	/// <summary>
	/// Seconds until the next volley; counts down by Time.deltaTime and is reloaded from
	/// Core_Attack_MiddleBoss's return value.
	/// </summary>
	protected float m_AttackFrame;
	protected WEAPON_TYPE m_AttackType;
	protected float m_AttackTiming;
	
	/// <summary>
	/// Set for one frame when a routine changes heading; each routine clears it early in its
	/// update, and checkTurn reports it.
	/// </summary>
	protected bool m_flg;
	/// <summary>
	/// Only the first routine writes this: false after crossing the left edge, true after crossing
	/// the right.
	/// </summary>
	protected bool m_body_angle_dir;
	/// <summary>
	/// Raised once the escape timer has run out; nothing shown clears it again.
	/// </summary>
	public bool m_Escape_flg;

	//ミドルボス用武器タイプ
	enum MIDDLE_BOSS_WEAPON_TYPE
	{
			VALCAN_1,
			VALCAN_3,
			VALCAN_5,
			RING_5,
			RING_8,
			CHARGE_1,
			CHARGE_3,
	}
	/// <summary>
	/// Weapon picked in setCoreParam from the stage and attack-type table; below stage 50,
	/// Core_Attack_MiddleBoss substitutes a random choice per volley without changing this field.
	/// </summary>
	MIDDLE_BOSS_WEAPON_TYPE mb_attack_type;

	public enum SHOT_KIND : int
	{
			VALCAN,
			HORMING,
			CHARGE,
			RING,
			MAX,
	}

	/// <summary>
	/// Shot prefabs by slot; Shot_Init replaces whatever array was assigned here with a fresh
	/// four-slot one.
	/// </summary>
	public GameObject[] attackPrefab;

	void Awake ()
	{	
		m_active_flg = false;
		m_visible_flg = false;
		m_ready_flg = false;
		m_Escape_flg = false;
		
		m_work_pos = new Vector3[4];
		m_work_pos[0] = Vector3.zero;
		m_work_pos[1] = Vector3.zero;
		m_work_pos[2] = Vector3.zero;
		m_work_pos[3] = Vector3.zero;
		
	}
	// Use this for initialization
	void Start ()
	{
		refPlayerTransform = GameManager.GetPlayerTransform();
		m_StageNo = GameManager.GetStageNumber();
		Shot_Init();
	}

	/// <summary>
	/// Only gates Update; the routine's one-time setup and its timers are not reset.
	/// </summary>
	public void setActive (bool flg)
	{
		m_active_flg = flg;
		m_visible_flg = false;
	}

	public void setCoreParam (GameObject obj ,int move_pattern, int attack_type)
	{
		m_core_object = obj;

		m_move_pattern = move_pattern;
		
		float screen_left = MyMath.GetScreenLeftOfWorld();
		float screen_right = MyMath.GetScreenRightOfWorld();
		float screen_top = MyMath.GetScreenTopOfWorld();
		float screen_bottom = MyMath.GetScreenBottomOfWorld();
		
		// Every routine starts from this spot on the top edge.
		obj.transform.position = new Vector3(0.0f, 0.0f, screen_top);
		
		m_refTransform = obj.transform;
		m_start_pos = obj.transform.position;
		
		// First-volley delay of 3 seconds for stages 50 and below.
		m_AttackFrame = 3.0f;
		if(m_StageNo > 50){
				// m_StageNo/20 is integer division, so stage 60 gives 4-3 = 1 second before the
				// random 0-2 second jitter is added. This path runs only above stage 50.
				m_AttackFrame = 4.0f-m_StageNo/20;
				// Keeps the base delay at 0.5 s or more; e.g. stage 100 gives 4 - 5 = -1, raised
				// to 0.5, and the random term below then adds 0 to 2 s.
				if(m_AttackFrame < 0.5f)
				{
						m_AttackFrame = 0.5f;
				}
				m_AttackFrame += UnityEngine.Random.Range(0.0f,100.0f) * 0.020f;	
		}

		// Early stages use 15 - stage seconds (stage 3 gives 12); later ones use 3 - 0.005 *
		// stage, e.g. stage 100 gives 2.5, reaching the 1 second floor at stage 400.
		if(m_StageNo < 5){
				m_AttackTiming = 15.0f-m_StageNo;
		}
		else{
				m_AttackTiming = 3.0f-(m_StageNo* 0.005f);
				if(m_AttackTiming < 1.0f){
						m_AttackTiming = 1.0f;
				}
		}
		
		switch((int)UnityEngine.Random.Range(0,2)){
		case 0:
				m_AttackType = WEAPON_TYPE.VALCAN_0;
				break;
		case 1:
				m_AttackType = WEAPON_TYPE.VALCAN_3;
				break;
		default:
				break;
		}
		m_AttackType = WEAPON_TYPE.VALCAN_3;
		

		Debug.Log("move_pattern "+move_pattern);

		// Patterns 0, 1 and 2 map to the three routines; any other value falls back to the first.
		switch (move_pattern)
		{
		case 0:
			updateFunc = new UpdateType(Update_BossMove_01);
			break;
			
		case 1:
			updateFunc = new UpdateType(Update_BossMove_02);
			break;
			
		case 2:
			updateFunc = new UpdateType(Update_BossMove_03);
			break;
			
		default:
			updateFunc = new UpdateType(Update_BossMove_01);
			break;
		}

		mb_attack_type = MIDDLE_BOSS_WEAPON_TYPE.VALCAN_1;
		int s_a_type = attack_type;

		// Rows are stage bands of 200 and columns are the attack_type argument, so attack_type
		// must be 0 to 9 and m_StageNo below 800 or the lookup throws; later rows lean toward the
		// five-way and ring volleys.
		MIDDLE_BOSS_WEAPON_TYPE [,] boss_array = {
				{MIDDLE_BOSS_WEAPON_TYPE.VALCAN_1,MIDDLE_BOSS_WEAPON_TYPE.VALCAN_1,MIDDLE_BOSS_WEAPON_TYPE.VALCAN_1,MIDDLE_BOSS_WEAPON_TYPE.VALCAN_3,MIDDLE_BOSS_WEAPON_TYPE.VALCAN_3,MIDDLE_BOSS_WEAPON_TYPE.VALCAN_3,MIDDLE_BOSS_WEAPON_TYPE.VALCAN_5,MIDDLE_BOSS_WEAPON_TYPE.VALCAN_5,MIDDLE_BOSS_WEAPON_TYPE.RING_5,MIDDLE_BOSS_WEAPON_TYPE.RING_8},
				{MIDDLE_BOSS_WEAPON_TYPE.VALCAN_3,MIDDLE_BOSS_WEAPON_TYPE.VALCAN_3,MIDDLE_BOSS_WEAPON_TYPE.VALCAN_5,MIDDLE_BOSS_WEAPON_TYPE.VALCAN_5,MIDDLE_BOSS_WEAPON_TYPE.VALCAN_5,MIDDLE_BOSS_WEAPON_TYPE.VALCAN_5,MIDDLE_BOSS_WEAPON_TYPE.RING_5,MIDDLE_BOSS_WEAPON_TYPE.RING_5,MIDDLE_BOSS_WEAPON_TYPE.RING_8,MIDDLE_BOSS_WEAPON_TYPE.RING_8},
				{MIDDLE_BOSS_WEAPON_TYPE.VALCAN_3,MIDDLE_BOSS_WEAPON_TYPE.VALCAN_3,MIDDLE_BOSS_WEAPON_TYPE.VALCAN_5,MIDDLE_BOSS_WEAPON_TYPE.VALCAN_5,MIDDLE_BOSS_WEAPON_TYPE.RING_5,MIDDLE_BOSS_WEAPON_TYPE.RING_5,MIDDLE_BOSS_WEAPON_TYPE.RING_5,MIDDLE_BOSS_WEAPON_TYPE.RING_5,MIDDLE_BOSS_WEAPON_TYPE.RING_8,MIDDLE_BOSS_WEAPON_TYPE.RING_8},
				{MIDDLE_BOSS_WEAPON_TYPE.VALCAN_3,MIDDLE_BOSS_WEAPON_TYPE.VALCAN_5,MIDDLE_BOSS_WEAPON_TYPE.VALCAN_5,MIDDLE_BOSS_WEAPON_TYPE.VALCAN_5,MIDDLE_BOSS_WEAPON_TYPE.RING_5,MIDDLE_BOSS_WEAPON_TYPE.RING_5,MIDDLE_BOSS_WEAPON_TYPE.RING_5,MIDDLE_BOSS_WEAPON_TYPE.RING_8,MIDDLE_BOSS_WEAPON_TYPE.RING_8,MIDDLE_BOSS_WEAPON_TYPE.RING_8}
		};
		
		// Example: stage 250 with attack_type 4 reads row 1 (250/200 with integer division),
		// column 4, giving VALCAN_5.
		mb_attack_type = boss_array[m_StageNo/200,s_a_type];

		m_flg = false;		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Both guards must pass: setCoreParam supplies the core object and setActive(true) enables
		// movement.
		if (m_core_object == null) {
			return;
		}
		if (m_active_flg == false) {
			return;
		}
		updateFunc();
		
	}
	
	/// <summary>
	/// True when x lies left or right of the visible world area; z is not checked.
	/// </summary>
	bool HitScreenOutObject (Vector3 pos)
	{
		float left = MyMath.GetScreenLeftOfWorld();
		float right = MyMath.GetScreenRightOfWorld();
		
		if (pos.x < left)
		{
			return true;
		}
		if (pos.x > right)
		{
			return true;
		}
		
		return false;
	}


	
	bool HitScreenOutObject_Height (Vector3 pos)
	{
		float top = MyMath.GetScreenTopOfWorld();
		float bottom = MyMath.GetScreenBottomOfWorld();
		
		if (pos.z < -10.0f - top)
		{
			return true;
		}
		if (pos.z > 10.0f + bottom)
		{
			return true;
		}
		
		return false;
	}

	//購読方向判定
	public bool checkTurn(){
			// Lets other components react on the frame a routine changed heading.
			return m_flg;
	}
		
	//購読方向判定
	public bool checkTurnDir(){
			return m_body_angle_dir;
	}

	/// <summary>
	/// First routine: heads toward the player's position from its first frame, then bounces off the
	/// screen sides, the top and the vertical centre line, moving a fixed distance per frame rather
	/// than per second.
	/// </summary>
	void Update_BossMove_01 ()
	{
		Vector3 pos, dir;
		float w_over;
		
		pos = Vector3.zero;		
		pos = m_refTransform.position;
		
		if (m_ready_flg == false) {
			m_ready_flg = true;
			m_angle = 0.0f;
			m_time = 2.0f;
			
			// Atan2(x, z) matches the sin-for-x, cos-for-z convention used when stepping.
			dir = refPlayerTransform.position - pos;
				
			m_angle = Mathf.Atan2( dir.x, dir.z );

			m_timeout = ESCAPE_TIME_OUT;
			
			// Integer division makes this step in bands of 100: stage 250 gives 3.5 - 2 * 0.3 =
			// 2.9.
			if(m_StageNo > 100){
					m_AttackTiming = 3.5f - (m_StageNo/100*0.3f);
			}
				

		}
		
		// キャップの速さを決める
		float move_speed = 0.1f;

		// Distances are per frame: 0.1 up to stage 50, 0.2 above 50, 0.25 above 100.
		if(m_StageNo > 100){
				move_speed = 0.25f;
		}
		else if(m_StageNo > 50){
				move_speed = 0.2f;
		}
		else if(m_StageNo > 20){
				move_speed = 0.1f;
		}
		
		Vector3 ref_nom = Vector3.zero;
		Vector3 dash_move;
		bool hit_flg = false;
			
		m_flg = false;	
		//画面外にいたり
		if (pos.x < MyMath.GetScreenLeftOfWorld()) {
			// Normals point back into the play area: +x off the left edge, -x off the right, -z
			// past the top.
			ref_nom = new Vector3 (1.0f, 0.0f, 0.0f);
			hit_flg = true;
			m_flg = true;
			m_body_angle_dir = false;
		} else if (pos.x > MyMath.GetScreenRightOfWorld ()) {
			ref_nom = new Vector3 (-1.0f, 0.0f, 0.0f);
			hit_flg = true;
			m_flg = true;
			m_body_angle_dir = true;
		} else if (pos.z > MyMath.GetScreenTopOfWorld ()) {
			ref_nom = new Vector3 (0.0f, 0.0f, -1.0f);
			hit_flg = true;
		}
		
		//画面中央ラインを超えた場合
		
		float w_screen_center = (MyMath.GetScreenTopOfWorld() + MyMath.GetScreenBottomOfWorld()) * 0.5f;
	
		// Falling below the middle of the screen overrides any side normal with +z, keeping the
		// boss in the upper half.
		if (pos.z < w_screen_center) {
			ref_nom = new Vector3 (0.0f, 0.0f, 1.0f);
			hit_flg = true;
		}

		m_timeout -= Time.deltaTime;

		// While time remains, the heading is mirrored about the chosen normal on each frame a
		// boundary is crossed.
		if (m_timeout > 0)
		{
			if (hit_flg)
			{
				dash_move.x = MyMath.t_Sin(m_angle) * move_speed;
				dash_move.z = MyMath.t_Cos(m_angle) * move_speed;
				dash_move.y = 0.0f;
				dash_move.y = 0.0f;
				// w_over is -(n·v)/(n·n), and adding 2 * w_over * n reflects v; e.g. n = (1,0,0)
				// and v = (-0.1,0,0.05) give w_over = 0.1 and v' = (0.1,0,0.05).
				w_over = (ref_nom.x * dash_move.x + ref_nom.z * dash_move.z) / (ref_nom.x * ref_nom.x + ref_nom.z * ref_nom.z) * -1.0f;
				dash_move.x = dash_move.x + w_over * ref_nom.x * 2.0f;
				dash_move.z = dash_move.z + w_over * ref_nom.z * 2.0f;
				m_angle = Mathf.Atan2( dash_move.x, dash_move.z );
				m_flg = true;
			}
			//次の角度を取る
		}
		else{
				//画面外なら消える
				if (Hit.HitScreenOutSurplus(pos.x, pos.z) == true){
						// Destroy takes effect at the end of the frame, so movement and attacking
						// below still run this frame.
						GameObject.Destroy(this.gameObject);
				}
				// After the timeout no more reflections happen, so the boss keeps its heading and
				// leaves the screen.
				m_Escape_flg = true;
		}
		
		pos.x += MyMath.t_Sin(m_angle) * move_speed;
		pos.z += MyMath.t_Cos(m_angle) * move_speed;
		
		//位置の更新
		m_refTransform.position = pos;

		// The attack delay counts in seconds even though movement here counts in frames.
		m_AttackFrame -= Time.deltaTime;
		if(m_AttackFrame < 0.0f){
				m_AttackTiming = Core_Attack_MiddleBoss(m_AttackType,m_refTransform.position);
				m_AttackFrame = m_AttackTiming;
		}		

	}




	/// <summary>
	/// Second routine: drifts roughly toward -z from the top, turns toward a random point in the
	/// upper half every 2 seconds, and turns toward (0, centre line) when Hit.HitScreenOutSurplus
	/// fires.
	/// </summary>
	void Update_BossMove_02 ()
	{
		if (m_ready_flg == false) {
			m_ready_flg = true;
			m_timeout = ESCAPE_TIME_OUT;
			
			m_time = 2.0f;
			// pi plus up to ±0.5 rad, so cos is near -1 and the first leg runs toward -z with a
			// small sideways tilt.
			m_angle = UnityEngine.Random.Range(-0.5f,0.5f) + 3.14f;
			
			if(m_StageNo > 100){
					m_AttackTiming = 3.5f - (m_StageNo/100*0.3f);
			}
		}

		m_flg = false;		
		
		Vector3 pos = Vector3.zero;		
		pos = m_refTransform.position;
		
		// キャップの速さを決める
		float move_speed = 0.1f;
		
		// Per-frame distances: 0.1 up to stage 50, 0.15 above 50, 0.2 above 100.
		if(m_StageNo > 200){
				move_speed = 0.2f;
		}
		else if(m_StageNo > 100){
				move_speed = 0.2f;
		}
		else if(m_StageNo > 50){
				move_speed = 0.15f;
		}
		else if(m_StageNo > 20){
				move_speed = 0.1f;
		}
		
		pos.x += MyMath.t_Sin(m_angle) * move_speed;
		pos.z += MyMath.t_Cos(m_angle) * move_speed;

		m_timeout -= Time.deltaTime;
		// Once time runs out the boss keeps its last heading; no further turning happens.
		if(m_timeout < 0.0f){
				//画面外なら消える
				m_Escape_flg = true;
				if (Hit.HitScreenOutSurplus(pos.x, pos.z) == true){
						GameObject.Destroy(this.gameObject);
				}
		}
		else{
				float screen_left = MyMath.GetScreenLeftOfWorld();
				float screen_right = MyMath.GetScreenRightOfWorld();
				float screen_top = MyMath.GetScreenTopOfWorld();
				float screen_center = (screen_top + MyMath.GetScreenBottomOfWorld())*0.5f;
				Vector3 to_center = Vector3.zero;
			
				// 画面外なら折り返す
				if (Hit.HitScreenOutSurplus(pos.x, pos.z) == true)
				{
						// Aims at the centre line at x = 0 and pushes the next random retarget
						// back to 3 seconds.
						m_time = 3.0f;
						m_target_pos.x = 0.0f;
						m_target_pos.z = screen_center;
						m_target_pos.y = 0.0f;
						
						// Direction is taken from the transform's position before this frame's
						// step, not from pos.
						to_center.x = m_target_pos.x - m_refTransform.position.x;
						to_center.z = m_target_pos.z - m_refTransform.position.z;
						m_angle = Mathf.Atan2( to_center.x, to_center.z );
				}
				//次の角度を取る
				m_time -= Time.deltaTime;
				if (m_time < 0.0f)
				{
					// x anywhere across the screen, z between the top edge and the centre line, so
					// targets stay in the upper half.
					m_target_pos.x = UnityEngine.Random.Range(screen_left,screen_right);
					m_target_pos.z = UnityEngine.Random.Range(screen_top,screen_center);
					m_target_pos.y = 0.0f;
					to_center.x = m_target_pos.x - m_refTransform.position.x;
					to_center.z = m_target_pos.z - m_refTransform.position.z;
					m_angle = Mathf.Atan2( to_center.x, to_center.z );
						
					// Next retarget in 2 seconds; m_flg marks the turn for checkTurn.
					m_time = 2.0f; 
					m_flg = true;
				}
		}
		
		//位置の更新
		m_refTransform.position = pos;
		
		//WEAPON
		m_AttackFrame -= Time.deltaTime;
		if(m_AttackFrame < 0.0f){
				m_AttackTiming = Core_Attack_MiddleBoss(m_AttackType,m_refTransform.position);
				m_AttackFrame = m_AttackTiming;
		}		}
	
	/// <summary>
	/// Third routine: sweeps from side to side, aiming at the left or right edge at a random height
	/// in the upper half and switching sides whenever the margin check fires; its speed is scaled
	/// by Time.deltaTime, so it is in units per second.
	/// </summary>
	void Update_BossMove_03 ()
	{
		float screen_top,screen_center,screen_left,screen_right;
		
		screen_top = MyMath.GetScreenTopOfWorld();
		screen_center = (screen_top + MyMath.GetScreenBottomOfWorld())*0.5f;
		screen_left = MyMath.GetScreenLeftOfWorld();
		screen_right = MyMath.GetScreenRightOfWorld();

		Vector3 to_me = Vector3.zero;

		if (m_ready_flg == false) {
			m_ready_flg = true;
			m_dir_flg = false;
			// Random.Range with int arguments excludes the upper bound, so this is an even 0 or 1
			// choice; 0 starts toward the right edge.
			if(UnityEngine.Random.Range(0,2) == 0){
					m_dir_flg = true;
			}
			if(m_dir_flg == false){
					m_target_pos.x = screen_left;
			}
			else{
					m_target_pos.x = screen_right;
			}
			m_target_pos.z = UnityEngine.Random.Range(screen_top,screen_center);
			to_me.x = m_target_pos.x - m_refTransform.position.x;
			to_me.z = m_target_pos.z - m_refTransform.position.z;
			m_angle = Mathf.Atan2( to_me.x, to_me.z );
			
			m_timeout = ESCAPE_TIME_OUT;
			
			if(m_StageNo > 100){
					// e.g. stage 250 gives 3.0 - 2 * 0.3 = 2.4.
					m_AttackTiming = 3.0f - (m_StageNo/100*0.3f);
			}
		}
		
		m_flg = false;		

		Vector3 pos = Vector3.zero;		
		pos = m_refTransform.position;


		// Units per second: 5 up to stage 20, 6 above 20, 8 above 50, 10 above 150; at 60 fps, 8
		// units per second is about 0.133 per frame.
		float move_speed = 5.0f;
		
		if(m_StageNo > 150){
				move_speed = 10.0f;
		}
		else if(m_StageNo > 50){
				move_speed = 8.0f;
		}
		else if(m_StageNo > 20){
				move_speed = 6.0f;
		}
		
		move_speed *= Time.deltaTime;

		
		pos.x += MyMath.t_Sin(m_angle) * move_speed;
		pos.z += MyMath.t_Cos(m_angle) * move_speed;

		m_timeout -= Time.deltaTime;
		if(m_timeout < 0.0f){
				//画面外なら消える
				m_Escape_flg = true;
				if (Hit.HitScreenOutSurplus(pos.x, pos.z) == true){
						GameObject.Destroy(this.gameObject);
				}
		}
		else{
				// 画面外なら折り返す
				if (Hit.HitScreenOutSurplusMargin(pos.x, pos.z) == true)
				{
						// Flips the side each time the margin check fires, then aims at a new
						// random height on that side.
						if(m_dir_flg == false){
								m_dir_flg = true;
						}
						else{
								m_dir_flg = false;
						}
						if(m_dir_flg == false)
						{
								m_target_pos.x = screen_left;
						}
						else{
								m_target_pos.x = screen_right;
						}
						m_target_pos.z = UnityEngine.Random.Range(screen_top,screen_center);
						to_me.x = m_target_pos.x - m_refTransform.position.x;
						to_me.z = m_target_pos.z - m_refTransform.position.z;
						m_angle = Mathf.Atan2( to_me.x, to_me.z );
						m_flg = true;
				}
		}
		//位置の更新
		m_refTransform.position = pos;
		
		//WEAPON
		m_AttackFrame -= Time.deltaTime;
		if(m_AttackFrame < 0.0f){
				m_AttackTiming = Core_Attack_MiddleBoss(m_AttackType,m_refTransform.position);
				m_AttackFrame = m_AttackTiming;
		}		
	}
	
	/// <summary>
	/// Fires one volley from pos toward the player and returns the delay in seconds until the next
	/// one.
	/// </summary>
	public float Core_Attack_MiddleBoss(WEAPON_TYPE w_type,Vector3 pos){
		
		
		// Works on a local copy, so the per-volley choice below stage 50 leaves the table choice
		// intact.
		MIDDLE_BOSS_WEAPON_TYPE mb_a_type = mb_attack_type;
	
		float timing = 4.0f;
		// Angle offsets in symmetric pairs around 0; the five-shot fans scale them and use the
		// first five.
		float[] w_array = {0.0f,0.2f,-0.2f,0.4f,-0.4f,0.6f,-0.6f,0.8f,-0.8f};
		
		// Below stage 50 each volley is a coin flip: VALCAN_3 with a 4 - 0.05 * stage second delay
		// (stage 20 gives 3), or VALCAN_1 with 1 - stage/1000 seconds and a one in five chance of
		// 1.5 s.
		if(m_StageNo < 50){
				if((int)UnityEngine.Random.Range(0,2) == 0){
						mb_a_type = MIDDLE_BOSS_WEAPON_TYPE.VALCAN_3;
						timing = 4.0f - (m_StageNo*0.05f);
						
				}
				else{
						mb_a_type = MIDDLE_BOSS_WEAPON_TYPE.VALCAN_1;
						timing = 1.0f - (m_StageNo/100.0f *0.1f);
						if(UnityEngine.Random.Range(0,5) == 0){
								timing = 1.5f;
						}
				}
		}
		else{
				// Integer division happens before conversion, so stage 250 gives 2.0; for stages
				// below 800, which setCoreParam's lookup accepts, it is at most 7, so the shortest
				// delays are 0.3 s for VALCAN_1, 0.6 s for VALCAN_3 and VALCAN_5 and 0.8 s for
				// RING_8.
				float stage_board = m_StageNo/100;
				switch (mb_a_type){
				case MIDDLE_BOSS_WEAPON_TYPE.VALCAN_1		:		timing = 1.0f - (stage_board*0.1f);
				if(UnityEngine.Random.Range(0,5) == 0){
						timing = 1.5f;
				}
					break;
				// A one in eight chance replaces the delay with a 3 second pause; the other cases
				// use similar random pauses.
				case MIDDLE_BOSS_WEAPON_TYPE.VALCAN_3		:		timing = 2.0f - (stage_board*0.2f);
				if(UnityEngine.Random.Range(0,8) == 0){
						timing = 3.0f;
				}
					break;
				case MIDDLE_BOSS_WEAPON_TYPE.VALCAN_5		:		timing = 2.0f - (stage_board*0.2f);
				if(UnityEngine.Random.Range(0,5) == 0){
						timing = 3.0f;
				}
					break;
				case MIDDLE_BOSS_WEAPON_TYPE.RING_5			:		timing = 3.0f - (stage_board*0.1f);
				if(UnityEngine.Random.Range(0,10) == 0){
						timing = 3.0f;
				}
					break;
				case MIDDLE_BOSS_WEAPON_TYPE.RING_8			:		timing = 1.5f - (stage_board*0.1f);
				if(UnityEngine.Random.Range(0,10) == 0){
						timing = 3.0f;
				}
					break;
				default	:
					break;
				}		}
		
	

		// Shot_Create returns one instantiated object per shot of this type.
		GameObject[] go = Shot_Create(mb_a_type);

		float shot_speed = 0.0f;

		float shot_speed_base = 10.0f;
		
				// Grows 0.05 per stage and is capped at 20, the ESCAPE_TIME_OUT value: stage 100
				// gives 15, stage 200 and above give 20.
				shot_speed_base = 10.0f + (m_StageNo*0.05f);
		if(shot_speed_base > ESCAPE_TIME_OUT){
			shot_speed_base =ESCAPE_TIME_OUT;
		}

		Vector3 refDir = Vector3.zero;
		float angle;
		Vector3 to_me = refPlayerTransform.position - pos;
		// Unlike movement, shot angles use Atan2(z, x), so cos gives x and sin gives z here.
		float player_angle = Mathf.Atan2( to_me.z, to_me.x );
				
		switch(mb_a_type){
		case MIDDLE_BOSS_WEAPON_TYPE.VALCAN_1	: 		
				angle = player_angle;

				refDir.x = MyMath.t_Cos (angle);
				refDir.z = MyMath.t_Sin (angle);
				shot_speed = shot_speed_base;
				go[0].transform.forward = refDir;
				go [0].transform.position = this.transform.position;	// Instantiate自体の実行が遅れてしまうため固定値使用
				// Detached so the shot moves independently of its spawner.
				go [0].transform.parent = null;
				// refDir is unit length, so the speed is shot_speed; every shot prefab needs a
				// Rigidbody for this call.
				go [0].GetComponent<Rigidbody>().velocity = shot_speed * go[0].transform.forward;	
				break;

		case MIDDLE_BOSS_WEAPON_TYPE.VALCAN_3	: 		

				angle = player_angle;
				for(int cnt=0; cnt<go.Length; cnt++)
				{
						// The random offset accumulates, so the third shot can be up to 1.2 rad
						// off the player line; each also gets a random speed between half and full
						// base.
						angle += UnityEngine.Random.Range(-0.4f, 0.4f);
						refDir.x = MyMath.t_Cos (angle);
						refDir.z = MyMath.t_Sin (angle);
						shot_speed = UnityEngine.Random.Range(shot_speed_base/2,shot_speed_base);
						go[cnt].transform.forward = refDir;
						go [cnt].transform.position = this.transform.position;	// Instantiate自体の実行が遅れてしまうため固定値使用
						go [cnt].transform.parent = null;
						go [cnt].GetComponent<Rigidbody>().velocity = shot_speed * go[cnt].transform.forward;	
				}
				
				break;

		case MIDDLE_BOSS_WEAPON_TYPE.VALCAN_5	: 		
				angle = player_angle;
				for( int cnt=0; cnt<go.Length; cnt++)
				{
						// Doubled offsets give 0, +0.4, -0.4, +0.8 and -0.8 rad around the player
						// direction; the wrap keeps the angle within -pi to pi.
						angle = player_angle + (w_array[(int)cnt]*2.0f);
						if(angle > Mathf.PI){
								angle -= 2.0f * Mathf.PI;
						}
						else if(angle < -Mathf.PI){
								angle += 2.0f * Mathf.PI;
						}
						
						refDir.x = MyMath.t_Cos (angle);
						refDir.z = MyMath.t_Sin (angle);
						shot_speed = shot_speed_base;
						
						go[cnt].transform.forward = refDir;
						go [cnt].transform.position = this.transform.position;	// Instantiate自体の実行が遅れてしまうため固定値使用
						go [cnt].transform.parent = null;
						go [cnt].GetComponent<Rigidbody>().velocity = shot_speed * go[cnt].transform.forward;	
				}
				break;

		case MIDDLE_BOSS_WEAPON_TYPE.RING_5		: 		
				angle = player_angle;
				// Slower, tighter fan: half base speed with offsets of 0, ±0.14 and ±0.28 rad.
				shot_speed = shot_speed_base/2;
				for(int cnt=0; cnt<go.Length; cnt++)
				{
						angle = player_angle + (w_array[cnt]*0.7f);
						if(angle > Mathf.PI){
								angle -= 2.0f * Mathf.PI;
						}
						else if(angle < -Mathf.PI){
								angle += 2.0f * Mathf.PI;
						}
						refDir.x = MyMath.t_Cos (angle);
						refDir.z = MyMath.t_Sin (angle);

						go[cnt].transform.forward = refDir;
						go [cnt].transform.position = this.transform.position;	// Instantiate自体の実行が遅れてしまうため固定値使用
						go [cnt].transform.parent = null;
						go [cnt].GetComponent<Rigidbody>().velocity = shot_speed * go[cnt].transform.forward;
				}

				break;
				
		// Ignores the player: eight shots at 45 degree steps.
		case MIDDLE_BOSS_WEAPON_TYPE.RING_8		: 		
				angle = 0.0f;
				shot_speed = shot_speed_base/1.5f;
				for( int cnt=0; cnt<go.Length; cnt++)
				{
						// The step is added before use, so angles run from pi/4 to 2pi and the
						// last wraps to 0; speed is base/1.5, e.g. 10 at base 15.
						angle = angle + (0.125f * 2 * Mathf.PI);
						float w_angle = angle;
						if(w_angle > Mathf.PI){
								w_angle -= 2.0f * Mathf.PI;
						}
						else if(w_angle < -Mathf.PI){
								w_angle += 2.0f * Mathf.PI;
						}
						refDir.x = MyMath.t_Cos (w_angle);
						refDir.z = MyMath.t_Sin (w_angle);

						go[cnt].transform.forward = refDir;
						go [cnt].transform.position = this.transform.position;	// Instantiate自体の実行が遅れてしまうため固定値使用
						go [cnt].transform.parent = null;
						go [cnt].GetComponent<Rigidbody>().velocity = shot_speed * go[cnt].transform.forward;	
				}
				
				break;

		default	:
				break;
		}

		return timing;
	}

	/// <summary>
	/// Slot 0 feeds the vulcan volleys, slot 3 both rings and slot 2 the charge types; generator
	/// shots 1 and 2 are swapped into slots 2 and 1.
	/// </summary>
	void Shot_Init ()
	{
			attackPrefab = new GameObject[4];
			attackPrefab[0] = GameManager.GetEnemyGenerator().MiddleBoss_GetShot(0);
			attackPrefab[2] = GameManager.GetEnemyGenerator().MiddleBoss_GetShot(1);
			attackPrefab[1] = GameManager.GetEnemyGenerator().MiddleBoss_GetShot(2);
		attackPrefab[3] = GameManager.GetEnemyGenerator().MiddleBoss_GetShot(3);

	}

	/// <summary>
	/// Instantiates the shots a volley uses: 1, 3 or 5 from slot 0 and 5 or 8 from slot 3; a type
	/// without a case returns null.
	/// </summary>
	GameObject[] Shot_Create(MIDDLE_BOSS_WEAPON_TYPE type)
	{
			GameObject[] go = null;


			switch (type)
			{
			case MIDDLE_BOSS_WEAPON_TYPE.VALCAN_1	:
					go = new GameObject[1];
					go[0] = (GameObject)GameObject.Instantiate(attackPrefab[0]);
					break;
			case MIDDLE_BOSS_WEAPON_TYPE.VALCAN_3	:
					go = new GameObject[3];
					go[0] = (GameObject)GameObject.Instantiate(attackPrefab[0]);
					go[1] = (GameObject)GameObject.Instantiate(attackPrefab[0]);
				go[2] = (GameObject)GameObject.Instantiate(attackPrefab[0]);
					break;
			case MIDDLE_BOSS_WEAPON_TYPE.VALCAN_5	:
					go = new GameObject[5];
				go[0] = (GameObject)GameObject.Instantiate(attackPrefab[0]);
				go[1] = (GameObject)GameObject.Instantiate(attackPrefab[0]);
				go[2] = (GameObject)GameObject.Instantiate(attackPrefab[0]);
				go[3] = (GameObject)GameObject.Instantiate(attackPrefab[0]);
				go[4] = (GameObject)GameObject.Instantiate(attackPrefab[0]);
					break;
			case MIDDLE_BOSS_WEAPON_TYPE.RING_5	:
				go = new GameObject[5];
				go[0] = (GameObject)GameObject.Instantiate(attackPrefab[3]);
				go[1] = (GameObject)GameObject.Instantiate(attackPrefab[3]);
				go[2] = (GameObject)GameObject.Instantiate(attackPrefab[3]);
				go[3] = (GameObject)GameObject.Instantiate(attackPrefab[3]);
				go[4] = (GameObject)GameObject.Instantiate(attackPrefab[3]);
					break;
			case MIDDLE_BOSS_WEAPON_TYPE.RING_8	:
				go = new GameObject[8];
				go[0] = (GameObject)GameObject.Instantiate(attackPrefab[3]);
				go[1] = (GameObject)GameObject.Instantiate(attackPrefab[3]);
				go[2] = (GameObject)GameObject.Instantiate(attackPrefab[3]);
				go[3] = (GameObject)GameObject.Instantiate(attackPrefab[3]);
				go[4] = (GameObject)GameObject.Instantiate(attackPrefab[3]);
				go[5] = (GameObject)GameObject.Instantiate(attackPrefab[3]);
				go[6] = (GameObject)GameObject.Instantiate(attackPrefab[3]);
				go[7] = (GameObject)GameObject.Instantiate(attackPrefab[3]);
					break;
			case MIDDLE_BOSS_WEAPON_TYPE.CHARGE_1	:
					go = new GameObject[6];
					go[0] = (GameObject)GameObject.Instantiate(attackPrefab[2]);
					break;
			case MIDDLE_BOSS_WEAPON_TYPE.CHARGE_3	:
					go = new GameObject[6];
				go[0] = (GameObject)GameObject.Instantiate(attackPrefab[2]);
				go[1] = (GameObject)GameObject.Instantiate(attackPrefab[2]);
					go[2] = (GameObject)GameObject.Instantiate(attackPrefab[2]);
					break;
			default	:
					break;
			}

			return go;
	}

}
