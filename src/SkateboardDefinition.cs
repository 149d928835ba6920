/// <summary>
/// An item definition with speed and rotation multipliers, each 1 by default.
/// </summary>
public class SkateboardDefinition : GameEngineItemDefinition
{
	public float factorMaxSpeed = 1f;
	public float factorRotationGround = 1f;
	public float factorRotationAir = 1f;
}
