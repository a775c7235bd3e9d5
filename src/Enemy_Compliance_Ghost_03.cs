/*
 * Rises from 8 units below the bottom edge at a random x, through top-left and bottom-right, to
 * top-right over 240 spline steps, then raises the screen-out flag. It is ghost 01's path turned
 * upside down, starting below the screen.
 */
using UnityEngine;

/// <summary>
/// 準拠ゴースト03番
/// </summary>
public class Enemy_Compliance_Ghost_03 : Enemy_Compliance_Ghost {
	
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
	private Vector3[] m_target_point;
	
	public void TestMessage ()
	{
	}
	
	/// <summary>
	/// All timing is in Individual_Move calls: 240 steps.
	/// </summary>
	protected override void Individual_Init ()
	{
		// 出現してから退場するまでの時間
		m_max_time = 240;
		
		// 現在の経過状況
		m_progress_time = 0.0f;
		
		// 目的地(出現と退場)
		m_target_point = new Vector3 [ 4 ];
		
		// 画面情報の取得
		float left = MyMath.GetScreenLeftOfWorld();
		float right = MyMath.GetScreenRightOfWorld();
		float top = MyMath.GetScreenTopOfWorld();
		float bottom = MyMath.GetScreenBottomOfWorld();
		
		// ラウンドを取る
		bottom -= 8;
		
		float x = Random.Range( left, right );
		
		// The start and the third control sit 8 below the bottom edge. The other two sit on the
		// top edge.
		m_target_point [ 0 ] = new Vector3( x, 0.0f, bottom );
		m_target_point [ 1 ] = new Vector3( left, 0.0f, top );
		m_target_point [ 2 ] = new Vector3( right, 0.0f, bottom );
		m_target_point [ 3 ] = new Vector3( right, 0.0f, top );
	}
	
	protected override void Individual_Move()
	{
		// 移動
		Vector3 pos = refTransform.position;
		// The position comes directly from progress / 240 each step.
		MyMath.calc_Spline4( ref pos, m_target_point [ 0 ], m_target_point [ 1 ],
		                     m_target_point [ 2 ], m_target_point [ 3 ],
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
