// Stand-in for PUN classic's PhotonPlayer: an actor of a room with its nickname and custom properties.
using ExitGames.Client.Photon;

public class PhotonPlayer
{
	public int ID { get; internal set; }
	public string NickName { get; set; }
	public Hashtable CustomProperties { get; private set; }

	internal PhotonPlayer(int id, string nickName)
	{
		ID = id;
		NickName = nickName;
		CustomProperties = new Hashtable();
	}

	public bool IsMasterClient
	{
		get { return PhotonNetwork.room != null && PhotonNetwork.room.masterClientId == ID; }
	}

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		foreach (var entry in propertiesToSet)
		{
			if (entry.Value == null)
			{
				CustomProperties.Remove(entry.Key);
			}
			else
			{
				CustomProperties[entry.Key] = entry.Value;
			}
		}
	}
}
