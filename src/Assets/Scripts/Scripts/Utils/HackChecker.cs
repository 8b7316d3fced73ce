/*
 * Flags a player as a cheater by checking saved progress in PlayerPrefs against fixed bounds at
 * startup, and by checking tournament wave results. Any failed check sets the static isHacker flag
 * and calls WriteDataHacker. WriteDataHacker stores a marker in PlayerPrefs and sends a request
 * through MarkUserHackBehaviour for the current ID. On later launches, the stored marker alone
 * sets the flag and the other checks are skipped. The checks run in a fixed order and stop at the
 * first failure.
 */
using UnityEngine;
public class HackChecker : MonoBehaviour
{
    public static HackChecker instance = null;
    public static bool isHacker;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        CheckHack();
    }
    public bool CheckTournamentResult(int wave)
    {
        // Any wave above 250 counts as a cheat; wave 250 itself passes.
        if (wave > 250)
        {
            isHacker = true;
            WriteDataHacker();
            return true;
        }
        return false;
    }
    bool ReadDataHack()
    {
        bool ret = false;
        string line = PlayerPrefs.GetString("GIANLAN1");
        if (line == "gianlan")
        {
            ret = true;
        }
        else
        {
            ret = false;
        }
        return ret;
    }
    public void WriteDataHacker()
    {
        PlayerPrefs.SetString("GIANLAN1", "gianlan");
        // The marker is written before the request is made, so the flag is still stored on later
        // launches.
        gameObject.AddComponent<MarkUserHackBehaviour>().Request(PlayerPrefs.GetString("currentID"), true);
    }
    int CountStar()
    {
        int number = 0;
        // Adds up the saved star values for levels 1 to MAX_LEVEL; a level with no saved key adds
        // 0.
        for (int i = 1; i <= SyncDataUtil.MAX_LEVEL; i++)
        {
            number += PlayerPrefs.GetInt("PassCampaign" + i, 0);
        }
        return number;
    }

    public void CheckHack()
    {
        if (ReadDataHack())
        {
            isHacker = true;
            return;
        }

        // CHECK SO SAO
        int totalStar = CountStar();
        // The cap is three stars for every level except one; with a MAX_LEVEL of 10, any total
        // above 27 fails, as does any negative total.
        if ((totalStar > (SyncDataUtil.MAX_LEVEL - 1) * 3) || (totalStar < 0))
        {
            isHacker = true;
            WriteDataHacker();
            return;
        }

        // CHECK LEVEL
        int levelPlayer = PlayerPrefs.GetInt("Level");
        if (levelPlayer < 0 || levelPlayer > SyncDataUtil.MAX_LEVEL)
        {
            isHacker = true;
            WriteDataHacker();
            return;
        }

        if (EndlessLevelGenerator.Instance.IsHack())
        {
            isHacker = true;
            WriteDataHacker();
            return;
        }

        // CHECK PVP RESULT
        PvPRankUser rankUser = new PvPRankUser();
        rankUser.pvpPoint = PlayerPrefs.GetInt("RankPoint", 0);

        int pvpLevel = PVPPointCalculator.GetLevelPvP(rankUser.pvpPoint);

        // Every three PvP levels make one badge; level 4 gives badge 2 and (4-1)%3+1 = 1 star.
        int badge = (pvpLevel - 1) / 3 + 1;
        rankUser.badge = (PvPBadge)badge;
        // Points below the second threshold in the table give zero stars.
        if (rankUser.pvpPoint < PVPPointCalculator.PointDatas[1])
        {
            rankUser.stars = 0;
        }
        else
        {
            rankUser.stars = (pvpLevel - 1) % 3 + 1;
        }

        // Fails when points are above 200000; when there is one star and points are above 100000
        // or PointDatas[15]; or when points are above PointDatas[3], [6], [9] or [12] for a
        // Bronze, Silver, Gold or Platinum badge.
        if(rankUser.pvpPoint > 200000 || 
            (rankUser.pvpPoint > 100000 && rankUser.stars == 1) ||
            (rankUser.pvpPoint > PVPPointCalculator.PointDatas[15] && rankUser.stars == 1) ||
            (rankUser.badge == PvPBadge.Bronze && rankUser.pvpPoint > PVPPointCalculator.PointDatas[3]) ||
            (rankUser.badge == PvPBadge.Silver && rankUser.pvpPoint > PVPPointCalculator.PointDatas[6]) ||
            (rankUser.badge == PvPBadge.Gold && rankUser.pvpPoint > PVPPointCalculator.PointDatas[9]) ||
            (rankUser.badge == PvPBadge.Platinum && rankUser.pvpPoint > PVPPointCalculator.PointDatas[12])
            )
        {
            isHacker = true;
            WriteDataHacker();
            return;
        }
    }
}
