/*
 * Keeps the game's shared player state: static fields that other scenes read and write, plus
 * helpers that load and save counters, flags and timestamps in PlayerPrefs. Start restores saved
 * values and runs one-time data migrations, then calls UpdateData to fill the static fields. It
 * must run before screens that read those fields. Update counts down the free-spin and save-sync
 * timers once per second. Currencies such as pieces, chests, tickets and wings pass through
 * WriteCode/ReadCode, which store them as a binary string. Weekly-quest timestamps pass through
 * WriteTimestamp/ReadTimestamp.
 */
using System;
using UnityEngine;
using ABIPlugins;
/// <summary>
/// A single instance, reached through Instance, that UpdateData keeps alive across scene loads;
/// most of its state is static, so every caller shares one copy.
/// </summary>
public class ItemManager : Singleton<ItemManager> {

    /// <summary>
    /// Ad network choice; Start sets it to NONE on each launch.
    /// </summary>
    public enum TypeAds
    {
        NONE,
        ADMOB,
        IRONSOURCE
    }
    public static int secDoubleGold = 0;
    public int testLevel;
    public static bool isLoginFBInvite = false;
    public static int shipRecommend = 0;
    public static bool isBackSelectLV = false;
    public static int levelShowRecommend = 0;
    public static int skinTryNow = 0;
    public static int shipTryNow = 0;
    public static int miniShipTryNow = 0;
    public static bool createOrJoinRoomWithCode = false;
    public static PvPMode pvpMode;

    public static bool isAnimGoldReceive = false;
    public static bool isInUpgrade = false;

	public static bool isShowDailyGift = false;
	public static bool isCheckRentGun = false;

    //IAP : START
    public static bool isSaleInappShow = false;

    public static bool isSubcriptionShow = false;

    public static bool isStarterPackShow = false;

    public static bool isDialogInappShow = false;
    public static bool isBackBoss = false;
    public bool addGold;

    public static int typeInappShow = 0;
    //IAP : END

    public static bool isPassCampaign = false;

    public static bool isHome = false;

    public static bool isSpinChest = false;

    public static bool isVipShow = false;
    public static bool isBestSaleShow = false;
    public static bool isBestSaleShowed = false;
    public static bool isShowedSub = false;
    public static int idPackSub = 0;
    public static int packBestSaling = 0;
    public static bool powerUp = false;

    public static bool isSpecialMode = false;
    public static bool isSpecialSkin = false;

    public static int levelSpecial = 0;

    public static GamePlayMode PlayMode;
    public static bool superPower;
    public static bool activeBoom;
    public static bool activeInvi;
    public static bool life;

    public static bool isDrag;
    public static bool isBottom;
    public static int lvBoss;
    public static int lvBossSee;
    public static bool checkDrop;

    public static bool isPause;
    public static bool isHomeKey;

    public static bool isInvi;

    public static int maxPlayer;
    //PVP WEEKY
    public static bool fromChat = false;
    public static bool loadSuccess = false;
    public static bool peerLoadSuccess = false;
    public static int combatPower;
    public static int wlPercent;

    public static bool isLoadingMulti = false;
    public static bool isPeerLoading = false;
    public static bool statusFirstGame;
    public static int startShip;

    //VIP
    public static int vip;

    public static int indexSkinSpaceship1;
    public static int indexSkinSpaceship2;
    public static int indexSkinSpaceship3;
    public static int indexSkinSpaceship4;
    public static int indexSkinSpaceship5;
    public static int indexSkinSpaceship6;
    public static int indexSkinSpaceship7;
    public static int indexSkinSpaceship8;

    public static int tournamentLeague = 0;

    //Free spin
    public int secFreeSpin = 0;

    //Message
    public static bool isQuestAvaiable = false;
    public static int countAvaiableMini = 0;
    public int levelBullet;

    public static TimeSpan countDownWeekyQuest;
    public static DateTime timeRemainQuest;

    public static bool isRecommendShowFirst = true;

    public static bool isShowNotiUpgradeHome = false;
    public static bool isShowNotiUpgradeGame = false;

    public static bool isPvpFullSkill = false;

    public static bool pausAudioListener = false;

    /// <summary>
    /// Weekly-quest cooldown in seconds, indexed by GetCurrentWeekyQuest() - 1. Its 12 entries
    /// match the quest number's range of 1 to 12; quest 3, for example, waits 1200 seconds.
    /// </summary>
    public static int[] timeCooldownQuest = { 0, 600, 1200, 1800, 3000, 4200, 5400, 6600, 7800, 9000, 10200, 11400 };

    public static ChannelData pwmChannelInfo;
    public static bool pwmPublicChannel;
    public static bool isChatScene;
    public static PWMData pwmData;

    public static bool isHalloween = false;
    public static float sizeYCamera = 6.4f;
    /// <summary>
    /// Start resets this to NONE on each launch, whatever was set before.
    /// </summary>
    public static TypeAds typeAds = TypeAds.NONE;
    public static int countGoHome = 0;
    public static bool isIphoneX = false;
    public static CPRange activeTourCP = CPRange.Range_1;

    /// <summary>
    /// Treats timestamp as milliseconds since the Unix epoch; for example, 86400000 gives midnight
    /// one day after the epoch. The result's Kind is Unspecified, not Utc.
    /// </summary>
    public static DateTime ConvertTimestampToUTCtime(long timestamp)
    {
        DateTime dttime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        DateTime result = dttime.AddMilliseconds(timestamp);
        return result;
    }

    /// <summary>
    /// Inverse of ConvertTimestampToUTCtime; the cast to long drops any fractional millisecond, and
    /// a time before the epoch gives a negative value.
    /// </summary>
    public static long ConvertUTCtimeToTimestamp(DateTime UTCtime)
    {
        DateTime dttime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        TimeSpan timeSpan = UTCtime - dttime;
        long milliseconds = (long)timeSpan.TotalMilliseconds;
        return milliseconds;
    }

    /// <summary>
    /// If the player quits while in a boss world, it sends a final join request for that boss with
    /// true.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (GAMESTATE.isBossWorld)
        {
            DungRequestBehaviour.mJoinBossWorld.RequestJoinBossWorld(true, GAMESTATE.bossWorld.id);
        }
    }

    private void OnApplicationPause(bool pause)
    {
    }

    /// <summary>
    /// An 18-byte buffer for level data.
    /// </summary>
    public byte[] levelsData = new byte[18];
    /// <summary>
    /// Seconds left until the next cloud sync. Start restores it from SaveDataDuraction and
    /// OnDestroy saves it, so the countdown survives restarts.
    /// </summary>
    public int secSaveData = 1800; //sau 1800s thì gửi request lưu file.
    /// <summary>
    /// Collects frame time in Update; each time it reaches 0, one second-tick runs.
    /// </summary>
    float sec = 1;
    /// <summary>
    /// 7 days in seconds (7 * 24 * 3600), used as the length of a weekly-quest period.
    /// </summary>
    public int timeResetWeek = 604800;
    //604800 7 ngày

    public static int levelDiff;

    /// <summary>
    /// Each UpdateNum* method loads its counter from PlayerPrefs when get is true (the default) and
    /// saves it when false. On save, a negative count is written as 0.
    /// </summary>
    public void UpdateNumShield(bool get = true)
    {
        if (get)
        {
            numShield = PlayerPrefs.GetInt("NumShield", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NumShield", numShield < 0 ? 0 : numShield);
        }
    }
    public void UpdateNumBoom(bool get = true)
    {
        if (get)
        {
            numBoom = PlayerPrefs.GetInt("NumBoom", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NumBoom", numBoom < 0 ? 0 : numBoom);
        }
    }

    public void UpdateNumLife(bool get = true)
    {
        if (get)
        {
            numLife = PlayerPrefs.GetInt("NumLife", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NumLife", numLife < 0 ? 0 : numLife);
        }
    }

    public void UpdateNumSuper(bool get = true)
    {
        if (get)
        {
            numSuper = PlayerPrefs.GetInt("NumSuper", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NumSuper", numSuper < 0 ? 0 : numSuper);
        }
    }

    /// <summary>
    /// Unlike the other counters, numPower is saved as it is, so a negative value is stored
    /// unchanged.
    /// </summary>
    public void UpdateNumPower(bool get = true)
    {
        if (get)
        {
            numPower = PlayerPrefs.GetInt("NumPower", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NumPower", numPower);
        }
    }

    /// <summary>
    /// Item counts shared by all callers; UpdateData loads them, and callers save them with get set
    /// to false.
    /// </summary>
    public static int numPower = 0;
    public static int numSuper = 0;
    public static int numLife = 0;
    public static int numBoom = 0;
    public static int numShield = 0;

    public static bool superPVP = false;

    public static float totalDameInTurn = 0;
    public static float totalDameBossWorld = 0;

    void Awake()
    {
        // Preloads popups in Awake, so it runs before this object's Start.
        PopupManager.Instance.Preload();
    }


    /// <summary>
    /// One-time migration guarded by vipUpdate1. It sets the VIP level to the index of the first
    /// threshold that PointVip has not reached. For example, 7 points pass 1, 2 and 5 but not 10,
    /// so the level is 3. With 0 points the level is 0, and 2000 or more gives the top level, 12.
    /// </summary>
    public void CheckVipForUpdateOnly()
    {
        if (PlayerPrefs.GetInt("vipUpdate1", 0) == 0)
        {
            PlayerPrefs.SetInt("vipUpdate1", 1);

            int[] pointAddVip = { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000, 1500, 2000 };
            int thisPointVip = PlayerPrefs.GetInt("PointVip", 0);
            for (int i = 0; i < pointAddVip.Length; i++)
            {
                if (thisPointVip < pointAddVip[i])
                {
                    // Passes the threshold count (12) as the length, so SetVip also marks the
                    // CollectVip flags up to the new level.
                    Instance.SetVip(i, pointAddVip.Length);

                    break;
                }
                else if (i == pointAddVip.Length - 1)
                {
                    // Only reached when the points meet the last threshold of 2000.
                    Instance.SetVip(pointAddVip.Length, pointAddVip.Length);
                }
            }
        }
    }

    void Start()
    {
        // Reads the tryLevel extra that a Google Play Instant install passes to the installed app;
        // if present, the player is marked as a try-now user.
        string extraString = GooglePlayInstant.InstallLauncher.GetPostInstallIntentStringExtra("tryLevel");
        if (!string.IsNullOrEmpty(extraString))
        {
            PlayerPrefs.SetInt("tryNowUser", 1);
            // The start level is only overridden while the first tutorial is not passed. If the
            // extra is not a number, TryParse leaves level at 0.
            if (PlayerPrefs.GetInt("firstTutorialPass", 0) == 0)
            {
                int level = 0;
                int.TryParse(extraString, out level);
                PlayerPrefs.SetInt("Level", level);
            }
        }
        // Resumes the save-sync countdown from where OnDestroy left it, or 1800 seconds on first
        // run.
        secSaveData = PlayerPrefs.GetInt("SaveDataDuraction", 1800);
        MGEffectManager.Init();

        PlayerPrefs.SetString("buildVersion", "6.17");

        AsynDateTime.Instance.AsynInternetTime();

        tournamentLeague = (int)RoomManager.CalcCPRange();

        typeAds = TypeAds.NONE;
        // The weekly-quest timer only starts once the player reaches level 4.
        if (PlayerPrefs.GetInt("Level", 0) >= 4)
        {
            UpdateTimeWeekyQuest();
        }

        //Dame in Boss World
        totalDameBossWorld = PlayerPrefs.GetFloat("DamgeInBosWolrd", 0);

        // Grants cards as VIP perks: the snow bullet card from VIP 7, the shield time card from
        // VIP 1, each only if not already owned.
        if (PlayerPrefs.GetInt("Vip", 0) >= 7 && PlayerPrefs.GetInt("CardSnowBullet", 0) < 1)
        {
            PlayerPrefs.SetInt("CardSnowBullet", 1);
        }

        if (PlayerPrefs.GetInt("Vip", 0) >= 1 && PlayerPrefs.GetInt("CardSheildTime", 0) < 1)
        {
            PlayerPrefs.SetInt("CardSheildTime", 1);
        }

        // Above VIP 2, every entry of SyncDataUtil.maxValueCr is raised by 1. This changes the
        // shared array in memory and runs each time Start runs.
        if (PlayerPrefs.GetInt("Vip", 0) > 2)
        {
            for (int i = 0; i < SyncDataUtil.maxValueCr.Length; i++)
            {
                SyncDataUtil.maxValueCr[i]++;
            }
        }
        // Counts starter packs 1 to 4 flagged as 1; Pass3Days is set only when all four are.
        int countSpackStarter = 0;
        for (int i = 1; i < 5; i++)
        {
            if (PlayerPrefs.GetInt("StartPackNew" + i, 0) == 1)
            {
                countSpackStarter++;
            }
        }

        if (countSpackStarter == 4)
        {
            PlayerPrefs.SetInt("Pass3Days", 1);
        }

        // One-time move for a player stuck on level 128 with it already passed. UpdateLV129 is set
        // only when that move happens, so the check repeats on later launches until it does.
        if (PlayerPrefs.GetInt("UpdateLV129", 0) == 0)
        {
            if (PlayerPrefs.GetInt("Level") == 128 && PlayerPrefs.GetInt("PassCampaign128", 0) != 0)
            {
                PlayerPrefs.SetInt("Level", 129);
                PlayerPrefs.SetInt("PassCampaign129", 0);
                Debug.Log("Set129");
                PlayerPrefs.SetInt("UpdateLV129", 1);
            }

        }

        // UpdateData runs after the migrations above, so the static fields it loads see the
        // updated prefs; CheckVipForUpdateOnly then adjusts the VIP level.
        UpdateData();

        CheckVipForUpdateOnly();

        Debug.Log("Day:" + DateTime.Now.DayOfYear);
        // The Halloween flag is on for days 290 to 312 of the year, both ends included, using
        // local time.
        if (DateTime.Now.DayOfYear >= 290)
        {
            if (DateTime.Now.DayOfYear <= 312)
            {
                isHalloween = true;
            }
        }
    }



    /// <summary>
    /// Writes a fixed test profile straight into PlayerPrefs: unlocks ships 1 to 10, gives skins,
    /// gold, crystals and VIP data, and marks campaign levels 1 to testLevel as passed with 3.
    /// </summary>
    void Cheat()
    {
        PlayerPrefs.SetInt("mileStoneWave", 5);
        PlayerPrefs.SetInt("Pass3Days", 1);
        AddPiece(2000);
        SetTicketMiniship(500);
        for (int i = 1; i <= 10; i++)
        {
            PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(i), 1);
        }
        for (int i = 1; i <= 10; i++)
        {
            // Number of skins to unlock for ship i. Ships 9 and 10 have no case, so they stay at 0
            // and get no skins.
            int lenght = 0;
            switch (i)
            {
                case 1:
                    lenght = 3;
                    break;
                case 2:
                    lenght = 1;
                    break;
                case 3:
                    lenght = 1;
                    break;
                case 4:
                    lenght = 2;
                    break;
                case 5:
                    lenght = 2;
                    break;
                case 6:
                    lenght = 1;
                    break;
                case 7:
                    lenght = 2;
                    break;
                case 8:
                    lenght = 1;
                    break;
            }
            for (int m = 1; m <= lenght; m++)
            {
                PlayerPrefs.SetInt("Skin" + i + m, 1);
            }
        }
        PlayerPrefs.SetInt("Level", 100);
        PlayerPrefs.SetInt("LevelBossSee", 4);
        PlayerPrefs.SetInt("x2Gold", 1);

        for (int i = 1; i <= testLevel; i++)
        {
            PlayerPrefs.SetInt("PassCampaign" + i, 3);
        }
        PlayerPrefs.SetInt("Gold", 10000);
        PlayerPrefs.SetInt("TotalCrystal", 100);
        PlayerPrefs.SetInt("Vip", 1);
        for (int i = 1; i <= 10; i++)
        {
            PlayerPrefs.SetInt("CollectVip" + i, 1);
        }
        PlayerPrefs.SetInt("PointVip", 2000);
    }

    /// <summary>
    /// Loads the static fields from PlayerPrefs and sets the device settings. Start calls it, and
    /// callers can call it again to refresh the cache.
    /// </summary>
    public void UpdateData()
    {
        lvBoss = PlayerPrefs.GetInt("LevelBoss", 0);
        lvBossSee = PlayerPrefs.GetInt("LevelBossSee", 0);
        // GetSuperWingUsing reads 0 when nothing is stored, so wing 1 becomes the default
        // selection.
        if (GetSuperWingUsing() == 0)
        {
            SetSuperWingUsing(1);
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Input.multiTouchEnabled = false;
        // Keeps this manager alive across scene loads; the static fields live regardless, but the
        // Update timers need the object.
        DontDestroyOnLoad(gameObject);
        vip = PlayerPrefs.GetInt("Vip", 0);
        indexSkinSpaceship1 = PlayerPrefs.GetInt("SkinActive1", 0);
        indexSkinSpaceship3 = PlayerPrefs.GetInt("SkinActive3", 0);
        indexSkinSpaceship2 = PlayerPrefs.GetInt("SkinActive2", 0);
        indexSkinSpaceship4 = PlayerPrefs.GetInt("SkinActive4", 0);
        indexSkinSpaceship5 = PlayerPrefs.GetInt("SkinActive5", 0);
        indexSkinSpaceship6 = PlayerPrefs.GetInt("SkinActive6", 0);
        indexSkinSpaceship7 = PlayerPrefs.GetInt("SkinActive7", 0);
        indexSkinSpaceship8 = PlayerPrefs.GetInt("SkinActive8", 0);


        // Ships 1 to 3 are always unlocked, on every call.
        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(1), 1);
        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(2), 1);
        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(3), 1);

        UpdateValue();

        // Both calls write the shared wlPercent, so after them it holds the 4-player ratio; the
        // 2-player value is overwritten.
        UpdateWLPercent(2);
        UpdateWLPercent(4);

        UpdateCP();

        UpdateNumBoom();
        UpdateNumLife();
        UpdateNumPower();
        UpdateNumSuper();
        UpdateNumShield();

        secFreeSpin = PlayerPrefs.GetInt("SecFreeSpinNew", 0);


        // Copies the older StartPackNew purchase flag into StartPackNew2.
        if (PlayerPrefs.GetInt("StartPackNew", 0) == 1)
        {
            PlayerPrefs.SetInt("StartPackNew2", 1);
        }

    }


    /// <summary>
    /// Sets the VIP level and marks CollectVip1 up to CollectVipN as 1 for each level at or below
    /// it. For example, nVip 3 with a length of 12 sets CollectVip1 to CollectVip3. Levels above
    /// nVip are left as they are, never cleared.
    /// </summary>
    public void SetVip(int nVip, int lenghtVip)
    {
        vip = nVip;
        PlayerPrefs.SetInt("Vip", nVip);
        for (int i = 1; i <= lenghtVip; i++)
        {
            if (vip >= i && PlayerPrefs.GetInt("CollectVip" + i, 0) == 0)
            {
                PlayerPrefs.SetInt("CollectVip" + i, 1);
            }
        }
    }

    void Update()
    {
        // Applies the global audio pause flag every frame, so setting pausAudioListener anywhere
        // takes effect on the next frame.
        AudioListener.pause = pausAudioListener;
        sec -= Time.deltaTime;
        // One tick per elapsed second. sec is reset to 1, not to its leftover value, so a slow
        // frame's overshoot is dropped.
        if (sec <= 0)
        {
            secFreeSpin--;
            secSaveData--;
            // Syncs only when the counter hits exactly 0, then restarts at 1800 seconds, not at
            // the stored duration.
            if (secSaveData == 0)
            {
                secSaveData = 1800;
                TSingleton<SavedGameManager>.Instance.SendSyncData(GAMESTATE.user_id, true);
                Debug.LogError("SendSyncData" + Time.realtimeSinceStartup);
            }
            sec = 1;
            // The free-spin countdown stops at 0 and is saved to PlayerPrefs on every tick.
            if (secFreeSpin < 0)
            {
                secFreeSpin = 0;
            }
            PlayerPrefs.SetInt("SecFreeSpinNew", secFreeSpin);
        }
    }

    private void OnDestroy()
    {
        // Saves the remaining sync countdown so Start can resume it.
        PlayerPrefs.SetInt("SaveDataDuraction", secSaveData);
    }

    /// <summary>
    /// Any nonzero IsTouch or IsBottom value counts as true.
    /// </summary>
    public void UpdateValue()
    {
        if (PlayerPrefs.GetInt("IsTouch", 0) == 0)
        {
            isDrag = false;
        }
        else
        {
            isDrag = true;
        }
        if (PlayerPrefs.GetInt("IsBottom", 0) == 0)
        {
            isBottom = false;
        }
        else
        {
            isBottom = true;
        }
    }

    /// <summary>
    /// Writes the opposite of the current isDrag to IsTouch, then re-reads it; isDrag is refreshed
    /// only through UpdateValue.
    /// </summary>
    public void ChangeDrag()
    {
        if (isDrag)
        {
            PlayerPrefs.SetInt("IsTouch", 0);
        }
        else
        {
            PlayerPrefs.SetInt("IsTouch", 1);
        }
        UpdateValue();
    }

    /// <summary>
    /// Same toggle as ChangeDrag, for the IsBottom position setting.
    /// </summary>
    public void ChangePositionDrag()
    {
        if (isBottom)
        {
            PlayerPrefs.SetInt("IsBottom", 0);
        }
        else
        {
            PlayerPrefs.SetInt("IsBottom", 1);
        }
        UpdateValue();
    }

    /// <summary>
    /// One-time migration guarded by levelbosscheck_v2, and only once Level is above 4. It rounds
    /// Level down to a multiple of 4 for both boss levels; for example, level 10 gives 10 / 4 = 2,
    /// so 8.
    /// </summary>
    public void UpdateValueBoss()
    {
        if (PlayerPrefs.GetInt("Level", 0) > 4)
        {
            if (PlayerPrefs.GetInt("levelbosscheck_v2", 0) == 0)
            {
                int levelNow = PlayerPrefs.GetInt("Level", 0) / 4;
                PlayerPrefs.SetInt("LevelBoss", levelNow * 4);
                PlayerPrefs.SetInt("LevelBossSee", levelNow * 4);
                PlayerPrefs.SetInt("levelbosscheck_v2", 1);
            }
        }
        lvBoss = PlayerPrefs.GetInt("LevelBoss", 0);
        lvBossSee = PlayerPrefs.GetInt("LevelBossSee", 0);
    }

    /// <summary>
    /// Recomputes total combat power, stores it in CombatPower, and updates the tournament range
    /// from it.
    /// </summary>
    public void UpdateCP()
    {
        CombatPowerManager calc = new CombatPowerManager();
        combatPower = calc.CalculateTotalCP();
        PlayerPrefs.SetInt("CombatPower", combatPower);
        activeTourCP = RoomManager.CalcCPRange();
    }

    /// <summary>
    /// The maxPlayer parameter hides the static field of the same name and picks the
    /// WinMulti/LoseMulti keys. Integer division truncates: 2 wins and 1 loss give 200 / 3 = 66.
    /// With no games played the result is 0, which avoids dividing by zero.
    /// </summary>
    public void UpdateWLPercent(int maxPlayer)
    {
        int winMulti = PlayerPrefs.GetInt("WinMulti" + maxPlayer, 0);
        int loseMulti = PlayerPrefs.GetInt("LoseMulti" + maxPlayer, 0);
        if ((winMulti + loseMulti) == 0)
        {
            wlPercent = 0;
        }
        else
        {
            wlPercent = (winMulti * 100) / (winMulti + loseMulti);
        }
    }

    /// <summary>
    /// Same calculation as UpdateWLPercent, so it also overwrites the shared wlPercent before
    /// returning it.
    /// </summary>
    public int GetWLPercent(int maxPlayer)
    {
        int winMulti = PlayerPrefs.GetInt("WinMulti" + maxPlayer, 0);
        int loseMulti = PlayerPrefs.GetInt("LoseMulti" + maxPlayer, 0);
        if ((winMulti + loseMulti) == 0)
        {
            wlPercent = 0;
        }
        else
        {
            wlPercent = (winMulti * 100) / (winMulti + loseMulti);
        }
        return wlPercent;
    }

    public int GetWL(bool isWin)
    {
        // Reads the keys without a player-count suffix, so these totals are separate from the
        // per-mode counts above.
        int winMulti = PlayerPrefs.GetInt("WinMulti", 0);
        int loseMulti = PlayerPrefs.GetInt("LoseMulti", 0);
        if (isWin)
        {
            return winMulti;
        }
        else
        {
            return loseMulti;
        }
    }
    /// <summary>
    /// Clears only the in-memory skin indexes; PlayerPrefs is untouched, so EnableSkinSuperLeague
    /// can restore the saved choices.
    /// </summary>
    public static void DisableSkinSuperLeague()
    {
        indexSkinSpaceship1 = 0;
        indexSkinSpaceship3 = 0;
        indexSkinSpaceship2 = 0;
        indexSkinSpaceship4 = 0;
        indexSkinSpaceship5 = 0;
        indexSkinSpaceship6 = 0;
        indexSkinSpaceship7 = 0;
        indexSkinSpaceship8 = 0;
    }
    public static void EnableSkinSuperLeague()
    {
        indexSkinSpaceship1 = PlayerPrefs.GetInt("SkinActive1", 0);
        indexSkinSpaceship3 = PlayerPrefs.GetInt("SkinActive3", 0);
        indexSkinSpaceship2 = PlayerPrefs.GetInt("SkinActive2", 0);
        indexSkinSpaceship4 = PlayerPrefs.GetInt("SkinActive4", 0);
        indexSkinSpaceship5 = PlayerPrefs.GetInt("SkinActive5", 0);
        indexSkinSpaceship6 = PlayerPrefs.GetInt("SkinActive6", 0);
        indexSkinSpaceship7 = PlayerPrefs.GetInt("SkinActive7", 0);
        indexSkinSpaceship8 = PlayerPrefs.GetInt("SkinActive8", 0);
    }
    public void AddNumSpaceShip(int typeSpaceShip, int value)
    {
        // value can be negative, which lowers the stored count; nothing stops it going below 0.
        int currentValue = PlayerPrefs.GetInt("NumSpaceship" + typeSpaceShip, 0);
        PlayerPrefs.SetInt("NumSpaceship" + typeSpaceShip, currentValue + value);
    }

    public int GetPiece()
    {
        return ReadCode("Piece");
    }

    public int GetNormalChest()
    {
        return ReadCode("NormalChest");
    }

    public int GetEpicChest()
    {
        return ReadCode("EpicChest");
    }

    /// <summary>
    /// Each Add method reads the decoded amount, adds value, and encodes it again; the overloads
    /// that take a CollectChest also send an analytics event.
    /// </summary>
    public void AddPiece(int value)
    {
        WriteCode(ReadCode("Piece") + value, "Piece");
    }

    public void AddNormalChest(int value, CollectChest collectChest)
    {
        WriteCode(ReadCode("NormalChest") + value, "NormalChest");
        AnalysticManager.Instance.CollectNormalChest(collectChest);
    }

    public void AddNormalChest(int value)
    {
        WriteCode(ReadCode("NormalChest") + value, "NormalChest");
    }

    public void AddEpicChest(int value, CollectChest collectChest)
    {
        WriteCode(ReadCode("EpicChest") + value, "EpicChest");
        AnalysticManager.Instance.CollectEpicChest(collectChest);
    }

    public void AddEpicChest(int value)
    {
        WriteCode(ReadCode("EpicChest") + value, "EpicChest");
    }

    /// <summary>
    /// Stores value * 32 + 5 as a base-2 string; for example, 3 becomes 101, saved as "1100101".
    /// Values above int.MaxValue / 32 wrap around in the multiplication.
    /// </summary>
    public void WriteCode(int value, string key)
    {
        int code = value * 32 + 5;
        String stringCode = Convert.ToString(code, 2);
        PlayerPrefs.SetString(key, stringCode);
    }

    /// <summary>
    /// Reverses WriteCode: "1100101" parses to 101, and (101 - 5) / 32 = 3. A missing key reads as
    /// "0", which gives -5 / 32 = 0 because C# division truncates toward zero. A stored negative
    /// value decodes below 0 and is raised to 0.
    /// </summary>
    public int ReadCode(string key)
    {
        String str = PlayerPrefs.GetString(key, string.Empty);
        if (string.IsNullOrEmpty(str))
            str = "0";
        int code = Convert.ToInt32(str, 2);
        int vCode = (code - 5) / 32;
        if (vCode < 0)
            vCode = 0;
        return vCode;
    }

    public int GetCurrentStartPack()
    {
        return PlayerPrefs.GetInt("CurrentStartPack", 1);
    }

    /// <summary>
    /// Moves to the next starter pack and restarts its show count at 0.
    /// </summary>
    public void SetCurrentStartPack()
    {
        int value = this.GetCurrentStartPack() + 1;
        PlayerPrefs.SetInt("CurrentStartPack", value);
        PlayerPrefs.SetInt("ShowStartPack", 0);
    }
    public int GetShowStartPack()
    {
        return PlayerPrefs.GetInt("ShowStartPack", 0);
    }
    /// <summary>
    /// Counts shows from 0 to 4. The call that finds 4 resets the count to 0 and moves to the next
    /// pack, so after 4 shows the fifth call switches packs.
    /// </summary>
    public void SetShowStartPack()
    {
        int value = this.GetShowStartPack();
        if (value >= 4)
        {
            value = 0;
            SetCurrentStartPack();
        }
        else
        {
            value++;
        }
        PlayerPrefs.SetInt("ShowStartPack", value);
    }

    public void SetTimeReceiveCrystal(int value)
    {
        PlayerPrefs.SetInt("TimeReceiveCrystal", value);
    }

    public int GetTimeReceiveCrystal()
    {
        return PlayerPrefs.GetInt("TimeReceiveCrystal", 0);
    }

    public void SetDayPlayed()
    {
        int dayPlayed = GetDayPlayed() + 1;
        PlayerPrefs.SetInt("DayPlayed", dayPlayed);
    }

    public int GetDayPlayed()
    {
        return PlayerPrefs.GetInt("DayPlayed", 0);
    }

    public void SetDaySaleItem(int day, int value)
    {
        PlayerPrefs.SetInt("CurrentSaleItem" + day, value);
    }

    public int GetDaySaleItem(int day)
    {
        return PlayerPrefs.GetInt("CurrentSaleItem" + day, 0);
    }

    public int GetPassLevelSpecial(int level)
    {
        return PlayerPrefs.GetInt("PassLevelSpecial" + level, 0);
    }

    public void SetPassLevelSpecial(int level)
    {
        PlayerPrefs.SetInt("PassLevelSpecial" + level, 1);
    }

    public int GetPassSkinSpecial(int level)
    {
        return PlayerPrefs.GetInt("PassSkinSpecial" + level, 0);
    }

    public void SetPassSkinSpecial(int level)
    {
        PlayerPrefs.SetInt("PassSkinSpecial" + level, 1);
    }

    public int GetCurrentWeekyQuest()
    {
        return PlayerPrefs.GetInt("CurrentWeekyQuest", 1);
    }

    /// <summary>
    /// The quest number rises by one per call and stops at 12, the length of timeCooldownQuest; a
    /// reset puts it back to 1.
    /// </summary>
    public void SetCurrentWeekyQuest(bool isReset = false)
    {
        if (isReset)
        {
            PlayerPrefs.SetInt("CurrentWeekyQuest", 1);
        }
        else
        {
            int value = GetCurrentWeekyQuest();
            if (value < 12)
            {
                value++;
                PlayerPrefs.SetInt("CurrentWeekyQuest", value);
            }
        }
    }

    public int GetCurrentWeek()
    {
        return PlayerPrefs.GetInt("CurrentWeek", 0);
    }

    /// <summary>
    /// The week counter starts at 0 when unset, rises up to 10, and a reset puts it at 1.
    /// </summary>
    public void SetCurrentWeek(bool reset = false)
    {
        if (reset)
        {
            PlayerPrefs.SetInt("CurrentWeek", 1);
        }
        else
        {
            int value = GetCurrentWeek();
            if (value < 10)
            {
                value++;
                PlayerPrefs.SetInt("CurrentWeek", value);
            }
        }

    }

    public int GetItemWeekyQuest()
    {
        return PlayerPrefs.GetInt("ItemWeekyQuest", 0);
    }

    public void SetItemWeekyQuest(int value)
    {
        // A value of 0 resets the count; any other value, negative included, is added to it.
        if (value != 0)
        {
            int curretnValue = GetItemWeekyQuest();
            curretnValue += value;
            PlayerPrefs.SetInt("ItemWeekyQuest", curretnValue);
        }
        else
        {
            PlayerPrefs.SetInt("ItemWeekyQuest", 0);
        }
    }



    public int GetTicketMiniship()
    {
        return ReadCode("TicketMiniship");
    }

    /// <summary>
    /// Adds value to the encoded ticket count rather than replacing it; a negative value spends
    /// tickets.
    /// </summary>
    public void SetTicketMiniship(int value)
    {
        WriteCode(ReadCode("TicketMiniship") + value, "TicketMiniship");
    }

    public int GetMiniShip(int miniShip)
    {
        return PlayerPrefs.GetInt("MiniShip" + miniShip, 0);
    }

    public void SetMiniShip(int miniShip)
    {
        PlayerPrefs.SetInt("MiniShip" + miniShip, 1);
    }

    public int GetPowerMiniShip(int miniShip)
    {
        return PlayerPrefs.GetInt("PowerMiniShip" + miniShip, 0);
    }

    /// <summary>
    /// Raises the mini ship's power by one level per call, with no upper limit.
    /// </summary>
    public void SetPowerMiniShip(int miniShip)
    {
        int pointUpgrade = GetPowerMiniShip(miniShip) + 1;
        PlayerPrefs.SetInt("PowerMiniShip" + miniShip, pointUpgrade);
    }


    public static bool isAllowQuest = false;
    public static int dropRateQuest = 0;

    /// <summary>
    /// Starts a new weekly period once the saved deadline has passed. A missing deadline defaults
    /// to now, so the countdown is 0 and a new period starts at once. Each new period sets the
    /// deadline to now plus timeResetWeek, resets the quest number to 1, clears collected items,
    /// and moves the week counter from 1 to 10 and back to 1.
    /// </summary>
    public void UpdateTimeWeekyQuest()
    {
        timeRemainQuest = ReadTimestamp("TimeWeekyQuest", Singleton<TimeFromToGoogle>.Instance.Now().AddDays(0));
        countDownWeekyQuest = timeRemainQuest - Singleton<TimeFromToGoogle>.Instance.Now();
        if (countDownWeekyQuest.TotalSeconds <= 0)
        {
            timeRemainQuest = Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(timeResetWeek);
            WriteTimestamp("TimeWeekyQuest", timeRemainQuest);
            SetCurrentWeekyQuest(true);
            WriteTimestamp("TimeWaittingQuest", Singleton<TimeFromToGoogle>.Instance.Now().AddDays(0));
            if (vip >= 12)
            {
                WriteTimestamp("CountDownWeekyQuest", Singleton<TimeFromToGoogle>.Instance.Now().AddDays(0));
            }
            else
            {
                // The quest number was just reset to 1, so this reads index 0, a cooldown of 0
                // seconds.
                WriteTimestamp("CountDownWeekyQuest", Singleton<TimeFromToGoogle>.Instance.Now().AddSeconds(timeCooldownQuest[GetCurrentWeekyQuest() - 1]));
            }
            if (GetCurrentWeek() == 10)
            {
                SetCurrentWeek(true);
            }
            else
            {
                SetCurrentWeek();
            }
            SetItemWeekyQuest(0);
        }
    }

    public void SetWaitingQuest(int value)
    {
        PlayerPrefs.SetInt("WaitingQuest", value);
    }

    public int GetWaittingQuest()
    {
        return PlayerPrefs.GetInt("WaitingQuest", 0);
    }

    /// <summary>
    /// The stored string holds DateTime.ToBinary output, not milliseconds; "0", or a missing key,
    /// returns defaultValue.
    /// </summary>
    public DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        long millis = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (millis == 0)
            return defaultValue;
        return DateTime.FromBinary(millis);
    }

    public void WriteTimestamp(string key, DateTime time)
    {
        // ToBinary keeps the DateTime's Kind, so ReadTimestamp returns a value of the same Kind.
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }

    //Ads
    public int GetCountShowSub(int type)
    {
        // Each type has its own counter under the CountShowSub key plus the type number.
        return PlayerPrefs.GetInt("CountShowSub" + type, 0);
    }

    public void SetCountShowSub(int type, int value)
    {
        PlayerPrefs.SetInt("CountShowSub" + type, value);
    }

    /// <summary>
    /// Each of these Set methods adds 1 to its rewarded-video counter; the Get methods return 0
    /// before the first call.
    /// </summary>
    public void SetCountVideoReward()
    {
        int countVideoReward = GetCountVideoReward() + 1;
        PlayerPrefs.SetInt("CountViewRewardedVideo", countVideoReward);
    }

    public int GetCountVideoReward()
    {
        return PlayerPrefs.GetInt("CountViewRewardedVideo", 0);
    }

    public void SetCountClickVideoReward()
    {
        int countClickVideoReward = GetCountClickVideoReward() + 1;
        PlayerPrefs.SetInt("CountClickRewardedVideo", countClickVideoReward);
    }

    public int GetCountClickVideoReward()
    {
        return PlayerPrefs.GetInt("CountClickRewardedVideo", 0);
    }

    public void SetOpenVideoReward()
    {
        int countOpenVideoReward = GetOpenVideoReward() + 1;
        PlayerPrefs.SetInt("CountOpenRewardedVideo", countOpenVideoReward);
    }

    public int GetOpenVideoReward()
    {
        return PlayerPrefs.GetInt("CountOpenRewardedVideo", 0);
    }

    //Arena 
    public int GetRewardPVPRank(int levelRank)
    {
        // Returns 1 once SetRewardPVPRank has marked that rank level's reward, and 0 before.
        return PlayerPrefs.GetInt("RewardPVPRank" + levelRank, 0);
    }

    public void SetRewardPVPRank(int levelRank)
    {
        PlayerPrefs.SetInt("RewardPVPRank" + levelRank, 1);
    }

    public void SetSuperWing(int indexWing, int value)
    {
        // Wing flags are stored with WriteCode like currencies, so GetSuperWing decodes them to
        // their value.
        WriteCode(value, "SuperWing" + indexWing);

    }

    public int GetSuperWing(int indexWing)
    {
        return ReadCode("SuperWing" + indexWing);
    }

    public void SetSuperWingUsing(int value)
    {
        WriteCode(value, "SuperWingUsing");
    }
    /// <summary>
    /// Wing 1 always counts. It adds 1 for each wing from 2 to SyncDataUtil.MAX_WING whose decoded
    /// value is exactly 1; for example, wings 2 and 4 owned give 3.
    /// </summary>
    public int GetMaxWing()
    {
        int value = 1;
        for (int i = 2; i <= SyncDataUtil.MAX_WING; i++)
        {
            if (GetSuperWing(i) == 1)
            {
                value++;
            }
        }
        return value;
    }

    public int GetSuperWingUsing()
    {
        return ReadCode("SuperWingUsing");
    }

    public int GetArenaWin()
    {
        return PlayerPrefs.GetInt("arenaWinCount", 0);
    }

    public void SetArenaWin(int value)
    {
        PlayerPrefs.SetInt("arenaWinCount", value);
    }

    public int GetArenaRemainHeart()
    {
        // A player with no saved value starts with 3 arena hearts.
        return PlayerPrefs.GetInt("arenaHeartCount", 3);
    }

    public void SetArenaRemainHeart(int value)
    {
        PlayerPrefs.SetInt("arenaHeartCount", value);
    }
    /// <summary>
    /// index 0: không có noti upgrade, 1 là có upgrade nhưng chưa xem, 2 là có upgrade nhưng đã xem
    /// </summary>
    public void SetButtonHaveNotice(int typeShip, int index)
    {
        // Stores the notice state of one ship type's upgrade button.
        PlayerPrefs.SetInt("ButtonHaveNotice" + typeShip, index);
    }
    public int GetButtonHaveNotice(int typeShip)
    {
        // With nothing stored, the state reads as 1, so a ship type starts out with an unseen
        // upgrade notice.
        int index = PlayerPrefs.GetInt("ButtonHaveNotice" + typeShip, 1);
        return index;
    }

    /// <summary>
    /// An action marks the notice as seen (2); otherwise the notice is cleared (0).
    /// </summary>
    public void CheckButtonHaveNotice(int typeShip, bool isAction = true)
    {
        if (isAction)
        {
            SetButtonHaveNotice(typeShip, 2);
        }
        else
        {
            SetButtonHaveNotice(typeShip, 0);
        }
    }

    public void SetSeenNewShip(int typeShip)
    {
        // Marks a ship type as seen; GetSeenNewShip returns 0 until this is called.
        PlayerPrefs.SetInt("SeenNewShip" + typeShip, 1);
    }
    public int GetSeenNewShip(int typeShip)
    {
        int seen = PlayerPrefs.GetInt("SeenNewShip" + typeShip, 0);
        return seen;
    }
}
