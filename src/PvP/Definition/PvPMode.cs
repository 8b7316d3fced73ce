namespace BraroTo
{
    // The kind of PvP being played: plain PvP or the arena.
    public enum PvPMode
    {
        /// <summary>
        /// None is the zero value of the enum, so an unset mode means plain PvP.
        /// </summary>
        None,
        PVPArena
    }
}
