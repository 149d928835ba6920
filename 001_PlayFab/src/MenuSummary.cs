public class MenuSummary : Menu
{
}
