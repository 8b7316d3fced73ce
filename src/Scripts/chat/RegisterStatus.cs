// Where a replay or go-to-chat request after a PvP match stands: nobody asked, only I did, only the opponent did, both.
public enum RegisterStatus
{
    None,
    /// <summary>
    /// Registed means only this player asked, and Waiting means only the opponent asked.
    /// </summary>
    Registed,
    Waiting,
    OK
}
