public class MenuButtonGameModeFreeCoins : MenuButtonGameMode
{
}
