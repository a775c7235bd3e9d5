/*
 * Moves in three phases chosen by m_mode. Phase 0 follows the first spline from top-left to
 * top-centre over 120 steps. Phase 1 holds position for 60 steps while turning about the forward
 * axis. Phase 2 follows the second spline from top-centre to bottom-right over 120 steps, then
 * raises the screen-out flag. m_progress_time is reset to 0 at each phase change, so every phase
 * counts its own steps.
 */
using UnityEngine;

/// <summary>
/// 準拠ゴースト05番
/// </summary>
public class Enemy_Compliance_Ghost_05 : Enemy_Compliance_Ghost {
	
	
	/// <summary>
	/// 出現してから退場するまでの時間
	/// </summary>
	private float m_max_time;
	
	/// <summary>
	/// 現在の経過状況
	/// </summary>
	private float m_progress_time;
	
	/// <summary>
	//// 目的地(出現と退場)
	/// </summary>
	private Vector3[] m_target_point1;
	private Vector3[] m_target_point2;
	
	/// <summary>
	/// 折り返し用のモード
	/// </summary>
	private int m_mode;
	
	/// <summary>
	/// 折り返し用の方向転換用に回転計算する角度
	/// </summary>
	private float m_angle;
	
	public void TestMessage ()
	{
	}
	
	/// <summary>
	/// 120 steps per spline phase, and half that for the turn.
	/// </summary>
	protected override void Individual_Init ()
	{
		// 出現してから退場するまでの時間
		m_max_time = 120;
		
		// 現在の経過状況
		m_progress_time = 0.0f;
		
		// 目的地(出現と退場)
		m_target_point1 = new Vector3 [ 4 ];
		m_target_point2 = new Vector3 [ 4 ];
		
		// 画面情報の取得
		float left = MyMath.GetScreenLeftOfWorld();
		float right = MyMath.GetScreenRightOfWorld();
		float top = MyMath.GetScreenTopOfWorld();
		float bottom = MyMath.GetScreenBottomOfWorld();
		
		m_target_point1 [ 0 ] = new Vector3( left, 0.0f, top );
		m_target_point1 [ 1 ] = new Vector3( left, 0.0f, bottom );
		m_target_point1 [ 2 ] = new Vector3( right, 0.0f, top );
		// The first curve ends at (0, top), the same point where the second curve starts.
		m_target_point1 [ 3 ] = new Vector3( 0.0f, 0.0f, top );
		
		m_target_point2 [ 0 ] = new Vector3( 0.0f, 0.0f, top );
		m_target_point2 [ 1 ] = new Vector3( left, 0.0f, bottom );
		m_target_point2 [ 2 ] = new Vector3( right, 0.0f, top );
		m_target_point2 [ 3 ] = new Vector3( right, 0.0f, bottom );
		
		// 折り返し用のモード
		m_mode = 0;
		m_angle = 0.0f;
	}
	
	protected override void Individual_Move()
	{
		// 移動
		Vector3 pos = refTransform.position;
		
		// モード別に処理
		switch ( m_mode )
		{
			case 0:
			{
				// 移動
				MyMath.calc_Spline4( ref pos, m_target_point1 [ 0 ], m_target_point1 [ 1 ],
				                     m_target_point1 [ 2 ], m_target_point1 [ 3 ],
				                     m_max_time, m_progress_time );
				refTransform.position = pos;
				
				// 現在の経過状況を加算
				m_progress_time += 1;
				
				// 折り返し位置に到達した場合はモード変更
				if ( m_progress_time >= m_max_time )
				{
					m_mode = 1;
					m_progress_time = 0;
				}
				
				break;	
			}
			case 1:
			{
				// 折り返し位置に到達した場合はモード変更
				m_progress_time += 1;
				// 120 / 2 gives 60 calls of turning, during which the position is not changed.
				if ( m_progress_time >= m_max_time / 2 )
				{
					m_mode = 2;
					m_progress_time = 0;
				}
				
				// 折り返し用の方向転換用に回転
				refTransform.rotation = Quaternion.AngleAxis( m_angle, Vector3.forward );
				m_angle += 0.1f;
				// After 32 calls m_angle is about 3.2, which is above π, so it wraps to about
				// −3.08.
				if ( m_angle > Mathf.PI )
				{
					m_angle -= Mathf.PI*2.0f;
				}
				else if ( m_angle < -Mathf.PI )
				{
					m_angle += Mathf.PI*2.0f;
				}
								
				break;	
			}
			case 2:
			{
				// 移動
				MyMath.calc_Spline4( ref pos, m_target_point2 [ 0 ], m_target_point2 [ 1 ],
				                     m_target_point2 [ 2 ], m_target_point2 [ 3 ],
				                     m_max_time, m_progress_time );
				refTransform.position = pos;
				
				// 現在の経過状況を加算
				m_progress_time += 1;
				
				// 現在の経過状況が画面外に出た状況なら
				if ( m_progress_time > m_max_time )
				{
					// The flag is raised on the 121st call of phase 2.
					set_ScreenOut_Flg( true );
				}
				
				break;
			}
		}
	}
}
