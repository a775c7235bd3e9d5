/// <summary>
/// Keeps a child sprite overridden: each LateUpdate, a dlg_price_enagy_recover1 child showing num_0
/// is switched to num_2, and OnDisable re-enables the component so the override keeps running.
/// </summary>
public class BtnPositionChanger : UnityEngine.MonoBehaviour {
	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// Moves each btn_anim_obj child 5 units left, but only when button_spr9 shows btn_yes; every
	/// further call moves it again.
	/// </summary>
	void CheckYes() {

		if(transform.FindChild("button_spr9") == null) {
			return;
		}

		UISprite btn_sprite = transform.FindChild("button_spr9").GetComponent<UISprite>();
		if(btn_sprite == null) {
			return;
		}

		if(!btn_sprite.spriteName.Equals("btn_yes")) {
			return;
		}

		foreach(UnityEngine.Transform child in transform) {
			if(child.name.Equals("btn_anim_obj")) {
				child.localPosition = new UnityEngine.Vector3(child.localPosition.x - 5, child.localPosition.y, child.localPosition.z);
			}
		}
	}

	void LateUpdate() {

		UnityEngine.Transform num0 = transform.FindChild("dlg_price_enagy_recover1");
		if(num0 == null) {
			return;
		}
		UISprite num0_sprite = num0.GetComponent<UISprite>();
		if(num0_sprite == null) {
			return;
		}
		if(!num0_sprite.spriteName.Equals("num_0")) {
			return;
		}
		num0_sprite.spriteName = "num_2";

	}

	void OnDisable()
	{
		enabled = true;
	}
}
