// The sale packs, numbered as DialogSaleItem's pack list and InAppManager's sale table.
public enum SalePackType
{
    SpaceshipPack,
    SupplyPack,
    UltraPack,
    LitePack,
    DroneTicket,
    ThunderBlade,
    LightPhantom,
    SoundBreaker,
    PhantomAssassin,
    LegendaryPack,
    X2InappGold,
    KingPack,
    X2InappCrystal,
    PirateKing,
    BattlecruiserPack,
    MillionairePack,
    Terminator
}
