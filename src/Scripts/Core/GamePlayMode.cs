/// <summary>
/// The modes a game session can be played in, with None last.
/// </summary>
public enum GamePlayMode
{
    Campaign,
    BossCampaign,
    Endless,
    Tournament,
    Event,
    BossWorld,
    PVP,
    None
}
