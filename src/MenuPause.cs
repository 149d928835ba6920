/// <summary>
/// Pause menu. However it is closed, closing it clears both the global pause flag and the game's
/// pause.
/// </summary>
public class MenuPause : Menu
{
	public override void OnMenuClose()
	{
		base.OnMenuClose();
		Global.global.isPaused = false;
		Game.SetPause(false);
	}

	public void OnBackClicked()
	{
		GameEngineSingleton<GameEngineAudio>.Instance.Click(true);
		CloseSelf();
	}
}
