// The codes a player sends over Photon (player property "c", and event codes; byte-cast, 0 is none).
public enum PvPSyncDataCode : byte
{
    None,
    LoadRoomCompleted,
    LevelData,
    RoomDataChange,
    GameDataChange,
    DumpGameDataChange,
    RequestReplay,
    LoadGamePlayCompleted,
    WinOnCountDownTimeOut,
    WinOnReachTargetFirst,
    Death,
    StartCountDown,
    StopCountDown,
    ResetState
}
