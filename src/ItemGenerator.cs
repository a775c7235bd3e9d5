/*
 * Spawns item boxes and powerup items. Awake computes spawn bounds from the screen edges and loads
 * 18 item textures. CreateItem puts a box at the left or right edge below the screen and picks an
 * item, which may be a revive item for a player with no life left. Create_PowerupItem instantiates
 * the powerup prefab, sets its type and level, and skins it with SetMaterialColor.
 */
using UnityEngine;

public class ItemGenerator : MonoBehaviour {
	
	const int LIMIT_NUM = 3;
	public GameObject itemBoxPrefab;					//ボックスのプレハブ
	public GameObject[] itemPrefab;						//アイテムのプレハブ
	public float createWait;							//生成間隔
	private float createTime;							//生成時間
	
	private float left;
	private float right;							//生成範囲X
	private float bottom;							//生成位置Y
	
	private PlayerController refPlayerController;		//プレイヤー情報へのハンドル
	
	private int level;									//難易度
	private int limitNum;								//アイテム最大数
	private int stage;
	private int stopEscapeState;
	private int debugItemCount;
	
	private Texture[]	ItemTex;
	
	
	void Awake(){
		createTime = createWait;
		// Boxes spawn at 85% of the screen half-width so they stay inside the view.
		left =  MyMath.GetScreenLeftOfWorld() * 0.85f;		//生成範囲を少し狭くしてます
		right = MyMath.GetScreenRightOfWorld() * 0.85f;		//生成範囲を少し狭くしてます
		bottom = MyMath.GetScreenBottomOfWorld() - 2.0f;	//生成位置Ｙ
		
		level = GameManager.GetGameLevel();		//難易度を取得
		limitNum = 3;
		
		stage = GameManager.GetStageNumber();
		// Overrides the Inspector value so every box waits 15 s.
		createWait = 15.0f;
		
		//生成時間を設定
		createTime = createWait;

		ItemTex = new Texture[18];
		
		// Names are numbered from 1 and padded to two digits, e.g. i = 0 loads item2_01 and i = 9
		// loads item2_10.
		for( int i=0; i<18; i++ ){
			int num = i+1;
			if( num < 10 ){
				ItemTex[i] = (Texture)Resources.Load( "True/ItemTex/item2_0" + num );
			}
			else {
				ItemTex[i] = (Texture)Resources.Load( "True/ItemTex/item2_" + num );
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		refPlayerController = GameManager.GetPlayerController();
	}
	
	/* 
	 * アイテムボックス生成
	 */
	private void CreateItem(){
		// Random.Range(0, 2) returns 0 or 1, so each side is chosen half the time.
		float fPosX = (0 == Random.Range(0, 2)) ? left : right;	//ボックスのＸ生成座標ランダム化
		float fPosY = 0.0f;											//ボックスのＹ生成座標
		float fPosZ = bottom;											//ボックスのＺ生成座標
		Vector3 vPos = new Vector3(fPosX, fPosY, fPosZ);				//ボックスの生成座標確定
		
		GameObject itemBox_prefab = (GameObject)Instantiate( itemBoxPrefab );		//ボックスのプレハブからインスタンス化
		itemBox_prefab.transform.position = vPos;				//ボックスのインスタンスを生成位置に配置
		
		// 生き残っているプレイヤー数は？
		int playerNum = 0;
		// Counts how many of the three player slots still have life left.
		for( int i = 0; i < 3; i++ ){
			if( GameManager.GetPlayerLife( i ) > 0 ){
				playerNum++;
			}
		}

		// 復活の確率は高め（差に関わらない）
		// 復活してほしいよね
		int RESURRECT_COEF = 0;
		// With one player alive the revive chance is 65%, with two it is 40%, and with none or all
		// three it is 0.
		switch( playerNum ){
		case 1:
			RESURRECT_COEF = 65;	// 65%
			break;
		case 2:
			RESURRECT_COEF = 40;	// 40%
			break;
		case 3:
			RESURRECT_COEF = 0;
			break;
		}
		
		// Index 3 is the default item used when no revive is chosen.
		int rand_type = 3;
		// one up
		int one_up_type = Random.Range( 0, 100 );
		if( one_up_type < RESURRECT_COEF ){			
			for( int i=0; i<3; i++ ){
				// The search begins at slot one_up_type % 3 and wraps, e.g. a roll of 37 checks
				// slots 1, 2, 0 and takes the first with no life.
				int type = (i+one_up_type)%3;
				if( GameManager.GetPlayerLife(type) <= 0 ){
					rand_type = type;
					break;
				}
			}
			// When the controller's state is 0 and its main type equals the chosen slot, the
			// default item is used instead.
			if( refPlayerController.GetState() == 0 
			&& refPlayerController.GetMainType() == rand_type ){
				rand_type = 3;
			}
		}

		
		ItemBox itembox_script = (ItemBox)itemBox_prefab.GetComponent( "ItemBox" );	//ボックスのスクリプトハンドルを取得
		// rand_type is 0..3, so itemPrefab needs at least four entries here.
		itembox_script.SetItem( itemPrefab[rand_type] );	//今回はアイテムをいれてみた
	}
	
	/* 
	 * パワーアップアイテム生成
	 * レベルはプレイヤーを参照
	 * 
	 * @note
	 * ガチャ処理はここをいじくれ
	 * 
	 * @arg 
	 * Vector3 pos		生成位置
	 */
	public GameObject Create_PowerupItem( Vector3 pos ,int type ){
		// Index 4 of itemPrefab is the powerup prefab, so the array needs at least five entries.
		GameObject obj = (GameObject)Instantiate( itemPrefab[4] );
		obj.transform.position = pos;
		PowerupItem item = (PowerupItem)obj.GetComponent("PowerupItem");
		// This overload gets its level from PlayerData; the overload below takes the level from
		// the caller.
		int level = PlayerData.SelectPowerupItemLevel();
		item.SetType(type);
		item.SetLevel(level);
		SetMaterialColor(obj, type, level);
		
		return obj;
	}
	public GameObject Create_PowerupItem( Vector3 pos ,int type, int level){
		GameObject obj = (GameObject)Instantiate( itemPrefab[4] );
		obj.transform.position = pos;
		PowerupItem item = (PowerupItem)obj.GetComponent("PowerupItem");
		item.SetType(type);
		item.SetLevel(level);
		SetMaterialColor(obj, type, level);
		
		return obj;
	}
	
	/// <summary>
	/// type must be 0..17 to index ItemTex, and level must be a valid index into
	/// WEAPON_COLOR_TABLE.
	/// </summary>
	public void SetMaterialColor( GameObject obj, int type, int level ){
		MeshRenderer mesh = obj.GetComponent<MeshRenderer>();
		Color color = Color.white;
		color = PlayerData.WEAPON_COLOR_TABLE[level];
		// The mesh needs at least two materials: both show the type's texture, and only the second
		// is tinted with the level colour.
		mesh.materials[0].mainTexture = ItemTex[type];
		mesh.materials[1].mainTexture = ItemTex[type];
		mesh.materials[1].color = color;
	}
}
