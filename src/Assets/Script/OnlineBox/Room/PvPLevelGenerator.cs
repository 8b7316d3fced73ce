using Newtonsoft.Json;
using UnityEngine;

// The waves of a PvP match, the same for every player of the room: the master makes them for its league and
// sends them as JSON, the others parse them. Campaign waves, harder with the league, a boss every fifth wave.
public class PvPLevelGenerator : TSingleton<PvPLevelGenerator>
{
    public const int WAVES = 50;

    public const int WAVES_PER_LEVEL = 9;

    public PvPLevelData[] Levels = new PvPLevelData[0];

    private int nextIndex;

    public void CreateLevelData(CPRange range)
    {
        int maxLevel = Mathf.Min(SyncDataUtil.MAX_LEVEL, 20 * (int)range + 20);
        Levels = new PvPLevelData[WAVES];
        for (int i = 1; i <= WAVES; i++)
        {
            PvPLevelData wave = new PvPLevelData();
            if (i % 5 == 0)
            {
                wave.B = true;
                wave.L = 4 * Random.Range(1, maxLevel / 4 + 1);
                wave.W = 1;
            }
            else
            {
                wave.L = Random.Range(1, maxLevel + 1);
                wave.W = Random.Range(1, WAVES_PER_LEVEL + 1);
            }
            Levels[i - 1] = wave;
        }
        nextIndex = 0;
    }

    public string ToJsonString()
    {
        return JsonConvert.SerializeObject(Levels);
    }

    public void ParseLevelData(string json)
    {
        Levels = JsonConvert.DeserializeObject<PvPLevelData[]>(json) ?? new PvPLevelData[0];
        nextIndex = 0;
    }

    public bool IsLevelEnded()
    {
        return nextIndex >= Levels.Length;
    }

    public PvPLevelData GetNextWave(int waveIndex)
    {
        nextIndex = waveIndex + 1;
        return Levels[waveIndex];
    }
}
