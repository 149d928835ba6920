/*
 * Picks from a list of per-app values the entry whose App matches the current build's app name,
 * ignoring case; with no list, no app name or no match it returns defaultValue.
 */
using System;
using System.Collections.Generic;

public class GameEnginePlayerAccountAppSpecificData<T>
{
	public string App;
	public T Value;

	public static T GetValue(List<GameEnginePlayerAccountAppSpecificData<T>> list, T defaultValue)
	{
		string appName = GameEngine.buildConfiguration == null ? null : GameEngine.buildConfiguration.appName;
		if (list == null || string.IsNullOrEmpty(appName))
		{
			return defaultValue;
		}
		foreach (GameEnginePlayerAccountAppSpecificData<T> entry in list)
		{
			if (entry != null && string.Equals(entry.App, appName, StringComparison.OrdinalIgnoreCase))
			{
				return entry.Value;
			}
		}
		return defaultValue;
	}
}
