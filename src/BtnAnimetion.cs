/*
 * Attaches an animated NGUI sprite to a button sprite and keeps it over that button. A Set method
 * must run first: it adds a UISprite, makes it a sibling of the followed object, picks atlas and
 * depth, and randomizes the start frame. Update then repositions the overlay, copies the button's
 * colour and steps frames through Update_Anim, destroying this GameObject once the followed object
 * is gone.
 */
using UnityEngine;

/// <summary>
/// ボタンアニメーション制御.
/// </summary>
public class BtnAnimetion : MonoBehaviour {
	private GameObject	BtnAnim_spr;			// アニメーションスプライトオブジェクト
	private GameObject	ParentObj;				// 親オブジェクト

	/// <summary>
	/// Index into the prefix table in Update_Anim, so it must be 0 to 3; types 1 and 2 also lower
	/// the overlay by 2 and 4 units in Update.
	/// </summary>
	private int		anim_type;					// アニメーションタイプ
	private int		anim_counter;				// アニメーションパターンカウンタ
	private float	anim_timer;					// アニメーションウエイトタイマー
	private int		anim_pattern;				// アニメーションパターン
	private float	m_offset_y;					// 位置オフセット
	/// <summary>
	/// Counted down by 0.1 per Update call; while above zero the overlay stays fully transparent
	/// and does not move or animate.
	/// </summary>
	private float	m_delay;					// ディレイ

	/// <summary>
	/// 初期セットアップ.
	/// </summary>
	public void Set(GameObject create_obj, GameObject follow_obj,int type) {

		m_delay		=	0.0f;
		ParentObj = follow_obj;
		BtnAnim_spr = create_obj;
		anim_type = type;

		BtnAnim_spr.AddComponent<UISprite> ();
		BtnAnim_spr.name = "btn_anim_obj";
		BtnAnim_spr.layer = LayerMask.NameToLayer ("GUI");

		UISprite spr;
		
		Transform parent = ParentObj.transform.parent;

		// Parenting to the followed object's parent makes the two siblings, so copying
		// localPosition and localScale below puts the overlay over the button.
		BtnAnim_spr.transform.parent = parent;

		spr = BtnAnim_spr.GetComponent ("UISprite") as UISprite;
		spr.atlas = Ngui_Lib.Get_AnimAtlas ();

		UISprite p_spr;

		p_spr = follow_obj.GetComponent("UISprite") as UISprite;
		spr.depth = p_spr.depth;

		BtnAnim_spr.transform.position = new Vector3 (0, 0, 0);
		BtnAnim_spr.transform.localScale = ParentObj.transform.localScale;
		BtnAnim_spr.transform.localPosition = ParentObj.transform.localPosition;

		m_offset_y		=	0.0f;
		anim_timer = Random.Range (0.0f, 0.5f);
		// Random start, with counter 0 to 5 and row 0 to 2 (integer Range excludes the maximum),
		// so buttons created together do not animate in step.
		anim_counter = Random.Range (0, 6);
		anim_pattern = Random.Range (0, 3);

		Update_Anim ();
	}

	/// <summary>
	/// 前回セット時の時差.
	/// </summary>
	public void Set_Delay(float delay) {
		// Call after a Set method, which resets the delay to zero and assigns the sprite this
		// hides.
		m_delay		=	delay;
		Ngui_Lib.change_color_alpha (BtnAnim_spr, 0.0f);
	}

	/// <summary>
	/// 親のアトラスを使用して初期セットアップ.
	/// </summary>
	public void Set_ParentAtlas(GameObject create_obj, GameObject follow_obj,int type,float offset_y) {

		m_delay		=	0.0f;
		ParentObj = follow_obj;
		BtnAnim_spr = create_obj;
		anim_type = type;
		
		BtnAnim_spr.AddComponent<UISprite> ();
		BtnAnim_spr.name = "btn_anim_obj";
		BtnAnim_spr.layer = LayerMask.NameToLayer ("GUI");
	
		UISprite spr;
		
		Transform parent = ParentObj.transform.parent;
		
		BtnAnim_spr.transform.parent = parent;

		spr = BtnAnim_spr.GetComponent ("UISprite") as UISprite;

		UISprite p_spr;
		p_spr = follow_obj.GetComponent("UISprite") as UISprite;
		spr.atlas = p_spr.atlas;
		// One below the button's depth, so the overlay is drawn behind it.
		spr.depth = p_spr.depth - 1;

		BtnAnim_spr.transform.position = new Vector3 (0, 0, 0);
		BtnAnim_spr.transform.localScale = ParentObj.transform.localScale;
		BtnAnim_spr.transform.localPosition = ParentObj.transform.localPosition;

		m_offset_y		=	offset_y;
		anim_timer = Random.Range (0.0f, 0.5f);
		anim_counter = Random.Range (0, 6);
		anim_pattern = Random.Range (0, 3);
		
		Update_Anim ();
	}

	public void Set_ParentAtlasForTitleButton(GameObject create_obj, GameObject follow_obj,GameObject follow_obj2,int type,float offset_y) {
		
		m_delay		=	0.0f;
		ParentObj = follow_obj;
		BtnAnim_spr = create_obj;
		anim_type = type;
		
		BtnAnim_spr.AddComponent<UISprite> ();
		BtnAnim_spr.name = "btn_anim_obj";
		BtnAnim_spr.layer = LayerMask.NameToLayer ("GUI");
		
		UISprite spr;
		
		Transform parent = ParentObj.transform.parent;
		
		BtnAnim_spr.transform.parent = parent;
		
		spr = BtnAnim_spr.GetComponent ("UISprite") as UISprite;
		
		UISprite p_spr;
		// The overlay follows follow_obj's position but takes atlas and depth from follow_obj2.
		p_spr = follow_obj2.GetComponent("UISprite") as UISprite;
		spr.atlas = p_spr.atlas;
		spr.depth = p_spr.depth - 1;
		
		BtnAnim_spr.transform.position = new Vector3 (0, 0, 0);
		BtnAnim_spr.transform.localScale = ParentObj.transform.localScale;
		BtnAnim_spr.transform.localPosition = ParentObj.transform.localPosition;
		
		m_offset_y		=	offset_y;
		anim_timer = Random.Range (0.0f, 0.5f);
		anim_counter = Random.Range (0, 6);
		anim_pattern = Random.Range (0, 3);
		
		Update_Anim ();
	}

	// Use this for initialization
	void Start () {
	
	}

	void Update_Anim() {

		int[,] pattern = new int[,] { 
			{ 0, 2, 4, 6, 1, 3, 5, 7, },
			{ 0, 3, 2, 1, 4, 6, 5, 7, }, 
			{ 5, 1, 4, 2, 6, 3, 5, 7, } };

		string[] anim_type_pre = new string[]{
			"type_s_",
			"type_m_",
			"type_l_",
			"type_ss_",
		};

		UISprite spr;
		spr = BtnAnim_spr.GetComponent ("UISprite") as UISprite;

		int anim_pat;
		// Row anim_pattern, column anim_counter; e.g. row 0, column 2 gives 4, and anim_type 1
		// then names the sprite type_m_4.
		anim_pat = pattern [anim_pattern, anim_counter];

		spr.spriteName = anim_type_pre[anim_type] + anim_pat;

		// Called once per Update, so from a timer of 0 the eighth call reaches about 0.8, passes
		// 0.75 and moves to the next frame.
		anim_timer += 0.1f;
		if ( anim_timer > 0.75f ) {

			anim_counter++;
			// The counter wraps after 7, so it takes all eight columns 0..7 of a row.
			if ( anim_counter > 7 ) {
				anim_counter = 0;
				anim_pattern++;
				if ( anim_pattern > 2 ) {
					anim_pattern = 0;
				}
			}

			anim_timer = 0.0f;
		}
	}

	// Update is called once per frame
	void Update () {


		if (ParentObj == null) {

			Object.Destroy (this.gameObject);
			return;
		}

		if (m_delay > 0.0f) {
			m_delay -= 0.1f;
			Ngui_Lib.change_color_alpha (BtnAnim_spr, 0.0f);
			return;
		}

		Vector3 vec;
		vec = ParentObj.transform.localPosition;
		vec.x += 4.0f;
		vec.z += 0.1f;
		vec.y += m_offset_y;

		if ( anim_type == 1 ) {
			vec.y -= 2.0f;
		}

		if ( anim_type == 2 ) {
			vec.y -= 4.0f;
		}
		// For these two named buttons showing the yes/no sprites, the 4-unit x shift is undone and
		// this object's x scale is forced to 100.
		if (ParentObj.name.Equals ("button_spr9") && ParentObj.GetComponent<UISprite>() != null) {
			if(ParentObj.GetComponent<UISprite>().spriteName.Equals("btn_yes")) {
				vec.x -= 4.0f;
				transform.localScale = new Vector3(100.0f, transform.localScale.y, transform.localScale.z);
			}
		}
		if (ParentObj.name.Equals ("button_spr10") && ParentObj.GetComponent<UISprite>() != null) {
			if(ParentObj.GetComponent<UISprite>().spriteName.Equals("btn_no")) {
				vec.x -= 4.0f;
				transform.localScale = new Vector3(100.0f, transform.localScale.y, transform.localScale.z);
			}
		}

		BtnAnim_spr.transform.localPosition = vec;

		// Matching the button's colour keeps fades and tints in step; an inactive button leaves
		// the overlay transparent.
		if (ParentObj.active) {
			UIWidget w_spr;
			UIWidget p_spr;
			w_spr = BtnAnim_spr.GetComponent ("UIWidget") as UISprite;
			p_spr = ParentObj.GetComponent ("UIWidget") as UISprite;
			w_spr.color = p_spr.color;
		} else {
			Ngui_Lib.change_color_alpha (BtnAnim_spr, 0.0f);
		}

		Update_Anim ();
	
		BtnAnim_spr.SetActiveRecursively (true);
	}
}
