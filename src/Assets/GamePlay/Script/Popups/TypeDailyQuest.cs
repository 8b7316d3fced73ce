// The six kinds of daily quest, one quest of each a day (DailyQuestManager).
public enum TypeDailyQuest
{
    /// <summary>
    /// Values run 0 to 5 in this order; reordering changes each member's int.
    /// </summary>
    CAMPAIN,
    BOSS,
    ENDLESS,
    PVP,
    OTHER,
    SOCIAL
}
