/*
 * Plays a short swap of ship positions. Set must be called once after creation. It spawns three
 * ship prefabs chosen by order, deactivates those whose player life count is 0 or less, and
 * computes per-frame steps that move the remaining ships. It also disables the player's enabled
 * scripts, renderers and colliders while remembering what it turned off. Update moves the ships
 * for CHANGE_FRAME frames. It then requests a white fade, restores what was disabled, and destroys
 * the three ships and itself.
 */
using UnityEngine;

public class PlayerChangeFormation : MonoBehaviour {
	const int	CHANGE_FRAME = 10;
	
	private GameObject[]	playerObject;
	private MonoBehaviour[]	playerMono;

	private GameObject[] ship;
	private Transform[]	shipTransform;
	private Collider[]	shipCollider;
	private Vector3[]	shipPosition;
	private Vector3[]	targetPosition;			// 座標
	private Vector3[]	diffVector;				// 差
	private int[]		shipOrder;
	private int shipNum;						// Ship の個数
	
	private int frame;
	
	void Awake(){
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// frame starts at 0, so ships move on frames 0 through 9. That is ten steps of one tenth
		// each, which lands exactly on the target. The check below then fires in the same Update
		// in which frame reaches 10.
		if( frame <= CHANGE_FRAME ){
			int i;
			for( i = 0 ; i < shipNum ; i ++ ){
				// 座標補正
				Vector3 diff = shipTransform[i].position + diffVector[i];
				shipTransform[i].position = diff;
			}
			frame ++;
		}
		if( frame == CHANGE_FRAME ){
			RequestChangeEffect();
			
			// Only the scripts Set actually disabled are stored, so scripts that were already off
			// stay off.
			int len = playerMono.Length;
			for( int i = 0 ; i < len ; i++ ){
				if( playerMono[i] != null ){
					playerMono[i].enabled = true;						// 自機操作を可能に
				}
			}
			len = playerObject.Length;
			for( int i = 0 ; i < len ; i ++ ){
				if( playerObject[i] != null ){
					playerObject[i].GetComponent<Renderer>().enabled = true;	// プレイヤー本体は見えるように
					playerObject[i].transform.GetChild(0).GetComponent<Renderer>().enabled = true;	// プレイヤーの当たり判定 見えるように
				}
				// shipCollider holds only the colliders that Set found enabled, so only those are
				// turned back on.
				if( shipCollider[i] != null ){
					shipCollider[i].enabled = true;
				}
			}
			
			// 消滅させる
			for( int i = 0 ; i < 3 ; i ++ ){
				Destroy( ship[i] );
			}
			Destroy( this.gameObject );
		}
	}

	/// <summary>
	/// Set the specified player and order and position.
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	/// <param name='order'>
	/// Order.
	/// </param>
	/// <param name='position'>
	/// Position.
	/// </param>
	public void Set( GameObject player, int[] order, Vector3[] position ){
		// The arrays are kept by reference, and the first three entries of each are read.
		shipOrder = order;
		shipPosition = position;
		
		shipTransform	= new Transform[3];
		targetPosition	= new Vector3[3];
		diffVector		= new Vector3[3];
		
		ship			= new GameObject[3];
		
		shipNum = 3;
		
		// 三機登場させる
		for( int i = 0 ; i < 3 ; i ++ ){
			// The prefab is loaded by the number taken from order, and the same number is used to
			// look up that player's life count.
			int num = shipOrder[i];
			ship[i] = (GameObject)Instantiate( (GameObject)Resources.Load("Prefab/"+num) );
			shipTransform[i] = ship[i].transform;
			shipTransform[i].position = shipPosition[i];
				
			// 生存数0以下の場合は子機
			if( GameManager.GetPlayerLife(num) <= 0 ){
				// 子機
				ship[i].SetActiveRecursively( false );
				// Deactivated ships are excluded only by lowering shipNum, so the step loop below
				// moves ships at indices 0 to shipNum-1.
				shipNum --;
			} else {
			}
		}
		
		for( int i = 0 ; i < shipNum ; i++ ){
			// Each ship moves to the previous slot's position, and ship 0 moves to the last slot.
			// With three ships: 0 goes to 2, 1 goes to 0, 2 goes to 1. With two ships they swap.
			int next = ( i + shipNum -1 ) % shipNum;
			targetPosition[i] = shipPosition[next];
			// The full displacement is split into CHANGE_FRAME equal steps, which Update adds once
			// per frame.
			diffVector[i] = ( targetPosition[i] - shipPosition[i] ) / CHANGE_FRAME;
		}
		
		// プレイヤーの操作を禁止する 
		playerMono		= new MonoBehaviour[20];
		int	playerMonoNum	= 0;
		MonoBehaviour[] scripts = player.GetComponents<MonoBehaviour>();
		
		for( int i = 0 ; i < scripts.Length ; i ++ ){
			if( scripts[i].enabled == true ){
				playerMono[ playerMonoNum++ ] = scripts[i];
				scripts[i].enabled = false;
			}
		}
		
		// The player root must have at least six children, because GetChild is called for indices
		// 0 to 5.
		int playerNum = 6;
		
		playerObject		= new GameObject[playerNum];
		shipCollider		= new Collider[playerNum];
		for( int i = 0 ; i < playerNum ; i++ ){
			GameObject pl = player.transform.GetChild( i ).gameObject;
			if( pl.active ){
				playerObject[i] = pl;
				playerObject[i].GetComponent<Renderer>().enabled = false;				// 本体では非表示
				
				// The collider is recorded only if it was enabled, so restoring it later does not
				// switch on one that was already off.
				if( playerObject[i].GetComponent<Collider>().enabled == true ){
					playerObject[i].GetComponent<Collider>().enabled = false;	// 当たり判定も切る
					shipCollider[i] = playerObject[i].GetComponent<Collider>();
				}
				
				playerObject[i].transform.GetChild(0).GetComponent<Renderer>().enabled = false;	// プレイヤーの当たり判定非表示
				scripts = pl.GetComponents<MonoBehaviour>();						// 操作を受け付けないように
				for( int j = 0 ; j < scripts.Length ; j ++ ){
					if( scripts[j].enabled == true ){
						playerMono[ playerMonoNum++ ] = scripts[j];
						scripts[j].enabled = false;
					}
				}
			}
		}
	}
	
	protected void RequestChangeEffect(){
		GameObject fade = (GameObject)Instantiate( Resources.Load( "FadePrefab" ) );
		FadePrefab _fade = (FadePrefab)fade.GetComponent( "FadePrefab" );	// エフェクトを生成 
		// A white fade is requested, with 0.1 passed as the fade argument.
		_fade.SetFadeColor( 1.0f, 1.0f, 1.0f );
		_fade.FadeRequest( EnumFade.FADE_IN , 0.1f );
	}
}
