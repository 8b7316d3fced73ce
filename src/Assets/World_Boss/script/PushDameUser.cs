/*
 * Posts a turn's damage for the player and reports back through the stored callback: true after
 * the boss from the answer is stored in GAMESTATE.bossWorld, false on a non-zero status, a missing
 * boss, or a request error.
 */
using System;
using BraroTo.Message.Impl.WorldBoss;

// Pushes the damage of a world boss turn; the answer gives the boss's HP left.
public class PushDameUser : RequestBehaviour<DamageWorldBossRequest, DamageWorldBossResponse>
{
    /// <summary>
    /// Only one callback is kept, so a second call made before the answer arrives replaces the
    /// first.
    /// </summary>
    private Action<bool> result;

    public void RequestDataBoss(WorldBossUser user, Action<bool> result)
    {
        this.result = result;
        DamageWorldBossRequest request = new DamageWorldBossRequest();
        request.user = user;
        request.size = 20;
        PostRequest(request, 10);
    }
    public override void OnError(string error)
    {
        base.OnError(error);
        result?.Invoke(false);
    }
    public override void Process(DamageWorldBossResponse data)
    {
        if (data != null && data.status == 0 && data.boss != null)
        {
            GAMESTATE.bossWorld = data.boss;
            result?.Invoke(true);
        }
        else
        {
            result?.Invoke(false);
        }
    }
}
