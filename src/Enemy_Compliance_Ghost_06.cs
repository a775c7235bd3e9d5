/*
 * Starts 8 below the bottom edge at a random x and moves up by a fixed 0.2 per frame. Nothing here
 * sets the screen-out flag.
 */
using UnityEngine;

/// <summary>
/// 準拠ゴースト06番
/// </summary>
public class Enemy_Compliance_Ghost_06 : Enemy_Compliance_Ghost {
	public void TestMessage ()
	{
	}
	
	protected override void Individual_Init()
	{
		// 初期化情報
		float left = MyMath.GetScreenLeftOfWorld();
		float right = MyMath.GetScreenRightOfWorld();
		float bottom = MyMath.GetScreenBottomOfWorld();
		
		// ラウンドで取る
		bottom -= 8;
		
		// 出現座標の算出
		float x = Random.Range( left, right );
		
		// Only x is random. z is bottom − 8.
		refTransform.position = new Vector3( x, 0.0f, bottom );
	}

	protected override void Individual_Move ()
	{
		// 一画面辺りの移動距離
		float speed = 0.2f;
		
		// 移動
		Vector3 pos = refTransform.position;
		// A fixed step per call, not scaled by deltaTime.
		pos.z += speed;
		refTransform.position = pos;
	}
}
