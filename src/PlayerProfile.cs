/*
 * Keeps the game's definition lists, current selections and UI colours in one component, and
 * stores the last played level name in GameEngineStorage's plist. Other code reaches it through
 * GameEngineSingleton, as RankStatus does for rankDefinition. Awake makes sure countryFlags is set
 * before anything reads it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerProfile : MonoBehaviour
{
	private const string kLastPlayedLevelKey = "LastPlayedLevel";

	public bool autoPlay;
	public CountryFlags countryFlags;
	public RankDefinition rankDefinition = new RankDefinition();
	public MultiplayerResult multiplayerResult;

	public List<GameEngineItemDefinition> itemDefinitions = new List<GameEngineItemDefinition>();
	public List<GameModeDefinition> gameModeDefinitions = new List<GameModeDefinition>();
	public List<TrickDefinition> trickDefinitions = new List<TrickDefinition>();
	public List<CharacterDefinition> characterDefinitions = new List<CharacterDefinition>();
	public List<SkateboardDefinition> skateboardDefinitions = new List<SkateboardDefinition>();
	public List<ChatPackDefinition> chatPackDefinitions = new List<ChatPackDefinition>();
	public List<Chat> chatDefinitions = new List<Chat>();
	public List<LevelDefinition> levelDefinitions = new List<LevelDefinition>();

	public GameModeDefinition selectedGameModeDefinition;
	public LevelDefinition selectedLevelDefinition;
	public EventDefinition selectedEventDefinition;
	public EventReason selectedEventReason;
	public string returnToMenuAfterGame;

	public Color colorPlaying = Color.white;
	public Color colorWaiting = Color.grey;
	public Color colorDominationTeamLocal = Color.green;
	public Color colorDominationTeamOpponent = Color.red;

	public void Awake()
	{
		// A CountryFlags assigned in the inspector is kept; otherwise one is added to this object,
		// so countryFlags is not null after Awake.
		if (countryFlags == null)
		{
			countryFlags = gameObject.AddComponent<CountryFlags>();
		}
	}

	public string GetLastPlayedLevel()
	{
		return GameEngineSingleton<GameEngineStorage>.Instance.plist.getString(kLastPlayedLevelKey, null);
	}

	public void SetLastPlayedLevel(string levelName)
	{
		GameEngineSingleton<GameEngineStorage>.Instance.plist.setString(kLastPlayedLevelKey, levelName);
	}

	public Chat GetChat(string chatId)
	{
		// This is a linear scan. If ids repeat, the first chat with a matching id wins, and an id
		// with no match gives null.
		foreach (Chat chat in chatDefinitions)
		{
			if (chat.id == chatId)
			{
				return chat;
			}
		}
		return null;
	}
}
