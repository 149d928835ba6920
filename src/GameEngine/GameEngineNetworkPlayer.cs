/// <summary>
/// Wraps a Photon player, copying its nickname and PlayFabId custom property at construction;
/// connection state starts as Connected.
/// </summary>
public class GameEngineNetworkPlayer
{
	public enum ConnectionState
	{
		Connected,
		Disconnected
	}

	public ConnectionState connectionState = ConnectionState.Connected;
	public PhotonPlayer photonPlayer;
	public string playFabId;
	public string name;

	public GameEngineNetworkPlayer(PhotonPlayer photonPlayer)
	{
		this.photonPlayer = photonPlayer;
		name = photonPlayer.NickName;
		playFabId = photonPlayer.CustomProperties["PlayFabId"] as string;
	}
}
