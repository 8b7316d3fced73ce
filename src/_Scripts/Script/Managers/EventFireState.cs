// What the tournament tells a running tournament game: play time is over, the rewards begin.
public enum EventFireState
{
    /// <summary>
    /// This is the only state, sent when play time ends and rewards start.
    /// </summary>
    StartReward
}
