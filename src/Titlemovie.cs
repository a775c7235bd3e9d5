/*
 * Plays a title animation by cycling 73 preloaded textures on the TitleMovie object's material,
 * moving to the next image every two frames. Each pass pauses on image 40 for ten seconds, then
 * runs on to the last image and restarts from the first.
 */
using UnityEngine;

public class Titlemovie : MonoBehaviour {

	private const int TEXTURE_MAX  = 73;	// テクスチャ数
	private const int TEXTURE_LOOP_TRIG  = 73;	// テクスチャループﾄﾘｶﾞｰ

	private const int STOP_FRAME   = 40;
	private const float STOP_TIME  = (10.0f);

	private GameObject movie_object;
	private float timer;
	private float stop_timer;
	private int counter;
	private bool stop_flg;
	private bool next_flg;
	private Texture[] texture_list;


	// Use this for initialization
	void Start () {
		movie_object = GameObject.Find( "TitleMovie" );
		timer = 0;
		counter = 0;

		texture_list = new Texture[TEXTURE_MAX];
		stop_timer = STOP_TIME;
		next_flg = false;

		// Screens wider than 1500 pixels get the movie enlarged by 15%.
		if (Screen.width > 1500) {
			Vector3 adjust_scale = movie_object.transform.localScale;
			adjust_scale *= 1.15f;
			movie_object.transform.localScale = adjust_scale;
		}

		//テクスチャのロード
		for( int i = 0; i < TEXTURE_MAX; i++ ){
			// Names are the index padded to five digits, e.g. 7 becomes "00007".
			string load_txname = i.ToString( "00000" );
			texture_list[ i ] = Ngui_Lib.Set_AB_TitleMovie( load_txname );
		}
	}
	
	// Update is called once per frame
	void Update () {
		MeshRenderer renderer1 = movie_object.GetComponent< MeshRenderer >(); 
		// counter counts frames, so halving it holds each image for two frames; it is reset at 146
		// before the next draw, so the index stays at most 72.
		renderer1.materials[0].SetTexture ("_MainTex",texture_list[ counter/2 ]);
		if( stop_flg == false ){
			counter++;
			if( next_flg == false ){
				// counter 80 shows image 40; stop_flg freezes it and next_flg makes the pause
				// happen once per pass.
				if( counter >= (STOP_FRAME*2) ){
					stop_timer = STOP_TIME;
					stop_flg = true;
					next_flg = true;
				}
			} else {
				if( counter >= TEXTURE_LOOP_TRIG*2 ){
					counter = 0;
					next_flg = false;
				}
			}
		} else {
			// The pause is timed in seconds, not frames.
			stop_timer -= Time.deltaTime;
			if( stop_timer < 0 ){
				stop_timer = STOP_TIME;
				stop_flg = false;
			}
		}
	}
}
