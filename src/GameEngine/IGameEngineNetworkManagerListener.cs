/// <summary>
/// Callbacks a listener receives for chat messages, friend presence, the lifecycle of challenge
/// requests, and generic network RPC messages.
/// </summary>
public interface IGameEngineNetworkManagerListener
{
	void OnChatGetMessages(string channelName, string[] senders, object[] messages);
	void OnChatPrivateMessage(GameEngineChatMessage chatMessage);
	void OnChatConnected();
	void OnChatOnlineStatusChanged(GameEngineChatFriend friend);
	void OnChallengeRequestReceived(GameEngineChallengeRequest challengeRequest);
	void OnChallengeRequestAborted(GameEngineChallengeRequest challengeRequest);
	void OnChallengeRequestRejected(GameEngineChallengeRequest challengeRequest);
	void OnNetworkRPC(string message, object param);
}
