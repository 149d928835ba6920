/// <summary>
/// Chat friend identified by player ID, with a flag for whether they are online.
/// </summary>
public class GameEngineChatFriend
{
	public string playerID;
	public bool isOnline;

	public GameEngineChatFriend(string playerID)
	{
		this.playerID = playerID;
	}
}
