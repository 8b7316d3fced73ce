// The match's side of the PvP flow (PvPGameMonoBehaviour).
public interface IGameCallback
{
    bool IsLoseSoFarCompareWithLeader(PvPPlayerData localPlayer, PvPPlayerData leader);
    bool IsValidOpponentWinResult(PvPPlayerData winPlayer, PvPPlayerData localPlayer);
    bool IsFirstHigherSecondResult(PvPPlayerData first, PvPPlayerData second);
    /// <summary>
    /// The three countdown ticks pass the remaining time as a string, so an implementer receives
    /// text rather than a number to compute with.
    /// </summary>
    void OnCountDownTickEvent(string remainTimeInSeconds);
    void OnCountDownEndMatchTickEvent(string remainTimeInSeconds);
    void OnCountDownEndingMatchTickEvent(string remainTimeInSeconds);
    void OnGameFlowEvent(PvPGameFlowEvent eventType);
    /// <summary>
    /// The DataIn value says whether the changed players' data came from the waiting room or from
    /// the match.
    /// </summary>
    void OnSomePlayerDataChangeEvent(PvPPlayerData[] listPlayerDatas, DataIn dataPlace);
    void OnSubOrAddBetEvent(int betAmount, BetType betType);
    void OnChangeLeaderEvent(int positionIndex);
}
