/*
 * Asks the server for the current world boss at the synced time. A good answer stores the boss and
 * sets GAMESTATE.isBossWorldGoing from its dead flag and time window. Any other answer clears that
 * flag. Request errors go to the separate error callback.
 */
using System;
using BraroTo.Message.Impl.WorldBoss;

// Reads the world boss of the moment: true when it is up and can be fought now.
public class ReadDataBossWorld : RequestBehaviour<ReadWorldBossConfigRequest, ReadWorldBossConfigResponse>
{
    private Action<bool> result;
    private Action<string> error;

    public void RequestDataBoss(Action<bool> result, Action<string> error)
    {
        this.result = result;
        this.error = error;
        ReadWorldBossConfigRequest request = new ReadWorldBossConfigRequest();
        // Unix milliseconds from the synced clock, the same scale as the boss's beginTime and
        // endTime.
        request.timestamp = new DateTimeOffset(AsynDateTime.Instance.now).ToUnixTimeMilliseconds();
        PostRequest(request, 10);
    }
    public override void OnError(string message)
    {
        base.OnError(message);
        error?.Invoke(message);
    }
    public override void Process(ReadWorldBossConfigResponse data)
    {
        if (data != null && data.status == 0 && data.boss != null)
        {
            GAMESTATE.bossWorld = data.boss;
            long now = new DateTimeOffset(AsynDateTime.Instance.now).ToUnixTimeMilliseconds();
            // The start is inclusive and the end exclusive: with beginTime 1000 and endTime 5000,
            // now 4999 gives true and now 5000 gives false. A dead boss gives false at any time.
            GAMESTATE.isBossWorldGoing = !data.boss.dead && now >= data.boss.beginTime && now < data.boss.endTime;
            result?.Invoke(GAMESTATE.isBossWorldGoing);
        }
        else
        {
            // A failed or empty answer clears the flag so an earlier "going" state does not
            // linger; the error path leaves the flag unchanged.
            GAMESTATE.isBossWorldGoing = false;
            result?.Invoke(false);
        }
    }
}
