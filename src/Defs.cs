/// <summary>
/// Shared constants: background music volumes for normal play, the summary and taunts, plus an
/// extra time value.
/// </summary>
public static class Defs
{
	public const float kBackgroundVolume = 0.6f;
	public const float kBackgroundSummaryVolume = 0.4f;
	public const float kBackgroundTauntVolume = 0.2f;
	public const float kExtraTime = 10f;
}
