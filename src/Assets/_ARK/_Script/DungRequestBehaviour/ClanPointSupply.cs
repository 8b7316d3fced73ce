// Where a contributed clan point comes from; the index of each one's daily count in GAMESTATE.contributeClanPoint.
public enum ClanPointSupply
{
    DailyQuest,
    WeeklyQuest,
    Tournament,
    PvP,
    BossWorld
}
