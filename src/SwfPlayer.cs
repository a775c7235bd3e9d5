/*
 * Finds the SwfPlayerSimple component on the object named SwfPlayerObj, then loads a texture
 * through Ngui_Lib and has that component swap it into a cached LWF texture entry.
 */
using UnityEngine;
using LWF;

public class SwfPlayer : MonoBehaviour {

	private SwfPlayerSimple LwfScript;

	//通常起動時、init時に呼ばれる
	void Awake()
	{
		// Awake runs before Start, so LwfScript is already set when Start uses it.
		GameObject go = GameObject.Find("SwfPlayerObj");
		this.LwfScript = (SwfPlayerSimple)go.GetComponent("SwfPlayerSimple");
	}

	// Use this for initialization
	void Start () {
		
		string new_tex_name = "sanshin_tex";

		Texture new_texture = Ngui_Lib.Set_AB_SwfPicture(new_tex_name);

		LwfScript.ChangeTexture( new_texture, "sanshin/swf/sanshin/sanshin_tex");
	}

}
