/// <summary>
/// Kinds of condition a reward can depend on, or None.
/// </summary>
public enum RewardConditionType
{
	None,
	GamesPlayed,
	TutorialStarted
}
