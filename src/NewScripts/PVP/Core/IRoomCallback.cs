// The waiting room's side of the PvP flow (PvPRoomMonoBehaviour).
public interface IRoomCallback
{
    PvPPlayerData InitLocalPlayerData();
    void OnGameFlowEvent(PvPGameFlowEvent eventType);
    void OnReceivedSyncLevelDataEvent(string jsonLevelData);
    /// <summary>
    /// betAmount carries its sign; the game manager's override credits positive values and debits
    /// the rest.
    /// </summary>
    void OnSubOrAddBetEvent(int betAmount, BetType betType);
    void OnSomePlayerDataChangeEvent(PvPPlayerData[] listPlayerDatas, DataIn dataPlace);
    string CreateLevelData();
}
