/// <summary>
/// Reasons a match can start: a random match, a revenge or a challenge.
/// </summary>
public enum EventReason
{
	RandomMatch,
	Revenge,
	Challenge
}
