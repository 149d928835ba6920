/// <summary>
/// Game-mode button variant that adds no behaviour of its own.
/// </summary>
public class MenuButtonGameModeFreeCoins : MenuButtonGameMode
{
}
