/// <summary>
/// Item definition that also carries a GameMode value.
/// </summary>
public class GameModeDefinition : GameEngineItemDefinition
{
	public GameMode gameMode;
}
