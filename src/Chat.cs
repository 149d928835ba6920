/*
 * Quick chat line that remembers when it was last used by storing the time's ticks under a key
 * built from its ID.
 */
using System;
using UnityEngine;

[Serializable]
public class Chat
{
	public string id;
	public string text;
	public AudioClip audioClip;
	public ChatPackDefinition itemPackDefinition;
	public DateTime lastUsed;

	private string StorageKey
	{
		get { return "ChatLastUsed_" + id; }
	}

	public void Load()
	{
		long ticks;
		string stored = GameEngineSingleton<GameEngineStorage>.Instance.plist.getString(StorageKey, null);
		// A missing or unreadable value gives DateTime.MinValue; stored ticks are read back as
		// UTC.
		lastUsed = stored != null && long.TryParse(stored, out ticks) ? new DateTime(ticks, DateTimeKind.Utc) : DateTime.MinValue;
	}

	public void Save()
	{
		GameEngineSingleton<GameEngineStorage>.Instance.plist.setString(StorageKey, lastUsed.Ticks.ToString());
	}
}
