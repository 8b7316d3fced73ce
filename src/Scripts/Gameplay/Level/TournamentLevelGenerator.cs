using System.Collections;
using UnityEngine;

// Tournament mode's waves: the campaign's waves in a fixed order for the player's combat-power range, enemy HP
// growing with the wave and a boss every fifth wave.
public class TournamentLevelGenerator : Singleton<TournamentLevelGenerator>
{
    public const int WAVES = 1000;

    public ArrayList Levels = new ArrayList();

    private CPRange range;

    public void Init(CPRange range)
    {
        this.range = range;
    }

    public void GenerateLevel()
    {
        Levels = new ArrayList();
        System.Random random = new System.Random((int)range);
        int rangeIndex = Mathf.Max(0, (int)range - 1);
        for (int i = 1; i <= WAVES; i++)
        {
            TourLevelInfo info = new TourLevelInfo();
            if (i % EndlessLevelGenerator.BOSS_EVERY == 0)
            {
                int bossLevel = 4 * (1 + (i / EndlessLevelGenerator.BOSS_EVERY - 1) % (SyncDataUtil.MAX_LEVEL / 4));
                info.levelName = "DataBossCampaign/LevelBoss" + bossLevel + "-1";
                info.bossHP = 200 * (rangeIndex + 1) + 40 * i;
            }
            else
            {
                info.levelName = "Level" + random.Next(1, SyncDataUtil.MAX_LEVEL + 1) + "-" + random.Next(1, EndlessLevelGenerator.WAVES_PER_LEVEL + 1);
                info.enemyHP = 2 * (rangeIndex + 1) + i / 3;
            }
            Levels.Add(info);
        }
    }
}
