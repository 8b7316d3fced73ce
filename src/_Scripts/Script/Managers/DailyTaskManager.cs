using UnityEngine;

// The daily task counters that a game adds to: gold earned in campaign, endless, boss mode and PvP
// (PlayerPrefs DTCampaign, DTEndless, DTBoss, DTPVP).
public static class DailyTaskManager
{
    public static void UpdateData(int campaign, int endless, int boss, int pvp)
    {
        Add("DTCampaign", campaign);
        Add("DTEndless", endless);
        Add("DTBoss", boss);
        Add("DTPVP", pvp);
    }

    private static void Add(string key, int value)
    {
        if (value > 0)
        {
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + value);
        }
    }
}
