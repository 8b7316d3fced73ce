namespace Clan
{
    // A join request: waiting for the leader, or answered, or withdrawn.
    public enum JoinClanReqStatus
    {
        PENDING,
        ACCEPTED,
        REJECTED,
        CANCELLED
    }
}
