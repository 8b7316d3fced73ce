// What a store purchase is for: InAppManager keeps it with the request and grants the product by it. A sale pack
// (InappSaleController, Sale) is granted by the sale-pack table (AddItem's CoinNeed): one value under two names.
public enum IapStatus
{
    BuyItem,
    CoinNeed,
    StartPack,
    Card,
    BestSale,
    UnLock,
    Subscription,
    Event,
    Sale = CoinNeed
}
