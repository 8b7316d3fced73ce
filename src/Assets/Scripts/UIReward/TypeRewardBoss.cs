// What a boss's first-clear chest holds.
public enum TypeRewardBoss
{
    GOLD,
    NORMAL,
    CRYSTAL,
    EPIC
}
