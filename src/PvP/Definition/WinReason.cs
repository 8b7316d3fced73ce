// Why a player won a PvP match.
public enum WinReason
{
    WinOnReachTarget,
    WinOnCountdown
}
