/*
 * Carries an item up the screen and releases it. SetItem creates the item with its script
 * disabled. Each frame the box accelerates along +z and the item follows it. Once the box passes
 * 90% of the screen top, the item's script is enabled. Created items go into a static 10-slot
 * table that IsExistItem scans.
 */
using UnityEngine;

public class ItemBox : MonoBehaviour {

	/// <summary>
	/// Units per second along +z; accle is added to it every frame.
	/// </summary>
	public float velocity;			//下に投下する速度
	public float accle;				//投下の加速度
	private GameObject itemPrefab;	//アイテムのプレハブ
	private GameObject itemObject;	//アイテムオブジェクト
	private MonoBehaviour itemScript;	//アイテムオブジェクトのスクリプトハンドル
	private Vector3 itemOffset;			//camera枠外に配置してあるため、下に投下するとアイテムオブジェクトがボックスから遠くに移動してしまうのを防止するために使います
	
	private Transform refTransform;			//自身の位置情報へのハンドル
	private float limitZ;						//ボックスを移動させる限界点
	/// <summary>
	/// In state 0 the item follows the box, and in state 1 the item has been released and the box
	/// only waits to leave the screen.
	/// </summary>
	private int state;						//状態0->上に移動中、1->Y軸移動停止中
	
	void Awake(){
		refTransform = this.transform;
		// Release point at 90% of the screen's top edge in world z.
		limitZ = MyMath.GetScreenTopOfWorld() * 0.9f;
		itemOffset = new Vector3( 0.0f, 0.0f, 0.0f );
		
		//生成アイテムオブジェクトへのハンドル
		if( createItemObject == null ){
			createItemObject = new GameObject[10];
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		//move Item Box
		velocity += accle;
		// The box keeps moving after the item is released, until it goes off screen.
		Vector3 pos = this.transform.position;
		pos.z += velocity * Time.deltaTime;
		refTransform.position = pos;
		
		//アイテムが移動中なら一緒に移動
		if( state == 0 ){
			// itemObject is set by SetItem, so SetItem has to be called before this box's first
			// Update.
			itemObject.transform.position = pos + itemOffset;
		
			//移動制限に到達していたらアイテム動作開始
			if( pos.z >= limitZ ){
				// Enabling the item's script lets it start its own movement from here.
				itemScript.enabled = true;
				
				state++;	//停止状態へ
			}
		}
		
		//画面外消去判定
		else if( Hit.HitScreenOutSurplus( refTransform.position.x, refTransform.position.z ) == true ){	//画面外のときだけ判定
			Destroy( this.gameObject );
		}
	}
	
	
	/// <summary>
	/// Instantiates the item at the box and keeps the first MonoBehaviour found on it disabled
	/// until release.
	/// </summary>
	public void SetItem( GameObject item ){
		itemPrefab = item;  //アイテムプレハブの参照を作成
		itemObject = (GameObject)Instantiate( itemPrefab );	//アイテムプレハブのインスタンス生成
		itemObject.transform.position = refTransform.position + itemOffset;	//アイテムを枠付近に配置
		itemScript = (MonoBehaviour)itemObject.GetComponent( "MonoBehaviour" );	//アイテムスクリプトのハンドルを取得
		itemScript.enabled = false;			//アイテムスクリプトを起動しない
		
		//削除チェックのため、スコア作成ボックスにアイテムのオブジェクトを登録
		int num = createItemObject.Length;
		// The item goes into the first empty slot; when all 10 slots are full it is not recorded.
		for( int i=0; i<num; i++ ){
			if( createItemObject[i] == null ){
				createItemObject[i] = itemObject;
				break;
			}
		}
	}
	
	//何かアイテムが存在していたら、trueを返す
	static private GameObject[] createItemObject = new GameObject[10];
	/// <summary>
	/// True while any recorded item still exists; Unity's null comparison treats destroyed objects
	/// as null, so their slots count as empty.
	/// </summary>
	public static bool IsExistItem(){
		foreach(GameObject createItem in createItemObject){
			if( createItem != null ){
				return true;
			}
		}
		
		return false;
	}
}
