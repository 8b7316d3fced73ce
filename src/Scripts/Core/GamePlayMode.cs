public enum GamePlayMode
{
    None,
    Campaign,
    BossCampaign,
    Endless,
    Tournament,
    Event,
    BossWorld,
    PVP
}
