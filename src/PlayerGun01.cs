/*
 * Fires a pair of main shots that follow the ship's facing. When mainWaitTime is below zero,
 * CreateMain reads PC_script.m_direction and turns it into a direction vector. It places two
 * Valcan shots a quarter turn either side of that heading around the spawn point. Both are
 * launched along the heading, and the cooldown restarts.
 */
using UnityEngine;


public class PlayerGun01 : PlayerGun {

	/// <summary>
	/// メインの武器を発射
	/// </summary>
	/// <param name='position'>
	/// デフォルトで飛ぶべき座標
	/// </param>
	protected override void CreateMain( Vector3 position ){
		
		bool	fixAngle = true;
		float	fixAngleValue = 0.0f;
		
		if( mainWaitTime < 0 ){
			Vector3	createPosition = position + mainOffset;
			Vector3	vect;
			int		i;
			float	angle;
			
			// 機体の回転に合わせて飛んでいく
			vect = Vector3.forward;
			if( fixAngle == true ){
				// m_direction is treated as degrees, and one turn is subtracted only when it
				// exceeds 360. For example, 370 becomes 10, but 730 stays above 360, and negative
				// values pass through unchanged.
				angle = PC_script.m_direction;
				fixAngleValue = angle;
				if( fixAngleValue > 360.0f ){
					fixAngleValue -= 360.0f;
				}
				fixAngleValue = fixAngleValue * Mathf.Deg2Rad;
				vect = new Vector3( MyMath.t_Sin(fixAngleValue), 0.0f, MyMath.t_Cos(fixAngleValue) );
				vect.Normalize();
			}
			// レーザーキャノン (x2)
			int [] OFFSET = new int[]{ -1, +1 };
			float[] TURN = new float[]{ Mathf.PI*0.5f, -Mathf.PI*0.5f };
			for( i = 0; i < 2; i++ ){
				GameObject obj = (GameObject)Object.Instantiate( mainPrefab );
				Valcan script = (Valcan)obj.GetComponent("Valcan");
				script.attackPoint = 10;
				
				// 角度によってオフセットを回転させる
				{
					Vector3 offset;
					if( fixAngle == false ){
						offset = createPosition;
						offset.x += OFFSET[i];
					} else {
						
						// The side angle is the heading plus or minus π/2, wrapped by one turn.
						// For example, a heading of 3 rad plus π/2 is about 4.57, which wraps to
						// about -1.71.
						float turnedAngle = fixAngleValue + TURN[i];
						if( turnedAngle > Mathf.PI ){
							turnedAngle -= Mathf.PI*2;
						}
						else if( turnedAngle < -Mathf.PI ){
							turnedAngle += Mathf.PI*2;
						}

						offset.x = MyMath.t_Sin( turnedAngle ) * 1.0f;
						offset.z = MyMath.t_Cos( turnedAngle ) * 1.0f;
						offset.y = 0.0f;
						offset += createPosition;
					}
					obj.transform.position = offset;
				}
				// Both shots travel along the same heading vector, so the pair flies in parallel.
				obj.GetComponent<Rigidbody>().velocity = mainVelocity * vect;
			}
			
			mainWaitTime = MAIN_WAIT_TIME;
			
		}/* if */
	}
	
}
