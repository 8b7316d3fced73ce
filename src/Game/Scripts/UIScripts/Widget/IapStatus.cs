// What a store purchase is for: InAppManager keeps it with the request and grants the product by it.
public enum IapStatus
{
    BuyItem,
    CoinNeed,
    StartPack,
    Card,
    BestSale,
    Sale,
    UnLock,
    Subscription,
    Event
}
