/*
 * A shot that weaves sideways while moving forward in z. Each update steps an integer angle
 * through a shared cos/sin table. It sets x to the cosine times radius around the x recorded by
 * SetData, and pushes z forward by the change in sine. The static Init must fill the table before
 * any instance updates, and SetData supplies the start angle, the step and the x centre line.
 * Damage is reloaded from the equipped weapon every frame, and the shot removes itself once the
 * periodic screen check reports it outside.
 */
using UnityEngine;

public class WaveLaser : AttackBase {
	
	private int angle;
	private float deg2Rad;
	private int changeAngle;
	private float radius;
	private float defaltX;
	private float time;
	private int count;
	private float testx;
	private float regulate_speed;

	/// <summary>
	/// Shared by every instance and filled only by Init, so it is null until Init has run.
	/// </summary>
	static float[][]  fixedPositon = null;

	/////////////////////////////////////////
	////初期化
	protected override void InitEachClass(){
		waitAttackFrame = 1;
		hitSound = MySound.SOUND_LIST.SE_HIT_VALCAN;
		deg2Rad = 0.017453292f;
		radius = 3f;
		regulate_speed = 1f;
		
		float scale = 1f;

		// ダメージ量にプレイヤーの射撃ステータスを加算
		int level = GameManager.GetWeaponLevel();
		// Levels 0–1 keep the damage, 2–3 multiply it by 1.5 and 4–5 by 2. The second switch
		// widens the swing: radius 3, 4.5 or 6 with regulate_speed 1, 1.25 or 1.5. A level outside
		// 0..5 changes neither.
		switch( level ){
		case 0:	attackPoint *= 1.0f;	scale = 0.5f;	break;
		case 1:	attackPoint *= 1.0f;	scale = 0.5f;	break;
		case 2:	attackPoint *= 1.5f;	scale = 0.75f;	break;
		case 3:	attackPoint *= 1.5f;	scale = 0.75f;	break;
		case 4:	attackPoint *= 2.0f;	scale = 1.0f;	break;
		case 5:	attackPoint *= 2.0f;	scale = 1.0f;	break;
		}

		switch( level ){
		case 0:	
		case 1:	radius = 3;		regulate_speed = 1.0f;	break;
		case 2:
		case 3:	radius = 4.5f;	regulate_speed = 1.25f;	break;
		case 4:
		case 5:	radius = 6.0f;	regulate_speed = 1.5f;	break;
		}

		scale = 1f;
		scale *= 0.2f;

		// scale ends at 1 * 0.2 = 0.2 for every level, so the trail's start width is 0.2 * 5 = 1.
		refTransform.localScale = new Vector3( scale, scale, scale );

		TrailRenderer trail_render = (TrailRenderer)GetComponent("TrailRenderer");
		trail_render.startWidth = scale * 5.0f;

	}

	/////////////////////////////////////////
	////更新処理
	protected override void UpdateEachClass() {
		// 移動
		int before_angle;
		
		// 現在の角度から弾の移動量を求める
		before_angle = angle;
		// With the step of 10 set by SetData, 350 + 10 = 360 wraps to 0, which keeps the index
		// inside the 361-entry table.
		angle += changeAngle;
		if( angle >= 360 ){
			angle -= 360;
		}
		
		float pos_x = fixedPositon[angle][0];
		
		//キャラクターの位置から移動した距離を求める
		float befor_pos;
		// The absolute change in sine always moves the shot forward. From 80 to 90 degrees sine
		// rises by about 0.015, and from 90 to 100 it falls by about the same, which still counts
		// as +0.015.
		befor_pos = Mathf.Abs( fixedPositon[angle][1] - fixedPositon[before_angle][1] );
		
		//実際に移動する距離
		Vector3 pos = refTransform.position;

		Vector3 befor = refTransform.position;

		pos.x = ( pos_x * radius + defaltX);
		// The step scales with radius / regulate_speed: 3 / 1 = 3 at levels 0–1 and 6 / 1.5 = 4 at
		// levels 4–5.
		pos.z += befor_pos * radius / regulate_speed;
		
		refTransform.position = pos;

		// Facing follows this frame's actual displacement, so the shot turns with the weave.
		refTransform.forward = pos - befor;

		// ダメージ量にプレイヤーの射撃ステータスを加算
		int weapon_slot = pl_data.getPlayerEquipWeapon();
		int weapon_id = pl_data.weapon_box_Contents_Get( weapon_slot );

		// This replaces the level-scaled value from init every frame. It becomes the equipped
		// weapon's damage plus a random bonus up to the critical value, when that value exceeds
		// 0.1.
		attackPoint = PlayerData.GetWeaponParam( weapon_id, PlayerData.PARAM.DAMAGE );

		float critical_rate = PlayerData.GetWeaponParam( weapon_id, PlayerData.PARAM.CRITICAL );
		if( critical_rate > 0.1f ) {
			attackPoint += Random.Range(0f, critical_rate );
		}

		time -= Time.deltaTime;
		if( time < 0.0f ){
			time = 0.2f;
			if( Hit.HitScreenOutSurplus( refTransform.position.x, refTransform.position.z ) == true ){
				GameObject.Destroy( gameObject );
			}
		}
	}


	private void OnTriggerEnter(Collider other) {
		UpdateStayPlayer(other);
	}

	public void SetData( float angle, float changeAngle ){
		this.angle = (int)angle;
		// The step is fixed at 10 degrees per update, whatever changeAngle is passed.
		this.changeAngle = 10;
		
		//直接代入分(x軸)
		float pos_x = MyMath.t_Cos( angle * deg2Rad ) * radius;
		
		//どうしても若干足りないのでⅢ象限以降を足す(y軸)
		float pos_z = MyMath.t_Sin( angle * deg2Rad ) * radius;
		
		// Only the z sign is flipped, so a start angle in the lower half still faces forward. For
		// example, 270 degrees at radius 3 gives z = -3, which becomes 3.
		if( pos_z < 0.0f ){
			pos_z *= -1;
		}
		
		// The current x becomes the centre line that the update swings around.
		defaltX = refTransform.position.x;
		
		Vector3 forward = new Vector3( pos_x, 0f, pos_z );
		refTransform.forward = forward;
	}

	static public void Init() {

		float deg2Rad = 0.017453292f;

		// 361 entries cover 0 to 360 degrees inclusive. Each entry holds cos at [0] and sin at
		// [1], with degrees converted by pi/180.
		fixedPositon = new float[361][];

		for( int i = 0; i <= 360; ++i ) {
			fixedPositon[i] = new float[2];
			fixedPositon[i][0] = Mathf.Cos( i * deg2Rad );
			fixedPositon[i][1] = Mathf.Sin( i * deg2Rad );
		}
	}
}
