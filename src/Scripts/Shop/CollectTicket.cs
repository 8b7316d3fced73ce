// Why gold, crystal, chests or tickets changed hands: the analytics label.
public enum CollectTicket
{
    /// <summary>
    /// Tickets have only these three sources: BestSale, Inapp and Quest.
    /// </summary>
    BestSale,
    Inapp,
    Quest
}
