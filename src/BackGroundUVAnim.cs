/*
 * Animates a space backdrop by scrolling this object's texture vertically, pushing the universe_01
 * object toward negative z, and slowly scrolling the DummySky plane's texture. scale_start and
 * scale_stop only set flags, which Update uses to stretch or shrink universe_01 along z.
 */
using UnityEngine;

public class BackGroundUVAnim : MonoBehaviour {
	private Material refMaterial;
	private float offset;
	GameObject universe_obj;
	bool start_flg;	// 拡大フラグ
	bool end_flg;	// 縮小フラグ
	float scale;
	float uv_offset;
	float offset_z;

	GameObject	screenback_obj;
	MeshRenderer screenback_Render; //スクリーン背景平面表示
	float screenback_uv_h;	//	 スクリーン背景平面UV位置

	void Awake(){
		refMaterial = GetComponent<Renderer>().material;
		refMaterial.SetTextureOffset("_MainTex", Vector2.zero);
		start_flg = false;
		end_flg = false;
		scale = 4.0f;
		uv_offset = 0.0f;
		universe_obj = GameObject.Find("universe_01");
		universe_obj.transform.localScale = new Vector3(1.0f,1.0f,scale);
		universe_obj.transform.position = new Vector3(0.0f,0.0f,-0.0f);

		screenback_obj = GameObject.Find("DummySky");
		screenback_Render = screenback_obj.GetComponent<MeshRenderer>();
		screenback_uv_h = 0.0f;
	}

	void Update () {
		// While capturing, the universe object is hidden and none of the scrolling below runs.
		if(GameManager.CAPTURE_FLG){
			universe_obj.SetActiveRecursively(false);
			return ;
		}

		// At 0.45 per second, the texture loops about every 2.2 seconds.
		offset += Time.deltaTime * 0.45f;

		if (offset > 1.0f) offset -= 1.0f;
		Vector2 vscroll = new Vector2(0.0f, offset);
		refMaterial.SetTextureOffset("_MainTex", vscroll);

		offset_z -= Time.deltaTime * 100.0f;
		// At 100 per second, the clamp is reached after 50 seconds.
		if(offset_z<-5000.0f){
			offset_z = -5000.0f;
		}
		universe_obj.transform.position = new Vector3(0.0f,0.0f,offset_z);

		if(start_flg){
			universe_obj.transform.localScale = new Vector3(1.0f,1.0f,scale);
			// From 4, growing 2% per frame passes 15 after 67 frames, and the start flag then
			// clears.
			scale *= 1.02f;
			if(scale>15.0f){
				scale = 15.0f;
				start_flg = false;
			}
		}

		if(end_flg){
			universe_obj.transform.localScale = new Vector3(1.0f,1.0f,scale);
			// The end flag is never cleared, so shrinking goes on until scale settles at 1.
			scale *= 0.996f;
			if(scale<1.0f){
				scale = 1.0f;
			}
		}

		screenback_Render.material.SetTextureOffset("_MainTex", new Vector2(0,screenback_uv_h) );
		screenback_uv_h += 0.0003f;
		if(screenback_uv_h > 1.0f){
			screenback_uv_h = 0.0f;
		}
	}

	/**
	 * スケールストップ
	 */
	public void scale_stop(){
		end_flg = true;
	}
	/**
	 * スケールスタート
	 */
	public void scale_start(){
		scale = 4.0f;
		start_flg = true;
	}
}
