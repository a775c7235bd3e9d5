/// <summary>
/// Version information sent to the server ("ver" of INIT and RESUME).
/// </summary>
public static class ConfigManager
{
	/// <summary>
	/// The app's bundle version; the same version that names the asset-bundle folder.
	/// </summary>
	public static string GetBundleVersion()
	{
		return GameConfig.APP_VERSION;
	}
}
