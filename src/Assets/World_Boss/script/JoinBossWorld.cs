using BraroTo.Message.Impl.WorldBoss;

// Tells the server the player enters the world boss, or leaves it (on quitting); the answer gives the boss.
public class JoinBossWorld : RequestBehaviour<JoinWorldBossRequest, JoinWorldBossResponse>
{
    public void RequestJoinBossWorld(bool left, int bossId)
    {
        JoinWorldBossRequest request = new JoinWorldBossRequest();
        request.bossId = bossId;
        request.left = left;
        PostRequest(request, 10);
    }
    public override void Process(JoinWorldBossResponse data)
    {
        if (data != null && data.status == 0 && data.boss != null)
        {
            GAMESTATE.bossWorld = data.boss;
        }
    }
}
