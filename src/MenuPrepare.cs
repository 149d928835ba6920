/// <summary>
/// Pre-match menu whose skip button sends a skip request and closes all menus.
/// </summary>
public class MenuPrepare : Menu
{
	public void OnSkipClicked()
	{
		Global.global.gameSynchronizer.SendSkipIntro();
		Global.global.menuManager.ShowMenu(null, false);
	}
}
