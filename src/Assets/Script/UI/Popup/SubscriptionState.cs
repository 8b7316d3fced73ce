// The three subscriptions, numbered as the shop sells them (ItemManager.idPackSub 1..3); None when none is offered.
public enum SubscriptionState
{
    None,
    GoldenSubscription,
    CrystalSubcription,
    LegendarySubscription
}
