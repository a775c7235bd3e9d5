/// <summary>
/// Consumable items held in PlayerData slots (PlayerData.Get takes them as they are).
/// </summary>
public class CONSUMPTION
{
	/// <summary>
	/// Continues in stock: non-zero lets the continue screen go on without a purchase. The
	/// continue item's slot, the one GameManager.IsContinue reads (PlayerData.ITEM_INFINITE).
	/// </summary>
	public const int RENSHOU = 48;
}
