/// <summary>
/// Modes a game can be played in, from tutorial to multiplayer.
/// </summary>
public enum GameMode
{
	Tutorial,
	FreeRide,
	Multiplayer
}
