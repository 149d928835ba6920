/// <summary>
/// Plain data for an event's prize, fee, XP rewards, rank, disabled flag and promotion text.
/// </summary>
public class PlayerAccountTitleDataEvent
{
	public int prize;
	public int fee;
    public int xpWin;
    public int xpLose;
    
    // Setup
    public int rank;
    // Disable Category
    public bool disabled;
    // Promotion
    public string promotionText;
    public string promotionTime;
}
