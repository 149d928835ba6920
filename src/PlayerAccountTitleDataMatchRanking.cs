/*
 * Holds a list of match-ranking rules. Each rule covers a rank span, a list of events, a range and
 * a timeout in seconds.
 */
using System.Collections.Generic;

public class PlayerAccountTitleDataMatchRankingRule
{
    public int RankMin;
    public int RankMax;
    public List<string> Events;
    public int RangeMin;
    public int RangeMax;
    public int TimeoutInSeconds;
}

public class PlayerAccountTitleDataMatchRanking
{
    public List<PlayerAccountTitleDataMatchRankingRule> Rules;
    
}
