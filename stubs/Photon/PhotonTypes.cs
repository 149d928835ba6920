// Stand-in for PUN classic's small types (protocol, regions, targets, options, error codes); no Photon here.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public enum ConnectionProtocol : byte
	{
		Udp = 0,
		Tcp = 1
	}

	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get
			{
				object value;
				TryGetValue(key, out value);
				return value;
			}
			set
			{
				base[key] = value;
			}
		}
	}
}

public enum CloudRegionCode
{
	eu = 0,
	us = 1,
	asia = 2,
	jp = 3,
	none = 4,
	au = 5,
	usw = 6,
	sa = 7,
	cae = 8,
	kr = 9,
	@in = 10,
	ru = 11,
	rue = 12
}

public enum DisconnectCause
{
	ExceptionOnConnect = 1023,
	DisconnectByClientTimeout = 1040
}

/// <summary>
/// This stub lacks PUN classic's All (0) and MasterClient (2).
/// </summary>
public enum PhotonTargets
{
	Others = 1,
	AllBuffered = 3,
	OthersBuffered = 4,
	AllViaServer = 5,
	AllBufferedViaServer = 6
}

public enum LobbyType : byte
{
	Default = 0,
	SqlLobby = 2
}

public enum MatchmakingMode : byte
{
	FillRoom = 0
}

public class TypedLobby
{
	public string Name;
	public LobbyType Type;

	public TypedLobby(string name, LobbyType type)
	{
		Name = name;
		Type = type;
	}
}

public class RoomOptions
{
	public byte MaxPlayers;
	public ExitGames.Client.Photon.Hashtable CustomRoomProperties;
	public string[] CustomRoomPropertiesForLobby;
}

public static class ErrorCode
{
	public const int OperationNotAllowedInCurrentState = -3;
	public const int GameDoesNotExist = 32758;
	public const int NoRandomMatchFound = 32760;
	public const int GameFull = 32765;
	public const int GameIdAlreadyExists = 32766;
}

/// <summary>
/// This holds only the sender; PUN classic also gives a timestamp and the photonView.
/// </summary>
public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;

	public PhotonMessageInfo(PhotonPlayer sender)
	{
		this.sender = sender;
	}
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}
