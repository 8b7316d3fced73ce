/*
 * Tracks one arena run for the local player. It keeps a win count and a remaining-heart count,
 * loaded from ItemManager when the object is built and written back after each change, plus a
 * PlayerPrefs "JoinArena" flag that marks a paid-for run. JoinArena spends the entry crystals and
 * sets the flag. WinArena and LoseArena move the counters, and GetCurrentState reads the flag and
 * counters to pick the screen state. GetReward maps the counts to a prize, and ResetArena clears
 * all three for a new run.
 */
using UnityEngine;
using ABIPlugins;
public class ArenaReward
{
    public int quality;
    public BonusType bonusType;

    public ArenaReward(BonusType type, int quality)
    {
        this.bonusType = type;
        this.quality = quality;
    }
}

public class PVPArenaControler
{
    public const int MAX_TOTAL_WIN = 12;

    public const int JOIN_CRYSTAL = 2;

    /// <summary>
    /// Indexed by win count, from 0 to 12, so there are 13 entries; every count of 12 or more uses
    /// the last entry, whose quality GetReward replaces based on hearts.
    /// </summary>
    public ArenaReward[] rewards = new ArenaReward[]
    {
        new ArenaReward(BonusType.Gold,1000),
        new ArenaReward(BonusType.Gold,2000),
        new ArenaReward(BonusType.Gold,3000),
        new ArenaReward(BonusType.Gold,5000),
        new ArenaReward(BonusType.Gold,7000),
        new ArenaReward(BonusType.Gold,10000),
        new ArenaReward(BonusType.Crystal,1),
        new ArenaReward(BonusType.Crystal,2),
        new ArenaReward(BonusType.Crystal,3),
        new ArenaReward(BonusType.Crystal,4),
        new ArenaReward(BonusType.Crystal,5),
        new ArenaReward(BonusType.Crystal,7),//12 final reward
        new ArenaReward(BonusType.Crystal,20)
    };
    /// <summary>
    /// Limits WinArena to one counted win per instance, because nothing in this class sets it back
    /// to false.
    /// </summary>
    private bool winIncresed = false;

    private int winCount = 0;
    private int remainHeartCount = 0;

    private int playCount;

    public PVPArenaControler()
    {
        winCount = Singleton<ItemManager>.Instance.GetArenaWin();
        remainHeartCount = Singleton<ItemManager>.Instance.GetArenaRemainHeart();
    }

    /// <summary>
    /// The join flag is checked first, then WinFinish ahead of LoseFinish, so 12 wins with 0 hearts
    /// reports WinFinish. If the flag is set but no branch matches, which only happens with a
    /// negative heart count, the initial Joinable is returned.
    /// </summary>
    public ArenaState GetCurrentState()
    {
        ArenaState state = ArenaState.Joinable;
        if (PlayerPrefs.GetInt("JoinArena", 0) == 0)
        {
            state = ArenaState.Joinable;
        }
        else
        {
            if (IsReachTargetWin())
            {
                state = ArenaState.WinFinish;
            }
            else if (IsLoseArena())
            {
                state = ArenaState.LoseFinish;
            }
            else if (winCount < MAX_TOTAL_WIN
                && remainHeartCount > 0)
            {
                state = ArenaState.InProgess;
            }
        }
        return state;
    }

    /// <summary>
    /// Increments, clamps at MAX_TOTAL_WIN and persists. For example, 11 becomes 12, and a further
    /// call on a new instance leaves 12.
    /// </summary>
    public void WinArena()
    {
        if (!winIncresed)
        {
            winIncresed = true;
            winCount++;
            if (winCount > MAX_TOTAL_WIN)
            {
                winCount = MAX_TOTAL_WIN;
            }
            Singleton<ItemManager>.Instance.SetArenaWin(winCount);
        }
    }

    /// <summary>
    /// Decrements with a floor of zero, so a run at 0 hearts stays at 0. Unlike WinArena, every
    /// call counts.
    /// </summary>
    public void LoseArena()
    {
        remainHeartCount--;
        if (remainHeartCount < 0)
        {
            remainHeartCount = 0;
        }

        Singleton<ItemManager>.Instance.SetArenaRemainHeart(remainHeartCount);
    }

    public bool IsReachTargetWin()
    {
        Debug.LogError("winCount " + winCount);
        return winCount >= MAX_TOTAL_WIN;
    }

    public bool IsLoseArena()
    {
        return remainHeartCount == 0;
    }

    public int GetRemainHeart()
    {
        return remainHeartCount;
    }

    /// <summary>
    /// Also clamps the field itself, so a stored value above 12 is trimmed to 12 in this instance.
    /// </summary>
    public int GetTotalWin()
    {
        if(winCount >= MAX_TOTAL_WIN)
        {
            winCount = MAX_TOTAL_WIN;
        }
        return winCount;
    }

    public ArenaReward GetCurrentReward()
    {
        ArenaReward reward = GetReward(winCount, remainHeartCount);
        return reward;
    }

    /// <summary>
    /// winIndex must be non-negative, and any value from 12 up reads entry 12. Below 12 the entry
    /// is returned as is: 5 wins gives Gold 10000. At 12 or more the quality is overwritten in
    /// place: 1 heart gives 10 crystals, 2 give 12, and any other count (0 or 3) gives 20.
    /// </summary>
    public ArenaReward GetReward(int winIndex, int remainHeart)
    {
        ArenaReward reward = rewards[winIndex >= MAX_TOTAL_WIN ? MAX_TOTAL_WIN : winIndex];
        if (winIndex >= MAX_TOTAL_WIN)
        {
            if (remainHeart == 1)
            {
                reward.quality = 10;
            }
            else if (remainHeart == 2)
            {
                reward.quality = 12;
            }
            else
            {
                reward.quality = 20;
            }
        }

        return reward;
    }

    /// <summary>
    /// Clearing the join flag makes GetCurrentState report Joinable again, with 0 wins and 3 hearts
    /// ready for the next paid entry.
    /// </summary>
    public void ResetArena()
    {
        winCount = 0;
        remainHeartCount = 3;
        PlayerPrefs.SetInt("JoinArena", 0);
        Singleton<ItemManager>.Instance.SetArenaWin(0);
        Singleton<ItemManager>.Instance.SetArenaRemainHeart(remainHeartCount);
    }

    /// <summary>
    /// Counters are not touched here, so a run starts from whatever ResetArena last stored.
    /// Crystals are spent and the flag set only when CheckCrystal passes.
    /// </summary>
    public bool JoinArena()
    {
        bool canJoin = Singleton<GoldInapp>.Instance.CheckCrystal(JOIN_CRYSTAL);
        if (canJoin)
        {
            Singleton<GoldInapp>.Instance.UpdateCrystal(-JOIN_CRYSTAL, SpendCrystal.PvPArena);
            PlayerPrefs.SetInt("JoinArena", 1);
        }
        return canJoin;
    }
}
