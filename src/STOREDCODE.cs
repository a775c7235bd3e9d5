/// <summary>
/// Stored counts kept in PlayerData slots (cast to int as the slot number).
/// </summary>
public enum STOREDCODE
{
	/// <summary>
	/// Pending "next stage" jumps from the equipment screen after a result, one used per jump.
	/// A free slot.
	/// </summary>
	NORMAL_NEXTSTAGE = 59,
}
