// One wave of a PvP match: the campaign level L and its wave W, or for a boss wave (B) the boss of level L.
public class PvPLevelData
{
    public int L;

    public int W;

    public bool B;

    public string ToLevelNamePath()
    {
        return B ? "DataBossCampaign/LevelBoss" + L + "-1" : "Level" + L + "-" + W;
    }
}
