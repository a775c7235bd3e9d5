/// <summary>
/// Move ids passed to Enemy.SetMoveFunction beside Enemy.MOVE_PATTERN. They lie past
/// MOVE_PATTERN.MAX, so SetMoveFunction sets no move for them: the caller moves itself.
/// </summary>
public class MOVE_FUNCTION_ID
{
	// 8方向移動(ボスのパーツ)
	public const int E_WAYPOINT_DIAGONAL = 100;
}
