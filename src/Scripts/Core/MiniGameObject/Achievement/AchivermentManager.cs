/*
 * Holds the achievement table and the progress counters it is checked against. LoadData restores
 * the counters from PlayerPrefs, recomputes the star, skin, drone and PvP-rank totals, and parses
 * the TextAsset into four parallel lists, one row per tier and six rows per achievement.
 * DataPerform packs the counters into an array whose positions must match the achievement order in
 * that table. UpdateData writes the counters back to PlayerPrefs. The counters are static, so
 * every instance shares them.
 */
using UnityEngine;
using System.Collections;
using System;

public class AchivermentManager : Singleton<AchivermentManager>
{
    //achivement
    public TextAsset data;

    /// <summary>
    /// Parallel lists filled by LoadData with each tier's text, crystal reward, achievement id and
    /// target, the reward and target kept as strings.
    /// </summary>
    public ArrayList listContent = new ArrayList();
    public ArrayList goldMake = new ArrayList();
    public ArrayList idsAchivement = new ArrayList();
    public ArrayList checkNum = new ArrayList();

    public static int levelPassCampaignMode;

    public static int timesVictoryCampaign;
    public static int timesPlayEndless;
    public static int timesPlayPVP;
    public static int timesKillboss;
    public static int maxStagePassEndless;
    public static int timesPassWaveCampaign;
    public static int coutChickenKill;
    public static int coutBossKill;
    public static int coutBoosterUse;
    public static int timesUpgradeSpaceship;
    public static int timesRollLuckySpin;
    public static int totalStarCampain;
    public static int levelComplete3Star;
    public static int timeJoinTournament;
    public static int timeJoinEvent;
    public static int timeWinPVPConsecutive;
    public static int ownSkinSpaceship;
    public static int ownDrone;
    public static int collectQuestItem;
    public static int playWorldBoss;
    public static int getFBFriend;
    public static int getPVPRankLevel;

    // Use this for initialization
    void Start()
    {
        // Only on the first run, the endless best stage is seeded from the saved milestone minus
        // one; the flag stops later runs from doing it again.
        if (PlayerPrefs.GetInt("FirstGetStage", 0) == 0)
        {
            maxStagePassEndless = EndlessLevelGenerator.GetSaveMileStone-1;
            PlayerPrefs.SetInt("FirstGetStage", 1);
        }

        LoadData();
    }

    public void LoadData()
    {
        // Level stores the next level to play, so the passed count is one less; with no key it is
        // 0.
        levelPassCampaignMode = PlayerPrefs.GetInt("Level", 1) - 1;

        timesVictoryCampaign = PlayerPrefs.GetInt("timesVictoryCampaign");
        timesPlayEndless = PlayerPrefs.GetInt("timesPlayEndless");
        timesPlayPVP = PlayerPrefs.GetInt("timesPlayPVP");
        timesKillboss = PlayerPrefs.GetInt("timesKillboss");
        // The saved best stage replaces the current value only if it exceeds the milestone minus
        // one.
        if (PlayerPrefs.GetInt("maxStagePassEndless") > EndlessLevelGenerator.GetSaveMileStone-1)
        {
            maxStagePassEndless = PlayerPrefs.GetInt("maxStagePassEndless");
        }
        timesPassWaveCampaign = PlayerPrefs.GetInt("timesPassWaveCampaign");
        coutChickenKill = PlayerPrefs.GetInt("coutChickenKill");
        coutBoosterUse = PlayerPrefs.GetInt("coutBoosterUse");
        timesUpgradeSpaceship = PlayerPrefs.GetInt("timesUpgradeSpaceship");
        timesRollLuckySpin = PlayerPrefs.GetInt("timesRollLuckySpin");
        UpdateCampaignStar();
        timeJoinTournament = PlayerPrefs.GetInt("timeJoinTournament");
        timeJoinEvent = PlayerPrefs.GetInt("timeJoinEvent");
        timeWinPVPConsecutive = PlayerPrefs.GetInt("timeWinPVPConsecutive");

        UpdateOwnSkin();
        UpdateOwnDrone();

        collectQuestItem = PlayerPrefs.GetInt("collectQuestItem");
        playWorldBoss = PlayerPrefs.GetInt("playWorldBoss");
        getFBFriend = PlayerPrefs.GetInt("getFBFriend");
        CheckLevelPVPRank();



        string[] lines = data.text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split('\t');
            listContent.Add(cells[0]);
            idsAchivement.Add("Archiverment" + i / 6);
            checkNum.Add(cells[2]);           
            goldMake.Add(cells[1]);
        }
    }

    public ArrayList GetContent()
    {
       
        return listContent;
    }

    public ArrayList GetGoldSuccess()
    {
        return goldMake;
    }

    public ArrayList GetIds()
    {
        return idsAchivement;
    }

    public ArrayList GetNumMax()
    {
        return checkNum;
    }

    public int[] DataPerform()
    {
        // Indexes 1, 2 and 3 hold -1, -2 and -3, which the controllers read as a required star
        // count instead of a counter.
        int[] perfomrData = new int[] {
            levelPassCampaignMode, -1, -2, -3, timesVictoryCampaign, timesPlayEndless, timesPlayPVP,
            maxStagePassEndless, timesPassWaveCampaign, coutChickenKill, timesKillboss, coutBoosterUse,
            timesUpgradeSpaceship, timesRollLuckySpin, totalStarCampain, levelComplete3Star,
            timeJoinTournament, timeJoinEvent, timeWinPVPConsecutive,
            ownSkinSpaceship, ownDrone, collectQuestItem, playWorldBoss, getFBFriend, getPVPRankLevel};
        return perfomrData;
    }

    public void UpdateData()
    {
        // The campaign level is not saved during the tutorial.
        if (!GameContext.Instance.isTutorial)
        {
            PlayerPrefs.SetInt("Level", levelPassCampaignMode + 1);
        }
        

        PlayerPrefs.SetInt("timesVictoryCampaign", timesVictoryCampaign);
        PlayerPrefs.SetInt("timesPlayEndless", timesPlayEndless);
        PlayerPrefs.SetInt("timesPlayPVP", timesPlayPVP);
        PlayerPrefs.SetInt("timesKillboss", timesKillboss);
        PlayerPrefs.SetInt("maxStagePassEndless", maxStagePassEndless);
        PlayerPrefs.SetInt("timesPassWaveCampaign", timesPassWaveCampaign);
        PlayerPrefs.SetInt("coutChickenKill", coutChickenKill);
        PlayerPrefs.SetInt("coutBoosterUse", coutBoosterUse);
        PlayerPrefs.SetInt("timesUpgradeSpaceship", timesUpgradeSpaceship);
        PlayerPrefs.SetInt("timesRollLuckySpin", timesRollLuckySpin);

        PlayerPrefs.SetInt("timeJoinTournament", timeJoinTournament);
        PlayerPrefs.SetInt("timeJoinEvent", timeJoinEvent);
        PlayerPrefs.SetInt("timeWinPVPConsecutive", timeWinPVPConsecutive);

        PlayerPrefs.SetInt("ownSkinSpaceship", ownSkinSpaceship);
        PlayerPrefs.SetInt("ownDrone", ownDrone);
        PlayerPrefs.SetInt("collectQuestItem", collectQuestItem);
        PlayerPrefs.SetInt("playWorldBoss", playWorldBoss);
        PlayerPrefs.SetInt("getFBFriend", getFBFriend);
        PlayerPrefs.SetInt("getPVPRankLevel", getPVPRankLevel);
    }

    /// <summary>
    /// Counts stars across campaign levels 1 to the saved Level, treating a missing PassCampaign
    /// key as 1 star, and adds special level and skin passes for indexes 0 to 10. Example: Level 3
    /// with values 3, 2 and no key gives 6 stars and one 3-star level, before the special passes
    /// are added.
    /// </summary>
    public void UpdateCampaignStar()
    {
        levelComplete3Star = 0;
        totalStarCampain = 0;
        int starBoss = 0;

        for (int i = 0; i <= 10; i++)
        {
            starBoss += ItemManager.Instance.GetPassLevelSpecial(i);
            starBoss += ItemManager.Instance.GetPassSkinSpecial(i);
        }


        for (int i = 1; i <= PlayerPrefs.GetInt("Level"); i++)
        {
            if (PlayerPrefs.GetInt("PassCampaign" + i, 1) == 3)
            {
                levelComplete3Star++;
            }
            totalStarCampain += PlayerPrefs.GetInt("PassCampaign" + i, 1);
            
        }

        totalStarCampain += starBoss;
    }

    public void UpdateOwnDrone()
    {
        ownDrone = 0;
        // Counts drones 1 to 7 whose GetMiniShip value is exactly 1.
        for (int i = 1; i <= 7; i++)
        {
            if (ItemManager.Instance.GetMiniShip(i) == 1)
            {
                ownDrone++;
            }
        }
    }

    /// <summary>
    /// Sums owned skins over ship types 1 to 10.
    /// </summary>
    public void UpdateOwnSkin()
    {
        ownSkinSpaceship = 0;
        for (int i = 1; i <= 10; i++)
        {
            ownSkinSpaceship = ownSkinSpaceship + CheckSkinShip(i);
        }
    }

    /// <summary>
    /// Counts skins 1 to 4 of one ship that are stored as 1 under "Skin" + type + index; for
    /// example, ship 10 skin 3 reads "Skin103".
    /// </summary>
    int CheckSkinShip(int typeShip)
    {
        int count = 0;
        for (int i = 1; i < 5; i++)
        {
            if (PlayerPrefs.GetInt("Skin" + typeShip + i, 0) == 1)
            {
                count++;
            }
        }
        return count;
    }

    void CheckLevelPVPRank()
    {
        // The rank level comes from the saved RankPoint, which is 0 when absent.
        getPVPRankLevel = PVPPointCalculator.GetLevelPvP(new PvPRankUser { pvpPoint = PlayerPrefs.GetInt("RankPoint", 0) }.pvpPoint);

        Debug.Log("getPVPRankLevel:" + getPVPRankLevel);

    }
}
