/// <summary>
/// Names for the animation types of Ngui_Lib.Create_AnimButton*, which take them as int.
/// BtnAnimetion draws type n with the sprites of its n-th size (0 small, 1 medium).
/// </summary>
public class AnimButton
{
	public class TYPE
	{
		// 通常(小)
		public const int NOTHING = 0;
		// 拡大(中)
		public const int SCALE = 1;
	}
}
