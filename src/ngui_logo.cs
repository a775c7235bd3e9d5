/*
 * Shows one title sprite from a loaded atlas on the scene's "Panel", scaling the panel to the
 * screen height, and keeps a static flag that a left mouse press sets. All state is static. init
 * must run before create_sprite because create_sprite reads the atlas that init loads.
 */
using UnityEngine;

public class ngui_logo : MonoBehaviour {
	private static GameObject title_spr;
	private static UIAtlas m_atlas;
	private static float SCREEN_SCALE = 1.3f;
	private static bool exit_flg;

	public static void init(){
		// Picks the panel scale from the screen height: 2048 and above gives 2, 1025 to 2047 gives
		// 1.3, and 1024 or less gives 1.0.
		if (Screen.height > 1024) {
			if (Screen.height >= 2048) {
				SCREEN_SCALE = 2f;	
			} else {
				SCREEN_SCALE = 1.3f;
			}
		} else {
			SCREEN_SCALE = 1.0f;
		}
		
		Vector3 vec;
        
		GameObject Panel = GameObject.Find("Panel");
        Panel.transform.localScale = new Vector3(SCREEN_SCALE, SCREEN_SCALE, SCREEN_SCALE);

		// The atlas prefab is cloned, and m_atlas comes from the clone, so the atlas stays loaded
		// while the sprite uses it.
		GameObject obj = (GameObject) Instantiate(Resources.Load("material/logo_atlas", typeof(GameObject)));
		m_atlas = (UIAtlas)obj.GetComponent("UIAtlas");

		vec.x = 0;
		vec.y = 0;
		vec.z = 0;
		title_spr = new GameObject();
		create_sprite(title_spr, "title_spr", "title", vec, 0);
		exit_flg = false;
	}
		
	private static void create_sprite(GameObject obj, string name, string spr_name, Vector3 vec, int depth){
		obj.name = name;
		obj.AddComponent<UISprite>();
		obj.transform.parent = GameObject.Find("Panel").transform;
        obj.layer = LayerMask.NameToLayer("GUI");
		UISprite sprite = (UISprite)obj.GetComponent("UISprite");
		sprite.atlas = m_atlas;
		sprite.spriteName = spr_name;
		sprite.depth = depth;
		obj.transform.position = new Vector3(0,0,0);
		// The local scale is set to the sprite's outer rect size in the atlas, so the sprite shows
		// at that pixel size under the scaled panel.
		float h = m_atlas.GetSprite(spr_name).outer.height;
		float w = m_atlas.GetSprite(spr_name).outer.width;
		obj.transform.localScale = new Vector3(w,h,0);
		Vector3 pos = new Vector3(0,0,0);
		obj.transform.localPosition = pos;
	}

	private static void check_button () {
		if( Input.GetMouseButtonDown( 0 ) ) {
			exit_flg = true;
		}
	}

	public static bool check_result(){
		return exit_flg;
	}
	
	public static void update () {
	}
}
