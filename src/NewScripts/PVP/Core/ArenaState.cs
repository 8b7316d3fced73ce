// Where the player stands in the arena run.
public enum ArenaState
{
    Joinable,
    InProgess,
    /// <summary>
    /// Both of these end the run; they differ only in outcome.
    /// </summary>
    WinFinish,
    LoseFinish
}
