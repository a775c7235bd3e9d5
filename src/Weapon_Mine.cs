/*
 * Links every chain mine in the scene with line segments that work as trigger colliders. The first
 * Update finds each Weapon_Chain_mine, sorts their positions by x, and builds one child object per
 * neighbouring pair with a box trigger, a gravity-free Rigidbody and a LineRenderer. Later frames
 * re-read the mine positions and move those segments. Five seconds after setup, it calls
 * SubWeapon_ChainMine_Crash on the player's gun each frame.
 */
using UnityEngine;

public class Weapon_Mine : AttackBase {
	Vector3[] mine_pos_list;	//	マインライン位置格納
	float timer;	//	マインライン終了時間
	float collect_time;	//	マインライン最終配備時間
	bool cap_flg;	//	マインライン最終展開状態
	private Material line_mat;
	LineRenderer[] m_ConnectLine;
	GameObject[] m_MineObject;
	
	void Start () {
		line_mat = Resources.Load("material/planet_line",typeof(Material)) as Material;
		// collect_time starts at zero, so the setup branch runs on the first Update.
		collect_time = 0.0f;
		timer = 0.0f;
		cap_flg = false;

		transform.position = new Vector3(0.0f,0.0f,0.0f);
	}
	
	public void Send_DeadMessage(){
		// Segments are children of this object, so destroying it removes them too.
		m_ConnectLine = null;
		m_MineObject = null;
		Destroy(gameObject);
	}
	
	void Update () {
		if(cap_flg){
			timer += Time.deltaTime;

			// After five seconds, the crash call repeats every frame and the segments are no
			// longer moved.
			if(timer>5.0f){
				PlayerController playerCon = GameManager.GetPlayerController();
				PlayerGun gunscript = playerCon.GetGunScript();
				gunscript.SubWeapon_ChainMine_Crash();
				return;
			}

			Weapon_Chain_mine[] obj_tmp = FindObjectsOfType( typeof(Weapon_Chain_mine) ) as Weapon_Chain_mine[];
			int object_num = obj_tmp.Length;

			int i=0;
			foreach(Weapon_Chain_mine tmp  in obj_tmp)
			{
				mine_pos_list[i] = obj_tmp[i].GetPosition();
				i++;
			}
			i=0;

			//	X座標でソートしている。
			for(i=0;i<object_num;i++){
				for(int j=i+1;j<object_num;j++){
					// Swapping when the earlier x is smaller sorts by descending x: mines at x 1,
					// 5, 3 become 5, 3, 1, so each segment joins x-neighbours.
					if(mine_pos_list[i].x<mine_pos_list[j].x){
						Vector3 tmp = mine_pos_list[i];
						mine_pos_list[i] = mine_pos_list[j];
						mine_pos_list[j] = tmp;
					}
				}
			}

			//	ラインを表示
			for (i = 0; i < object_num-1; i++) {
				// Each segment sits at the midpoint of its pair.
				m_MineObject[i].transform.position = (mine_pos_list[i]+mine_pos_list[i+1])/2;
				m_ConnectLine[i].SetPosition(0 ,  mine_pos_list[i] );
				m_ConnectLine[i].SetPosition(1 ,  mine_pos_list[i+1] );

				Collider m_Collider = m_MineObject[i].GetComponent<Collider>();
				BoxCollider m_BoxCollider = m_Collider as BoxCollider;
				// A non-box collider is replaced by a BoxCollider, and DestroyImmediate covers
				// edit mode, where Destroy cannot be used.
				if (m_BoxCollider == null)
				{
					if (m_Collider != null)
						if (Application.isPlaying) {
							Destroy(m_Collider);
						} else {
							DestroyImmediate(m_Collider);
						}
					m_BoxCollider = m_MineObject[i].AddComponent<BoxCollider>();
				}

				// The live update divides by 2, as creation does, so the collider keeps its
				// created size. For mines 6 apart, the size stays 3.
				float scale = Vector3.Distance(mine_pos_list[i] , mine_pos_list[i+1] )/2;
				m_BoxCollider.center = Vector3.zero;
				m_BoxCollider.size = new Vector3(scale,1.0f,scale);
				m_BoxCollider.isTrigger = true;
			}
		}else{
			collect_time -= Time.deltaTime;
			if(collect_time<0.0f){
				cap_flg = true;
				Weapon_Chain_mine[] obj_tmp = FindObjectsOfType( typeof(Weapon_Chain_mine) ) as Weapon_Chain_mine[];
				int object_num = obj_tmp.Length;

				mine_pos_list = new Vector3[object_num];
				int i=0;
				foreach(Weapon_Chain_mine tmp  in obj_tmp)
				{
					mine_pos_list[i] = obj_tmp[i].GetPosition();
					i++;
				}
				i=0;
				
				//	X座標でソートしている。
				for(i=0;i<object_num;i++){
					for(int j=i+1;j<object_num;j++){
						if(mine_pos_list[i].x<mine_pos_list[j].x){
							Vector3 tmp = mine_pos_list[i];
							mine_pos_list[i] = mine_pos_list[j];
							mine_pos_list[j] = tmp;
						}
					}
				}

				//	ラインを作成
				Material[] LIN = new Material[1];
				LIN[0] = line_mat;
				m_ConnectLine = new LineRenderer[object_num];
				m_MineObject = new GameObject[object_num];
				// There is one segment per neighbouring pair, so three mines give two segments and
				// slot object_num-1 stays empty.
				for(i=0;i<object_num-1;i++){
					m_MineObject[i] = new GameObject();
					m_MineObject[i].transform.parent = gameObject.transform;
					m_MineObject[i].AddComponent<Weapon_MineParts>();
					m_MineObject[i].name = "Weapon_MineLine" + i;
					m_MineObject[i].tag = "Attack";
					m_MineObject[i].layer = LayerMask.NameToLayer("AttackPlayer");
					m_MineObject[i].transform.position = (mine_pos_list[i]+mine_pos_list[i+1])/2;

					Collider m_Collider = m_MineObject[i].GetComponent<Collider>();
					BoxCollider m_BoxCollider = m_Collider as BoxCollider;
					if (m_BoxCollider == null)
					{
						if (m_Collider != null)
							if (Application.isPlaying) {
								Destroy(m_Collider);
							} else {
								DestroyImmediate(m_Collider);
							}
						m_BoxCollider = m_MineObject[i].AddComponent<BoxCollider>();
					}

					float scale = Vector3.Distance(mine_pos_list[i] , mine_pos_list[i+1] )/2;	
					m_BoxCollider.center = Vector3.zero;
					// The box spans half the mine spacing in x and z and 1 in y.
					m_BoxCollider.size = new Vector3(scale,1.0f,scale);	
					m_BoxCollider.isTrigger = true;

					// Trigger events need a Rigidbody on one side, and gravity is off so the
					// segment stays where it is placed.
					m_MineObject[i].AddComponent<Rigidbody>();
					Rigidbody rigidbody = m_MineObject[i].GetComponent<Rigidbody>();
					rigidbody.useGravity = false;

					m_ConnectLine[i] = m_MineObject[i].AddComponent<LineRenderer>();
					m_ConnectLine[i].SetVertexCount(2);	//	頂点数 *必要
					m_ConnectLine[i].SetPosition(0 ,  mine_pos_list[i] );
					m_ConnectLine[i].SetPosition(1 ,  mine_pos_list[i+1] );
					m_ConnectLine[i].SetWidth(0.5f, 0.5f);

					// All segments share the planet_line material loaded in Start.
					m_ConnectLine[i].materials = LIN;
				}
			}
		}
	}
}
