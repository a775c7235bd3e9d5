/*
 * Records where an enemy has been: every frame it stores the position and a heading in 1024-slot
 * ring buffers, and getBufferPosition and getBufferAngle read them back counted from the newest
 * entry. Subclasses supply Individual_Init and Individual_Move. MoveUpdate calls Individual_Move
 * while timeOut is positive, and otherwise moves in a straight line along moveVector. InitParam
 * fills both buffers with the spawn point, so reads before 1024 frames return that point instead
 * of stale data. The screen-out flag is only stored and exposed here.
 */
using UnityEngine;

/// <summary>
/// 準拠ゴースト
/// </summary>
public class Enemy_Compliance_Ghost : Enemy {
	/// <summary>
	/// バッファーの最大
	/// </summary>
	private const int BUFFER_MAX = 1024;
	
	/// <summary>
	/// 位置バッファ
	/// </summary>
	Vector3[] m_pos_buffer = null;
	
	/// <summary>
	/// 以前の位置
	/// </summary>
	Vector3 m_befor_pos = Vector3.zero;
	
	/// <summary>
	/// 角度バッファ
	/// </summary>
	float[] m_angle_buffer = null;
	
	/// <summary>
	/// 位置利用の添字
	/// </summary>
	int m_pos_buffer_index = 0;
	
	/// <summary>
	/// 画面外に出た時に削除していいフラグ
	/// </summary>
	protected bool m_screen_out_flg = false;

	/// <summary>
	/// 処理開始時の初期化
	/// </summary>
	protected override void InitEachClass ()
	{
		// Buffers are allocated before Individual_Init, so subclass setup can use them.
		m_pos_buffer = new Vector3 [BUFFER_MAX];
		m_angle_buffer = new float [BUFFER_MAX];
		m_pos_buffer_index = 0;
		m_screen_out_flg = false;
		
		Individual_Init();
	}
	
	/// <summary>
	/// 出現時の初期化
	/// </summary>
	public void InitParam ( Vector3 appearPosition )
	{
		// バッファに敵の出現位置を保存
		for ( int i = 0; i < BUFFER_MAX; i++ )
		{
			// Fills every slot so that any lookback index returns the spawn point until it is
			// overwritten.
			m_pos_buffer [ i ] = appearPosition;
			m_angle_buffer [ i ] = 0.0f;
		}
		m_pos_buffer_index = 0;
		m_befor_pos = Vector3.zero;
	}
	
	/// <summary>
	/// 敵毎の初期化処理
	/// </summary>
	protected virtual void Individual_Init (){}
	
	/// <summary>
	/// 敵毎の移動処理
	/// </summary>
	protected virtual void Individual_Move (){}
	
	/// <summary>
	/// 画面外フラグ設定処理
	/// </summary>
	public void set_ScreenOut_Flg ( bool flg )
	{
		m_screen_out_flg = flg;
	}
	
	/// <summary>
	/// 画面外フラグ取得処理
	/// </summary>
	public bool get_ScreenOut_Flg ()
	{
		return m_screen_out_flg;
	}
	
	/// <summary>
	/// 更新処理
	/// </summary>
	protected override void Update ()
	{
		// A dead instance only counts time until deathTime, then destroys itself. Movement and
		// recording stop.
		time += Time.deltaTime;
		if ( isDeath )
		{
			if ( time > deathTime )
			{
				Object.Destroy( this.gameObject );
			}
			return;
		}
		
		// 画面外判定を初期化
		isScreenOutFunc = null;
		
		// 移動処理
		MoveUpdate();
		
		// 以前の座標を保存
		m_pos_buffer [ m_pos_buffer_index ] = refTransform.position;
		
		// 以前の角度を保存
		float angle = Mathf.Atan2( m_befor_pos.x - refTransform.position.x,
		                           m_befor_pos.z - refTransform.position.z );
		// Atan2 of previous minus current (x, z) points back toward the last position. rotation.z
		// is added, then the result is wrapped into −π..π.
		angle += refTransform.rotation.z;
		if ( angle > Mathf.PI )
		{
			angle -= Mathf.PI*2.0f;
		}
		else if ( angle < -Mathf.PI )
		{
			angle += Mathf.PI*2.0f;
		}
		m_angle_buffer [ m_pos_buffer_index ] = angle;
		
		// Wraps to 0 after slot 1023, so the oldest entry is overwritten.
		m_pos_buffer_index += 1;
		if ( m_pos_buffer_index >= BUFFER_MAX )
		{
			m_pos_buffer_index = 0;
		}
		m_befor_pos = refTransform.position;
	}
	
	/// <summary>
	/// ゴーストの位置データを取る関数
	/// </summary>
	public Vector3 getBufferPosition ( int ref_index )
	{
		// ref_index 0 returns the newest entry. With index 5, ref 0 reads slot 4. With index 0,
		// ref 0 reads slot 1023. Valid ref_index values are 0–1023.
		int result_index = m_pos_buffer_index - ( ref_index + 1 );
		if ( result_index < 0 )
		{
			result_index += BUFFER_MAX;
		}
		return m_pos_buffer [ result_index ];
	}
	
	/// <summary>
	/// ゴーストの角度データを取る関数
	/// </summary>
	public float getBufferAngle ( int ref_index )
	{
		int result_index = m_pos_buffer_index - ( ref_index + 1 );
		if ( result_index < 0 )
		{
			result_index += BUFFER_MAX;
		}
		return m_angle_buffer [ result_index ];
	}
	
	/// <summary>
	/// 移動処理
	/// </summary>
	protected override void MoveUpdate ()
	{
		// The straight-line path scales by deltaTime and clears isInvalid, which ends the
		// off-screen grace period at once.
		if ( timeOut > 0.0f )
		{
			// 敵毎の移動処理
			Individual_Move();
		}
		else
		{
			Vector3 tmpPosition = refTransform.position;
			tmpPosition += moveVector.normalized * Time.deltaTime * nowVelocity;
			refTransform.position = tmpPosition;
			isInvalid = false;
		}

		// While isInvalid is set, the enemy stays alive off-screen, and the flag clears once
		// Hit.HitScreenOutObject reports false.
		if ( isInvalid )
		{
			if ( Hit.HitScreenOutObject(refTransform.position.x, refTransform.position.z) == false )
			{
				isInvalid = false;
			}
		}
		else
		{
			// Update sets isScreenOutFunc to null just before this call, so this destroy only
			// happens if the move step itself assigns a test.
			if ( isScreenOutFunc != null )
			{
				if ( isScreenOutFunc() )
				{
					Object.Destroy( this.gameObject );
				}
			}
		}
	}
	
	/// <summary>
	/// 死亡時の更新処理
	/// </summary>
	protected override void DeathUpdate (){}
}
