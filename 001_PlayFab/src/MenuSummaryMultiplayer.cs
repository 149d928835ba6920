public class MenuSummaryMultiplayer : Menu
{
}
