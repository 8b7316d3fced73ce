// The steps of a PvP match that PvPGameFlowHandler reports to the room and the game.
public enum PvPGameFlowEvent
{
    LoadingWaitingRoom,
    JoinRoomFailed,
    AllPlayerJoinedRoomDone,
    StartLoadingGameScene,
    StartGameFailed,
    StartGame,
    WinGame,
    LoseGame,
    WaitOptLoadingTimeOut,
    WaitOptReplayTimeOut,
    ReplayFailedSomePlayerLeavedRoom,
    LoadGamePlayFaildCauseTimeOut,
    MatchEndedWhileInBackground,
    Disconnected
}
