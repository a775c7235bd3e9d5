/*
 * Fires a pair of main shots in a fixed direction and maps item types to equipment numbers. When
 * mainWaitTime is below zero, CreateMain spawns two Valcan projectiles a quarter turn either side
 * of a zero base angle around the spawn point. It launches both along world forward and restarts
 * the cooldown. ChangeWeapon_Type first sends a dead message to every placed chain mine, mine line
 * and mine in the scene. It then passes the table entry for the item type to ChangeWeapon.
 */
using UnityEngine;

public class EquipPlayerGun01 : PlayerGun {
	
	/// <summary>
	/// メインの武器を発射
	/// </summary>
	/// <param name='position'>
	/// デフォルトで飛ぶべき座標
	/// </param>
	protected override void CreateMain( Vector3 position ){
		
		// fixAngle is always true and fixAngleValue is always zero here, so only the angled branch
		// runs, with a base angle of 0.
		bool	fixAngle = true;
		float	fixAngleValue = 0.0f;
		
		if( mainWaitTime < 0 ){
			Vector3	createPosition = position + mainOffset;
			Vector3	vect;
			int		i;
			
			vect = Vector3.forward;
			
			// レーザーキャノン (x2)
			int [] OFFSET = new int[]{ -1, +1 };
			float[] TURN = new float[]{ Mathf.PI*0.5f, -Mathf.PI*0.5f };
			for( i = 0; i < 2; i++ ){
				GameObject obj = (GameObject)Object.Instantiate( mainPrefab );
				Valcan script = (Valcan)obj.GetComponent("Valcan");
				script.attackPoint = 10;
				
				// 固定角度設定の場合は扇状に飛ぶ
				{
					Vector3 offset;
					if( fixAngle == false ){
						offset = createPosition;
						offset.x += OFFSET[i];
					} else {
						
						// Each shot sits at the base angle plus or minus a quarter turn. The angle
						// is wrapped back into the range -π to π by at most one full turn.
						float turnedAngle = fixAngleValue + TURN[i];
						if( turnedAngle > Mathf.PI ){
							turnedAngle -= Mathf.PI*2;
						}
						else if( turnedAngle < -Mathf.PI ){
							turnedAngle += Mathf.PI*2;
						}

						// The offset lies on a radius-1 circle in the x–z plane, taken from t_Sin
						// and t_Cos of the turned angle, and is then shifted to createPosition.
						offset.x = MyMath.t_Sin( turnedAngle ) * 1.0f;
						offset.z = MyMath.t_Cos( turnedAngle ) * 1.0f;
						offset.y = 0.0f;
						offset += createPosition;
					}
					obj.transform.position = offset;
				}
				// Both shots share one velocity along world forward, whatever their side offset.
				obj.GetComponent<Rigidbody>().velocity = mainVelocity * vect;
			}
			
			// No further pair fires until mainWaitTime drops below zero again.
			mainWaitTime = MAIN_WAIT_TIME;
			
		}/* if */
	}
	
	public virtual void ChangeWeapon_Type( int type ){
		
		// 各設置武器の破壊
		Weapon_Chain_mine[] chains = GameObject.FindObjectsOfType( typeof(Weapon_Chain_mine) ) as Weapon_Chain_mine[];
		foreach( Weapon_Chain_mine c in chains ){
			c.Send_DeadMessage();
		}
		
		Weapon_Mine_Line[]	clines = GameObject.FindObjectsOfType( typeof(Weapon_Mine_Line) ) as Weapon_Mine_Line[];
		foreach(Weapon_Mine_Line l in clines){
			l.DeadMessage();
		}
		
		Weapon_Mine[]		clocks = GameObject.FindObjectsOfType( typeof(Weapon_Mine) ) as Weapon_Mine[];
		foreach(Weapon_Mine m in clocks){
			m.Send_DeadMessage();
		}
		
		// アイテムの種別に対応する装備番号
		int[] MatrixEquipPoint = new int[]{ 0, 9, 2, 4, 6, 1, 5, 3,   10, 11, 12,    7,13,14,15,16,17,18 };
		
		ChangeWeapon( MatrixEquipPoint[ type ] );
		
	}
}
