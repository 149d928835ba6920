/// <summary>
/// An item definition with a trick number and two points-per-second rates.
/// </summary>
public class TrickDefinition : GameEngineItemDefinition
{
	public int trickNo;
	public float pointsPerSecond;
	public float shownPointsPerSecond;
}
