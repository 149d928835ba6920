/// <summary>
/// Adds connection, lobby, room and player events to the chat and challenge callbacks.
/// NetworkManager calls these on each registered listener, and Menu implements every one as an
/// empty virtual method.
/// </summary>
public interface INetworkManagerListener : IGameEngineNetworkManagerListener
{
	void OnNetworkConnected();
	void OnNetworkConnectedMaster();
	void OnNetworkDisconnected();
	void OnNetworkConnectFailed(DisconnectCause cause);
	void OnNetworkLobbyJoined(string name);
	void OnNetworkLobbyStatisticsUpdated();
	void OnNetworkRoomJoinRandomFailed(int errorCode);
	void OnNetworkRoomJoinFailed(int errorCode);
	void OnNetworkRoomJoined();
	void OnNetworkPlayerJoined(NetworkPlayer player);
	void OnNetworkPlayerDisconnected(NetworkPlayer player);
}
