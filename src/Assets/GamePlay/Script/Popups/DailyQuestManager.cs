/*
 * Keeps the six daily quest slots (campaign, boss, endless, PvP, other, social) as static ID and
 * progress pairs, and persists them in PlayerPrefs under keys suffixed 1 to 6 in that order. At
 * startup, ActiveDailyQuest decides whether to reload saved quests, seed a fixed default set or
 * roll a new random set. StartNew and SetListDefaultQuest both clear every slot's progress and
 * claim state and the 1/3/5 milestone claims. Gameplay reports progress through UpdateData, which
 * matches the reported ID against the active slot, adds to its value and marks the slot complete
 * once the target loaded by LoadDataJson is reached. GetNotifiCation reads those claim states to
 * decide whether anything awaits claiming, and CheckTimePlay feeds session length into quest 30.
 */
using UnityEngine;

public class DailyQuestManager : MonoBehaviour {
    #region Instance
    public static DailyQuestManager instance = null;
    #endregion
    #region IDQuest
    /// <summary>
    /// Active quest ID for the campaign slot; IDs index LoadDataJson.listDailyQuest at ID minus 1,
    /// and each matching _Value field holds that slot's accumulated progress.
    /// </summary>
    public static int campain_Quest;
    public static int campain_Value;
    public static int boss_Quest;
    public static int boss_Value;
    public static int endless_Quest;
    public static int endless_Value;
    public static int pvp_Quest;
    public static int pvp_Value;
    public static int other_Quest;
    public static int other_Value;
    public static int social_Quest;
    public static int social_Value;
    #endregion
    #region CheckQuest
    public static bool isGoSpin;
    public static bool isGoBoss;
    public static bool isGoEndless;
    public static bool isGoInvite;
    public static bool isGoVideo;
    public static bool isGoChest;
    public static bool isGoMiniship;
    public static bool isGoChat;
    public static bool isGoBossWorld;
    #endregion
    #region TimePlay
    /// <summary>
    /// Session start taken in Awake; CheckTimePlay measures elapsed play from it.
    /// </summary>
    public static System.DateTime timePlay;
    /// <summary>
    /// Last elapsed time computed by CheckTimePlay.
    /// </summary>
    public System.TimeSpan countPlay;
    #endregion

    public static int countPVPWin;

	private System.DateTime UtcNow;

	void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        instance = this;
        timePlay = new System.DateTime();
        countPlay = new System.TimeSpan();
        // Session start comes from the same TimeFromToGoogle clock that CheckTimePlay reads later,
        // so the difference is measured on one clock.
        timePlay = Singleton<TimeFromToGoogle>.Instance.Now();
    }

    /// <summary>
    /// A nonzero DayNew means quest state was set up before, so StartCheck chooses between
    /// reloading and rerolling; otherwise the fixed default set is seeded.
    /// </summary>
    public void ActiveDailyQuest()
    {
        if(PlayerPrefs.GetInt("DayNew", 0) != 0)
        {
            StartCheck();
        } else
        {
            SetListDefaultQuest();
        }

        // One-time reroll guarded by the NewUpdate310 flag: it runs StartNew after whichever
        // branch above ran, then sets the flag so later calls skip it.
        if(PlayerPrefs.GetInt( "NewUpdate310", 0) == 0)
        {
            StartNew();
            PlayerPrefs.SetInt("NewUpdate310", 1);
        }
    }

    /// <summary>
    /// Seeds a fixed starting set (campaign 1, boss 8, endless 15, PvP 21, other 31, social 35)
    /// with zero progress. The IDs live only in the static fields until SavePrefCurrent writes them
    /// to prefs.
    /// </summary>
    void SetListDefaultQuest()
    {
        campain_Quest = 0;
        campain_Value = 0;
        boss_Quest = 0;
        boss_Value = 0;
        endless_Quest = 0;
        endless_Value = 0;
        pvp_Quest = 0;
        pvp_Value = 0;
        other_Quest = 0;
        other_Value = 0;
        social_Quest = 0;
        social_Value = 0;
        // Milestone claims keyed 1, 3 and 5 match the completed-slot counts that GetNotifiCation
        // checks.
        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + (1).ToString(), 0);
        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + (3).ToString(), 0);
        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + (5).ToString(), 0);
        // Slots 1 to 6 follow the order campaign, boss, endless, PvP, other, social.
        for (int i = 1; i <= 6; i++)
        {
            PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + i.ToString(), 0);
            PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + i.ToString(), 0);
        }
        campain_Quest = 1;
        boss_Quest = 8;
        endless_Quest = 15;
        pvp_Quest = 21;
        other_Quest = 31;
        social_Quest = 35;
        // Marks the current set as valid, so StartCheck reloads it rather than rerolling.
        PlayerPrefs.SetInt("IsNewDailyQuest1", 1);
    }

    /// <summary>
    /// Maps a three-letter English month abbreviation to its month number, for example "Mar" to 3.
    /// </summary>
    public int setMonth(string month)
    {
        switch (month)
        {
            case "Jan":
                return 1;
            case "Feb":
                return 2;
            case "Mar":
                return 3;
            case "Apr":
                return 4;
            case "May":
                return 5;
            case "Jun":
                return 6;
            case "Jul":
                return 7;
            case "Aug":
                return 8;
            case "Sep":
                return 9;
            case "Oct":
                return 10;
            case "Nov":
                return 11;
            case "Dec":
                return 12;
            default:
                return 10;
        }
    }


    #region Check&New&GetData
    /// <summary>
    /// Within the stored year, whatever the day of year, quests are rerolled when IsNewDailyQuest1
    /// is 0 and reloaded from prefs otherwise. A later current year clears DayNew, stores the new
    /// year and rerolls; this includes a YearNew that was never written and reads as 0. An earlier
    /// current year leaves the static fields untouched.
    /// </summary>
    void StartCheck()
    {
        if(Singleton<TimeFromToGoogle>.Instance.UtcNow().Year == PlayerPrefs.GetInt("YearNew", 0))
        {
            if (Singleton<TimeFromToGoogle>.Instance.UtcNow().DayOfYear != PlayerPrefs.GetInt("DayNew", 0))
            {
                if (PlayerPrefs.GetInt("IsNewDailyQuest1", 0) == 0)
                {
                    StartNew();
                    Debug.Log("Renew");
                } else {
                    GetCurrentValue();
                    Debug.Log("Current");
                }
            }

            if(Singleton<TimeFromToGoogle>.Instance.UtcNow().DayOfYear == PlayerPrefs.GetInt("DayNew", 0))
            {
                if (PlayerPrefs.GetInt("IsNewDailyQuest1", 0) == 0)
                {
                    StartNew();
                    Debug.Log("Renew");
                }
                else
                {
                    GetCurrentValue();
                }
            }
        }
        else if (Singleton<TimeFromToGoogle>.Instance.UtcNow().Year > PlayerPrefs.GetInt("YearNew", 0))
        {
            // With DayNew at 0, the next ActiveDailyQuest call takes the default-set branch unless
            // DayNew has been set again in between.
            PlayerPrefs.SetInt("DayNew", 0);
            PlayerPrefs.SetInt("YearNew", Singleton<TimeFromToGoogle>.Instance.UtcNow().Year);
            StartNew();
        }
    }

    /// <summary>
    /// Rolls a fresh random quest per slot after wiping progress and claim state.
    /// UnityEngine.Random.Range with ints excludes its upper bound, so each slot draws from a fixed
    /// ID band.
    /// </summary>
    void StartNew()
    {
        campain_Quest = 0;
        campain_Value = 0;
        boss_Quest = 0;
        boss_Value = 0;
        endless_Quest = 0;
        endless_Value = 0;
        pvp_Quest = 0;
        pvp_Value = 0;
        other_Quest = 0;
        other_Value = 0;
        social_Quest = 0;
        social_Value = 0;

        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + (1).ToString(), 0);
        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + (3).ToString(), 0);
        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + (5).ToString(), 0);
        for (int i = 1; i <= 6; i++)
        {
            PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + i.ToString(), 0);
            PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + i.ToString(), 0);
        }

        #region Random
        // Campaign: ID 1 to 7.
        int rd = UnityEngine.Random.Range(1, 8);
        campain_Quest = rd;
        // Boss: 8 to 13. Outside boss-world mode a roll of 12 is drawn again; in boss-world mode
        // the slot is forced to 12.
        rd = UnityEngine.Random.Range(8, 14);
        if(!GAMESTATE.isBossWorld)
        {
            while(rd == 12)
            {
                rd = UnityEngine.Random.Range(8, 14);
            }
        } else
        {
            rd = 12;
        }
        boss_Quest = rd;
        // Endless: 15 to 19 once every milestone is reached, otherwise 14 to 19, so 14 can only be
        // drawn while milestones remain.
        if(Singleton<EndlessLevelGenerator>.Instance.IsReachAllMileStone())
            rd = UnityEngine.Random.Range(15, 20);
        else
            rd = UnityEngine.Random.Range(14, 20);
        endless_Quest = rd;
        // PvP: 20 to 25; other: 26 to 31.
        rd = UnityEngine.Random.Range(20, 26);
        pvp_Quest = rd;
        rd = UnityEngine.Random.Range(26, 32);
        other_Quest = rd;
        // Social: 32 to 39, drawn again while CheckQuest rejects the roll. IDs 33 to 36 are never
        // rejected, so the loop always ends.
        rd = UnityEngine.Random.Range(32, 40);
        while(!CheckQuest(rd))
        {
            rd = UnityEngine.Random.Range(32, 40);
        }
        social_Quest = rd;
        #endregion
        // Marks the set as current; the IDs still need SavePrefCurrent to reach prefs.
        PlayerPrefs.SetInt("IsNewDailyQuest1", 1);
    }

    /// <summary>
    /// Rejects a social quest whose one-off action is already recorded: 32, 37, 38 and 39 are each
    /// tied to a pref flag equal to 1, and every other ID passes.
    /// </summary>
    bool CheckQuest(int idQuest)
    {
        if ((PlayerPrefs.GetInt("LikeFacebookFanpage", 0) == 1) && (idQuest == 32))
            return false;
        if ((PlayerPrefs.GetInt("JoinFacebookGroup", 0) == 1) && (idQuest == 37))
            return false;
        if ((PlayerPrefs.GetInt("SubcribeYoutube", 0) == 1) && (idQuest == 38))
            return false;
        if ((PlayerPrefs.GetInt("RateGameStore", 0) == 1) && (idQuest == 39))
            return false;
        return true;
    }

    /// <summary>
    /// Persists the six active IDs under PREF_ITEM_QUEST_ID 1 to 6; UpdateData writes progress
    /// separately.
    /// </summary>
    public static void SavePrefCurrent()
    {
        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_ID + (1).ToString(), campain_Quest);
        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_ID + (2).ToString(), boss_Quest);
        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_ID + (3).ToString(), endless_Quest);
        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_ID + (4).ToString(), pvp_Quest);
        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_ID + (5).ToString(), other_Quest);
        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_ID + (6).ToString(), social_Quest);
    }

    /// <summary>
    /// Restores IDs and progress from prefs in the slot order 1 to 6; missing keys read as 0.
    /// </summary>
    public static void GetCurrentValue()
    {
        campain_Quest = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_ID + (1).ToString(), 0);
        campain_Value = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + (1).ToString(), 0);
        boss_Quest = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_ID + (2).ToString(), 0);
        boss_Value = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + (2).ToString(), 0);
        endless_Quest = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_ID + (3).ToString(), 0);
        endless_Value = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + (3).ToString(), 0);
        pvp_Quest = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_ID + (4).ToString(), 0);
        pvp_Value = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + (4).ToString(), 0);
        other_Quest = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_ID + (5).ToString(), 0);
        other_Value = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + (5).ToString(), 0);
        social_Quest = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_ID + (6).ToString(), 0);
        social_Value = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + (6).ToString(), 0);
    }

    /// <summary>
    /// Credits progress only when idQuest equals the slot's active ID. The new value is compared
    /// with require from listDailyQuest[ID - 1], so LoadDataJson must have loaded and the ID must
    /// be at least 1. The claim state is set to 1 once the target is met. Progress is persisted
    /// only for a nonzero increment.
    /// </summary>
    public static void UpdateData(int valueComplete, TypeDailyQuest typeQuest, int idQuest)
    {
        switch(typeQuest)
        {
            case TypeDailyQuest.CAMPAIN:
                if(idQuest == campain_Quest)
                {
                    // A claim state of 1 or above means the slot is already complete, so further
                    // progress is ignored.
                    if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + (1).ToString(), 0) >= 1)
                        return;
                    campain_Value += valueComplete;
                    if (campain_Value >= LoadDataJson.instance.listDailyQuest[campain_Quest - 1].require)
                    {
                        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + (1).ToString(), 1);
                    }
                        
                    // A zero-value call can still flag completion but does not rewrite stored
                    // progress.
                    if (valueComplete != 0)
                        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + (1).ToString(), campain_Value);
                }
                break;
            case TypeDailyQuest.BOSS:
                if (idQuest == boss_Quest)
                {
                    if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + (2).ToString(), 0) >= 1)
                        return;
                    boss_Value += valueComplete;
                    if (boss_Value >= LoadDataJson.instance.listDailyQuest[boss_Quest - 1].require)
                    {
                        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + (2).ToString(), 1);
                    }
                        
                    if (valueComplete != 0)
                        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + (2).ToString(), boss_Value);
                    Debug.Log(boss_Value);
                }
                break;
            case TypeDailyQuest.ENDLESS:
                if (idQuest == endless_Quest)
                {
                    if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + (3).ToString(), 0) >= 1)
                        return;
                    endless_Value += valueComplete;
                    if (endless_Value >= LoadDataJson.instance.listDailyQuest[endless_Quest - 1].require)
                    {
                        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + (3).ToString(), 1);
                    }
                        
                    if (valueComplete != 0)
                        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + (3).ToString(), endless_Value);
                    Debug.Log(endless_Value);
                }
                break;
            case TypeDailyQuest.PVP:
                if (idQuest == pvp_Quest)
                {
                    if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + (4).ToString(), 0) >= 1)
                        return;
                    pvp_Value += valueComplete;
                    if (pvp_Value >= LoadDataJson.instance.listDailyQuest[pvp_Quest - 1].require)
                    {
                        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + (4).ToString(), 1);
                    }
                        
                    if (valueComplete != 0)
                        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + (4).ToString(), pvp_Value);
                    Debug.Log(pvp_Value);
                }
                break;
            case TypeDailyQuest.OTHER:
                if (idQuest == other_Quest)
                {
                    if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + (5).ToString(), 0) >= 1)
                        return;
                    int newHour = 0;
                    // Quest 30 reports total seconds, so its value is replaced rather than added
                    // and compared in whole minutes. For example, 450 seconds gives 450 / 60 = 7,
                    // and CheckTimePlay's 600-second cap gives 10.
                    if (idQuest == 30)
                    {
                        other_Value = valueComplete;
                        newHour = other_Value / 60;
                    }
                    else
                    {
                        other_Value += valueComplete;
                        newHour = other_Value;
                    }

                    if (newHour >= LoadDataJson.instance.listDailyQuest[other_Quest - 1].require)
                    {
                        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + (5).ToString(), 1);
                        // The home notification is refreshed only when EventBackButton.type is 0.
                        if (Singleton<EventBackButton>.Instance.type == 0)
                        {
                            Singleton<HomeController>.Instance.CheckNotifiQuest();
                        }

                    }

                    if (valueComplete != 0)
                        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + (5).ToString(), other_Value);
                    Debug.Log(other_Value);
                }
                break;
            case TypeDailyQuest.SOCIAL:
                if (idQuest == social_Quest)
                {
                    if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + (6).ToString(), 0) >= 1)
                        return;
                    social_Value += valueComplete;
                    if (social_Value >= LoadDataJson.instance.listDailyQuest[social_Quest - 1].require)
                    {
                        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + (6).ToString(), 1);
                        // Refreshes the daily quest popup only if it currently exists.
                        if (UIDailyQuest.instance != null)
                        {
                            UIDailyQuest.instance.LoadDataToUI();
                        }
                    }

                    if (valueComplete != 0)
                        PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + (6).ToString(), social_Value);
                }
                break;
        }
    }

    /// <summary>
    /// Returns true when any slot has claim state exactly 1. Otherwise it counts slots with state
    /// above 1, and a milestone keyed 1, 3 or 5 that is still 0 triggers once that count reaches
    /// its key. Example: four slots at state 2, milestone 1 claimed and milestone 3 at 0 gives
    /// true. GetInt without a default reads missing keys as 0.
    /// </summary>
    public static bool GetNotifiCation()
    {
        for (int i = 1; i <= 6; i++)
        {
            if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + i.ToString()) == 1)
                return true;
        }

        int countNotifi = 0;
        for(int i = 1; i <= 6; i++)
        {
            if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + i.ToString()) > 1)
                countNotifi++;
        }
        if(countNotifi >= 1)
        {
            if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + (1).ToString()) == 0)
                return true;
        }
        if (countNotifi >= 3)
        {
            if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + (3).ToString()) == 0)
                return true;
        }
        if (countNotifi >= 5)
        {
            if (PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + (5).ToString()) == 0)
                return true;
        }

        return false;
    }
    #endregion
    #region TimePlay
    /// <summary>
    /// Credits quest 30 with the seconds since Awake, capped at 600. Because UpdateData replaces
    /// that quest's value, repeated calls report the running total rather than increments.
    /// </summary>
    public void CheckTimePlay()
    {
        countPlay = Singleton<TimeFromToGoogle>.Instance.Now() - timePlay;
        if (countPlay.TotalSeconds >= 600)
        {
            UpdateData(600, TypeDailyQuest.OTHER, 30);
        }
        else
        {
            UpdateData((int)countPlay.TotalSeconds, TypeDailyQuest.OTHER, 30);
        }
    }
    #endregion

}
