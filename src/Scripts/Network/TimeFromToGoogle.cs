using System;

// The time of the game: the network's time once AsynDateTime has read it, the device's until then.
public class TimeFromToGoogle : Singleton<TimeFromToGoogle>
{
    public static TimeSpan offset = TimeSpan.Zero;

    public DateTime Now() => DateTime.Now + offset;

    public DateTime UtcNow() => DateTime.UtcNow + offset;

    public DateTime TimeGoogle() => Now();
}
