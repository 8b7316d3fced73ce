// The second name some screens use for SubscriptionState: its "none" under the spellings they write.
public static class SubscriptionType
{
    public const SubscriptionState NONE = SubscriptionState.None;
    public const SubscriptionState NO = SubscriptionState.None;
}
