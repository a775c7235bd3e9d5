/// <summary>
/// Changes to the save data given as rewards on the result screen.
/// </summary>
public class SetPlayerData
{
	public static SetPlayerData Create()
	{
		return new SetPlayerData();
	}

	/// <summary>
	/// One energy for a post to a social network, up to the cap; saved with the next Save.
	/// </summary>
	public void AddEnegy()
	{
		PlayerData data = PlayerData.GetInstance();
		int energy = data.Get( PlayerData.PARAM.ENERGY ) + 1;
		if( energy > PlayerData.ENERGY_MAX ){
			energy = PlayerData.ENERGY_MAX;
		}
		data.Set( PlayerData.PARAM.ENERGY, energy );
	}
}
