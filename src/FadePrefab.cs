using UnityEngine;

/// <summary>
/// A coloured full-screen fade as an object (prefab Resources/FadePrefab): the flash on damage or a
/// formation change, and the black fades of the equipment screen. Each request starts from the far
/// end (FADE_IN from fully coloured, FADE_OUT from clear), so the same instance can flash again.
/// The object destroys itself when its fade ends, unless SetDestroy(false) keeps it.
/// </summary>
public class FadePrefab : MonoBehaviour
{
	private Color		fadeColor = new Color( 0.0f, 0.0f, 0.0f );
	private float		alpha = 0.0f;
	private float		targetAlpha = 0.0f;
	private float		speed = 0.0f;		// alpha per second
	private bool		isRun = false;
	private bool		isDestroy = true;
	private Texture2D	texture = null;

	public void SetFadeColor( float r, float g, float b )
	{
		fadeColor = new Color( r, g, b );
	}

	/// <summary>
	/// FADE_IN goes from 1 to 0, FADE_OUT from 0 to 1, in the given seconds.
	/// </summary>
	public void FadeRequest( EnumFade mode, float seconds )
	{
		if( mode == EnumFade.FADE_IN ){
			alpha = 1.0f;
			targetAlpha = 0.0f;
		}else{
			alpha = 0.0f;
			targetAlpha = 1.0f;
		}
		speed = ( seconds > 0.0f ) ? 1.0f / seconds : 0.0f;
		isRun = true;
	}

	public void RequestFadeInBlack( float seconds )
	{
		SetFadeColor( 0.0f, 0.0f, 0.0f );
		FadeRequest( EnumFade.FADE_IN, seconds );
	}

	public void RequestFadeOutBlack( float seconds )
	{
		SetFadeColor( 0.0f, 0.0f, 0.0f );
		FadeRequest( EnumFade.FADE_OUT, seconds );
	}

	public bool IsRun()
	{
		return isRun;
	}

	public float GetAlpha()
	{
		return alpha;
	}

	/// <summary>
	/// false keeps the object after its fade ends (GameManager's damage flash is reused).
	/// </summary>
	public void SetDestroy( bool flg )
	{
		isDestroy = flg;
	}

	// Steps 1/60 s a frame like Fade, so a paused timeScale does not stop it.
	void Update()
	{
		if( !isRun ){
			return;
		}
		alpha = Fade.Step( alpha, targetAlpha, speed );
		if( alpha == targetAlpha ){
			isRun = false;
			if( isDestroy ){
				Destroy( gameObject );
			}
		}
	}

	void OnGUI()
	{
		if( alpha <= 0.0f ){
			return;
		}
		if( texture == null ){
			texture = new Texture2D( 1, 1, TextureFormat.RGB24, false );
		}
		Color color = GUI.color;
		GUI.color = new Color( fadeColor.r, fadeColor.g, fadeColor.b, alpha );
		GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), texture );
		GUI.color = color;
	}
}
