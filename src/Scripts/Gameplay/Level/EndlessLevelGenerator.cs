using System.Collections;
using UnityEngine;

// Endless mode's waves. A run plays one stage (PlayerPrefs "mileStoneWave", from 1): the stage's waves are drawn
// from the campaign's waves with a boss every fifth wave, the same for the same stage so that a saved run goes on
// where it stopped ("EndlessWaveIndex"). Clearing a stage's last wave reaches its milestone and opens the next
// stage; after the last milestone the stage has no end. "highestEndlessWave" keeps the best wave reached.
public class EndlessLevelGenerator : Singleton<EndlessLevelGenerator>
{
    public static readonly int[] MILESTONE_WAVES = { 10, 20, 30, 40, 50 };

    public const int ENDLESS_WAVES = 1000;

    public const int WAVES_PER_LEVEL = 9;

    public const int BOSS_EVERY = 5;

    public ArrayList levels = new ArrayList();

    public ArrayList PassedBosses = new ArrayList();

    public int WaveIndex;

    private int nextWave;

    private bool generated;

    public static int GetSaveMileStone
    {
        get { return PlayerPrefs.GetInt("mileStoneWave", 1); }
    }

    public static void SaveMileStone()
    {
        PlayerPrefs.SetInt("mileStoneWave", GetSaveMileStone + 1);
    }

    public static void SaveHighestWave(int wave)
    {
        if (wave > PlayerPrefs.GetInt("highestEndlessWave", 0))
        {
            PlayerPrefs.SetInt("highestEndlessWave", wave);
        }
    }

    public static void ResetHighestWave()
    {
        PlayerPrefs.SetInt("highestEndlessWave", 0);
    }

    public static void ResetWaveIndex()
    {
        PlayerPrefs.SetInt("EndlessWaveIndex", 0);
    }

    // The number of waves of a stage (0-based); the stage after the last milestone has no end.
    public static int StageWaves(int stage)
    {
        return stage < MILESTONE_WAVES.Length ? MILESTONE_WAVES[stage] : ENDLESS_WAVES;
    }

    public void GenerateLevel(int stage, bool fromLastSave)
    {
        if (!generated)
        {
            generated = true;
            levels = new ArrayList();
            System.Random random = new System.Random(stage + 1);
            int maxLevel = Mathf.Clamp(PlayerPrefs.GetInt("Level", 1), 1, SyncDataUtil.MAX_LEVEL);
            int maxBoss = Mathf.Max(1, maxLevel / 4);
            int waves = StageWaves(stage);
            for (int i = 1; i <= waves; i++)
            {
                if (i % BOSS_EVERY == 0)
                {
                    int bossLevel = 4 * (1 + (stage + i / BOSS_EVERY - 1) % maxBoss);
                    levels.Add(new EndlessWave("DataBossCampaign/LevelBoss" + bossLevel + "-1", true, bossLevel));
                }
                else
                {
                    int level = random.Next(1, maxLevel + 1);
                    levels.Add(new EndlessWave("Level" + level + "-" + random.Next(1, WAVES_PER_LEVEL + 1), false, level));
                }
            }
        }
        WaveIndex = fromLastSave ? Mathf.Clamp(PlayerPrefs.GetInt("EndlessWaveIndex", 0), 0, levels.Count - 1) : 0;
        nextWave = WaveIndex;
        PassedBosses = new ArrayList();
        for (int i = 0; i < WaveIndex; i++)
        {
            if (((EndlessWave)levels[i]).IsBossWave)
            {
                PassedBosses.Add(levels[i]);
            }
        }
    }

    public EndlessWave GetNextWave(int waveIndex)
    {
        if (waveIndex > 0 && waveIndex - 1 >= WaveIndex && ((EndlessWave)levels[waveIndex - 1]).IsBossWave && !PassedBosses.Contains(levels[waveIndex - 1]))
        {
            PassedBosses.Add(levels[waveIndex - 1]);
        }
        WaveIndex = waveIndex;
        nextWave = waveIndex + 1;
        return (EndlessWave)levels[waveIndex];
    }

    // True once the stage's last wave has been handed out and cleared.
    public bool IsReachMileStone(int stage)
    {
        return stage < MILESTONE_WAVES.Length && nextWave >= levels.Count;
    }

    public bool IsReachAllMileStone()
    {
        return GetSaveMileStone > MILESTONE_WAVES.Length;
    }

    public void EnableGenerateLevel()
    {
        generated = false;
    }

    public void SaveEndless()
    {
        PlayerPrefs.SetInt("EndlessWaveIndex", WaveIndex);
    }

    // Saved values no play can reach.
    public bool IsHack()
    {
        int mileStone = GetSaveMileStone;
        if (mileStone < 1 || mileStone > MILESTONE_WAVES.Length + 1)
        {
            return true;
        }
        int waveIndex = PlayerPrefs.GetInt("EndlessWaveIndex", 0);
        return waveIndex < 0 || waveIndex >= StageWaves(mileStone - 1)
            || PlayerPrefs.GetInt("highestEndlessWave", 0) > StageWaves(mileStone - 1);
    }
}
