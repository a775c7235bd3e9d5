/// <summary>
/// Registers the player's ranking name (user slot 2, see NetworkUtility.GetUserName) on the
/// server. Only return_code is read; the ranking reply brings the registered name back.
/// </summary>
public class WwwNameData : WwwReturnCodeData<WwwNameData>
{
	// 送信用のJSON情報取得.
	public string GetSendJson()
	{
		string userId = MonoSingleton<NetworkUtility>.instance.GetUserId();
		string userName = MonoSingleton<NetworkUtility>.instance.GetUserName();

		// The name is sent as a quoted string; NetworkUtility strips its spaces before sending.
		string sendStr = "{ \n\t\t\t\t\t\"" + JsonFieldName.USER_ID + "\" \t: " + userId +
					",\n\t\t\t\t\t\"" + JsonFieldName.USER_NAME + "\"\t: \"" + userName + "\"" +
					"\n\t\t\t\t}";

		return sendStr;
	}
}
