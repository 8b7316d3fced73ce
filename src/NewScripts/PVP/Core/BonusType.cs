// What an arena reward pays.
public enum BonusType
{
    /// <summary>
    /// Gold is 0 and Crystal is 1; reordering the members changes any number already stored.
    /// </summary>
    Gold,
    Crystal
}
