/*
 * Animates and moves an experience orb, and grants experience when the player touches it. Its 16
 * animation frames are shared materials taken from the ExpItemManager on the "ItemGenerator"
 * object, so that object must exist before Start runs. Each frame the orb drifts sideways and
 * falls faster along -z, and after five seconds it is destroyed once it is off screen. Touching
 * the player plays a sound, adds experience, spawns the pickup effect at the player and destroys
 * the orb.
 */
using UnityEngine;

public class ExpItem : MonoBehaviour {

	public GameObject effectItemLost;				//取得時エフェクトプレハブ

	//--------------------------------------
	private float	m_timer;						//画面外判定綺麗に禁止のため
	/// <summary>
	/// Set to false on the first player contact, so extra trigger events before the deferred
	/// Destroy grant nothing.
	/// </summary>
	private bool	m_isUse;						//連続アイテム取得防止
	
	/// <summary>
	/// Per-frame fall step along -z; Update multiplies it by 1.02 every frame.
	/// </summary>
	private float	m_gravity;
	private float	m_side_vec;
	
	private MeshRenderer mesh;
	private int anim_counter;
	private float anim_timer;
	
	private	ExpItemManager	exp_item_manager_script;
	
	// Use this for initialization
	void Start () {
		
		// テクスチャ差し替え用	
		GameObject obj = GameObject.Find( "ItemGenerator" );
		// Materials are shared through this manager instead of being created per orb.
		exp_item_manager_script = (ExpItemManager)obj.GetComponent( "ExpItemManager" );
		
		
		effectItemLost = (GameObject)Resources.Load( "Prefab/Effect/Eff_ItemLost" );
		this.gameObject.layer = LayerMask.NameToLayer( "Item" );
		// Grace period in seconds before off-screen checks begin, so an orb spawned at the screen
		// edge is not removed at once.
		m_timer = 5f;
		m_isUse = true;
		
		// Random per-orb fall speed and sideways drift give scattered orbs.
		m_gravity  = Random.Range(0.02f, 0.07f);
		m_side_vec = Random.Range( -0.1f, 0.1f );
		
		mesh = this.gameObject.GetComponent<MeshRenderer>();
		// Random start frame so orbs spawned together do not animate in step. Range is 0..15, as
		// the counter later wraps at 16.
		anim_counter = Random.Range(0,16);
		// The first frame change comes after 0.2 s; later changes come every 0.06 s.
		anim_timer = 0.2f;
		
		Material material = exp_item_manager_script.getMaterial(anim_counter);
		Material[] materials = new Material[1];
		materials[0] = material;
		mesh.materials = materials;
	}

	// Update is called once per frame
	void Update () {

		// アニメーション・・・
		anim_timer -= Time.deltaTime;
		// Frame switches depend on elapsed time, while the movement below steps by fixed amounts
		// each frame.
		if( anim_timer < 0 ){
			anim_timer = 0.06f;
			anim_counter ++;
			if( anim_counter >= 16 ){
				anim_counter = 0;
			}
			// アニメーションのためマテリアルを差し替え
			Material material = exp_item_manager_script.getMaterial(anim_counter);
			Material[] materials = new Material[1];
			materials[0] = material;
			mesh.materials = materials;
		}
		
		
			
			// Frames still switch while paused, but the orb does not move.
			if( Time.timeScale == 0.0f ){
					return;
			}
		
		Vector3	work = this.transform.position;
		work.x += m_side_vec;
		work.z -= m_gravity;
		// The fall accelerates by 2% per frame while the drift shrinks by 1%, e.g. a fall step of
		// 0.05 grows to about 0.061 after 10 frames.
		m_gravity *= 1.02f;
		m_side_vec *= 0.99f;
		this.transform.position = work;
		
		// 重力棄却
		this.transform.position = _CYBERIA.ExpItem_drainAdjust(
			this.transform.position, 
			ref m_gravity
		);
		
		// 消去判定・・何かと細かいんで画面外が起きてるか判定するようにします。
		m_timer -= Time.deltaTime;
		if( m_timer < 0.0f ){
			Vector3 pos = work;
			// A copy is passed because the check takes its position by ref.
			if( Hit.HitScreenOutSurplus( ref pos ) == true ){
				Destroy( gameObject );
			}
		}
	}
	
	void OnTriggerEnter( Collider other ){
		// Ignores contacts after the orb has been collected.
		if( m_isUse == false ){
			return;
		}
		
		if( other.gameObject.tag == "Player" ){
			m_isUse = false;
			
			// SE・・取得時
			MySound.Play( MySound.SOUND_LIST.SE_POWER_UP, MySound.SOUND_MENU.CREATE_ONCE );
			
			PlayerController playerController = GameManager.GetPlayerController();
			
			// 何か加算する
			GameManager.AddExperience( GameManager.EXP.ZAKO );
			
			// エフェクト生成（自機位置で）
			GameObject effectItemLostObject = (GameObject)Instantiate( effectItemLost );
			effectItemLostObject.transform.position = playerController.GetPosition();
			// ここでオブジェクト破壊
			Destroy( this.gameObject );
		}
	}

}
