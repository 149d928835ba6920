/// <summary>
/// Character item with multipliers for acceleration and ollie jump height, where 1 leaves them
/// unchanged.
/// </summary>
public class CharacterDefinition : GameEngineItemDefinition
{
	public float factorAcceleration = 1f;
	public float factorOllieJumpHeight = 1f;
}
