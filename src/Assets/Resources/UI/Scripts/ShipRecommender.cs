/*
 * Suggests a stronger ship for a level, based on per-level counts of starts and losses.
 * GetRecommendShipOnStart must first reach the third start of some level, which sets
 * isFistRecommended. Until then, GetRecommendShip always returns NoThing. Both paths use
 * GetSuitableShip, which picks a ship from a level table for the game mode and returns it only if
 * it ranks above every ship the player owns.
 */
using UnityEngine;

public class ShipRecommender : TSingleton<ShipRecommender>
{
    private const int LOSE_COUNT_MAX = 5;
    private const int FIRST_PLAY_COUNT_MAX = 2;
    private ShipType currentShip;
    private bool isFistRecommended;
    /// <summary>
    /// Both arrays are indexed directly by level, so valid levels are 0 to 140. Any other level
    /// throws IndexOutOfRangeException.
    /// </summary>
    private int[] levelLoseCounters = new int[141];
    private int[] firstLevelCounters = new int[141];

    void Awake()
    {
        for (int i = 0; i < levelLoseCounters.Length; i++)
        {
            levelLoseCounters[i] = 0;
            firstLevelCounters[i] = 0;
        }
        currentShip = ShipType.NoThing;
    }

    public void Init()
    {
    }

    public ShipType GetRecommendShipOnStart(int level, GameMode gameMode, int currentShipIndex)
    {
        // nếu chơi level này lần thứ 3
        if (firstLevelCounters[level] == FIRST_PLAY_COUNT_MAX)
        {
            currentShip = ShipType.NoThing;
            currentShip = GetSuitableShip(level, gameMode, currentShipIndex);
            isFistRecommended = true;
        }
        firstLevelCounters[level]++;
        // On every other start this returns whatever currentShip last held, which may come from an
        // earlier call for a different level.
        return currentShip;
    }

    // được tính vào cuối mỗi level, true-Win, false-Lose
    public ShipType GetRecommendShip(int level, GameMode gameMode, int currentShipIndex, bool isWin)
    {
        if (!isFistRecommended)
        {
            return ShipType.NoThing;
        }

        if (isWin)
        {
            // A win clears that level's loss streak, so the count starts again from zero.
            levelLoseCounters[level] = 0;
            return ShipType.NoThing;
        }
        else
        {
            levelLoseCounters[level]++;
            currentShip = ShipType.NoThing;
            Debug.Log("Lose:" + levelLoseCounters[level]);
            // The pick happens on every fifth loss in a row: losses 5, 10 and 15 trigger it, while
            // losses 1 to 4 and 6 to 9 return NoThing.
            if (levelLoseCounters[level] % LOSE_COUNT_MAX == 0)
            {
                currentShip = GetSuitableShip(level, gameMode, currentShipIndex);
            }
            return currentShip;
        }
    }

    private ShipType GetSuitableShip(int level, GameMode gameMode, int currentShipIndex)
    {
        ShipType suitableShip = ShipType.NoThing;
        if (gameMode == GameMode.Normal)
        {
            suitableShip = RecommendShipByNormalLevel(level);
        }
        else if (gameMode == GameMode.Hard)
        {
            suitableShip = RecommendShipByHardLevel(level);
        }
        else
        {
            suitableShip = RecommendShipByCrazyLevel(level);
        }
        int maxOwnedShipIndex = GetMaxOwnedShipIndex();
        // The ship's enum integer is compared with the highest owned ship index. A ship the player
        // already has, or a weaker one, gives NoThing instead.
        if ((int)suitableShip > maxOwnedShipIndex)
        {
            return suitableShip;
        }
        return ShipType.NoThing;
    }

    public static int GetMaxOwnedShipIndex()
    {
        int maxOwnedShipIndex = 0;
        // Ships 1 to 10 are checked, and a stored value of 1 counts as owned. The result is 0 when
        // none are owned.
        for (int i = 1; i <= 10; i++)
        {
            int _user = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(i), 0);
            if (_user == 1 && maxOwnedShipIndex < i)
            {
                maxOwnedShipIndex = i;
            }
        }
        return maxOwnedShipIndex;
    }

    private ShipType RecommendShipByNormalLevel(int level)
    {
        // In Normal mode, levels below 10 and above 100 get no recommendation.
        if (level >= 10 && level <= 19)
        {
            return ShipType.Ship4;
        }
        else if (level >= 20 && level <= 29)
        {
            return ShipType.Ship5;
        }
        else if (level >= 30 && level <= 39)
        {
            return ShipType.Ship6;
        }
        else if (level >= 40 && level <= 49)
        {
            return ShipType.Ship7;
        }
        else if (level >= 50 && level <= 59)
        {
            return ShipType.Ship8;
        }
        else if (level >= 60 && level < 70)
        {
            return ShipType.Ship9;
        }
        else if (level >= 70 && level <= 100)
        {
            return ShipType.Ship10;
        }
        else
        {
            return ShipType.NoThing;
        }
    }

    private ShipType RecommendShipByHardLevel(int level)
    {
        // In Hard mode the bands begin at level 1 and advance one ship every ten levels.
        if (level >= 1 && level <= 10)
        {
            return ShipType.Ship4;
        }
        else if (level >= 11 && level <= 20)
        {
            return ShipType.Ship5;
        }
        else if (level >= 21 && level <= 30)
        {
            return ShipType.Ship6;
        }
        else if (level >= 31 && level <= 40)
        {
            return ShipType.Ship7;
        }
        else if (level >= 41 && level <= 50)
        {
            return ShipType.Ship8;
        }
        else if (level >= 51 && level <= 60)
        {
            return ShipType.Ship9;
        }
        else if (level >= 61 && level <= 100)
        {
            return ShipType.Ship10;
        }
        else
        {
            return ShipType.NoThing;
        }
    }

    private ShipType RecommendShipByCrazyLevel(int level)
    {
        // In Crazy mode the first band already starts at Ship5, and Ship10 covers levels 51 to
        // 100.
        if (level >= 1 && level <= 10)
        {
            return ShipType.Ship5;
        }
        else if (level >= 11 && level <= 20)
        {
            return ShipType.Ship6;
        }
        else if (level >= 21 && level <= 30)
        {
            return ShipType.Ship7;
        }
        else if (level >= 31 && level <= 40)
        {
            return ShipType.Ship8;
        }
        else if (level >= 41 && level <= 50)
        {
            return ShipType.Ship9;
        }
        else if (level >= 51 && level <= 100)
        {
            return ShipType.Ship10;
        }
        else
        {
            return ShipType.NoThing;
        }
    }
}
