// The hub's requests of the world boss: join, push the damage of a turn, read the boss's data.
public partial class DungRequestBehaviour
{
    public static JoinBossWorld mJoinBossWorld;
    public static PushDameUser mPushDameUser;
    public static ReadDataBossWorld mReadDataBossWorld;

    partial void AddWorldBossRequests()
    {
        mJoinBossWorld = gameObject.AddComponent<JoinBossWorld>();
        mPushDameUser = gameObject.AddComponent<PushDameUser>();
        mReadDataBossWorld = gameObject.AddComponent<ReadDataBossWorld>();
    }
}
