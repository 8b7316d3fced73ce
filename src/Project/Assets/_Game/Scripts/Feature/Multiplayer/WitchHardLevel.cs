// The campaign difficulties (GameManager.difficultLevelCampaign).
public enum WitchHardLevel
{
    NORMAL,
    MEDIUM,
    HARD
}
