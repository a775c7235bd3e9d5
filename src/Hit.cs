using UnityEngine;

/// <summary>
/// Screen-edge and area checks on the world x/z plane, against the screen edges MyMath projects onto
/// the ground (left/right in x, bottom/top in z). InitHit marks the edges to be read again from
/// MyMath at the next check, since BaseScene calls it just before MyMath.InitMath.
/// </summary>
public static class Hit
{
	/// <summary>
	/// How far past an edge an object may go before it counts as gone (bullets, items, enemies).
	/// No caller states it; a plain 2 world units.
	/// </summary>
	private const float SURPLUS = 2.0f;
	/// <summary>
	/// The smaller margin at which a boss turns back, so it turns before it would count as gone.
	/// </summary>
	private const float SURPLUS_MARGIN = 1.0f;

	// Edge bits of HitScreenOutAdjust.
	private const int OUT_LEFT	= 1;
	private const int OUT_RIGHT	= 2;
	private const int OUT_BOTTOM	= 4;
	private const int OUT_TOP	= 8;

	private static bool		isInit = false;
	private static float	left, right, bottom, top;

	public static void InitHit()
	{
		isInit = false;
	}

	private static void ReadScreen()
	{
		if( isInit ){
			return;
		}
		left	= MyMath.GetScreenLeftOfWorld();
		right	= MyMath.GetScreenRightOfWorld();
		bottom	= MyMath.GetScreenBottomOfWorld();
		top		= MyMath.GetScreenTopOfWorld();
		isInit = true;
	}

	private static bool OutOf( float x, float z, float margin )
	{
		ReadScreen();
		return x < left - margin || x > right + margin || z < bottom - margin || z > top + margin;
	}

	/// <summary>
	/// true when the point is outside the screen.
	/// </summary>
	public static bool HitScreenOutObject( float x, float z )
	{
		return OutOf( x, z, 0.0f );
	}

	public static bool HitScreenOutObject( ref Vector3 pos )
	{
		return OutOf( pos.x, pos.z, 0.0f );
	}

	/// <summary>
	/// true when the point is further than SURPLUS outside the screen: the object may be removed.
	/// </summary>
	public static bool HitScreenOutSurplus( float x, float z )
	{
		return OutOf( x, z, SURPLUS );
	}

	public static bool HitScreenOutSurplus( ref Vector3 pos )
	{
		return OutOf( pos.x, pos.z, SURPLUS );
	}

	public static bool HitScreenOutSurplusMargin( float x, float z )
	{
		return OutOf( x, z, SURPLUS_MARGIN );
	}

	/// <summary>
	/// Puts a point outside the screen back on the edge it crossed and returns the edges as bits:
	/// 1 left, 2 right (x), 4 bottom, 8 top (z); 0 when it was inside.
	/// </summary>
	public static int HitScreenOutAdjust( ref Vector3 pos )
	{
		ReadScreen();
		int result = 0;
		if( pos.x < left ){
			pos.x = left;
			result |= OUT_LEFT;
		}else if( pos.x > right ){
			pos.x = right;
			result |= OUT_RIGHT;
		}
		if( pos.z < bottom ){
			pos.z = bottom;
			result |= OUT_BOTTOM;
		}else if( pos.z > top ){
			pos.z = top;
			result |= OUT_TOP;
		}
		return result;
	}

	/// <summary>
	/// Keeps the player inside the screen; each value is added to one edge, in the order the caller
	/// passes them: bottomV to the bottom edge (the ship's -2.3 lets it into the strip below the
	/// raised bottom edge), bottomH to the top edge, topH to the left edge and topV to the right edge
	/// (±1.4 for the ship, ±3.4 for the widest robo: half the body stays inside).
	/// </summary>
	public static void HitTapScreenOutAdjust( ref Vector3 pos, float bottomV, float bottomH, float topH, float topV )
	{
		ReadScreen();
		pos.x = Mathf.Clamp( pos.x, left + topH, right + topV );
		pos.z = Mathf.Clamp( pos.z, bottom + bottomV, top + bottomH );
	}

	/// <summary>
	/// true while an enemy at the point may attack: inside the screen.
	/// </summary>
	public static bool HitAttackArea( float x, float z )
	{
		return !OutOf( x, z, 0.0f );
	}

	/// <summary>
	/// true when p lies in r (x and y of the rect, edges included).
	/// </summary>
	public static bool HitPointRect( Vector2 p, Rect r )
	{
		return p.x >= r.x && p.x <= r.x + r.width && p.y >= r.y && p.y <= r.y + r.height;
	}
}
