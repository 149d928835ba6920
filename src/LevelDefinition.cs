/// <summary>
/// Serializable level entry holding display and scene names, availability flags, a rank lock and a
/// fee.
/// </summary>
[System.Serializable]
public class LevelDefinition
{
	public string levelName;
	public string sceneName;
	public bool disabled;
	public bool isFreeRideLevel = true;
	public int lockRankFreeRide;
	public int fee;
}
