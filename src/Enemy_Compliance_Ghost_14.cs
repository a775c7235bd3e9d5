/*
 * Moves its object along a MyMath.calc_Spline4 path through four fixed screen-edge points, one
 * step per Individual_Move call, then raises the screen-out flag. Individual_Init must run first
 * because it allocates the point array.
 */
using UnityEngine;

public class Enemy_Compliance_Ghost_14 : Enemy_Compliance_Ghost {

	private float m_max_time;
	private float m_progress_time;
	private Vector3[] m_target_point1;
	
	public void TestMessage () {
	}

    protected override void Individual_Init(){

		m_max_time = 240.0f;
		m_progress_time = 0.0f;
		m_target_point1 = new Vector3[4];

		float	left = MyMath.GetScreenLeftOfWorld();
		float	right = MyMath.GetScreenRightOfWorld();
		float	top = MyMath.GetScreenTopOfWorld();
		float	bottom = MyMath.GetScreenBottomOfWorld();

		// Points in order are the bottom-right corner, the left edge at z 0, the top centre, and
		// the right edge halfway between top and bottom.
		m_target_point1[0] = new Vector3( right, 0.0f, bottom );
		m_target_point1[1] = new Vector3( left, 0.0f, 0.0f );
		m_target_point1[2] = new Vector3( 0.0f, 0.0f, top );
		m_target_point1[3] = new Vector3( right, 0.0f, ( top + bottom ) / 2.0f );
    }
    
    protected override void Individual_Move(){

		Vector3		next_point = refTransform.position;
		MyMath.calc_Spline4( ref next_point, m_target_point1[0], m_target_point1[1], m_target_point1[2], m_target_point1[3], m_max_time, m_progress_time );
		refTransform.position = next_point;

		m_progress_time = m_progress_time + 1.0f;

		// The step computed at progress 240 raises the progress to 241, so the flag is set at the
		// end of the 241st call.
		if( m_progress_time > m_max_time ){
			set_ScreenOut_Flg( true );
		}
    }
}
