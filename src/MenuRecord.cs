/// <summary>
/// Menu that sets Game's static playback mode flag.
/// </summary>
public class MenuRecord : Menu
{
	public void OnPlayback(bool playback)
	{
		Game.playbackModeActive = playback;
	}
}
