/*
 * Steps a quality index through a list of names and saves it in the shared storage plist. Awake
 * restores the saved index.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameEngineQuality : MonoBehaviour
{
	public List<string> qualityLevels = new List<string> { "Low", "Medium", "High" };
	public int qualityLevel = 2;

	void Awake()
	{
		qualityLevel = GameEngineSingleton<GameEngineStorage>.Instance.plist.getInt("QualityLevel", qualityLevel);
	}

	public void NextQualityLevel()
	{
		// Wraps past the end of the list. With three levels, index 2 becomes 0.
		qualityLevel = (qualityLevel + 1) % qualityLevels.Count;
		GameEngineSingleton<GameEngineStorage>.Instance.plist.setInt("QualityLevel", qualityLevel);
	}

	public string GetQualityLevelName()
	{
		return qualityLevels[qualityLevel];
	}
}
