/*
 * Writes messages stamped with the local time to Unity's console, but only while the static flag
 * is on.
 */
using System;
using UnityEngine;

public class GameEngineDebugLog
{
	public static void Log(string message)
	{
		if (enabled) Debug.Log((DateTime.Now.ToString("HH:mm:ss") + " " + message));
	}

	public static void Log(string message, UnityEngine.Object context)
	{
		if (enabled) Debug.Log((DateTime.Now.ToString("HH:mm:ss") + " " + message), context);
	}

	/// <summary>
	/// Starts false, so both Log overloads drop messages until something sets it.
	/// </summary>
	static public bool enabled = false;
}
