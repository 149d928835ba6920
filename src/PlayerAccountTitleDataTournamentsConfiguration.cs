/// <summary>
/// Plain data for tournament settings. Each tournament configuration holds an array of ranks and a
/// statistic name. The outer class groups one configuration for the weekly tournament, one for the
/// daily tournament and one per named league, each read from its own field.
/// </summary>
public class PlayerAccountTitleDataTournamentConfiguration
{
	public int[] Ranks;
	public string StatisticName;
    
}

public class PlayerAccountTitleDataTournamentsConfiguration
{
    public PlayerAccountTitleDataTournamentConfiguration WeeklyTournament;
    public PlayerAccountTitleDataTournamentConfiguration DailyTournament;
    public PlayerAccountTitleDataTournamentConfiguration LeagueRookie;
    public PlayerAccountTitleDataTournamentConfiguration LeagueTalented;
    public PlayerAccountTitleDataTournamentConfiguration LeagueSkilled;
    public PlayerAccountTitleDataTournamentConfiguration LeagueIntermediate;
    public PlayerAccountTitleDataTournamentConfiguration LeagueSeasoned;
    public PlayerAccountTitleDataTournamentConfiguration LeagueProficient;
    public PlayerAccountTitleDataTournamentConfiguration LeagueExperienced;
    public PlayerAccountTitleDataTournamentConfiguration LeagueAdvanced;
    public PlayerAccountTitleDataTournamentConfiguration LeagueSenior;
    public PlayerAccountTitleDataTournamentConfiguration LeagueExpert;
}
