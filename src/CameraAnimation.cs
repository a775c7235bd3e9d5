/*
 * Drives the camera rig's Animation. Awake registers the object with GameManager and records the
 * start pose of the rig and of its first child. Play moves every child to a fixed pose and starts
 * a clip named after the ANIM value. Stop puts the rig and its children back to the recorded pose,
 * and Pause and PauseOff zero and then restore the clip speed.
 */
using UnityEngine;

public class CameraAnimation : MonoBehaviour
{
	public enum ANIM
	{
		game_start_camera = 0,
		Boss_camera,//Take 001
		MAX,
	}

	//----------------------------------------
	//変数
	//----------------------------------------
	private Animation refAnimation;
	private Transform refTransform;
	private Vector3 initPosition;
	private Vector3 initRotation;
	
	private Transform[] refChildTransform;
	private Vector3 initChildPosition;
	private Vector3 initChildRotation;
	private Vector3 animChildPosition;
	private Vector3 animChildRotation;
	
	private string playName;
	private float speed;
	
	string anim_name;
	
	void Awake()
	{
		//TimeScale初期化
		Time.timeScale = 1.0f;
		
		GameManager.SetCameraObject( this.gameObject );

		refAnimation = GetComponent<Animation>();
		refTransform = transform;
		initPosition = refTransform.position;
		initRotation = refTransform.eulerAngles;
		
		// The first child's pose is read below, so the rig needs at least one child.
		int childCount = refTransform.GetChildCount();
		refChildTransform = new Transform[childCount];
		for(int i = 0; i < childCount; ++i)
		{
			refChildTransform[i] = refTransform.GetChild(i);
		}
		
		initChildPosition = refChildTransform[0].position;
		initChildRotation = refChildTransform[0].eulerAngles;
		animChildPosition = new Vector3(0, 0, 0);
		animChildRotation = new Vector3(0, 270, 0);
	}


	public void Play(ANIM animName)
	{
		for(int i = 0; i < refChildTransform.Length; ++i)
		{
			refChildTransform[i].position = animChildPosition;
			refChildTransform[i].eulerAngles = animChildRotation;
		}
		
		playName = animName.ToString();
		anim_name = playName;
		
		// Boss_camera has no clip under its own name; it plays the clip "Take 001".
		if( anim_name == "Boss_camera" ){
			anim_name = "Take 001";
		}
		
		refAnimation.Play(anim_name);
	}
	
	public bool IsPlay()
  	{
		return refAnimation.isPlaying;
	}
	
	public void Stop()
  	{
		refAnimation.Stop();
		refTransform.position = initPosition;
		refTransform.eulerAngles = initRotation;
		
		for(int i = 0; i < refChildTransform.Length; ++i)
		{
			// Every child gets the first child's recorded pose, not a pose of its own.
			refChildTransform[i].position = initChildPosition;
			refChildTransform[i].eulerAngles = initChildRotation;
		}
	}

	public void Pause()
  	{
  		// Uses anim_name, the clip that was played, so for Boss_camera the state looked up is
  		// "Take 001".
  		if(playName != null)
  		{
  			// Keeps the speed so PauseOff can restore it; both methods do nothing before the first
  			// Play.
  			speed = refAnimation[anim_name].speed;
	  		refAnimation[anim_name].speed = 0.0f;
  		}
  	}
  	
	public void PauseOff()
  	{
  		if(playName != null)
  		{
  			refAnimation[anim_name].speed = speed;
  		}
  	}
}
