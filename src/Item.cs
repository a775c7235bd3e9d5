/*
 * Moves a collectible option or life item and applies it when the player touches it. The item
 * speeds up along -z while drifting toward the screen's centre line. Off-screen checks run every
 * 0.1 s. A pickup either heals through an "AddDamage" message or hands the type to
 * PlayerController.EarnItem, then spawns an effect and destroys the item.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	/// <summary>
	/// itemType holds these values as ints: 0 to 2 are options and 3 is LIFE00.
	/// </summary>
	public enum ITEM_TYPE
	{
		OPTION00,
		OPTION01,
		OPTION02,
		LIFE00,
		MAX
	}
	
	public int itemType;
	public GameObject effectItemGetPrefab;				//取得時エフェクトプレハブ
	
	private const float INIT_VELOCITY = 3.0f;
	/// <summary>
	/// The speed is multiplied by this every frame, e.g. 3.0 becomes about 3.53 after 10 frames.
	/// </summary>
	private const float accel = 1.0175f;
	private float velocity;
	private bool isUse;					//取得後は使えないので
	private float xVelocity;
	private Transform refTransform;
	private float timer;
	
	void Awake(){
		refTransform = this.transform;
		velocity = INIT_VELOCITY;
		isUse = true;
	}
	
	// Use this for initialization
	void Start(){
		this.gameObject.layer = LayerMask.NameToLayer( "Item" );
		// Items left of x = 0 drift right and the others drift left, both toward the centre.
		if( refTransform.position.x < 0.0f ){
			xVelocity = INIT_VELOCITY;
		}
		else {
			xVelocity = -INIT_VELOCITY;
		}
	}
	
	// Update is called once per frame
	// 上に向かって移動
	void Update () {
		if( Time.timeScale == 0.0f ){
			return;
		}
		
		// Once collected, the item stops moving until the deferred Destroy takes effect.
		if( isUse == false ){
			return;
		}
		
		float delta = Time.deltaTime;
		velocity *= accel;
		Vector3 pos = refTransform.position;
		pos.z -= velocity * delta;
		pos.x += xVelocity * delta;
		refTransform.position = pos;
		
		// 画面外消去判定
		timer -= Time.deltaTime;
		// timer starts at 0, so the first check runs on the first frame and then every 0.1 s.
		if( timer < 0.0f ){ 
			timer = 0.1f;
			if (Hit.HitScreenOutSurplus( ref pos ) == true) {
				Destroy( this.gameObject );
			}
		}
	}
	
	// 当たり判定
	void OnTriggerEnter( Collider other ){
		if( isUse == false ){
			return;
		}
		if (other.gameObject.tag == "Player" ){
			MySound.Play( MySound.SOUND_LIST.SE_POWER_UP, MySound.SOUND_MENU.CREATE_ONCE );
			
			PlayerController playerController = GameManager.GetPlayerController();
			
			// アイテム取得
			if( itemType == (int)ITEM_TYPE.LIFE00 ) {
				// A life item sends "AddDamage" with 1 to the touching object; all other types go
				// to EarnItem.
				other.gameObject.SendMessage( "AddDamage", 1 );			
			}
			else {
				playerController.EarnItem( (ITEM_TYPE)itemType );
			}
			// アイテム消去
			isUse = false;
			
			// エフェクト生成（自機位置で）
			GameObject effectItemGetObject = (GameObject)Instantiate( effectItemGetPrefab );
			effectItemGetObject.transform.position = playerController.GetPosition();
			
			Destroy( gameObject );
		}
	}
}
