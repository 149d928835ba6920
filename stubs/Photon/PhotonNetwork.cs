// Stand-in for PUN classic's PhotonNetwork over an in-process Photon cloud serving this one client.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
	internal const int MAX_VIEW_IDS = 1000;

	internal static List<Room> rooms = new List<Room>();
	internal static List<Action> incoming = new List<Action>();
	internal static ConnectionProtocol protocol = ConnectionProtocol.Udp;
	private static bool messageQueueRunning = true;

	public static Dictionary<string, GameObject> PrefabCache = new Dictionary<string, GameObject>();

	public static PhotonPlayer player { get; internal set; } = new PhotonPlayer(-1, "");
	public static Room room { get; internal set; }
	public static bool connected { get; internal set; }

	public static bool inRoom
	{
		get { return room != null; }
	}

	public static PhotonPlayer[] otherPlayers
	{
		get { return room == null ? new PhotonPlayer[0] : room.players.FindAll(p => p != player).ToArray(); }
	}

	public static bool isMessageQueueRunning
	{
		get { return messageQueueRunning; }
		// Setting this to true runs queued messages at once, inside the setter; PUN dispatches
		// them on later updates.
		set
		{
			messageQueueRunning = value;
			while (messageQueueRunning && incoming.Count > 0)
			{
				Action message = incoming[0];
				incoming.RemoveAt(0);
				message();
			}
		}
	}

	public static bool SwitchToProtocol(ConnectionProtocol cp)
	{
		protocol = cp;
		return true;
	}

	public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
	{
		if (region == CloudRegionCode.none)
		{
			Debug.Log("PhotonNetwork.ConnectToRegion() needs a region.");
			return false;
		}
		return Connect(region);
	}

	public static bool ConnectToBestCloudServer(string gameVersion)
	{
		// Uses the fixed PhotonHost.bestRegion instead of pinging regions as PUN does.
		return Connect(PhotonHost.bestRegion);
	}

	private static bool Connect(CloudRegionCode region)
	{
		if (connected)
		{
			Debug.Log("PhotonNetwork: already connected.");
			return false;
		}
		connected = true;
		PhotonHost.connectedRegion = region;
		PhotonHost.connectedProtocol = protocol;
		// Here the callbacks fire synchronously, inside the call; in PUN they arrive later from
		// the server, after the method has returned.
		Send("OnConnectedToPhoton");
		Send("OnConnectedToMaster");
		return true;
	}

	internal static void Drop()
	{
		if (room != null)
		{
			ExitRoom();
		}
		connected = false;
	}

	public static bool JoinLobby(TypedLobby typedLobby)
	{
		if (!ReadyForMatchmaking("JoinLobby"))
		{
			return false;
		}
		Send("OnJoinedLobby");
		return true;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!ReadyForMatchmaking("CreateRoom"))
		{
			return false;
		}
		if (roomName == null)
		{
			roomName = Guid.NewGuid().ToString();
		}
		if (FindRoom(roomName) != null)
		{
			Fail("OnPhotonCreateRoomFailed", ErrorCode.GameIdAlreadyExists, "A game with the specified id already exist.");
			return true;
		}
		RoomOptions options = roomOptions ?? new RoomOptions();
		Room created = new Room(roomName, options.MaxPlayers, options.CustomRoomProperties, options.CustomRoomPropertiesForLobby);
		rooms.Add(created);
		Enter(created);
		// Here, and in JoinRoom, JoinRandomRoom and LeaveRoom, the callbacks run before the call
		// returns, unlike PUN.
		Send("OnCreatedRoom");
		Send("OnJoinedRoom");
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!ReadyForMatchmaking("JoinRoom") || string.IsNullOrEmpty(roomName))
		{
			return false;
		}
		Room found = FindRoom(roomName);
		if (found == null)
		{
			Fail("OnPhotonJoinRoomFailed", ErrorCode.GameDoesNotExist, "Game does not exist");
		}
		else if (found.IsFull)
		{
			Fail("OnPhotonJoinRoomFailed", ErrorCode.GameFull, "Game full");
		}
		else
		{
			Enter(found);
			Send("OnJoinedRoom");
		}
		return true;
	}

	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter)
	{
		if (!ReadyForMatchmaking("JoinRandomRoom"))
		{
			return false;
		}
		string filter = typedLobby != null && typedLobby.Type == LobbyType.SqlLobby ? sqlLobbyFilter : null;
		Room found = rooms.Find(r => !r.IsFull && (expectedMaxPlayers == 0 || r.maxPlayers == expectedMaxPlayers) && r.Matches(expectedCustomRoomProperties, filter));
		if (found == null)
		{
			Fail("OnPhotonRandomJoinFailed", ErrorCode.NoRandomMatchFound, "No match found");
		}
		else
		{
			Enter(found);
			Send("OnJoinedRoom");
		}
		return true;
	}

	public static bool LeaveRoom()
	{
		if (room == null)
		{
			Debug.Log("PhotonNetwork.LeaveRoom() called while not in a room.");
			return false;
		}
		ExitRoom();
		Send("OnLeftRoom");
		Send("OnConnectedToMaster");
		return true;
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		// The group argument is ignored, unlike PUN, which uses it as the interest group.
		return Instantiate(prefabName, position, rotation, player);
	}

	internal static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, PhotonPlayer owner)
	{
		// Unlike PUN, a prefab missing from PrefabCache is not loaded from Resources, so the
		// lookup throws. There is also no check that the client is in a room.
		GameObject go = UnityEngine.Object.Instantiate(PrefabCache[prefabName], position, rotation);
		int viewID = owner.ID * MAX_VIEW_IDS + 1;
		while (PhotonView.Find(viewID) != null)
		{
			viewID++;
		}
		go.GetComponent<PhotonView>().viewID = viewID;
		go.SetActive(true);
		return go;
	}

	public static void RemoveRPCs(PhotonPlayer targetPlayer)
	{
		if (room != null && (targetPlayer == player || player.IsMasterClient))
		{
			room.bufferedRPCs.RemoveAll(rpc => rpc.Key == targetPlayer.ID);
		}
	}

	internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
	{
		if (room == null)
		{
			Debug.Log("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
			return;
		}
		PhotonHost.sentRPCs.Add(methodName);
		if (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered || target == PhotonTargets.AllBufferedViaServer)
		{
			room.bufferedRPCs.Add(new KeyValuePair<int, string>(player.ID, methodName));
		}
		if (target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered)
		{
			// AllViaServer and AllBufferedViaServer also run locally at once here, whereas PUN
			// runs them on the sender only when the server echoes them back.
			ExecuteRPC(view, methodName, parameters, player);
		}
	}

	internal static void ExecuteRPC(PhotonView view, string methodName, object[] parameters, PhotonPlayer sender)
	{
		object[] args = parameters ?? new object[0];
		bool found = false;
		foreach (UnityEngine.MonoBehaviour behaviour in new List<UnityEngine.MonoBehaviour>(UnityHost.Behaviours()))
		{
			if (behaviour.gameObject != view.gameObject)
			{
				continue;
			}
			foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				object[] call = method.Name == methodName && method.IsDefined(typeof(PunRPC), true) ? Arguments(method.GetParameters(), args, sender) : null;
				if (call == null)
				{
					continue;
				}
				found = true;
				try
				{
					method.Invoke(behaviour, call);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}
		if (!found)
		{
			Debug.Log("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute that takes " + args.Length + " argument(s).");
		}
	}

	private static object[] Arguments(ParameterInfo[] parameters, object[] args, PhotonPlayer sender)
	{
		bool withInfo = parameters.Length == args.Length + 1 && parameters[args.Length].ParameterType == typeof(PhotonMessageInfo);
		if (!withInfo && parameters.Length != args.Length)
		{
			return null;
		}
		for (int i = 0; i < args.Length; i++)
		{
			Type type = parameters[i].ParameterType;
			if (args[i] == null ? type.IsValueType : !type.IsInstanceOfType(args[i]))
			{
				return null;
			}
		}
		if (!withInfo)
		{
			return args;
		}
		object[] call = new object[parameters.Length];
		args.CopyTo(call, 0);
		call[args.Length] = new PhotonMessageInfo(sender);
		return call;
	}

	internal static void Receive(Action message)
	{
		if (messageQueueRunning)
		{
			message();
		}
		else
		{
			incoming.Add(message);
		}
	}

	internal static Room FindRoom(string roomName)
	{
		return rooms.Find(r => r.Name == roomName);
	}

	internal static void Send(string methodName, params object[] args)
	{
		UnityHost.SendMessageToAll(methodName, args);
	}

	private static void Fail(string callback, int errorCode, string message)
	{
		Send(callback, (object)new object[] { (short)errorCode, message });
	}

	private static bool ReadyForMatchmaking(string operation)
	{
		if (!connected || room != null)
		{
			Debug.Log("PhotonNetwork." + operation + "() failed: the client is not connected to the master server.");
			return false;
		}
		return true;
	}

	private static void Enter(Room target)
	{
		player.ID = target.nextActorNr++;
		target.Add(player);
		room = target;
	}

	private static void ExitRoom()
	{
		room.Remove(player);
		if (room.players.Count == 0)
		{
			rooms.Remove(room);
		}
		room = null;
		player.ID = -1;
		incoming.Clear();
	}
}
