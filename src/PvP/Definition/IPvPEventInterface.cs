// What PvPPlayerEventHandler reports of the other players' synced data.
public interface IPvPEventInterface
{
    void OnOpponentLoadGameCompleted();
    void OnOpponentWin(PhotonPlayer winPlayer, PvPPlayerData winPlayerData);
    void OnOpponentDeath(PvPPlayerData deathPlayer);
    void OnOpponentDataChange(DataIn dataIn);
    void OnReplayRequestEvent();
    void OnStartCountDown(PvPPlayerData triggerPlayer);
    void OnStopCountDown();
}
