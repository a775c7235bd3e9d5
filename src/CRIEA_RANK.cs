/// <summary>
/// Game rank values compared with GameManager.GetGameRank(), which is the stage number / 30 capped
/// at 10. HIGH is that cap, so the == test matches every stage from 300 on.
/// </summary>
public enum CRIEA_RANK
{
	HIGH = 10
}
