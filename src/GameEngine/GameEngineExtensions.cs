/*
 * Adds GetActive to GameObject, which returns the object's own active flag, not whether its
 * parents are active.
 */
using UnityEngine;

public static class GameEngineExtensions
{
	public static bool GetActive(this GameObject gameObject)
	{
		return gameObject.activeSelf;
	}
}
