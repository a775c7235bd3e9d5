/*
 * Drives a powerup item that slides down the screen along -z and spins. Its type and level are set
 * from outside, by ItemGenerator.Create_PowerupItem, before Start runs. Start tints the child
 * particle effect by level. On player contact the type and level go to
 * PlayerController.EarnPowerupItem, a pickup effect is spawned at the player, and the item is
 * destroyed.
 */
using UnityEngine;

public class PowerupItem : MonoBehaviour {
	
	public GameObject effectItemGetPrefab;			//取得時エフェクトプレハブ
	public GameObject effectItemLost;				//破棄時エフェクトプレハブ

	//-------------------------------------
	private int m_type;
	/// <summary>
	/// Read in Start, so SetLevel must come before Start; Create_PowerupItem calls it right after
	/// Instantiate.
	/// </summary>
	private int m_level;
	/// <summary>
	/// Grace period in seconds before off-screen checks begin.
	/// </summary>
	private float	m_timer;					//画面外判定綺麗に禁止のため
	private bool	m_isUse;					//連続アイテム取得防止
	
	void Awake(){
	}
	
	// Use this for initialization
	void Start () {
		// Effect prefabs are loaded here, replacing any values set in the Inspector.
		effectItemGetPrefab = (GameObject)Resources.Load( "Prefab/Effect/EffectItemGet" );
		effectItemLost = (GameObject)Resources.Load( "Prefab/Effect/Eff_ItemLost" );
		this.gameObject.layer = LayerMask.NameToLayer( "Item" );
		m_timer = 5f;
		m_isUse = true;

		// カラー入力
		// こっちは白調が強化される感じのカラー
		GameObject effect = this.gameObject.transform.Find("Effect").gameObject;	
		// The item needs a child named "Effect" that has a ParticleSystem.
		ParticleSystem effect_ps = effect.GetComponent<ParticleSystem>();
		
		// Levels 0 to 4 get their own colour; any other level keeps the prefab's colour.
		switch( m_level ){
		case 0 :					// なし
			effect_ps.startColor = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
			break;
		case 1 :
			effect_ps.startColor = new Color( 0f, 0.4f, 1f, 0.6f );
			break;
		case 2 :
			effect_ps.startColor = new Color( 1f, 1f, 0.4f, 0.5f );
			break;
		case 3 :
			effect_ps.startColor = new Color( 0f, 1f, 0.4f, 0.7f );
			break;
		case 4 :
			effect_ps.startColor = new Color( 1f, 0.4f, 0.4f, 0.8f );
			break;
		}
	}
	
	// Update is called once per frame
	// 上に向かって移動
	void Update () {
		if( Time.timeScale == 0.0f ){
			return;
		}
		//上まで一定に移動
		Vector3 pos = this.transform.position;
		// Moves a fixed 0.05 per frame, so the speed depends on frame rate.
		pos.z -= 0.05f;
		this.transform.position = pos;
		
		// The angle comes from Time.time, so every powerup turns in step at 240 degrees per
		// second.
		this.transform.rotation = Quaternion.AngleAxis( Time.time * 240,Vector3.up );
		
		
		// 消去判定・・何かと細かいんで画面外が起きてるか判定するようにします。
		m_timer -= Time.deltaTime;
		if( m_timer < 0.0f ){
			Vector3 pos2 = pos;		//hit判定では座標を書き換えるので退避用
			if( Hit.HitScreenOutSurplus( ref pos2 ) == true ){
				Destroy( gameObject );
			}
		}
	}
	
	public int GetType(){
		return m_type;
	}
	public void SetType( int type ){
		m_type = type;
	}
	public int GetLevel(){
		return m_level;
	}
	public void SetLevel( int level ){
		m_level = level;
	}
	
	/// <summary>
	/// Removes the item with the lost-item effect at its position.
	/// </summary>
	public void DeleteObject(){
		GameObject obj = (GameObject)Instantiate( effectItemLost );
		obj.transform.position = transform.position;
		Destroy( this.gameObject );
	}
	
	// 当たり判定
	void OnTriggerEnter( Collider other ){
		// 連続取得防止
		if( m_isUse == false ){
			return;
		}
		
		Debug.Log ( "ITEM other.gameObject.tag " + other.gameObject.tag );
		// Only objects tagged "Player" collect the item.
		if( other.gameObject.tag == "Player" ){
			m_isUse = false;
			
			// SE・・取得時
			MySound.Play( MySound.SOUND_LIST.SE_POWER_UP, MySound.SOUND_MENU.CREATE_ONCE );
			
			PlayerController playerController = GameManager.GetPlayerController();

			// アイテム取得
			playerController.EarnPowerupItem( m_type, m_level );
			
			// エフェクト生成（自機位置で）
			GameObject effectItemGetObject = (GameObject)Instantiate( effectItemGetPrefab );
			effectItemGetObject.transform.position = playerController.GetPosition();
			
			// ここでオブジェクト破壊
			Destroy( gameObject );
		}
	}
}
