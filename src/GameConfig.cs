/// <summary>
/// Build constants. APP_VERSION names the asset-bundle folder on the server (Stg2AbMan).
/// </summary>
public static class GameConfig
{
	// No file states the number; a plain version string.
	public const string APP_VERSION = "1.0.0";
}
