/// <summary>
/// Private chat message. The sender is filled in separately, when the message is sent or received.
/// </summary>
public class GameEngineChatMessage
{
	public string senderPlayerID;
	public string recipientPlayerID;
	public string message;

	public GameEngineChatMessage(string recipientPlayerID, string message)
	{
		this.recipientPlayerID = recipientPlayerID;
		this.message = message;
	}
}
