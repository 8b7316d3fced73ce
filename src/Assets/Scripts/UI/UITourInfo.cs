using System.Collections.Generic;
using BraroTo.Data;

// What the tournament screens show: today's tournament of the league, its rank rewards, its table.
public class UITourInfo
{
    public LeagueType league;
    public TournamentConfig config;
    public List<TournamentReward> rewards = new List<TournamentReward>();
    public TournamentDetail detail;
}
