/*
 * Enemy laser kept hidden until its start. InitEachClass hides the renderer and collider.
 * StartEachClass shows them, sets the x scale to 0.03, and moves the beam 21 units along its
 * forward. Each frame the x scale grows 8% up to scaleMax while deathTime counts down to
 * destruction. Staying contact goes to the base class's UpdateStayEnemy.
 */
using UnityEngine;

public class EnemyAttackLaser : EnemyAttackBase
{	
	/* メンバ定数
	 * ======================================== */
	private const float SCALE_MAX	= 0.2f;
	private const float DEATH_TIME	= 3;
	
	/* メンバ変数
	 * ======================================== */
	/// <summary>発射したオブジェクトのトランスフォーム参照用変数</summary>
	private Transform	launchObject;
	private float		scaleMax;
	private Vector3		scale;
	private float		offset;
	private float		scaleSpeed;
	private float		deathTime;
	private float localAndLossyRatio;
	
	//クラス初期化
	protected override void InitEachClass()
	{
		GetComponent<Renderer>().enabled	= false;
		GetComponent<Collider>().enabled	= false;
		deathTime							= DEATH_TIME;
		waitAttackFrame						= 3;
		offset								= 21;
		hitSound							= MySound.SOUND_LIST.SE_HIT_LASER;
		scaleMax							= SCALE_MAX;
	}
	
	protected override void StartEachClass()
	{
		GetComponent<Renderer>().enabled	= true;
		GetComponent<Collider>().enabled	= true;
		scale						= refTransform.localScale;
		scale.x						= 0.03f;
		scaleSpeed					= 1.08f;
		refTransform.localScale		= scale;
		// With forward (0,0,-1), the beam moves 21 units toward -z.
		Vector3	position			= refTransform.position + offset * refTransform.forward;
		refTransform.position		=  position;
	}

	// Update is called once per frame
	protected override void UpdateEachClass()
	{
		scale.x						*= scaleSpeed;
		// From 0.03, growing 1.08 times per frame reaches the 0.2 cap in about 25 frames.
		if(scale.x >= scaleMax)
   			scale.x					= scaleMax;
		refTransform.localScale		= scale;
		deathTime					-= Time.deltaTime;
		if(deathTime < 0)
			Destroy(gameObject);
	}

	void OnTriggerStay(Collider other)
	{
		UpdateStayEnemy(other);
	}

	/// <summary>
	/// Replaces the 3-second lifetime and 0.2 width cap. A later InitEachClass call would reset
	/// both.
	/// </summary>
	public void SetData(float time, float scale)
	{
		deathTime = time;
		scaleMax = scale;
	}
}
