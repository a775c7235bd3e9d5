/// <summary>
/// Purchase item kinds, stored as int values 0, 1 and 2.
/// </summary>
public enum DemoItemType : int
{
	CONSUMABLE,
	NON_CONSUMABLE,
	SUBSCRIPTION,
}
