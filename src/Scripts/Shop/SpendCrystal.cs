// Why gold, crystal, chests or tickets changed hands: the analytics label.
public enum SpendCrystal
{
    BuyChest,
    BuyShip,
    Card,
    ChangeAvatar,
    CreateClan,
    DonateClan,
    PvP,
    PvPArena,
    /// <summary>
    /// Relife is the label passed when crystal buys a revive from the save-me dialog.
    /// </summary>
    Relife,
    Rent,
    SpaceSkin,
    UpdateSpaceShip
}
