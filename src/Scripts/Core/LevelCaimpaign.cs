// The campaign difficulty, as GameManager.difficultLevelCampaign counts it.
public enum LevelCaimpaign
{
    Normal,
    Hard,
    Crazy
}
