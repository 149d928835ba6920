/// <summary>
/// Multiplayer results menu. The local node is marked winner on a win, and the opponent node only
/// when the local player neither won nor drew. Back leaves the game.
/// </summary>
public class MenuSummaryMultiplayer : Menu
{
	public PlayerMatchPreviewNode previewNodeLocal;
	public PlayerMatchPreviewNode previewNodeOpponent;

	public override void OnMenuOpen()
	{
		base.OnMenuOpen();
		MultiplayerResult result = GameEngineSingleton<PlayerProfile>.Instance.multiplayerResult;
		previewNodeLocal.Set(false);
		previewNodeOpponent.Set(true);
		previewNodeLocal.Winner(result.win);
		previewNodeOpponent.Winner(!result.win && !result.draw);
	}

	public void OnBackClicked()
	{
		Global.global.gameSynchronizer.LeaveGame();
	}
}
