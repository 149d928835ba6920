/// <summary>
/// Build flags: whether touch input is supported, and the app name used when tagging URLs.
/// </summary>
public class GameEngineBuildConfiguration
{
	public bool touchSupported;
	public string appName;

	public GameEngineBuildConfiguration(bool touchSupported, string appName)
	{
		this.touchSupported = touchSupported;
		this.appName = appName;
	}
}
