using UnityEngine;

/// <summary>
/// OnGUI drawing of the scenes. Positions are in the GUI space set by SetScreen (top-left origin)
/// and are scaled to the real screen; with onScroll the drawing also follows the scroll position
/// moved by MyInput's touch slides.
/// </summary>
public static class Draw
{
	private static GUISkin	skin = null;
	private static float	screenWidth = 0.0f;
	private static float	screenHeight = 0.0f;
	private static bool		useScrollView = false;
	private static Vector2	scroll = Vector2.zero;

	public static void SetGUISkin( GUISkin guiSkin )
	{
		skin = guiSkin;
	}

	/// <summary>
	/// Sets the size of the GUI space that positions are given in.
	/// </summary>
	public static void SetScreen( int width, int height )
	{
		screenWidth = width;
		screenHeight = height;
	}

	/// <summary>
	/// Turns on the scroll view: drawing is offset by the scroll position from then on.
	/// </summary>
	public static void onScroll()
	{
		useScrollView = true;
		scroll = Vector2.zero;
	}

	/// <summary>
	/// Moves the scroll view by a touch delta (screen y points up, GUI y points down).
	/// </summary>
	public static void scrollScreen( Vector2 delta )
	{
		if( !useScrollView ){
			return;
		}
		scroll.x += delta.x;
		scroll.y -= delta.y;
	}

	public static void DrawTexture( float x, float y, float w, float h, Texture tex )
	{
		if( tex == null ){
			return;
		}
		GUI.DrawTexture( ToScreen( x, y, w, h ), tex );
	}

	/// <summary>
	/// Draws text with the skin set by SetGUISkin. The engine stand-in has no GUIStyle, so the style
	/// name (a style of that skin, e.g. "Japan") is not looked up.
	/// </summary>
	public static void DrawText( float x, float y, float w, float h, string text, string style )
	{
		GUISkin last = GUI.skin;
		if( skin != null ){
			GUI.skin = skin;
		}
		GUI.Label( ToScreen( x, y, w, h ), text );
		GUI.skin = last;
	}

	private static Rect ToScreen( float x, float y, float w, float h )
	{
		float sx = ( screenWidth > 0.0f ) ? Screen.width / screenWidth : 1.0f;
		float sy = ( screenHeight > 0.0f ) ? Screen.height / screenHeight : 1.0f;
		if( useScrollView ){
			x += scroll.x;
			y += scroll.y;
		}
		return new Rect( x * sx, y * sy, w * sx, h * sy );
	}
}
