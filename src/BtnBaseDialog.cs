/*
 * Builds a dialog frame from three sprites of the animation atlas, a top, a bottom and a stretched
 * center, all parented under the scene object named Panel_Bk. Set creates them and Kill destroys
 * them, so Kill must follow Set.
 */
using UnityEngine;

/// <summary>
/// 共通ゲームダイアログ表示.
/// </summary>
public class BtnBaseDialog : MonoBehaviour {
	private Ngui_Lib ngui;

	private UIAtlas m_atlas;						// アトラス

	private bool disp_flg = true;					// 表示フラグ
	private float disp_alpha = 1.0f;				// アルファ値

	private float		WINDOW_OFFSET_Z;			// Z オフセット
	private int			seq;						// シーケンス情報

	private GameObject[] window_parts_spr;			// ベースのスプライトオブジェクト

	/// <summary>
	/// Windowsの生成.
	/// </summary>
	public void Set(Vector3 set_pos,float size,float depth)
	{
		Vector3 pos;

		m_atlas = Ngui_Lib.Get_AnimAtlas ();

		window_parts_spr = new GameObject[3];

		pos.x = 0;
		pos.y = 0;
		pos.z = WINDOW_OFFSET_Z+1;

		pos.z = WINDOW_OFFSET_Z;
		window_parts_spr [0] = new GameObject ();
		create_sprite (window_parts_spr [0], "window_parts_spr0", "window_top", pos, 0,Ngui_Lib.POS.CC);
		window_parts_spr [1] = new GameObject ();
		create_sprite (window_parts_spr [1], "window_parts_spr1", "window_bottom", pos, 0,Ngui_Lib.POS.CC);
		window_parts_spr [2] = new GameObject ();
		pos.z = WINDOW_OFFSET_Z+1;
		create_sprite (window_parts_spr [2], "window_parts_spr2", "window_center", pos, 0,Ngui_Lib.POS.CC);
		
		float center_height;
		
		center_height = size;

		float cy;
		
		// Half the height: with size 200 and set_pos.y 10, the top piece sits at 110, the bottom
		// at -90 and the center at 10.
		cy		=	center_height * 0.5f;
		
		float center_width;
		float center_size;
		
		center_width = 480;
		// The center is stretched to 480 by 80 percent of size, e.g. 160 for size 200, in place of
		// its atlas size.
		center_size = center_height * 0.8f;
		
		window_parts_spr [0].transform.localPosition = new Vector3 (0.0f, cy + set_pos.y, WINDOW_OFFSET_Z);
		window_parts_spr [1].transform.localPosition = new Vector3 (0.0f, -cy + set_pos.y, WINDOW_OFFSET_Z);
		window_parts_spr [2].transform.localPosition = new Vector3 (0.0f, 0.0f + set_pos.y, WINDOW_OFFSET_Z);
		
		window_parts_spr [2].transform.localScale = new Vector3 (center_width, center_size, 0.0f);
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {

	}

	/// <summary>
	/// Delete this instance.
	/// </summary>
	private void Delete() {
		
		int i;
		for (i = 0; i < 3; i++) {
			GameObject.Destroy(window_parts_spr[i]);
		}
	}

	/// <summary>
	/// Kill this instance.
	/// </summary>
	public void Kill() {
		
		int i;
		// Index 0 to 2 matches the three pieces Set creates; calling this before Set throws, as
		// the array is still null.
		for (i = 0; i < 3; i++) {
			GameObject.Destroy(window_parts_spr[i]);
		}
	}

	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start () {

	}

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () {
	
	}

	/// <summary>
	/// スプライトの生成.
	/// </summary>
	void create_sprite(GameObject obj,string name,string spr_name,Vector3 vec,int depth,Ngui_Lib.POS type) {
		
		Vector3 nvec;
		
		obj.AddComponent<UISprite> ();
		obj.name = name;
		obj.layer = LayerMask.NameToLayer ("GUI");
		
		UISprite spr;
		spr = obj.GetComponent ("UISprite") as UISprite;
		
		spr.atlas = m_atlas;
		spr.spriteName = spr_name;		
		spr.depth = depth;
		
		float height;
		// The scale is set to the sprite's outer size in the atlas, so the piece is shown at that
		// size until Set rescales it.
		height = m_atlas.GetSprite(spr_name).outer.height;
		float spr_width;
		spr_width = m_atlas.GetSprite(spr_name).outer.width;
		
		Ngui_Lib.POS pos;
		pos = type;
		switch (pos) {
		default:
			// Every POS value takes this branch; GameObject.Find returns null when no Panel_Bk
			// exists, and .transform then throws.
			obj.transform.parent = GameObject.Find("Panel_Bk").transform;
			nvec.x = 0;
			nvec.y = 0;
			break;
		}
		
		obj.transform.position = new Vector3 (0, 0, 0);
		
		obj.transform.localScale = new Vector3 (spr_width, height, 0);
		
		Vector3 localp;
		// Only x and y of vec are used; Set later replaces the local position, z included.
		localp = new Vector3 (vec.x + nvec.x, vec.y + nvec.y, 0);
		obj.transform.localPosition = localp;
		
	}

}
