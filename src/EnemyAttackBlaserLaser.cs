/*
 * Enemy particle laser that follows the object that spawned it. Start detaches it from its parent
 * but keeps a reference. In state 0, each frame copies the parent's position and forward, emits
 * particles forward at speed 3, and sways against the direction of movement. Particles that hit
 * the Player send damage, play a sound and spawn an effect. MyDestroy or a lost parent sets
 * deleteFlag, which stops emission, lets the animator destroy the object, and moves state on so
 * updates stop.
 */
using UnityEngine;

public class EnemyAttackBlaserLaser : EnemyAttackBase
{
	public float ratio;

	private ParticleAnimator refParticleAnimator;
	private ParticleEmitter refParticleEmitter;
	private Vector3 beforePosition;
	private int state;

	private Transform refParentTransform;
	private float angle;
	Vector3 forward;

	//クラス初期化
	protected override void InitEachClass()
	{
		refParticleAnimator	= (ParticleAnimator)GetComponent("ParticleAnimator");
		refParticleEmitter	= (ParticleEmitter)GetComponent("ParticleEmitter");
		state				= 0;
		waitAttackFrame		= 3;
		hitSound			= MySound.SOUND_LIST.SE_HIT_VALCAN;
	}

	// Use this for initialization
	void Start()
	{
		beforePosition			= refTransform.position;
		refParentTransform		= refTransform.parent;
		forward					= refParentTransform.forward;
		refTransform.parent		= null;
	}

	// Update is called once per frame
	protected override void UpdateEachClass()
	{
		if(state == 0){
			//速ければ速い程、フラフラ        
			const float defaultForward = 3;
			refParticleEmitter.worldVelocity = forward * defaultForward;

			if( refParentTransform != null ){
				refTransform.position	= refParentTransform.position;
				forward					= refParentTransform.forward;
			}else{
				//inspectorの前のオブジェクトが消えてしまった
				deleteFlag = true;
			}

			//ゆれ
			Vector3 moveVector = refTransform.position - beforePosition;
			const float roteMaxAngle = 15.0f;
			float roteAngle = 0.0f;
			// Moving left pushes the particles right by ratio and aims for +15 degrees; moving
			// right does the reverse. When still, there is no force and the aim is 0.
			if( moveVector.x < 0 ){
				refParticleAnimator.force = Vector3.right * ratio;
				roteAngle = roteMaxAngle;
			}else if( moveVector.x > 0 ){
				refParticleAnimator.force = Vector3.left * ratio;
				roteAngle = -roteMaxAngle;
			}else{
				refParticleAnimator.force = Vector3.zero;
			}
			// Closes 1/60 of the gap each frame: from 0 toward 15, the first frame gives 0.25.
			angle += (roteAngle - angle) / 60;
			refTransform.rotation = Quaternion.AngleAxis(angle, Vector3.up);

			beforePosition = refTransform.position;

			if(deleteFlag){
				refParticleAnimator.autodestruct	= true;
				refParticleEmitter.emit				= false;
				refTransform.parent					= null;
				state ++;
			}
		}
	}

	void OnParticleCollision(GameObject collider){

		if( collider.tag=="Player" ){
			// Sends -1, matching the negative damage values sent to the Player elsewhere in this
			// document.
			collider.SendMessage("AddDamage", -1);

			MySound.Play(hitSound, MySound.SOUND_MENU.ONCE);

			GameObject hitEffect = (GameObject)Instantiate(hitEffectPrefab);
			hitEffect.transform.position = collider.transform.position;
		}
	}

	public override void MyDestroy()
	{
		deleteFlag = true;
	}
}
