/*
 * Picks an enemy for the player's blade: WakeUp gathers candidate targets, spawns a cursor and
 * enters state 1, after which Update runs HitCheckObject every frame and get_TargetEnemy reports
 * the current pick. ListClear destroys the cursor and forgets the last pick. WakeUp's Instantiate
 * relies on the prefab that Start loads.
 */
using UnityEngine;


/**
 * 
 * プレイヤーのブレード用です
 *
 */
public class Player_Blade : MonoBehaviour {

	private int TARGET_CURSOR_MAX = 32;//選択できるカーソルの最大数
	private int TARGET_SELECT_MAX;//敵リストの選択最大数

	private GameObject m_target_cursor;//標的カーソル
	private GameObject m_target_object;//攻撃対象を絞ったオブジェクト
	/// <summary>
	/// Left out of the next search, so the pick alternates between candidates instead of repeating.
	/// </summary>
	private GameObject m_befor_target_object=null;//攻撃対象を絞ったオブジェクト1個前
	private GameObject[] m_targets;       //標的リスト

	private int m_target_num;           //標的数
	private int m_state = 0;        //動作ステータス
	private GameObject m_Player_Obj;//プレイヤーのオブジェクト
		
	private int m_befor_index = -1;

	private GameObject m_target_cursor_prefab = null;//キャッシュした標的カーソルプレファブ

	private int m_select_target_num;//選択中の標的数
	private int m_now_target_index;     // 現在選択中の標的
	
	private Material m_TargetLock_mat;
	
	private string m_result_string;
	private bool m_ready_flg = false;

	// Use this for initialization
	void Start () {

		m_target_cursor_prefab = (GameObject)Resources.Load("Prefab/Other/target_cursor_new", typeof(GameObject));

		m_state = 0;
	}
	
	public void ListClear()
	{
		if(m_target_cursor != null){
			Destroy(m_target_cursor);
			// The cursor reference held by _CYBERIA is cleared together with the destroyed object.
			_CYBERIA.PlayerBlade_setCursorObj(null);
			m_target_cursor = null;
		}
		m_befor_target_object = null;

	}
	
	//プレイヤーのオブジェクトを指定して作成
	public void WakeUp(GameObject pl_obj)
	{
		ListClear();//先にリストの初期化

		m_Player_Obj = pl_obj;

		// With a boss, the targets are its part list, or the core itself if that list is empty. If
		// no "center_core_C" exists, WakeUp returns before creating a cursor or changing m_state.
		if (GameManager.IsBossAppearFlag())
		{
			// ボスの場合
			GameObject obj = GameObject.Find("center_core_C");
			if (obj == null)return;
			BossManager bm = obj.GetComponent<BossManager>();
			m_targets = bm.get_ChildPartsList();
			if (m_targets.Length == 0)
			{
				m_targets = new GameObject[] { obj };
			}
		}
		else
		{
			// タグで検索
			m_targets = GameObject.FindGameObjectsWithTag("Enemy");
		}
		// The count is fixed here, so targets destroyed later fail the null check in the search
		// loop instead of shrinking the array.
		m_target_num = m_targets.Length;
		TARGET_SELECT_MAX = m_target_num;
		

		//カーソルの生成
		m_target_cursor = (GameObject)Instantiate(m_target_cursor_prefab);
		_CYBERIA.PlayerBlade_setCursorObj(m_target_cursor);

		PlayerController pc = GameManager.GetPlayerController();
		_CYBERIA._UpdateSlashInfo(pc.GetSlashFrame());
		m_state = 1;//初期状態にする

	}

	/**
	 * オブジェクトの当たり判定
	 */
	private bool HitCheckObject()
	{

		bool ret = false;
		GameObject nearest = null;
		
		if (m_target_cursor == null)
		{
			return ret;
		}

		Vector3 pl_pos = m_Player_Obj.transform.position;
		// The search point sits 7 units ahead of the player along z. Zeroing y on both sides means
		// distance is measured in the XZ plane only.
		pl_pos.z += 7.0f;// 前方に進ませます

        // Y軸で検索しないので、Y座標の値は取りうる変化の値無しにしています
		pl_pos.y=0;

		//カーソルの位置更新
		m_target_cursor.transform.position = pl_pos;
		
		// Only targets closer than 6 units qualify.
		float now_target_dist = 6.0f;
		//リストのオブジェクトを検索
		for(int i = 0; i < m_target_num; i++)
		{
			GameObject tar = m_targets[i];
			if(tar != null && m_befor_target_object != tar){
				Vector3 tar_pos = tar.transform.position;
				tar_pos.y=0;
				float dist = Vector3.Distance(pl_pos, tar_pos);
				if (dist < now_target_dist)
				{
					now_target_dist = dist;
					nearest = tar;
				}
			}
		}

		m_target_object = null;
		// m_befor_target_object changes only when something is found. With A at 2 and B at 4,
		// successive frames pick A, B, A. With A alone, A is picked once and then null is returned
		// until ListClear.
		if (nearest != null)
		{
			m_befor_target_object = nearest;
			m_target_object = nearest;
			ret = true;
		}

		return ret;
	}
	
	/**
	 * アップデート
	 */
	void Update () 
	{

		if (m_state == 0)
		{
			//初期状態
		}
		else if (m_state == 1)
		{			
			//攻撃対象の絞込・キャッシュ中
			if (HitCheckObject())
			{
				// なにもしない
			}
		}else if (m_state == 2)
		{
		}

	}
	
	/**
	 * ターゲット情報を返す : null なし
	 */
	public GameObject get_TargetEnemy()
	{
		// Returns null in any state other than 1, including before WakeUp.
		if (m_state!=1)return null;
		
		return m_target_object;
	}

}
