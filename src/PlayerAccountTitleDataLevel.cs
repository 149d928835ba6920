/// <summary>
/// Plain data holding a level's rank, disabled flag and fee.
/// </summary>
public class PlayerAccountTitleDataLevel
{
    public int rank;
    public bool disabled;
    public int fee;
}
