/*
 * Moves a background after a start delay and puts per-stage textures on its five colony sections
 * at wake. Update counts restTime down, then each frame rotates the object about z and moves it
 * toward negative z by scrollSp. The public methods only change scrollSp and state, which Update
 * reads.
 */
using UnityEngine;

public class BackGround : MonoBehaviour {
	public float waitTime;		//	動き始める時間
	public float scrollSp;		//	スクロール速度
	public float rotSp;			//	回転速度

	float restTime;			//	残り時間
	bool isActive;			//	背景が動く状態か否か

	protected Transform refTransform;
	protected int state;	//	0:通常 1:加速中
	
	// Use this for initialization
	void Awake () {
		restTime = waitTime;
		refTransform = transform;
		InitEachAwake();
	}

	protected virtual void InitEachAwake(){
		int colony_num = 5;	//	区画数

		int stage_no = GameManager.GetStageNumber();
		// Stage 8 reuses stage 1's textures.
		if(stage_no==8)		stage_no = 1;

		for(int i=1;i<(colony_num+1);i++){
			// stage_no/10 and stage_no%10 make two digits, so stage 3 loads Colony03_kukaku_1 to
			// _5 onto children Colony_kyoju_01 to 05.
			refTransform.FindChild("Colony_kyoju_0" + i).GetComponent<Renderer>().material.mainTexture = Resources.Load("True/Colony_tex/Stage" + stage_no + "/Colony" + stage_no/10 + stage_no%10 + "_kukaku_" + i) as Texture;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(state==1){
			// Starting from SetScrollEffect's 1000, growing 1% per frame reaches the cap after
			// about 162 frames, and this runs even during the start delay.
			scrollSp *= 1.01f;
			if(scrollSp>5000.0f){	//	上限スピード
				scrollSp = 5000.0f;
			}
		}

		if(!isActive){
			restTime -= Time.deltaTime;
			if(restTime<0.0f){
				isActive = true;
			}
			return;
		}

		float fRot = Mathf.Deg2Rad * rotSp;
		refTransform.RotateAround(Vector3.forward , fRot * Time.deltaTime);

		Vector3 tempPos = transform.position;
		tempPos.z -= scrollSp * Time.deltaTime;		//	下スクロール
		refTransform.position = tempPos;
	}

	/**
	 * 背景停止
	 */
	public virtual void Stop(){
		scrollSp = 0.0f;
	}

	/**
	 * コロニースクロール調整
	 */
	public virtual void SetScrollSpeed(float speed){
		scrollSp = speed;
	}

	/**
	 * コロニースクロール加速演出
	 */
	public virtual void SetScrollEffect(){
		scrollSp = 1000.0f;
		state = 1;
	}
}
