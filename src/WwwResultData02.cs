/// <summary>
/// Second form of the stage result, sent to the same resultscore URL: the stage, the level, the
/// total score and the experience only. Only return_code is read from the reply.
/// </summary>
public class WwwResultData02 : WwwReturnCodeData<WwwResultData02>
{
	// 送信用のJSON情報取得.
	public string GetSendJson()
	{
		PlayerData playerData = PlayerData.GetInstance();

		string userId = MonoSingleton<NetworkUtility>.instance.GetUserId();
		int selectStageNo = playerData.Get(PlayerData.PlayerDataKind.Now_Stage_NO);
		int selectGameLevel = playerData.Get(PlayerData.PlayerDataKind.Played_Level);

		string sendStr = "{ \n\t\t\t\t\t\"" + JsonFieldName.USER_ID + "\" \t\t\t: " + userId +
					",\n\t\t\t\t\t\"" + JsonFieldName.SELECT_STAGE_NO + "\"\t\t: " + selectStageNo +
					",\n\t\t\t\t\t\"" + JsonFieldName.SELECT_GAME_LEVEL + "\"\t: " + selectGameLevel +
					",\n\t\t\t\t\t\"" + JsonFieldName.TOTAL_SCORE + "\"\t\t\t: " + GameManager.GetTotalScore() +
					",\n\t\t\t\t\t\"" + JsonFieldName.EXP + "\"\t\t\t\t\t: " + GameManager.GetExp() +
					"\n\t\t\t\t}";

		return sendStr;
	}
}
