using System.Collections.Generic;

public class GameEngineChallengeRequest
{
	public string senderPlayerID;
	public Dictionary<string, object> data;

	public GameEngineChallengeRequest(string senderPlayerID, Dictionary<string, object> data)
	{
		this.senderPlayerID = senderPlayerID;
		this.data = data;
	}
}
