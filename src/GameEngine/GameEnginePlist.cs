/*
 * Stores typed settings in memory under string keys. Each setter overwrites whatever the key held
 * before. Each getter falls back to its default when the key is missing or holds a value of
 * another type.
 */
using System.Collections.Generic;

public class GameEnginePlist
{
	Dictionary<string, object> values = new Dictionary<string, object>();

	T Get<T>(string key, T defaultValue)
	{
		object value;
		// A value of the wrong type yields the default rather than throwing. For example, an int
		// read through getString returns the default. A null stored by setString also fails the
		// is-test and returns the default.
		return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
	}

	public bool hasKey(string key)
	{
		return values.ContainsKey(key);
	}

	public bool getBool(string key, bool defaultValue)
	{
		return Get(key, defaultValue);
	}

	public void setBool(string key, bool value)
	{
		values[key] = value;
	}

	public int getInt(string key, int defaultValue)
	{
		return Get(key, defaultValue);
	}

	public void setInt(string key, int value)
	{
		values[key] = value;
	}

	public string getString(string key, string defaultValue)
	{
		return Get(key, defaultValue);
	}

	public void setString(string key, string value)
	{
		values[key] = value;
	}
}
