/*
 * Mirror of ghost 07. It runs from the bottom-right corner, through (right/2, top) and (0, top),
 * down to the bottom centre over 240 spline steps, then raises the screen-out flag. The path has
 * no random part.
 */
using UnityEngine;

/// <summary>
/// 準拠ゴースト08番
/// </summary>
public class Enemy_Compliance_Ghost_08 : Enemy_Compliance_Ghost {
	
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
	
	public void TestMessage ()
	{
	}
	
	/// <summary>
	/// The duration is counted in Individual_Move calls.
	/// </summary>
	protected override void Individual_Init ()
	{
		// 出現してから退場するまでの時間
		m_max_time = 240;
		
		// 現在の経過状況
		m_progress_time = 0.0f;
		
		// 目的地(出現と退場)
		m_target_point1 = new Vector3 [ 4 ];
		
		// 画面情報の取得
		float right = MyMath.GetScreenRightOfWorld();
		float top = MyMath.GetScreenTopOfWorld();
		float bottom = MyMath.GetScreenBottomOfWorld();
		
		m_target_point1 [ 0 ] = new Vector3( right, 0.0f, bottom );
		// right/2 puts this control point halfway between x = 0 and the right edge.
		m_target_point1 [ 1 ] = new Vector3( right/2, 0.0f, top );
		m_target_point1 [ 2 ] = new Vector3( 0.0f, 0.0f, top );
		m_target_point1 [ 3 ] = new Vector3( 0.0f, 0.0f, bottom );
	}
	
	protected override void Individual_Move()
	{
		// 移動
		Vector3 pos = refTransform.position;
		// The starting position is replaced by the curve point for progress / 240.
		MyMath.calc_Spline4( ref pos, m_target_point1 [ 0 ], m_target_point1 [ 1 ],
		                     m_target_point1 [ 2 ], m_target_point1 [ 3 ],
		                     m_max_time, m_progress_time );
		refTransform.position = pos;
		
		// 現在の経過状況を加算
		m_progress_time += 1;
		
		// 現在の経過状況が画面外に出た状況なら
		if ( m_progress_time > m_max_time )
		{
			// Raised on the 241st call.
			set_ScreenOut_Flg( true );
		}
	}
}
