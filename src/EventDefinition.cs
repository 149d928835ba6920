/// <summary>
/// Event settings: score or domination mode, ID, name, fee, prize, and XP for a win or a loss.
/// </summary>
[System.Serializable]
public class EventDefinition
{
	public enum EventGameMode
	{
		Score,
		Domination
	}

	public EventGameMode eventGameMode;
	public string eventID;
	public string eventName;
	public int fee;
	public int prize;
	public int xpWin;
	public int xpLose;
}
