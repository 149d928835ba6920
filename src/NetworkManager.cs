/*
 * Wraps Photon networking and Photon Chat for matchmaking and friend chat. Rooms hold two players
 * and are created or searched in a SQL lobby, where a room property carries the creator's rank so
 * FindRoom can filter by rank range. Photon callbacks arriving on this component are turned into
 * NetworkPlayer objects for the local player and one opponent, then forwarded to every registered
 * listener through Notify. The chat client is created once a logged-in account exists and is
 * serviced every frame. It tracks added friends and their online flags.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;
using UnityEngine;

public class NetworkManager : MonoBehaviour, IChatClientListener
{
	/// <summary>
	/// Room property that is visible in the lobby and holds the rank. FindRoom's SQL filter refers
	/// to it by this name.
	/// </summary>
	private const string RankProperty = "C0";

	/// <summary>
	/// A value of none means connect to the best cloud server instead of a fixed region.
	/// </summary>
	public CloudRegionCode connectRegionCode = CloudRegionCode.none;
	public ConnectionProtocol connectProtocol = ConnectionProtocol.Udp;
	public NetworkPlayer localPlayer;
	public NetworkPlayer opponentPlayer;
	public string cachedRevengeMessage;
	public bool disconnectedInGame;

	/// <summary>
	/// A SQL lobby is what lets JoinRandomRoom accept the rank filter string.
	/// </summary>
	private readonly TypedLobby lobby = new TypedLobby("Matchmaking", LobbyType.SqlLobby);
	private readonly List<INetworkManagerListener> listeners = new List<INetworkManagerListener>();
	private readonly Dictionary<string, GameEngineChatFriend> chatFriends = new Dictionary<string, GameEngineChatFriend>();
	private ChatClient chatClient;

	private void Update()
	{
		if (chatClient != null)
		{
			// The chat client does no work unless serviced, so calling it every frame keeps chat
			// connected and its callbacks flowing.
			chatClient.Service();
		}
	}

	public void AddListener(INetworkManagerListener listener)
	{
		// Duplicates are ignored, so a listener is notified once per event.
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}

	public void RemoveListener(INetworkManagerListener listener)
	{
		listeners.Remove(listener);
	}

	public void Connect()
	{
		// Chat connects even when Photon is already connected.
		ConnectChat();
		if (PhotonNetwork.connected)
		{
			return;
		}
		PhotonNetwork.SwitchToProtocol(connectProtocol);
		if (connectRegionCode == CloudRegionCode.none)
		{
			// Application.version is passed as the game version, so clients with different
			// versions are kept apart.
			PhotonNetwork.ConnectToBestCloudServer(Application.version);
		}
		else
		{
			PhotonNetwork.ConnectToRegion(connectRegionCode, Application.version);
		}
	}

	public bool IsConnected()
	{
		return PhotonNetwork.connected;
	}

	public bool IsMultiPlayer()
	{
		// A room with only the local player in it does not count as multiplayer.
		return PhotonNetwork.inRoom && opponentPlayer != null;
	}

	public void Reset()
	{
		localPlayer = null;
		opponentPlayer = null;
		cachedRevengeMessage = null;
		disconnectedInGame = false;
		// Restarts the message queue in case PauseMessageQueue stopped it.
		PhotonNetwork.isMessageQueueRunning = true;
	}

	public void CreateRoom()
	{
		SetLocalPlayerProperties();
		RoomOptions options = new RoomOptions();
		options.MaxPlayers = 2;
		// Copies the rank that SetLocalPlayerProperties stored into the room. Listing it in
		// CustomRoomPropertiesForLobby makes it visible to the lobby filter.
		options.CustomRoomProperties = new Hashtable { { RankProperty, PhotonNetwork.player.CustomProperties["Rank"] } };
		options.CustomRoomPropertiesForLobby = new string[] { RankProperty };
		// A refused call produces the same failure callback a server error would, so listeners
		// handle both the same way.
		if (!PhotonNetwork.CreateRoom(null, options, lobby))
		{
			Notify(listener => listener.OnNetworkRoomJoinFailed(ErrorCode.OperationNotAllowedInCurrentState));
		}
	}

	public void FindRoom(int rangeMin, int rangeMax)
	{
		SetLocalPlayerProperties();
		// For example, rangeMin 5 and rangeMax 10 give the filter C0 >= 5 AND C0 <= 10.
		string filter = RankProperty + " >= " + rangeMin + " AND " + RankProperty + " <= " + rangeMax;
		if (!PhotonNetwork.JoinRandomRoom(null, 2, MatchmakingMode.FillRoom, lobby, filter))
		{
			// A local refusal is reported as a random-join failure, which is what
			// MenuOnlineChallenges reacts to by iterating its MatchMaker.
			Notify(listener => listener.OnNetworkRoomJoinRandomFailed(ErrorCode.OperationNotAllowedInCurrentState));
		}
	}

	public void JoinRoom(string roomName)
	{
		SetLocalPlayerProperties();
		if (!PhotonNetwork.JoinRoom(roomName))
		{
			Notify(listener => listener.OnNetworkRoomJoinFailed(ErrorCode.OperationNotAllowedInCurrentState));
		}
	}

	public void LeaveRoom()
	{
		if (PhotonNetwork.inRoom)
		{
			PhotonNetwork.LeaveRoom();
		}
	}

	public NetworkPlayer GetPlayer(int photonPlayerId)
	{
		// Matches a Photon actor ID against the two known players. Returns null for anyone else,
		// or before a room has been joined.
		if (localPlayer != null && localPlayer.photonPlayer.ID == photonPlayerId)
		{
			return localPlayer;
		}
		if (opponentPlayer != null && opponentPlayer.photonPlayer.ID == photonPlayerId)
		{
			return opponentPlayer;
		}
		return null;
	}

	public void RemoveRPCs(NetworkPlayer player)
	{
		if (player != null)
		{
			PhotonNetwork.RemoveRPCs(player.photonPlayer);
		}
	}

	public void PauseMessageQueue()
	{
		// Stops Photon from dispatching incoming messages until Reset or OnJoinedRoom turns the
		// queue back on.
		PhotonNetwork.isMessageQueueRunning = false;
	}

	public GameEngineChatFriend AddChatFriend(string playerID)
	{
		GameEngineChatFriend friend;
		// Friends are remembered even while chat is offline, and repeated calls return the same
		// entry. OnConnected re-sends the whole list once chat connects.
		if (!chatFriends.TryGetValue(playerID, out friend))
		{
			friend = new GameEngineChatFriend(playerID);
			chatFriends[playerID] = friend;
		}
		ConnectChat();
		if (chatClient != null && chatClient.CanChat)
		{
			chatClient.AddFriends(new string[] { playerID });
		}
		return friend;
	}

	public void SendPrivateMessage(GameEngineChatMessage message)
	{
		if (chatClient != null && chatClient.CanChat)
		{
			// The sender is stamped only when the message is actually sent. Otherwise nothing
			// happens and senderPlayerID stays unset.
			message.senderPlayerID = chatClient.UserId;
			chatClient.SendPrivateMessage(message.recipientPlayerID, message.message);
		}
	}

	private void ConnectChat()
	{
		PlayerAccountProfile profile = GameEngineSingleton<PlayerAccount>.Instance.userProfile;
		string userID = profile != null ? profile.userPlayerAccountID : null;
		// No account means no chat. A client already logged in as this user is kept, while a
		// different user gets a new client.
		if (string.IsNullOrEmpty(userID) || (chatClient != null && chatClient.UserId == userID))
		{
			return;
		}
		chatClient = new ChatClient(this);
		chatClient.Connect(Application.version, new AuthenticationValues(userID));
	}

	private void SetLocalPlayerProperties()
	{
		PlayerAccountProfile profile = GameEngineSingleton<PlayerAccount>.Instance.userProfile;
		// Without a profile, the player's existing properties are left as they were.
		if (profile == null)
		{
			return;
		}
		PhotonNetwork.player.NickName = profile.userDisplayName;
		// The Rank set here is what CreateRoom copies into the room's lobby property.
		PhotonNetwork.player.SetCustomProperties(new Hashtable
		{
			{ "PlayFabId", profile.userPlayerAccountID },
			{ "Rank", profile.rank },
			{ "Country", profile.userCountryCode },
			{ "Avatar", profile.userAccountInfo != null && profile.userAccountInfo.TitleInfo != null ? profile.userAccountInfo.TitleInfo.AvatarUrl : null }
		});
	}

	private NetworkPlayer CreatePlayer(PhotonPlayer photonPlayer, bool isOpponent)
	{
		NetworkPlayer player = new NetworkPlayer(photonPlayer, isOpponent);
		if (!isOpponent)
		{
			// Reads the local player's picture from the account profile, which must already be
			// loaded at this point.
			player.profileImage = GameEngineSingleton<PlayerAccount>.Instance.userProfile.userProfilePicture;
		}
		else if (!string.IsNullOrEmpty(player.avatarURL))
		{
			// The opponent's avatar loads asynchronously, so profileImage may still be unset when
			// listeners first see this player.
			PlayerAccount.GetAvatarFromURL(player.avatarURL, sprite => player.profileImage = sprite);
		}
		return player;
	}

	private void Notify(Action<INetworkManagerListener> call)
	{
		// Iterates over a copy, so a callback can add or remove listeners safely mid-loop.
		// Destroyed Unity objects compare equal to null, so they are dropped instead of called.
		foreach (INetworkManagerListener listener in listeners.ToArray())
		{
			if (listener is UnityEngine.Object && (UnityEngine.Object)listener == null)
			{
				listeners.Remove(listener);
				continue;
			}
			call(listener);
		}
	}

	private void OnConnectedToPhoton()
	{
		Notify(listener => listener.OnNetworkConnected());
	}

	private void OnConnectedToMaster()
	{
		Notify(listener => listener.OnNetworkConnectedMaster());
		// Joins the matchmaking lobby as soon as the master server is reached, so the SQL filter
		// and lobby properties apply to later room calls.
		PhotonNetwork.JoinLobby(lobby);
	}

	private void OnJoinedLobby()
	{
		Notify(listener => listener.OnNetworkLobbyJoined(lobby.Name));
	}

	private void OnFailedToConnectToPhoton(DisconnectCause cause)
	{
		Notify(listener => listener.OnNetworkConnectFailed(cause));
	}

	private void OnDisconnectedFromPhoton()
	{
		// Marks the local player as disconnected before listeners hear of it.
		if (localPlayer != null)
		{
			localPlayer.connectionState = GameEngineNetworkPlayer.ConnectionState.Disconnected;
		}
		Notify(listener => listener.OnNetworkDisconnected());
	}

	private void OnPhotonRandomJoinFailed(object[] codeAndMsg)
	{
		// The first element of Photon's code-and-message array is the error code.
		Notify(listener => listener.OnNetworkRoomJoinRandomFailed(Convert.ToInt32(codeAndMsg[0])));
	}

	private void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
		Notify(listener => listener.OnNetworkRoomJoinFailed(Convert.ToInt32(codeAndMsg[0])));
	}

	private void OnJoinedRoom()
	{
		// Re-enables the message queue and clears the in-game disconnect flag for the new room.
		PhotonNetwork.isMessageQueueRunning = true;
		disconnectedInGame = false;
		localPlayer = CreatePlayer(PhotonNetwork.player, false);
		PhotonPlayer[] others = PhotonNetwork.otherPlayers;
		// On joining an existing room, the other occupant becomes the opponent. On creating a
		// room, the opponent arrives later through OnPhotonPlayerConnected.
		opponentPlayer = others.Length > 0 ? CreatePlayer(others[0], true) : null;
		Notify(listener => listener.OnNetworkRoomJoined());
	}

	private void OnPhotonPlayerConnected(PhotonPlayer photonPlayer)
	{
		// Any newly connected player replaces the opponent. Rooms made by CreateRoom hold two
		// players, so this is the second one.
		opponentPlayer = CreatePlayer(photonPlayer, true);
		Notify(listener => listener.OnNetworkPlayerJoined(opponentPlayer));
	}

	private void OnPhotonPlayerDisconnected(PhotonPlayer photonPlayer)
	{
		// Players other than the two known ones are ignored.
		NetworkPlayer player = GetPlayer(photonPlayer.ID);
		if (player != null)
		{
			player.connectionState = GameEngineNetworkPlayer.ConnectionState.Disconnected;
			Notify(listener => listener.OnNetworkPlayerDisconnected(player));
		}
	}

	public void OnConnected()
	{
		// Re-adds every tracked friend so presence updates also arrive for friends added before
		// chat connected.
		if (chatFriends.Count > 0)
		{
			chatClient.AddFriends(new List<string>(chatFriends.Keys).ToArray());
		}
		Notify(listener => listener.OnChatConnected());
	}

	public void OnPrivateMessage(string sender, object message, string channelName)
	{
		// The recipient is the local chat user, and the message body is converted to text.
		GameEngineChatMessage chatMessage = new GameEngineChatMessage(chatClient.UserId, Convert.ToString(message));
		chatMessage.senderPlayerID = sender;
		Notify(listener => listener.OnChatPrivateMessage(chatMessage));
	}

	public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
	{
		GameEngineChatFriend friend;
		// Status updates for users not added through AddChatFriend are ignored. Any status other
		// than offline counts as online.
		if (chatFriends.TryGetValue(user, out friend))
		{
			friend.isOnline = status != ChatUserStatus.Offline;
			Notify(listener => listener.OnChatOnlineStatusChanged(friend));
		}
	}
}
