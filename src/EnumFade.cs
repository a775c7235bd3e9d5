/// <summary>
/// Direction of a fade: FADE_IN uncovers the screen (alpha to 0), FADE_OUT covers it (alpha to 1).
/// </summary>
public enum EnumFade
{
	FADE_IN,
	FADE_OUT
}
