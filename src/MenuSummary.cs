/// <summary>
/// Summary menu that relies only on the base Menu behaviour.
/// </summary>
public class MenuSummary : Menu
{
}
