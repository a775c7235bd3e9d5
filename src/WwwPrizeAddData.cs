/// <summary>
/// Debug request that has the server add one prize (prizeadd) or one present (presentadd) for
/// the player; the next init or resume reply lists it. Both use the same body, and only
/// return_code is read.
/// </summary>
public class WwwPrizeAddData : WwwReturnCodeData<WwwPrizeAddData>
{
	// 送信用のJSON情報取得.
	public string GetSendJson()
	{
		string userId = MonoSingleton<NetworkUtility>.instance.GetUserId();

		string sendStr = "{ \n\t\t\t\t\t\"" + JsonFieldName.USER_ID + "\" \t: " + userId +
					"\n\t\t\t\t}";

		return sendStr;
	}
}
