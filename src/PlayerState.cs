/// <summary>
/// Three player modes: single player, and the two multiplayer sides named mine and remote.
/// </summary>
public enum PlayerState
{
	SinglePlayer,
	MultiplayerMine,
	MultiplayerRemote
}
