// Host side of the PUN and Photon Chat stand-ins: the test or example plays the Photon cloud and the remote player.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;

public static class PhotonHost
{
	public static List<string> sentRPCs = new List<string>();
	public static CloudRegionCode connectedRegion = CloudRegionCode.none;
	public static ConnectionProtocol connectedProtocol = ConnectionProtocol.Udp;
	public static CloudRegionCode bestRegion = CloudRegionCode.eu;

	public static List<string> bufferedRPCs
	{
		get
		{
			List<string> names = new List<string>();
			if (PhotonNetwork.room != null)
			{
				PhotonNetwork.room.bufferedRPCs.ForEach(rpc => names.Add(rpc.Value));
			}
			return names;
		}
	}

	public static void Reset()
	{
		PhotonNetwork.rooms.Clear();
		PhotonNetwork.incoming.Clear();
		PhotonNetwork.isMessageQueueRunning = true;
		PhotonNetwork.protocol = ConnectionProtocol.Udp;
		PhotonNetwork.player = new PhotonPlayer(-1, "");
		PhotonNetwork.room = null;
		PhotonNetwork.connected = false;
		sentRPCs.Clear();
		connectedRegion = CloudRegionCode.none;
		connectedProtocol = ConnectionProtocol.Udp;
		bestRegion = CloudRegionCode.eu;
		ChatClient.current = null;
		ChatClient.statuses.Clear();
		ChatClient.sent.Clear();
	}

	public static void SeedRoom(string name, Dictionary<string, object> customProperties)
	{
		Hashtable properties = ToHashtable(customProperties);
		PhotonNetwork.rooms.Add(new Room(name, 2, properties, customProperties == null ? null : customProperties.Keys));
	}

	public static PhotonPlayer SeedRoom(string name, Dictionary<string, object> customProperties, string masterNickName, Dictionary<string, object> masterProperties)
	{
		SeedRoom(name, customProperties);
		return PhotonNetwork.FindRoom(name).Add(masterNickName, ToHashtable(masterProperties));
	}

	public static PhotonPlayer AddRemotePlayer(string nickName, Dictionary<string, object> properties)
	{
		Room room = PhotonNetwork.room;
		if (room == null)
		{
			throw new InvalidOperationException("AddRemotePlayer: the local client is not in a room.");
		}
		PhotonPlayer remote = room.Add(nickName, ToHashtable(properties));
		PhotonNetwork.Receive(() => PhotonNetwork.Send("OnPhotonPlayerConnected", remote));
		return remote;
	}

	public static void RemoveRemotePlayer(PhotonPlayer p)
	{
		Room room = PhotonNetwork.room;
		if (room == null || !room.players.Contains(p))
		{
			return;
		}
		bool masterSwitched = room.Remove(p);
		PhotonNetwork.Receive(() =>
		{
			PhotonNetwork.Send("OnPhotonPlayerDisconnected", p);
			if (masterSwitched)
			{
				PhotonNetwork.Send("OnMasterClientSwitched", room.players.Find(other => other.ID == room.masterClientId));
			}
		});
	}

	public static void DeliverRPC(PhotonPlayer sender, int viewID, string methodName, params object[] args)
	{
		if (PhotonNetwork.room == null)
		{
			return;
		}
		PhotonNetwork.Receive(() =>
		{
			PhotonView view = PhotonView.Find(viewID);
			if (view == null)
			{
				UnityEngine.Debug.Log("Received RPC \"" + methodName + "\" for viewID " + viewID + " but this PhotonView does not exist.");
				return;
			}
			PhotonNetwork.ExecuteRPC(view, methodName, args, sender);
		});
	}

	public static void Instantiate(PhotonPlayer sender, string prefabName)
	{
		PhotonNetwork.Receive(() => PhotonNetwork.Instantiate(prefabName, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity, sender));
	}

	public static void DropConnection()
	{
		if (PhotonNetwork.connected)
		{
			PhotonNetwork.Drop();
			PhotonNetwork.Send("OnConnectionFail", DisconnectCause.DisconnectByClientTimeout);
			PhotonNetwork.Send("OnDisconnectedFromPhoton");
		}
	}

	public static void SetFriendOnline(string playerID, bool online)
	{
		int status = online ? ChatUserStatus.Online : ChatUserStatus.Offline;
		ChatClient.statuses[playerID] = status;
		if (ChatClient.current != null && ChatClient.current.friends.Contains(playerID))
		{
			ChatClient.current.Enqueue(listener => listener.OnStatusUpdate(playerID, status, false, null));
		}
	}

	public static void DeliverPrivateMessage(string senderPlayerID, string message)
	{
		ChatClient client = ChatClient.current;
		if (client != null && client.CanChat)
		{
			client.Enqueue(listener => listener.OnPrivateMessage(senderPlayerID, message, senderPlayerID + ":" + client.UserId));
		}
	}

	private static Hashtable ToHashtable(Dictionary<string, object> values)
	{
		Hashtable table = new Hashtable();
		if (values != null)
		{
			foreach (KeyValuePair<string, object> entry in values)
			{
				table[entry.Key] = entry.Value;
			}
		}
		return table;
	}
}
