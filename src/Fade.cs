using UnityEngine;

/// <summary>
/// The full-screen black fade of the scenes. The alpha (0 = clear, 1 = covered) is static, so it
/// survives a scene load: the next scene sees GetAlpha() >= 1 after the last one faded out. The fade
/// steps 1/60 s per Update (BaseScene runs at 60 frames a second), so a timeScale of 0 left by a
/// pause does not stop it.
/// </summary>
public static class Fade
{
	/// <summary>
	/// Length of a fade when no time is given; no caller states one, so a plain half second.
	/// </summary>
	private const float DEFAULT_TIME = 0.5f;
	private const float FRAME_TIME = 1.0f / 60.0f;

	private static float		alpha = 0.0f;
	private static float		targetAlpha = 0.0f;
	private static float		speed = 0.0f;		// alpha per second
	private static bool			isRun = false;
	private static Texture2D	texture = null;

	/// <summary>
	/// Prepares the texture drawn over the screen. The alpha is kept as the last scene left it.
	/// </summary>
	public static void Init()
	{
		if( texture == null ){
			texture = new Texture2D( 1, 1, TextureFormat.RGB24, false );
		}
	}

	/// <summary>
	/// Moves the alpha toward 0 (FADE_IN) or 1 (FADE_OUT) from where it is now.
	/// </summary>
	public static void FadeRequest( EnumFade mode )
	{
		FadeRequest( mode, DEFAULT_TIME );
	}

	/// <summary>
	/// As FadeRequest(mode); a full fade from 0 to 1 or back takes the given seconds.
	/// </summary>
	public static void FadeRequest( EnumFade mode, float seconds )
	{
		targetAlpha = ( mode == EnumFade.FADE_IN ) ? 0.0f : 1.0f;
		speed = ( seconds > 0.0f ) ? 1.0f / seconds : 0.0f;
		isRun = true;
	}

	/// <summary>
	/// Covers the screen at once, then fades in.
	/// </summary>
	public static void RequestFadeInBlack()
	{
		alpha = 1.0f;
		FadeRequest( EnumFade.FADE_IN );
	}

	/// <summary>
	/// One frame of the fade; the fade stops when the alpha reaches its target.
	/// </summary>
	public static void Update()
	{
		if( !isRun ){
			return;
		}
		alpha = Step( alpha, targetAlpha, speed );
		if( alpha == targetAlpha ){
			isRun = false;
		}
	}

	/// <summary>
	/// One frame's move of an alpha toward its target at speed per second; no speed jumps there.
	/// Shared with FadePrefab.
	/// </summary>
	public static float Step( float now, float target, float speed )
	{
		if( speed <= 0.0f ){
			return target;
		}
		if( now < target ){
			return Mathf.Min( now + speed * FRAME_TIME, target );
		}
		return Mathf.Max( now - speed * FRAME_TIME, target );
	}

	/// <summary>
	/// Draws the black cover with the current alpha (from OnGUI).
	/// </summary>
	public static void DrawGUI()
	{
		if( alpha <= 0.0f ){
			return;
		}
		Init();
		Color color = GUI.color;
		GUI.color = new Color( 0.0f, 0.0f, 0.0f, alpha );
		GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), texture );
		GUI.color = color;
	}

	public static bool IsRun()
	{
		return isRun;
	}

	public static float GetAlpha()
	{
		return alpha;
	}
}
