/*
 * Spawns 8 units above the top edge at a random x, then moves straight down by a fixed 0.1 per
 * frame. It raises the screen-out flag once z is below the bottom edge.
 */
using UnityEngine;

/// <summary>
/// 準拠ゴースト00番
/// </summary>
public class Enemy_Compliance_Ghost_00 : Enemy_Compliance_Ghost {
	protected override void Individual_Init ()
	{
		// 初期化情報
		float left = MyMath.GetScreenLeftOfWorld();
		float right = MyMath.GetScreenRightOfWorld();
		float top = MyMath.GetScreenTopOfWorld();
		
		// ランダムにx座標を設定
		float x = Random.Range( left, right);
		
		// 初期座標を取得
		Vector3 target_point = refTransform.position;
		target_point.x = x;
		// Only x is random. y is 0 and z is top + 8.
		refTransform.position = new Vector3( x, 0, top+8);
	}
	
	protected override void Individual_Move()
	{
		// 一画面辺りの移動距離
		float speed = 0.1f;
		
		// 初期化情報
		float bottom = MyMath.GetScreenBottomOfWorld();
		
		// 移動
		Vector3 pos = refTransform.position;
		// A fixed step per call, not scaled by deltaTime.
		pos.z -= speed;
		refTransform.position = pos;
		
		// 画面下に出たなら
		if ( pos.z < bottom )
		{
			set_ScreenOut_Flg( true );
		}
	}
	
	public void TestMessage ()
	{
	}
}
