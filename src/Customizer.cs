/*
 * Assembles a boss at runtime from prefab parts under a Resources folder. Start loads every part
 * prefab and sorts it by its name segments into per-category dictionaries of left/right variants,
 * and also makes five tinted materials and the customize table. build_boss and build_middle_boss
 * turn a stage number into a level, then build a core and attach mirrored part pairs and weapons
 * at named joint children. Each accepted left part's "area" mesh is merged into the scene's shared
 * "Area" mesh, which isOverlap tests later parts against. Start must run before any build call,
 * because the builds use the prefabs, colors and table it creates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class Customizer : MonoBehaviour {
	/// <summary>
	/// Created at the end of Start; build_boss seeds it with the stage number and createArm reads
	/// its weapon table.
	/// </summary>
	private BossCustomizeTable m_BossCustomizeTable;
  private string prj_path = "boss_model/Parts";

  /// <summary>
  /// Overwritten with the boss level by both stage-based builders; it bounds the front/back chain
  /// length in build and the growth depth in isAllowGrowing.
  /// </summary>
  public int max_level = 3;
  public float growing_probability = 0.5f;
  public float parts_generate_probability = 0.5f;
  public float arms_generate_probability = 0.5f;
  public int parts_max_generate = 3;
  public int arms_max_generate = 2;
  /// <summary>
  /// Read only by build_middle_boss, which resets it to 1 and uses it to cap how many part pairs it
  /// attaches.
  /// </summary>
  private int m_total_weapon_max = 1;
  
  /// <summary>
  /// core is the loaded prefab; core_obj is the live instance, which build and build_middle_boss()
  /// destroy and replace.
  /// </summary>
  private GameObject core;
  private GameObject core_obj;

  /// <summary>
  /// Each category maps the second name segment to a four-slot array: [0] L, [1] R, [2] L2, [3] R2,
  /// and a "C" part fills both [0] and [1].
  /// </summary>
  private Dictionary<string, GameObject[]> frames;
  private Dictionary<string, GameObject[]> hubs;
  private Dictionary<string, GameObject[]> wings;
  private Dictionary<string, GameObject[]> ends;
  private Dictionary<string, GameObject[]> bases;
  private Dictionary<string, GameObject[]> fronts;
  private Dictionary<string, GameObject[]> backs;
  private Dictionary<string, GameObject[]> arms;
  /// <summary>
  /// Recreated on each build; it holds both the left and the mirrored instance of every placed
  /// weapon.
  /// </summary>
  public List<GameObject> arm_objects;
  
  public Material color_material;
  public Material[] colors;
  private Material red_material;
  public AnimationClip red_animation;
  
  private GameObject area;
  private int m_stage_no;
  private int m_boss_level;
  /// <summary>
  /// 64 slots, -1 meaning empty; build_boss fills it and getItemTable hands it out.
  /// </summary>
  private int[] m_item_table;
  private int m_total_weapon_num;
  private Material[] m_mat;
  
  public int getStageNo()
  {
    return m_stage_no;
  }
  
  public int[] getItemTable()
  {
    return m_item_table;
  }
  
  // Use this for initialization
  void Start () {
    colors = new Material[5];

    Color[] list = {
      new Color(1.0f, 0.5f, 0.25f, 1.0f),
      new Color(0.25f, 1.0f, 0.5f, 1.0f),
      new Color(0.25f, 0.5f, 1.0f, 1.0f),
      new Color(1.0f, 1.0f, 0.25f, 1.0f),
      new Color(1.0f, 0.25f, 1.0f, 1.0f)
    };
    
    int num = 0;
    foreach(Color color in list)
    {
      // Instantiate copies color_material, so each of the five tints is its own material and
      // setting one colour leaves the others alone.
      Material material = (Material)Instantiate(color_material);
      material.SetColor("_Color", color);
      colors[num++] = material;
    }
    
   
  string abc = System.IO.Directory.GetCurrentDirectory();
   
    fronts = new Dictionary<string, GameObject[]>();
    backs = new Dictionary<string, GameObject[]>();
    frames = new Dictionary<string, GameObject[]>();
    bases = new Dictionary<string, GameObject[]>();
    arms = new Dictionary<string, GameObject[]>();
    wings = new Dictionary<string, GameObject[]>();
    hubs = new Dictionary<string, GameObject[]>();
    ends = new Dictionary<string, GameObject[]>();
    
    Object[] objs = Resources.LoadAll (prj_path, typeof(GameObject));
    // An empty load is only logged; the loop below then does nothing and core stays unset.
    if (objs == null || objs.Length == 0)
    {
      Debug.Log ("null");
    }
    foreach (GameObject obj in objs)
    { 
      string path = obj.name;
      path = path + ".prefab";
      if (!path.EndsWith(".prefab")) continue;
      // Appending ".prefab" and then stripping the extension yields the object name again, so
      // fname is the prefab's own name.
      string fname = Path.GetFileNameWithoutExtension(path);
      if( fname.Equals("center_core_C") )
      {
        core = obj;
        if( core == null )
        {
          Debug.Log ("core:  null ");
        }
        continue;
      }
      // A name such as "base_x_L" splits into category "base", key "x" and side "L"; a name with a
      // matching prefix but fewer than three segments throws here. Names with any other prefix are
      // ignored.
      string[] fnames = fname.Split('_');
      GameObject gobj = obj;
      if (fnames[0].Equals("base"))
      {
        AddElement(bases, fnames[1], fnames[2], gobj);
      }
      else if (fnames[0].Equals("wing"))
      {        
        AddElement(wings, fnames[1], fnames[2], gobj);
      }
      else if (fnames[0].Equals("hub"))
      {        
        AddElement(hubs, fnames[1], fnames[2], gobj);
      }
      else if (fnames[0].Equals("frame"))
      {
        AddElement(frames, fnames[1], fnames[2], gobj);
      }
      else if (fnames[0].Equals("end"))
      {
        AddElement(ends, fnames[1], fnames[2], gobj);
      }
      else if (fnames[0].Equals("weapon"))
      {
        // Prefabs prefixed "weapon" are stored in arms, which createArm draws from.
        AddElement(arms, fnames[1], fnames[2], gobj);
      }
      else if (fnames[0].Equals("front"))
      {
        AddElement(fronts, fnames[1], fnames[2], gobj);
      }
      else if (fnames[0].Equals("back"))
      {
        AddElement(backs, fnames[1], fnames[2], gobj);
      }
    }

	m_BossCustomizeTable = new BossCustomizeTable ();
  }
  
  public void build_boss (int stage_no)
  {
    m_stage_no = stage_no;

    // ボス難易度判定
    // 闘ステージ数を5で割る
    int boss_level = stage_no / 5;
    // Example: stage 12 gives 12/5 = 2; stage 47 gives 9, clamped to 8.
    if (boss_level > 8) {
      boss_level = 8;
    }
    m_boss_level = boss_level;

    // パーツの進化レベル
    max_level = boss_level;

    // All 64 slots start at -1, so only the slots filled below hold items.
    int table_total = 64;
    int odds = 16;
    m_item_table = new int[table_total];
    for (int i = 0; i < table_total; i++) {
        m_item_table[i] = -1;
    }

    // When not capturing, five items fill slots 0-4 and the first 16 slots are shuffled by
    // swapping each with a random index in 0..15. This scatters the five items among those 16
    // slots.
    if ( !GameManager.CAPTURE_FLG ) {
      for (int i = 0; i < 5; i++) {
        m_item_table [i] = PlayerData.SelectPowerupItemLevel();
      }

      int r;
      int n;
      for (int i = 0; i < odds; i++) {
        r = Random.Range(0, odds);

        n = m_item_table [i];
        m_item_table [i] = m_item_table [r];
        m_item_table [r] = n;
      }
    }

    // Slots 0-2 always get a fresh item afterwards, whatever the shuffle left there.
    m_item_table [0] = PlayerData.SelectPowerupItemLevel();
    m_item_table [1] = PlayerData.SelectPowerupItemLevel();
    m_item_table [2] = PlayerData.SelectPowerupItemLevel();

    // Random is seeded with the stage number after the shuffle, so the shuffle is not repeatable
    // but build's draws start from the same state for a given stage.
    int seed = m_stage_no;
    m_BossCustomizeTable.Setup_Parts (seed);
    Random.seed = seed;
    build ();

    // Screen point at horizontal centre, 85% up, 20 units from the camera; y is then zeroed so the
    // core sits on the ground plane.
    Vector3 new_pos = new Vector3 (Screen.width * 0.5f, Screen.height * 0.85f, 20.0f);
    new_pos = Camera.main.ScreenToWorldPoint (new_pos);
    new_pos.y = 0.0f;
    core_obj.transform.position = new_pos;
  }

  /// <summary>
  /// Same level rule as build_boss, but the item table is left alone and Random is not reseeded
  /// before building.
  /// </summary>
  public void build_middle_boss (int stage_no)
  {
    m_stage_no = stage_no;

    // ボス難易度判定
    int boss_level = stage_no / 5;
    if (boss_level > 8) {
      boss_level = 8;
    }
    m_boss_level = boss_level;

    // パーツの進化：
    max_level = boss_level;
    build_middle_boss ();

    Vector3 new_pos = new Vector3 (Screen.width * 0.5f, Screen.height * 0.85f, 20.0f);
    new_pos = Camera.main.ScreenToWorldPoint (new_pos);
    new_pos.y = 0.0f;
    core_obj.transform.position = new_pos;
    // Dropping the reference means the next build will not destroy this boss, and getCore returns
    // null for it.
    core_obj = null;
  }

  /// <summary>
  /// Rebuilds whenever the tracked core is gone. Unity's overloaded == makes a destroyed core
  /// compare equal to null. time starts at 5, so the first rebuild happens on the first frame with
  /// no core. After that it is reset to 0, so each later rebuild waits 5 seconds of missing core.
  /// </summary>
  IEnumerator RepeatBoss()
  {
    float time = 5.0f;
    while (true) {
      if (core_obj != null) {
        yield return 0;
        continue;
      }
      time += Time.deltaTime;
      if (time < 5.0f) {
        yield return 0;
        continue;
      }
      time = 0.0f;
      build ();

      Vector3 new_pos = new Vector3 (Screen.width * 0.5f, Screen.height * 0.85f, 20.0f);
      new_pos = Camera.main.ScreenToWorldPoint (new_pos);
      new_pos.y = 0.0f;
      core_obj.transform.position = new_pos;
      yield return 0;
    }
  }
  
  /// <summary>
  /// Creates the four-slot array on first use of a key. A later prefab with the same key and side
  /// overwrites the slot. An unknown side string stores nothing.
  /// </summary>
  void AddElement(Dictionary<string,GameObject[]> d, string k, string lr, GameObject go)
  {
    GameObject[] list;
    if (!d.ContainsKey(k)) {
      list = new GameObject[4];
      d.Add(k, list);
    } else {
      list =d[k];
    }
    
    if( lr.Equals("L") ) {
      list[0] = go;
    } else if (lr.Equals("R")) {
      list[1] = go;
    } else if (lr.Equals("L2")) {
      list[2] = go;
    } else if (lr.Equals("R2")) {
      list[3] = go;
    }else if( lr.Equals("C") ){
      list[0] = go;
      list[1] = go;
    }
  }
  
// Update is called once per frame
void Update () {
	  if ( Input.GetKeyDown(KeyCode.Alpha1) )
		build();
	}
	
	public GameObject getCore()
	{
		return core_obj;
	}
	
	/// <summary>
	/// Counts the object and every ancestor, so a root object gives 1. A part hangs under a joint
	/// child of its parent part, so each nesting step adds 2: the root core is 1 and a part on a
	/// core joint is 3.
	/// </summary>
	private int getLevel(GameObject obj)
	{
		Transform t = obj.transform;
		int count = 0;
		while(t != null)
		{
			t = t.parent;
			count++;
		}
		return count;
	}
	
	/// <summary>
	/// Example with max_level 2: a part on the core has depth 3, and 3/2 = 1 &lt; 2, so it may
	/// grow. Its child part has depth 5, and 5/2 = 2, so it may not.
	/// </summary>
	private bool isAllowGrowing(GameObject obj)
	{
		int level = getLevel(obj) / 2;
		return level < max_level;
	}
	
	/// <summary>
	/// Rebuilds Area's mesh as the old Area mesh, kept in its own space, plus go's "area" child
	/// mesh in world space. go must have an "area" child with a MeshFilter.
	/// </summary>
	public void addArea(GameObject go)
	{
		CombineInstance[] instances = new CombineInstance[2];
		
		MeshFilter mf = area.GetComponent<MeshFilter>();
		instances[0].mesh = mf.mesh;
		instances[0].transform = Matrix4x4.identity;
		
		Transform sub = go.transform.FindChild("area");
		mf = sub.GetComponent<MeshFilter>();
		instances[1].mesh = mf.mesh;
		instances[1].transform =  mf.transform.localToWorldMatrix;
		
		area.transform.GetComponent< MeshFilter >().mesh = new Mesh();
		area.transform.GetComponent< MeshFilter >().mesh.CombineMeshes(instances);
	}

  /// <summary>
  /// Places only the core and at most m_total_weapon_max left/right pairs on the core's
  /// joint_base_L_nn/R_nn joints. There are no arms, chains or recursion, and no BossManager is
  /// added. The counter rises per placed part pair, not per weapon.
  /// </summary>
  public void build_middle_boss()
  {
    m_total_weapon_max = 1;
    m_total_weapon_num = 0;

    if(core_obj != null) {
      Destroy(core_obj);
    }
    
    core_obj = createCore();
    
    Transform sub = core_obj.transform.FindChild("area");
    sub.GetComponent< Renderer >().enabled = false;

    area = GameObject.Find("Area");
    area.transform.GetComponent< MeshFilter >().mesh = new Mesh();
    
    addArea(core_obj);
  
    arm_objects = new List<GameObject>();
    List<GameObject> list = new List<GameObject>();
    GameObject parent = core_obj;

    list.Add(parent);

    foreach(GameObject obj in list) {

      // list holds only the core, so this outer loop runs once.
      if(m_total_weapon_num >= m_total_weapon_max) {
        break;
      }

      int count = countPoint(obj, "joint_base_L");
      for(int i = 0; i < count; i++)
      {
        if(m_total_weapon_num >= m_total_weapon_max) {
          break;
        }

        // Joint names are built as a two-digit index, e.g. "joint_base_L_03", so joints must be
        // numbered from 00 without gaps for every counted index to resolve.
        string sno = i.ToString().PadLeft(2,'0');
        Transform plt = obj.transform.FindChild("joint_base_L_" + sno);
        Transform prt = obj.transform.FindChild("joint_base_R_" + sno);
        
        GameObject[] objs = createParts(plt, prt);
        if (objs == null)
          continue;
        
        addArea(objs[0]);
        m_total_weapon_num++;
      }
    }
    // Every transform in the new boss, joints included, is moved to the "Enemy" layer.
    Transform[] transformObj = core_obj.GetComponentsInChildren<Transform>();
    foreach( Transform outObj in transformObj )
    {
      outObj.gameObject.layer = LayerMask.NameToLayer("Enemy");
    }
  }

  public void build()
  {
    if(core_obj != null) {
      Destroy(core_obj);
    }
	
	
    core_obj = createCore();
	// createPartsCenter reads the joint owner's second name segment, so this fixed name makes the
	// core's segment "core".
	core_obj.name = "center_core_C";

    //眼球（白目の部分）のコアを表示させなくする
    Transform sub = core_obj.transform.FindChild("area");
    sub.GetComponent< Renderer >().enabled = false;
    
    Transform red = core_obj.transform.FindChild("red");
    // Accessing .material gives this renderer its own material instance, which is cached here.
    red_material = red.GetComponent< Renderer > ().material;

    area = GameObject.Find("Area");
    area.transform.GetComponent< MeshFilter >().mesh = new Mesh();
    
    addArea(core_obj);
  
    arm_objects = new List<GameObject>();

	List<GameObject> list = new List<GameObject>();
	GameObject parent = core_obj;
	list.Add(parent);


	// Random.Range is redrawn on every check. Example with max_level 3: each draw is 1 or 2, so i
	// = 0 always passes and i = 1 passes half the time, giving 1 or 2 front parts. The chain also
	// stops when the newest part has no joint_base_F_00.
	for(int i = 0; i < Random.Range(1,max_level) ; i++)
	{
		Transform p = parent.transform.FindChild("joint_base_F_00");
		if( p == null )
		{
			break;
		}

		// Chain parts skip the overlap test but still add their area to Area, so later side parts
		// are tested against them.
		GameObject tt =createPartsCenter(p, 0);
		parent = tt ;
		addArea(parent);
 		list.Add(parent);
		buildArmsCenter(parent);
	}

	parent = core_obj;
	// The back chain starts again from the core and follows joint_base_B_00 with the same random
	// length rule.
	for(int i = 0; i < Random.Range(1, max_level) ; i++)
	{
		Transform p = parent.transform.FindChild("joint_base_B_00");
		if( p == null )
		{
		break;
		}
		
		GameObject tt = createPartsCenter(p,1);
		parent = tt ;
		addArea(parent);
		list.Add(parent);
		buildArmsCenter(parent);
	}

	// The core and every chain part get mirrored side parts on their L/R joint pairs; each
	// accepted pair then gets weapons and recursive growth.
	foreach(GameObject obj in list)
	{
		int count =  countPoint(obj, "joint_base_L");

		for(int i = 0; i < count; i++)
		{
			string sno = i.ToString().PadLeft(2,'0');
			Transform plt = obj.transform.FindChild("joint_base_L_" + sno);
			Transform prt = obj.transform.FindChild("joint_base_R_" + sno);
	
			GameObject[] objs = createParts(plt, prt);
			if (objs == null)
				continue;

			addArea(objs[0]);
			buildArms(objs[0], objs[1]);
			buildParts(objs[0], objs[1]);
		}
	}
	core_obj.AddComponent<BossManager>();
  }

  GameObject createCore()
  {
    // The core spawns at the origin turned 180 degrees about Y; build_boss moves it afterwards.
    Quaternion rot = Quaternion.Euler(0, 180, 0);
    Vector3 pos = new Vector3(0, 0, 0);
    return Instantiate(core, pos, rot) as GameObject;
  }
  
	/// <summary>
	/// Only direct children are checked, and a prefix also counts longer names that share it, so
	/// "joint_base" matches the L, R, F and B joints as well.
	/// </summary>
	int countPoint(GameObject go, string name)
	{
		int count = 0;
		foreach(Transform t in go.transform)
		{
			if(t.gameObject.name.StartsWith(name))
			{
				count++;
			}
		}
		return count;
	}

  /// <summary>
  /// Each weapon joint index is kept with probability arms_generate_probability. After a hit, i++
  /// skips the next index. Example: with 4 joints and a cap of 2, a hit at 0 makes 2 the next
  /// candidate, and a hit there ends the loop.
  /// </summary>
  void buildArmsCenter(GameObject obj)
	{
		int count =  countPoint(obj, "joint_weapon_L");
		int num = 0;
		for(int i = 0; i < count; i++)
		{
			float odds = Random.Range(0.0f, 1.0f);
  		if( odds > arms_generate_probability ) continue;
			string sno = i.ToString().PadLeft(2,'0');
			Transform plt = obj.transform.FindChild("joint_weapon_L_" + sno);
			Transform prt = obj.transform.FindChild("joint_weapon_R_" + sno);
			
			GameObject[] objs = createArm(plt, prt);

		  	arm_objects.Add(objs[0]);
		 	arm_objects.Add(objs[1]);
			i++;
			num++;
			if(num >= arms_max_generate)
			{
				break;
			}
		}
	}
	
	/// <summary>
	/// Unlike buildArmsCenter, the left part and its mirror are searched for the same joint name,
	/// "joint_weapon_nn".
	/// </summary>
	void buildArms(GameObject obj, GameObject mobj)
	{
		int count =  countPoint(obj, "joint_weapon");
		int num = 0;
		for(int i = 0; i < count; i++)
		{
			float odds = Random.Range(0.0f, 1.0f);
			if( odds > arms_generate_probability ) continue;
			string head = "joint_weapon_" + i.ToString().PadLeft(2,'0');
			
			Transform plt = obj.transform.FindChild(head);
			Transform prt = mobj.transform.FindChild(head);
			
			GameObject[] objs = createArm(plt, prt);

  		arm_objects.Add(objs[0]);
 		  arm_objects.Add(objs[1]);
			i++;
			num++;
			if(num >= arms_max_generate)
			{
				break;
			}
		}
	}

	/// <summary>
	/// m from the weapon table is used as a position in the arms key list, taken in dictionary
	/// enumeration order. Slot [0] goes on the left joint and slot [1] on the mirror, each at the
	/// joint's local origin with no rotation.
	/// </summary>
	GameObject[] createArm(Transform parent, Transform mirror)
	{
		int[] weapon_list = m_BossCustomizeTable.getWeaponTable ();
		int length = weapon_list.Length;
		int k;
		if (length == 0) {
			k = 0;
		} else {
			k = Random.Range (0, length);
		}
	  	int m = weapon_list [k];

	  	Transform l  = parent;
		List<string> list = new List<string>();
		list.AddRange(arms.Keys);
		GameObject arm = arms[list[m]][0];
		
		GameObject obj = (GameObject)Instantiate(arm);
		obj.transform.parent = l.transform;
		Quaternion rot = Quaternion.Euler(0, 0, 0);
		Vector3 pos = new Vector3(0, 0 , 0);
		obj.transform.localPosition = pos;
		obj.transform.localRotation = rot;
		
		arm = arms[list[m]][1];
		GameObject mObj = (GameObject)Instantiate(arm);
		mObj.transform.parent = mirror.transform;
		rot = Quaternion.Euler(0, 0, 0);
		pos = new Vector3(0, 0 , 0);
		mObj.transform.localPosition = pos;
		mObj.transform.localRotation = rot;

		return new GameObject[] {obj, mObj};
	}
	
  	/// <summary>
  	/// index 0 draws from fronts and any other value from backs.
  	/// </summary>
  	GameObject createPartsCenter(Transform parent ,int index)
	{
	Transform l  = parent;
	Dictionary<string, GameObject[]> ff;
	if(index == 0)
	{ ff = fronts;
	}
	else
	{ ff = backs;
	}

	HashSet<string> frontList = new HashSet<string>();
	frontList.UnionWith(ff.Keys);
	// parent.parent is the part that owns the joint; removing its key keeps a chain from repeating
	// the same key twice in a row. For the core, the key "core" is removed.
	frontList.Remove(parent.parent.name.Split('_')[1]);
	List<string> list = new List<string>();
	list.AddRange(frontList);
	int k = Random.Range(0, list.Count);

 
	GameObject go = ff[list[k]][0];
	GameObject obj = (GameObject)Instantiate(go);

	obj.transform.parent = l.transform;
	Quaternion rot = Quaternion.Euler(0, 0, 0);
	Vector3 pos = new Vector3(0, 0 , 0);
	obj.transform.localPosition = pos;
	obj.transform.localRotation = rot;

		if(  obj.name.IndexOf("trapezoid2_L") >= 0 ) {
			Debug.Log("trapezoid2_L : " + obj.transform.position);
		}

	// The tint is drawn per chain part and has no mirror to share it.
	Material mat = colors[Random.Range(0, colors.Length)];
	setAttribute(obj, mat);
	
	return obj;
  }
  
	/// <summary>
	/// Only the left part is tested. Any world-space vertex of its area mesh with x &lt; 0 counts
	/// as overlap. Otherwise every triangle of its area is compared in the XZ plane against every
	/// triangle of the merged Area mesh, so the cost grows with the product of both triangle
	/// counts.
	/// </summary>
	bool isOverlap(GameObject go)
	{
		Transform area = go.transform.FindChild("area");
		Mesh target_mesh = area.GetComponent< MeshFilter >().mesh;
		Vector3[] target_vertices = target_mesh.vertices;
		
		foreach(Vector3 v in target_vertices)
		{
			Vector3 v1 = area.transform.TransformPoint(v);
	  		if(v1.x < 0.0f) return true;

		}
		
		Mesh target_area_mesh = this.area.GetComponent< MeshFilter >().mesh;
		Vector3[] area_vertices = target_area_mesh.vertices;
		int[] area_triangles = target_area_mesh.triangles;
		int[] target_triangles = target_mesh.triangles;

		for(int i = 0; i < target_triangles.Length / 3; i++)
		{
			Vector2[] check_target = new Vector2[3];
			Vector3 pof1 = go.transform.TransformPoint(target_vertices[target_triangles[i * 3]]);
			Vector3 pof2 = go.transform.TransformPoint(target_vertices[target_triangles[i * 3 + 1]]);
			Vector3 pof3 = go.transform.TransformPoint(target_vertices[target_triangles[i * 3 + 2]]);
			
			check_target[0] = new Vector2(pof1.x, pof1.z);
			check_target[1] = new Vector2(pof2.x, pof2.z);
			check_target[2] = new Vector2(pof3.x, pof3.z);

			for(int j = 0; j < area_triangles.Length / 3; j++)
			{
				Vector2[] check_area = new Vector2[3];
				Vector3 vertex1 = this.area.transform.TransformPoint(area_vertices[area_triangles[j * 3]]);
				Vector3 vertex2 = this.area.transform.TransformPoint(area_vertices[area_triangles[j * 3 + 1]]);
				Vector3 vertex3 = this.area.transform.TransformPoint(area_vertices[area_triangles[j * 3 + 2]]);
				
				check_area[0] = new Vector2(vertex1.x, vertex1.z);
				check_area[1] = new Vector2(vertex2.x, vertex2.z);
				check_area[2] = new Vector2(vertex3.x, vertex3.z);
				
				if(Line.intersectsTriangleTriangle(check_target, check_area))
				{
					return true;
				}
			}
		}
		return false;
	}

  /// <summary>
  /// Picks a category uniformly, then a key uniformly. When an L2 variant exists, the L2/R2 pair is
  /// returned for draws above 0.5.
  /// </summary>
  GameObject[] choicePartsByRandom(Transform parent)
  {
    Dictionary<string, GameObject[]>[][] partGroups = {
      new Dictionary<string, GameObject[]>[]{bases,hubs,frames,wings,ends}
    };
    
    Dictionary<string, GameObject[]>[] groups = partGroups[0];
    
    Dictionary<string, GameObject[]> objDict = groups[Random.Range(0, groups.Length)];
 
    List<string> list = new List<string>();
    list.AddRange(objDict.Keys);
    int num = Random.Range(0, list.Count);
    GameObject[] objList = objDict[list[num]];
    if ((objList[2] != null) && Random.Range(0f, 1f) > 0.5f)
    {
      return new GameObject[]{ objList[2], objList[3] };
    } 
    return objList;
  }
  
  /// <summary>
  /// Columns are bases, hubs, frames, wings, ends, and each row sums to 100. The row follows the
  /// kind of part owning the joint; the core, chain parts and ends use row 0.
  /// </summary>
  GameObject[] choiceParts(Transform parent)
  {
    List<string> list = new List<string>();
    
    Dictionary<string, GameObject[]>[] objDicts = { bases, hubs, frames, wings, ends};

    int[][] rand = {
      new int[]{40,30,20,10, 0},
      new int[]{ 5,35,30,20,10},
      new int[]{20,10,30,30,10},
      new int[]{ 5,45,10,30,10},
      new int[]{ 5,30,30,10,25},
    };
    int sel = 0;
    if(parent.parent.name.StartsWith("base")) 
    {
      sel = 1;
    }else if(parent.parent.name.StartsWith("hub")) 
    {
      sel = 2;
    }
    else if(parent.parent.name.StartsWith("frame")) 
    {
      sel = 3;
    }
    else if(parent.parent.name.StartsWith("wing")) 
    {
      sel = 4;
    }
    
    // Expands the chosen row into 100 category indices so one draw in 0..99 picks by weight.
    // Example: under a hub (row 2), 0-19 gives base, 20-29 hub, 30-59 frame, 60-89 wing and 90-99
    // end.
    int[] array = new int[100];
    int index = 0;
    for(int i = 0; i < 5; i++)
    {
      for(int j = 0; j < rand[sel][i]; j++)
      {
        array[index++] = i;
      }
    }
    int dice = Random.Range(0, 100);    
    Dictionary<string, GameObject[]> objDict = objDicts[array[dice]];
 
    list.AddRange(objDict.Keys);
    int num = Random.Range(0, list.Count);
    GameObject[] objList = objDict[list[num]];
    if ((objList[2] != null) && Random.Range(0f, 1f) > 0.5f)
    {
      return new GameObject[]{ objList[2], objList[3] };
    } 
    return objList;
  }
  
  GameObject[] createParts(Transform parent, Transform mirror)
  {
    Transform l = parent;

    GameObject[] parts = choiceParts(parent);
    
    GameObject obj = (GameObject)Instantiate(parts[0]);
    Quaternion rot = Quaternion.Euler(0, 0, 0);
    Vector3 pos = new Vector3(0, 0 , 0);

    // r ranges over 0..pivot count: 0 keeps the prefab origin, while r > 0 uses pivot_(r-1).
    int r = countPoint(obj, "pivot");
    r = Random.Range(0, r+1);
    Transform pivot = null;
    if (r > 0) {
      pivot = obj.transform.FindChild("pivot_" + (r-1).ToString().PadLeft(2,'0'));
      // Computed on the fresh instance before parenting: the offset is the pivot's world position
      // negated and expressed in the pivot's axes, and the rotation is the inverse of the pivot's
      // world rotation. Both are then applied as the local pose under the joint.
      Matrix4x4 fo =  pivot.worldToLocalMatrix;
      pos = fo.MultiplyVector(-pivot.position);
      rot = Quaternion.Inverse(pivot.rotation);
    }
    
    obj.transform.parent = l.transform;
    obj.transform.localRotation = rot;
    obj.transform.localPosition = pos;
    
    if(isOverlap(obj))
    {
      // A rejected left part is destroyed at once and no mirror is made, so callers see null and
      // skip that joint.
      DestroyImmediate(obj);
      return null;
    }
    
    // Every grandchild under each pivot needs a Renderer. All are hidden first, and then only the
    // chosen pivot's are shown again and the connector is hidden.
    foreach (Transform t in obj.transform) 
	  {
	    if( t.gameObject.name.StartsWith("pivot") )
	    {
	      foreach (Transform tt in t.gameObject.transform) 
			  {
          tt.gameObject.GetComponent< Renderer >().enabled = false;
	      }
	    }
	  }
    if( r == 0)
    {
    }else{
	    foreach (Transform t in pivot.gameObject.transform) 
	    {
        t.gameObject.GetComponent< Renderer >().enabled = true;
	    }
      
      Transform conn = obj.transform.FindChild("connector");
      if( conn != null )
      {
        conn.gameObject.GetComponent< Renderer >().enabled = false;
      }
    }

	Material mat = colors[Random.Range(0, colors.Length)];
	setAttribute(obj, mat);
	
    // The mirror repeats the same pivot choice r and the same material, so both sides match. It is
    // neither overlap-tested nor added to Area.
    GameObject mObj = (GameObject)Instantiate(parts[1]);
    rot = Quaternion.Euler(0, 0, 0);
    pos = new Vector3(0, 0 , 0);
   
    if (r > 0) {
      pivot = mObj.transform.FindChild("pivot_" + (r-1).ToString().PadLeft(2,'0'));
      Matrix4x4 fo =  pivot.worldToLocalMatrix;
      pos = fo.MultiplyVector(-pivot.position);
      rot = Quaternion.Inverse(pivot.rotation);
    }
    mObj.transform.parent = mirror.transform;
    mObj.transform.localRotation = rot;
    mObj.transform.localPosition = pos;

    foreach (Transform t in mObj.transform) 
	  {
	    if( t.gameObject.name.StartsWith("pivot") )
	    {
	      foreach (Transform tt in t.gameObject.transform) 
			  {
          tt.gameObject.GetComponent< Renderer >().enabled = false;
	      }
	    }
	  }
    
    if( r == 0)
    {
    }else{
	    foreach (Transform t in pivot.gameObject.transform) 
	    {
        t.gameObject.GetComponent< Renderer >().enabled = true;
	    }
      
      Transform conn = mObj.transform.FindChild("connector");
      if( conn != null )
      {
        conn.gameObject.GetComponent< Renderer >().enabled = false;
      }
    }
    setAttribute(mObj, mat);

    return new GameObject[]{ obj, mObj };
  }
  
  /// <summary>
  /// Tints the optional "color" child and hides the required "area" child, which exists only for
  /// overlap tests.
  /// </summary>
  private void setAttribute(GameObject go, Material cc)
	{
    Transform color = go.transform.FindChild("color");
    if( color != null )
    {
      color.gameObject.GetComponent< Renderer >().material = cc;
    }
    
    Transform area = go.transform.FindChild("area");
    area.gameObject.GetComponent< Renderer >().enabled = false;
	}

	/// <summary>
	/// Depth-first growth: each joint_base_nn index is tried with probability
	/// parts_generate_probability, and each accepted pair grows its own weapons and children before
	/// the next index. A success skips the next index, but a rejected overlap does not. Only the
	/// depth limit bounds the total.
	/// </summary>
	void buildParts(GameObject obj, GameObject mobj)
	{
		if (!isAllowGrowing(obj))
		{
			return;
		}
		int count =  countPoint(obj, "joint_base");
		
		for(int i = 0; i < count; i++)
		{
			float odds = Random.Range(0.0f, 1.0f);
			if(odds > parts_generate_probability) continue;
			
			string head = "joint_base_" + i.ToString().PadLeft(2,'0');
			Transform plt = obj.transform.FindChild(head);
			Transform prt = mobj.transform.FindChild(head);
			
			GameObject[] objs = createParts(plt, prt);
			if (objs == null)
					continue;
					
			addArea(objs[0]);
			buildArms(objs[0], objs[1]);
			buildParts(objs[0], objs[1]);
			i++;
		}
	}
	
	/// <summary>
	/// Matches by name prefix over the active renderers under the current core, so it needs
	/// core_obj to be set.
	/// </summary>
	public void hideMesh(string name)
	{
		MeshRenderer[] rens = core_obj.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer ren in rens)
		{
		   if(ren.name.StartsWith(name))
		   {
		       ren.enabled = false;
		   }
		}
	}
	
	public void showMesh(string name)
	{
		MeshRenderer[] rens = core_obj.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer ren in rens)
		{
		   if(ren.name.StartsWith(name))
		   {
		       ren.enabled = true;
		   }
		}
	}

	/// <summary>
	/// Maps a colour code to a line material and a matching glow number: -1 and unknown codes give
	/// red/8, 0 white/0, 1 blue/5, 2 yellow/4, 3 green/9, 4 orange/2. With no "red" child it
	/// returns before touching the glow.
	/// </summary>
	public void changeMaterial(GameObject obj, int color)
	{
		GameObject red;
		MeshRenderer mRender;
		Material mat;

	//============= 赤線ライン	
		Transform redTrans = obj.transform.FindChild("red");
	    if (redTrans == null)
	    {
	      return;
	    }
		red = redTrans.gameObject;
		mRender = red.GetComponent< MeshRenderer>();
		string mat_name = "line0_white";
		int stock = color;
		switch (color)
		{
			case -1:
				mat_name = "line8_red";
				stock = 8;
				break;
			case 0:
				mat_name = "line0_white";
				stock = 0;
				break;
			case 1:
				mat_name = "line5_blue";
				stock = 5;
				break;
			case 2:
				mat_name = "line4_yellow";
				stock = 4;
				break;
			case 3:
				mat_name = "line9_green";
				stock = 9;
				break;
			case 4:
				mat_name = "line2_orange";
				stock = 2;
				break;
			default:
				mat_name = "line8_red";
				stock = 8;
				break;
		}

		// This local shadows the prj_path field, so materials load from their own folder on every
		// call.
		string prj_path = "boss_model/Materials/";
		mat = Resources.Load(prj_path + mat_name) as Material;
		m_mat = new Material[1];
		m_mat [0] = mat;
		mRender.materials = m_mat;

	//============= 着色グロー
		Transform glowTrans = obj.transform.FindChild("glow");
		if (glowTrans == null)
		{
			return;
		}
		red = glowTrans.gameObject;
		mRender = red.GetComponent<MeshRenderer>();
		prj_path = "boss_model/Materials/";
		// The glow material is picked by the same number as the line, e.g. code 1 loads "glow_5".
		mat = Resources.Load(prj_path + "glow_"+stock) as Material;
		m_mat = new Material[1];
		m_mat[0] = mat;
		mRender.materials = m_mat;
	}

}
