/*
 * Copies the game's saved player state between Unity PlayerPrefs and a SyncData object, one key at
 * a time. GetAllPlayerPrefData builds a new SyncData by reading its keys. SetAllPlayerPrefData
 * writes a SyncData's fields back under the same keys. The two methods form a round trip, so their
 * key strings, 1-based or 0-based key suffixes and flattening orders must stay in step. The static
 * size constants are shared by both: they size the arrays created on read and bound several loops
 * on both sides. Neither method keeps state of its own; everything lives in PlayerPrefs and in the
 * SyncData passed between them.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Static helper with no instance state; both methods work only on PlayerPrefs and on the SyncData
/// they return or are given.
/// </summary>
public class SyncDataUtil
{
    /// <summary>
    /// Public static and writable, not const. On read it sets the length of passCampains,
    /// highScores and starBoss, and on both read and write it sets the 3 × MAX_LEVEL span of
    /// crystalDrops, so changing it at runtime changes which keys the next call touches.
    /// </summary>
    public static int MAX_LEVEL = 140;
    /// <summary>
    /// Length of the archiverment array created on read; the write loop walks that array's own
    /// length instead.
    /// </summary>
    public static int MAX_ACHIVEMENT = 25;
    /// <summary>
    /// Bound of both achievement-claim loops; on write, slots past the end of
    /// listAchievementClaimed are stored as 0.
    /// </summary>
    public static int TOTAL_ACHIEVEMENT = 150;
    public static int PIECE_UNLOCK_GUN10 = 50;
    /// <summary>
    /// Bound of both chest-claim loops over claimChestBoss.
    /// </summary>
    public static int TOTAL_BOSS = 35;
    /// <summary>
    /// Bound of the special-level loops; read and write both index passLevelSpecial and
    /// passLevelSpecialSkin up to this count without checking their lengths.
    /// </summary>
    public static int MAX_LEVEL_SPECIAL = 10;
    public static int LIFE_TIME_MINI = 14;
    /// <summary>
    /// Bound of the wingSuper loops, which also index without a length check, so wingSuper needs at
    /// least this many entries.
    /// </summary>
    public static int MAX_WING = 3;
    /// <summary>
    /// Holds 35 entries, the same count as TOTAL_BOSS, and the values never decrease, rising from 2
    /// to 7.
    /// </summary>
    public static int[] maxValueCr = new int[] { 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4, 4, 5, 5, 5, 5, 5, 5, 6, 6, 6, 6, 6, 6, 6, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7 };

    /// <summary>
    /// Builds a fresh SyncData from PlayerPrefs. Each read has a default, written out or the
    /// library's own (0 for ints), so a missing key yields that default instead of failing. Some
    /// arrays are allocated here. Others, such as claimItemDailyQuest, listAchievementClaimed,
    /// claimChestBoss, wingSuper, passLevelSpecial and rewardPVPRank, are filled in place and must
    /// already exist in the new SyncData with enough length.
    /// </summary>
    public static SyncData GetAllPlayerPrefData()
    {
        SyncData syncData = new SyncData();

        // The device id comes from SavedGameManager rather than from a PlayerPrefs key, and
        // SetAllPlayerPrefData has no matching write for it.
        syncData.deviceId = SavedGameManager.GetDeviceId();
        syncData.syncCounter = PlayerPrefs.GetInt("syncCounter", 0);
        syncData.reinstallSyncCounter = PlayerPrefs.GetInt("reinstallSyncCounter", 0);
        syncData.gold = PlayerPrefs.GetInt("Gold", 0);
        syncData.crystals = PlayerPrefs.GetInt("TotalCrystal", 0);
        // The default is whatever level the new SyncData already holds, so a missing key keeps
        // SyncData's own starting value instead of 0.
        syncData.level = PlayerPrefs.GetInt("Level", syncData.level);
        syncData.vipPoint = PlayerPrefs.GetInt("PointVip", 0);
        syncData.firstTutorialPass = PlayerPrefs.GetInt("firstTutorialPass", 0);

        // Keys are 1-based and indices 0-based: PassCampaign1 fills index 0 and, with MAX_LEVEL at
        // 140, PassCampaign140 fills index 139. Every loop here that runs i from 1 uses the same
        // shift.
        syncData.passCampains = new int[MAX_LEVEL];
        for (int i = 1; i <= syncData.passCampains.Length; i++)
            syncData.passCampains[i - 1] = PlayerPrefs.GetInt("PassCampaign" + i, 0);

        syncData.ownedShips = new int[10];
        for (int i = 1; i <= syncData.ownedShips.Length; i++)
            syncData.ownedShips[i - 1] = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(i), 0);

        syncData.indexSkins = new int[9];
        for (int i = 1; i <= syncData.indexSkins.Length; i++)
            syncData.indexSkins[i - 1] = PlayerPrefs.GetInt("SkinActive" + i, 0);


        //skill card
        syncData.superTimeCard = PlayerPrefs.GetInt("CardTimeSuper", 1);
        // Unlike the super-time card read just above, which defaults to 1 when unset, these card
        // values default to 0.
        syncData.damageCard = PlayerPrefs.GetInt("CardDamage", 0);
        syncData.powerCard = PlayerPrefs.GetInt("CardPower", 0);
        syncData.slowBulletCard = PlayerPrefs.GetInt("CardSnowBullet", 0);
        syncData.slowEnemyCard = PlayerPrefs.GetInt("CardSnowEnemy", 0);
        syncData.sheildTimeCard = PlayerPrefs.GetInt("CardSheildTime", 0);
        syncData.bomdamageCard = PlayerPrefs.GetInt("CardBombDamage", 0);
        syncData.luckyShipCard = PlayerPrefs.GetInt("CardLuckyShip", 0);

        //skill card event
        syncData.eventCoins = PlayerPrefs.GetInt("Ccoin", 0);
        syncData.eventLevel = PlayerPrefs.GetInt("LevelEventC", 0);
        syncData.seeBossLevel = PlayerPrefs.GetInt("LevelBossSee", 0);

        // Skill values are flattened two per group: index = (i - 1) * 2 + (k - 1). The key joins
        // both digits with no separator, so i = 3, k = 2 gives index 5 and key Skin32. The write
        // loop walks the same order, so i must stay the outer loop and k the inner one.
        syncData.skills = new int[9 * 2];
        int count = 0;
        for (int i = 1; i <= 9; i++)
        {
            for (int k = 1; k <= 2; k++)
            {
                syncData.skills[count] = PlayerPrefs.GetInt("Skin" + i + k, 0);
                count++;
            }
        }

        //high score
        syncData.highScores = new int[MAX_LEVEL];
        for (int i = 1; i <= syncData.highScores.Length; i++)
            syncData.highScores[i - 1] = PlayerPrefs.GetInt("HighScore" + i, 0);

        syncData.litmitPowers = new int[10];
        for (int i = 1; i <= syncData.litmitPowers.Length; i++)
            syncData.litmitPowers[i - 1] = PlayerPrefs.GetInt("LimitPower" + i, 0);

        syncData.numSpaceships = new int[10];
        for (int i = 1; i <= syncData.numSpaceships.Length; i++)
            syncData.numSpaceships[i - 1] = PlayerPrefs.GetInt("NumSpaceship" + i, 0);

        syncData.powerUpSpaceships = new int[10];
        for (int i = 1; i <= syncData.powerUpSpaceships.Length; i++)
            syncData.powerUpSpaceships[i - 1] = PlayerPrefs.GetInt("PowerUpShip" + i, 0);

        syncData.x2Inapps = new int[6];
        for (int i = 1; i <= syncData.x2Inapps.Length; i++)
            syncData.x2Inapps[i - 1] = PlayerPrefs.GetInt("x2Inapp" + i, 0);

        syncData.goldInvites = new int[4];
        for (int i = 1; i <= syncData.goldInvites.Length; i++)
            syncData.goldInvites[i - 1] = PlayerPrefs.GetInt("GoldInvite" + i, 0);

        // Missing strings fall back to the literals NoName and empty; if this object is later
        // written back, those defaults are stored as ordinary values.
        syncData.userName = PlayerPrefs.GetString("NameUser", "NoName");
        syncData.currentID = PlayerPrefs.GetString("currentID", "empty");
        syncData.currentVRs = PlayerPrefs.GetString("currentVRs", "empty");

        syncData.activeCard = PlayerPrefs.GetInt("ActiveCard", 0);
        syncData.activeDay = PlayerPrefs.GetInt("ActiveDay", 0);
        syncData.activeBoomItem = PlayerPrefs.GetInt("ActiveItemBoom", 0);
        syncData.activeInviItem = PlayerPrefs.GetInt("ActiveItemInvi", 0);
        syncData.activeLife = PlayerPrefs.GetInt("ActiveLife", 0);
        syncData.allDayReturn = PlayerPrefs.GetInt("AllDayReturn", 0);

        syncData.archiverment = new int[MAX_ACHIVEMENT];
        // This loop is 0-based in both index and key, so with MAX_ACHIVEMENT at 25 the keys run
        // Archiverment0 to Archiverment24, unlike the 1-based loops around it.
        for (int i = 0; i < syncData.archiverment.Length; i++)
        {
            syncData.archiverment[i] = PlayerPrefs.GetInt("Archiverment" + i, 0);
        }

        // From here most reads pass no default, so a missing key reads as 0.
        syncData.begin = PlayerPrefs.GetInt("Begin");
        syncData.clickFour = PlayerPrefs.GetInt("ClickFour");
        syncData.clickOne = PlayerPrefs.GetInt("ClickOne");
        syncData.clickThree = PlayerPrefs.GetInt("ClickThree");
        syncData.clickTwo = PlayerPrefs.GetInt("ClickTwo");
        syncData.combatPower = PlayerPrefs.GetInt("CombatPower");
        syncData.coutBoosterUse = PlayerPrefs.GetInt("coutBoosterUse");
        syncData.coutChickenKill = PlayerPrefs.GetInt("coutChickenKill");
        syncData.coutMake = PlayerPrefs.GetInt("CoutMake");
        // The key CrystalDrop14 is also produced by the crystalDrops loop below for i = 1, k = 4,
        // so this field and crystalDrops[3] read the same stored value.
        syncData.crystalDrop14 = PlayerPrefs.GetInt("CrystalDrop14");
        syncData.day = PlayerPrefs.GetInt("Day");
        syncData.dayReturn = PlayerPrefs.GetInt("DayReturn");
        syncData.DTBoss = PlayerPrefs.GetInt("DTBoss");
        syncData.DTCampaign = PlayerPrefs.GetInt("DTCampaign");
        syncData.DTEndless = PlayerPrefs.GetInt("DTEndless");
        syncData.DTPVP = PlayerPrefs.GetInt("DTPVP");
        syncData.firstLoginFB = PlayerPrefs.GetInt("FirstLoginFB");
        syncData.gold = PlayerPrefs.GetInt("Gold");
        syncData.mileStoneWave = PlayerPrefs.GetInt("mileStoneWave");
        syncData.highestEndlessWave = PlayerPrefs.GetInt("highestEndlessWave");
        syncData.isBottom = PlayerPrefs.GetInt("IsBottom");
        syncData.isTouch = PlayerPrefs.GetInt("IsTouch");
        syncData.itemSale = PlayerPrefs.GetInt("ItemSale");
        syncData.levelBoss = PlayerPrefs.GetInt("LevelBoss");
        syncData.levelBossCheck = PlayerPrefs.GetInt("LevelBossCheck");
        syncData.LoseMulti2Player = PlayerPrefs.GetInt("LoseMulti2");
        syncData.LoseMulti4Player = PlayerPrefs.GetInt("LoseMulti4");
        syncData.maxStagePassEndless = PlayerPrefs.GetInt("maxStagePassEndless");
        // Music and Sound default to 1 when unset, unlike their neighbours.
        syncData.music = PlayerPrefs.GetInt("Music", 1);
        syncData.newGame = PlayerPrefs.GetInt("NewGame");
        syncData.numBoom = PlayerPrefs.GetInt("NumBoom");
        syncData.numLife = PlayerPrefs.GetInt("NumLife");
        syncData.numPower = PlayerPrefs.GetInt("NumPower");
        syncData.numShield = PlayerPrefs.GetInt("NumShield");
        syncData.numSpin = PlayerPrefs.GetInt("NumSpin");
        syncData.numSuper = PlayerPrefs.GetInt("NumSuper");
        syncData.rateGame = PlayerPrefs.GetInt("RateGame");
        syncData.removeAdsNew = PlayerPrefs.GetInt("RemoveAdsNew");
        syncData.saveGame = PlayerPrefs.GetInt("SaveGameNew");
        syncData.saveLife = PlayerPrefs.GetInt("SaveLife");
        syncData.saveNumOfWave = PlayerPrefs.GetInt("SaveNumOfWave");
        syncData.savePower = PlayerPrefs.GetInt("SavePower");
        syncData.saveScore = PlayerPrefs.GetInt("SaveScore");
        syncData.saveTime = PlayerPrefs.GetInt("SaveTime");
        syncData.saveTypeShip = PlayerPrefs.GetInt("SaveTypeShip");
        syncData.endlessWaveIndex = PlayerPrefs.GetInt("EndlessWaveIndex");
        syncData.secFreeSpin = PlayerPrefs.GetInt("SecFreeSpinNew");
        syncData.sound = PlayerPrefs.GetInt("Sound", 1);

        syncData.startPacks = new int[4];
        for (int i = 1; i <= syncData.startPacks.Length; i++)
            syncData.startPacks[i - 1] = PlayerPrefs.GetInt("StartPackNew" + i, 0);

        syncData.sumStar = PlayerPrefs.GetInt("SumStar");
        // The key ends in a space, and the write uses the identical string; the two must stay
        // equal character for character for the value to round-trip.
        syncData.timeSale = PlayerPrefs.GetInt("TimeSale ");
        syncData.timesKillboss = PlayerPrefs.GetInt("timesKillboss");
        syncData.timesPassWaveCampaign = PlayerPrefs.GetInt("timesPassWaveCampaign");
        syncData.timesPlayEndless = PlayerPrefs.GetInt("timesPlayEndless");
        syncData.timesPlayPVP = PlayerPrefs.GetInt("timesPlayPVP");
        syncData.timesRollLuckySpin = PlayerPrefs.GetInt("timesRollLuckySpin");
        syncData.timesUpgradeSpaceship = PlayerPrefs.GetInt("timesUpgradeSpaceship");
        syncData.timesVictoryCampaign = PlayerPrefs.GetInt("timesVictoryCampaign");
        syncData.unityGraphicsQuality = PlayerPrefs.GetInt("UnityGraphicsQuality");
        syncData.winMulti2Player = PlayerPrefs.GetInt("WinMulti2");
        syncData.winMulti4Player = PlayerPrefs.GetInt("WinMulti4");
        syncData.x2Crystal = PlayerPrefs.GetInt("x2Crystal");
        syncData.x2Gold = PlayerPrefs.GetInt("x2Gold");
        syncData.year = PlayerPrefs.GetInt("Year");
        syncData.checkEvent = PlayerPrefs.GetInt("CheckEvent");
        syncData.language = PlayerPrefs.GetInt("Language");
        syncData.vip = PlayerPrefs.GetInt("Vip");

        syncData.collectVips = new int[10];
        for (int i = 1; i <= syncData.collectVips.Length; i++)
            syncData.collectVips[i - 1] = PlayerPrefs.GetInt("CollectVip" + i, 0);

        syncData.rankPoint = PlayerPrefs.GetInt("RankPoint");
        syncData.wave = PlayerPrefs.GetInt("wave");
        syncData.claimLeague1 = PlayerPrefs.GetInt("claim1");
        syncData.claimLeague2 = PlayerPrefs.GetInt("claim2");
        syncData.claimLeague3 = PlayerPrefs.GetInt("claim3");
        syncData.claimLeague4 = PlayerPrefs.GetInt("claim4");
        syncData.claimLeague5 = PlayerPrefs.GetInt("claim5");
        syncData.tscore = PlayerPrefs.GetInt("ttscore");
        syncData.mbscore = PlayerPrefs.GetInt("mbscore");
        syncData.playerOnTop = PlayerPrefs.GetInt("playerOnTop");
        syncData.checkAdShowFirstOpen = PlayerPrefs.GetInt("checkAdShowFirstOpen");
        syncData.highWaveTournament = PlayerPrefs.GetInt("HighWaveTournament");
        syncData.loseMulti4Pvp = PlayerPrefs.GetInt("LoseMulti4Pvp");
        syncData.winMulti4PvP = PlayerPrefs.GetInt("WinMulti4PvP");
        syncData.levelBossCheck_v2 = PlayerPrefs.GetInt("LevelBossCheck_v2");
        syncData.rankPvP = PlayerPrefs.GetInt("RankPvP");
        syncData.claimVideo = PlayerPrefs.GetInt("ClaimVideo");
        syncData.checkFree = PlayerPrefs.GetInt("CheckFree");
        syncData.isCountSpin = PlayerPrefs.GetInt("IsCountSpin");

        syncData.highScoreKey = PlayerPrefs.GetInt("highScoreKey");
        syncData.coutSpinS8 = PlayerPrefs.GetInt("CoutSpinS8");
        syncData.checkupdate_v2 = PlayerPrefs.GetInt("checkupdate_v2");

        // With MAX_LEVEL at 140, the keys run StarBoss1 to StarBoss140 into indices 0 to 139.
        syncData.starBoss = new int[MAX_LEVEL];
        for (int i = 1; i <= syncData.starBoss.Length; i++)
            syncData.starBoss[i - 1] = PlayerPrefs.GetInt("StarBoss" + i, 0);

        // Three blocks of MAX_LEVEL values are flattened into one array: index = (i - 1) *
        // MAX_LEVEL + (k - 1), so i = 2, k = 5 gives index 144 and key CrystalDrop25. Because i is
        // always a single digit, no two positions in this loop share a key.
        syncData.crystalDrops = new int[3 * MAX_LEVEL];
        // The counter was advanced by the skills loop and must be reset before it indexes
        // crystalDrops.
        count = 0;
        for (int i = 1; i <= 3; i++)
        {
            for (int k = 1; k <= MAX_LEVEL; k++)
            {
                syncData.crystalDrops[count] = PlayerPrefs.GetInt("CrystalDrop" + i + k, 0);
                count++;
            }
        }


        // claimItemDailyQuest's length drives the loop and also indexes progressItemDailyQuest and
        // idItemDailyQuest, so those two arrays must be at least as long. Each key appends the
        // 1-based position to its GAMESTATE prefix.
        for (int i = 1; i <= syncData.claimItemDailyQuest.Length; i++)
        {
            syncData.claimItemDailyQuest[i - 1] = PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + i.ToString(), 0);
            syncData.progressItemDailyQuest[i - 1] = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + i.ToString(), 0);
            syncData.idItemDailyQuest[i - 1] = PlayerPrefs.GetInt(GAMESTATE.PREF_ITEM_QUEST_ID + i.ToString(), 0);
        }

        // Only the daily-quest claims with suffixes 1, 3 and 5 are read, and the write step stores
        // the same three.
        syncData.claimDailyQuest1 = PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 1.ToString(), 0);
        syncData.claimDailyQuest3 = PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 3.ToString(), 0);
        syncData.claimDailyQuest5 = PlayerPrefs.GetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 5.ToString(), 0);

        syncData.timeJoinTournament = PlayerPrefs.GetInt("timeJoinTournament", 0);
        syncData.timeJoinEvent = PlayerPrefs.GetInt("timeJoinEvent", 0);
        syncData.timeWinPVPConsecutive = PlayerPrefs.GetInt("timeWinPVPConsecutive", 0);

        syncData.ownSkinSpaceship = PlayerPrefs.GetInt("ownSkinSpaceship", 0);
        syncData.ownDrone = PlayerPrefs.GetInt("ownDrone", 0);
        syncData.collectQuestItem = PlayerPrefs.GetInt("collectQuestItem", 0);

        syncData.playWorldBoss = PlayerPrefs.GetInt("playWorldBoss", 0);
        syncData.getFBFriend = PlayerPrefs.GetInt("getFBFriend", 0);
        syncData.getPVPRankLevel = PlayerPrefs.GetInt("getPVPRankLevel", 0);

        //0->149
        for (int i = 0; i < TOTAL_ACHIEVEMENT; i++)
        {
            // listAchievementClaimed is filled for every TOTAL_ACHIEVEMENT slot with no length
            // check here, while the write step tolerates a shorter array.
            syncData.listAchievementClaimed[i] = PlayerPrefs.GetInt("AchieveClaimed" + i.ToString(), 0);
        }

        syncData.firstSwipShip = PlayerPrefs.GetInt("FirstSwipShip", 0);

        // Boss chest claims use the loop index as key suffix, except index 29, whose key ends in
        // 1000 instead. The write loop applies the same rule, so the pairs stay matched.
        for (int i = 0; i < TOTAL_BOSS; i++)
        {
            syncData.claimChestBoss[i] = PlayerPrefs.GetInt(GAMESTATE.CLAIM_CHEST_BOSS + (i == 29 ? "1000" : i.ToString()), 0);
        }
        // These string reads pass no default, so a missing key yields the library's default
        // string.
        syncData.epicChest = PlayerPrefs.GetString(GAMESTATE.EPIC_CHEST);
        syncData.normalChest = PlayerPrefs.GetString(GAMESTATE.NORMAL_CHEST);
        syncData.piece = PlayerPrefs.GetString(GAMESTATE.PIECE);

        // wingSuper is filled in place at indices 0 to MAX_WING - 1 from the keys SuperWing1
        // upward.
        for (int i = 1; i <= MAX_WING; i++)
            syncData.wingSuper[i - 1] = PlayerPrefs.GetString("SuperWing" + i.ToString());
        syncData.wingSuperUsing = PlayerPrefs.GetString("SuperWingUsing");
        syncData.ticketMiniship = PlayerPrefs.GetString("TicketMiniship");
        syncData.bestTimeEndless = PlayerPrefs.GetInt("BestTimeEndless", 0);
        // This state defaults to 1 when unset rather than 0.
        syncData.gun10StateEndless = PlayerPrefs.GetInt(GAMESTATE.STATE_GUN10_ENDLESS, 1);

        syncData.goldSubscription = PlayerPrefs.GetInt("Golden_Subscription", 0);
        syncData.totalDayInGoldSubscription = PlayerPrefs.GetInt("TotalDayInGoldSubscription", 0);
        // The key is the name of the SubscriptionState enum member, so renaming that member
        // changes which stored value is read and written.
        syncData.timeGetGoldSubscription = PlayerPrefs.GetString(SubscriptionState.GoldenSubscription.ToString());

        syncData.crystalSubscription = PlayerPrefs.GetInt("Crystal_Subcription", 0);
        syncData.totalDayInCrystalSubscription = PlayerPrefs.GetInt("TotalDayInCrystalSubscription", 0);
        syncData.timeGetCrystalSubscription = PlayerPrefs.GetString(SubscriptionState.CrystalSubcription.ToString());

        syncData.legendarySubscription = PlayerPrefs.GetInt("Legendary_Subscription", 0);
        syncData.totalDayInCrystalSubscription = PlayerPrefs.GetInt("TotalDayInLegendarySubscription", 0);
        syncData.timeGetLegendarySubscription = PlayerPrefs.GetString(SubscriptionState.LegendarySubscription.ToString());

        // Both special arrays share one 0-based index while their keys use i + 1, so index 0 maps
        // to PassLevelSpecial1 and PassSkinSpecial1.
        for (int i = 0; i < MAX_LEVEL_SPECIAL; i++)
        {
            syncData.passLevelSpecial[i] = PlayerPrefs.GetInt("PassLevelSpecial" + (i + 1).ToString(), 0);
            syncData.passLevelSpecialSkin[i] = PlayerPrefs.GetInt("PassSkinSpecial" + (i + 1).ToString(), 0);
        }

        syncData.secWeekyQuest = PlayerPrefs.GetInt("SecWeekyQuest");
        syncData.CheckClaimEndLess = PlayerPrefs.GetInt("CheckClaimEndLess");
        syncData.FriendListB = PlayerPrefs.GetString("FriendListB", string.Empty);

        syncData.ticket = PlayerPrefs.GetString(GAMESTATE.TICKET);

        // Seven slots each, keyed MiniShip1 to MiniShip7 here and PowerMiniShip1 to PowerMiniShip7
        // below.
        syncData.ownedMiniships = new int[7];
        for (int i = 1; i <= syncData.ownedMiniships.Length; i++)
            syncData.ownedMiniships[i - 1] = PlayerPrefs.GetInt("MiniShip" + i.ToString(), 0);

        syncData.powerMiniships = new int[7];
        for (int i = 1; i <= syncData.powerMiniships.Length; i++)
            syncData.powerMiniships[i - 1] = PlayerPrefs.GetInt("PowerMiniShip" + i.ToString(), 0);

        //skill card
        syncData.cardDroneTime = PlayerPrefs.GetInt("CardDroneTime", 0);
        syncData.cardQuestDrop = PlayerPrefs.GetInt("CardQuestDrop", 0);

        syncData.countClickRewardedVideo = PlayerPrefs.GetInt("CountClickRewardedVideo", 0);
        syncData.countOpenRewardedVideo = PlayerPrefs.GetInt("CountOpenRewardedVideo", 0);
        syncData.countViewRewardedVideo = PlayerPrefs.GetInt("CountViewRewardedVideo", 0);

        // rewardPVPRank is filled in place, so its existing length decides how many RewardPVPRank
        // keys are read.
        for (int i = 1; i <= syncData.rewardPVPRank.Length; i++)
            syncData.rewardPVPRank[i - 1] = PlayerPrefs.GetInt("RewardPVPRank" + i.ToString(), 0);
        // A new object is built on every call, so callers can change it without touching
        // PlayerPrefs until they pass it to SetAllPlayerPrefData.
        return syncData;
    }

    /// <summary>
    /// Writes a SyncData back under the keys GetAllPlayerPrefData reads. Most array loops walk the
    /// incoming array's own length, so a shorter array writes fewer keys and leaves the rest
    /// unchanged. A null array throws partway through, with earlier keys already written. Nothing
    /// here calls PlayerPrefs.Save, so flushing to disk is left to the caller or to Unity.
    /// </summary>
    public static void SetAllPlayerPrefData(SyncData data)
    {
        // The device id filled by the read method is not written here; the first stored values are
        // the two sync counters.
        PlayerPrefs.SetInt("syncCounter", data.syncCounter);
        PlayerPrefs.SetInt("reinstallSyncCounter", data.reinstallSyncCounter);
        PlayerPrefs.SetInt("Gold", data.gold);
        PlayerPrefs.SetInt("TotalCrystal", data.crystals);
        PlayerPrefs.SetInt("Level", data.level);
        PlayerPrefs.SetInt("firstTutorialPass", data.firstTutorialPass);
        PlayerPrefs.SetInt("PointVip", data.vipPoint);

        for (int i = 1; i <= data.passCampains.Length; i++)
            PlayerPrefs.SetInt("PassCampaign" + i, data.passCampains[i - 1]);

        for (int i = 1; i <= data.ownedShips.Length; i++)
            PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(i), data.ownedShips[i - 1]);

        for (int i = 1; i <= data.indexSkins.Length; i++)
            PlayerPrefs.SetInt("SkinActive" + i, data.indexSkins[i - 1]);
        //skill card
        PlayerPrefs.SetInt("CardTimeSuper", data.superTimeCard);
        PlayerPrefs.SetInt("CardDamage", data.damageCard);
        PlayerPrefs.SetInt("CardPower", data.powerCard);
        PlayerPrefs.SetInt("CardSnowBullet", data.slowBulletCard);
        PlayerPrefs.SetInt("CardSnowEnemy", data.slowEnemyCard);
        PlayerPrefs.SetInt("CardSheildTime", data.sheildTimeCard);
        PlayerPrefs.SetInt("CardBombDamage", data.bomdamageCard);
        PlayerPrefs.SetInt("CardLuckyShip", data.luckyShipCard);
        //skill card event
        PlayerPrefs.SetInt("Ccoin", data.eventCoins);
        PlayerPrefs.SetInt("LevelEventC", data.eventLevel);
        PlayerPrefs.SetInt("LevelBossSee", data.seeBossLevel);

        // Same flattening as the read, two entries per group in i-outer, k-inner order, so skills
        // needs at least 18 entries or the loop throws partway.
        int count = 0;
        for (int i = 1; i <= 9; i++)
        {
            for (int k = 1; k <= 2; k++)
            {
                PlayerPrefs.SetInt("Skin" + i + k, data.skills[count]);
                count++;
            }
        }

        for (int i = 1; i <= data.highScores.Length; i++)
            PlayerPrefs.SetInt("HighScore" + i, data.highScores[i - 1]);
        for (int i = 1; i <= data.litmitPowers.Length; i++)
            PlayerPrefs.SetInt("LimitPower" + i, data.litmitPowers[i - 1]);
        for (int i = 1; i <= data.numSpaceships.Length; i++)
            PlayerPrefs.SetInt("NumSpaceship" + i, data.numSpaceships[i - 1]);
        for (int i = 1; i <= data.powerUpSpaceships.Length; i++)
            PlayerPrefs.SetInt("PowerUpShip" + i, data.powerUpSpaceships[i - 1]);
        for (int i = 1; i <= data.x2Inapps.Length; i++)
            PlayerPrefs.SetInt("x2Inapp" + i, data.x2Inapps[i - 1]);
        for (int i = 1; i <= data.goldInvites.Length; i++)
            PlayerPrefs.SetInt("GoldInvite" + i, data.goldInvites[i - 1]);
        PlayerPrefs.SetString("NameUser", data.userName);
        PlayerPrefs.SetString("currentID", data.currentID);
        PlayerPrefs.SetString("currentVRs", data.currentVRs);
        PlayerPrefs.SetInt("ActiveCard", data.activeCard);
        PlayerPrefs.SetInt("ActiveDay", data.activeDay);
        PlayerPrefs.SetInt("ActiveItemBoom", data.activeBoomItem);
        PlayerPrefs.SetInt("ActiveItemInvi", data.activeInviItem);
        PlayerPrefs.SetInt("ActiveLife", data.activeLife);
        PlayerPrefs.SetInt("AllDayReturn", data.allDayReturn);

        // 0-based keys, matching the read loop.
        for (int i = 0; i < data.archiverment.Length; i++)
        {
            PlayerPrefs.SetInt("Archiverment" + i, data.archiverment[i]);
        }

        PlayerPrefs.SetInt("Begin", data.begin);
        PlayerPrefs.SetInt("ClickFour", data.clickFour);
        PlayerPrefs.SetInt("ClickOne", data.clickOne);
        PlayerPrefs.SetInt("ClickThree", data.clickThree);
        PlayerPrefs.SetInt("ClickTwo", data.clickTwo);
        PlayerPrefs.SetInt("CombatPower", data.combatPower);
        PlayerPrefs.SetInt("coutBoosterUse", data.coutBoosterUse);
        PlayerPrefs.SetInt("coutChickenKill", data.coutChickenKill);
        PlayerPrefs.SetInt("CoutMake", data.coutMake);
        // The crystalDrops loop below writes this key again for i = 1, k = 4, and because that
        // loop runs later, crystalDrops[3] is the value that ends up stored.
        PlayerPrefs.SetInt("CrystalDrop14", data.crystalDrop14);
        PlayerPrefs.SetInt("Day", data.day);
        PlayerPrefs.SetInt("DayReturn", data.dayReturn);
        PlayerPrefs.SetInt("DTBoss", data.DTBoss);
        PlayerPrefs.SetInt("DTCampaign", data.DTCampaign);
        PlayerPrefs.SetInt("DTEndless", data.DTEndless);
        PlayerPrefs.SetInt("DTPVP", data.DTPVP);
        PlayerPrefs.SetInt("FirstLoginFB", data.firstLoginFB);
        PlayerPrefs.SetInt("mileStoneWave", data.mileStoneWave);
        PlayerPrefs.SetInt("highestEndlessWave", data.highestEndlessWave);
        PlayerPrefs.SetInt("IsBottom", data.isBottom);
        PlayerPrefs.SetInt("IsTouch", data.isTouch);
        PlayerPrefs.SetInt("ItemSale", data.itemSale);
        PlayerPrefs.SetInt("LevelBoss", data.levelBoss);
        PlayerPrefs.SetInt("LevelBossCheck", data.levelBossCheck);
        PlayerPrefs.SetInt("LoseMulti2", data.LoseMulti2Player);
        PlayerPrefs.SetInt("LoseMulti4", data.LoseMulti4Player);
        PlayerPrefs.SetInt("maxStagePassEndless", data.maxStagePassEndless);
        PlayerPrefs.SetInt("Music", data.music);
        PlayerPrefs.SetInt("NewGame", data.newGame);
        PlayerPrefs.SetInt("NumBoom", data.numBoom);
        PlayerPrefs.SetInt("NumLife", data.numLife);
        PlayerPrefs.SetInt("NumPower", data.numPower);
        PlayerPrefs.SetInt("NumShield", data.numShield);
        PlayerPrefs.SetInt("NumSpin", data.numSpin);
        PlayerPrefs.SetInt("NumSuper", data.numSuper);
        PlayerPrefs.SetInt("RateGame", data.rateGame);
        PlayerPrefs.SetInt("RemoveAdsNew", data.removeAdsNew);
        PlayerPrefs.SetInt("SaveGameNew", data.saveGame);
        PlayerPrefs.SetInt("SaveLife", data.saveLife);
        PlayerPrefs.SetInt("SaveNumOfWave", data.saveNumOfWave);
        PlayerPrefs.SetInt("SavePower", data.savePower);
        PlayerPrefs.SetInt("SaveScore", data.saveScore);
        PlayerPrefs.SetInt("SaveTime", data.saveTime);
        PlayerPrefs.SetInt("SaveTypeShip", data.saveTypeShip);
        PlayerPrefs.SetInt("EndlessWaveIndex", data.endlessWaveIndex);
        PlayerPrefs.SetInt("SecFreeSpinNew", data.secFreeSpin);
        PlayerPrefs.SetInt("Sound", data.sound);

        for (int i = 1; i <= data.startPacks.Length; i++)
            PlayerPrefs.SetInt("StartPackNew" + i, data.startPacks[i - 1]);

        PlayerPrefs.SetInt("SumStar", data.sumStar);
        // The trailing space in the key matches the read exactly.
        PlayerPrefs.SetInt("TimeSale ", data.timeSale);
        PlayerPrefs.SetInt("timesKillboss", data.timesKillboss);
        PlayerPrefs.SetInt("timesPassWaveCampaign", data.timesPassWaveCampaign);
        PlayerPrefs.SetInt("timesPlayEndless", data.timesPlayEndless);
        PlayerPrefs.SetInt("timesPlayPVP", data.timesPlayPVP);
        PlayerPrefs.SetInt("timesRollLuckySpin", data.timesRollLuckySpin);
        PlayerPrefs.SetInt("timesUpgradeSpaceship", data.timesUpgradeSpaceship);
        PlayerPrefs.SetInt("timesVictoryCampaign", data.timesVictoryCampaign);
        PlayerPrefs.SetInt("UnityGraphicsQuality", data.unityGraphicsQuality);
        PlayerPrefs.SetInt("WinMulti2", data.winMulti2Player);
        PlayerPrefs.SetInt("WinMulti4", data.winMulti4Player);
        PlayerPrefs.SetInt("x2Crystal", data.x2Crystal);
        PlayerPrefs.SetInt("x2Gold", data.x2Gold);
        PlayerPrefs.SetInt("Year", data.year);
        PlayerPrefs.SetInt("CheckEvent", data.checkEvent);
        PlayerPrefs.SetInt("Language", data.language);
        PlayerPrefs.SetInt("Vip", data.vip);


        for (int i = 1; i <= data.collectVips.Length; i++)
            PlayerPrefs.SetInt("CollectVip" + i, data.collectVips[i - 1]);

        PlayerPrefs.SetInt("RankPoint", data.rankPoint);
        PlayerPrefs.SetInt("wave", data.wave);
        PlayerPrefs.SetInt("claim1", data.claimLeague1);
        PlayerPrefs.SetInt("claim2", data.claimLeague2);
        PlayerPrefs.SetInt("claim3", data.claimLeague3);
        PlayerPrefs.SetInt("claim4", data.claimLeague4);
        PlayerPrefs.SetInt("claim5", data.claimLeague5);
        PlayerPrefs.SetInt("ttscore", data.tscore);
        PlayerPrefs.SetInt("mbscore", data.mbscore);
        PlayerPrefs.SetInt("playerOnTop", data.playerOnTop);
        PlayerPrefs.SetInt("checkAdShowFirstOpen", data.checkAdShowFirstOpen);
        PlayerPrefs.SetInt("HighWaveTournament", data.highWaveTournament);
        PlayerPrefs.SetInt("LoseMulti4Pvp", data.loseMulti4Pvp);
        PlayerPrefs.SetInt("WinMulti4PvP", data.winMulti4PvP);
        PlayerPrefs.SetInt("LevelBossCheck_v2", data.levelBossCheck_v2);
        PlayerPrefs.SetInt("RankPvP", data.rankPvP);
        PlayerPrefs.SetInt("ClaimVideo", data.claimVideo);
        PlayerPrefs.SetInt("CheckFree", data.checkFree);
        PlayerPrefs.SetInt("IsCountSpin", data.isCountSpin);
        PlayerPrefs.SetInt("CoutSpinS8", data.coutSpinS8);

        PlayerPrefs.SetInt("highScoreKey", data.highScoreKey);
        PlayerPrefs.SetInt("checkupdate_v2", data.checkupdate_v2);

        for (int i = 1; i <= data.starBoss.Length; i++)
            PlayerPrefs.SetInt("StarBoss" + i, data.starBoss[i - 1]);

        // Unlike most loops here, this one always writes all 3 × MAX_LEVEL keys. Positions past
        // the end of crystalDrops are stored as 0, so a shorter array clears the remaining keys
        // rather than leaving them.
        count = 0;
        for (int i = 1; i <= 3; i++)
        {
            for (int k = 1; k <= MAX_LEVEL; k++)
            {
                // For example, a 140-entry array gives real values only to the first block,
                // CrystalDrop11 to CrystalDrop1140, and every key in blocks 2 and 3 becomes 0.
                if (data.crystalDrops.Length > count)
                    PlayerPrefs.SetInt("CrystalDrop" + i + k, data.crystalDrops[count]);
                else
                    PlayerPrefs.SetInt("CrystalDrop" + i + k, 0);
                count++;
            }
        }

        // The progress and id arrays are indexed by claimItemDailyQuest's length here too, so all
        // three must be at least that long.
        for (int i = 1; i <= data.claimItemDailyQuest.Length; i++)
        {
            PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_ITEM_QUEST + i.ToString(), data.claimItemDailyQuest[i - 1]);
            PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_PROGRESS + i.ToString(), data.progressItemDailyQuest[i - 1]);
            PlayerPrefs.SetInt(GAMESTATE.PREF_ITEM_QUEST_ID + i.ToString(), data.idItemDailyQuest[i - 1]);
        }

        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 1.ToString(), data.claimDailyQuest1);
        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 3.ToString(), data.claimDailyQuest3);
        PlayerPrefs.SetInt(GAMESTATE.PREF_CLAIM_DAILY_QUEST + 5.ToString(), data.claimDailyQuest5);

        PlayerPrefs.SetInt("timeJoinTournament", data.timeJoinTournament);
        PlayerPrefs.SetInt("timeJoinEvent", data.timeJoinEvent);
        PlayerPrefs.SetInt("timeWinPVPConsecutive", data.timeWinPVPConsecutive);

        PlayerPrefs.SetInt("ownSkinSpaceship", data.ownSkinSpaceship);
        PlayerPrefs.SetInt("ownDrone", data.ownDrone);
        PlayerPrefs.SetInt("collectQuestItem", data.collectQuestItem);

        PlayerPrefs.SetInt("playWorldBoss", data.playWorldBoss);
        PlayerPrefs.SetInt("getFBFriend", data.getFBFriend);
        PlayerPrefs.SetInt("getPVPRankLevel", data.getPVPRankLevel);

        // All TOTAL_ACHIEVEMENT keys are written, and slots beyond the array are stored as 0; a
        // 100-entry array leaves AchieveClaimed100 to AchieveClaimed149 at 0.
        for (int i = 0; i < TOTAL_ACHIEVEMENT; i++)
        {
            if (i < data.listAchievementClaimed.Length)
                PlayerPrefs.SetInt("AchieveClaimed" + i.ToString(), data.listAchievementClaimed[i]);
            else
                PlayerPrefs.SetInt("AchieveClaimed" + i.ToString(), 0);
        }

        PlayerPrefs.SetInt("FirstSwipShip", data.firstSwipShip);

        // Slots past claimChestBoss's length are skipped, not zeroed, so their stored values stay
        // as they were; index 29 again maps to the key suffix 1000.
        for (int i = 0; i < TOTAL_BOSS; i++)
        {
            if (i < data.claimChestBoss.Length)
                PlayerPrefs.SetInt(GAMESTATE.CLAIM_CHEST_BOSS + (i == 29 ? "1000" : i.ToString()), data.claimChestBoss[i]);
        }
        PlayerPrefs.SetString(GAMESTATE.EPIC_CHEST, data.epicChest);
        PlayerPrefs.SetString(GAMESTATE.NORMAL_CHEST, data.normalChest);
        PlayerPrefs.SetString(GAMESTATE.PIECE, data.piece);

        // There is no length check, so wingSuper must hold at least MAX_WING entries.
        for (int i = 1; i <= MAX_WING; i++)
            PlayerPrefs.SetString("SuperWing" + i.ToString(), data.wingSuper[i - 1]);
        PlayerPrefs.SetString("SuperWingUsing", data.wingSuperUsing);
        PlayerPrefs.SetString("TicketMiniship", data.ticketMiniship);
        PlayerPrefs.SetInt("BestTimeEndless", data.bestTimeEndless);
        PlayerPrefs.SetInt(GAMESTATE.STATE_GUN10_ENDLESS, data.gun10StateEndless);
        PlayerPrefs.SetInt("Golden_Subscription", data.goldSubscription);
        PlayerPrefs.SetInt("TotalDayInGoldSubscription", data.totalDayInGoldSubscription);
        // The enum member name again serves as the key for the subscription time string.
        PlayerPrefs.SetString(SubscriptionState.GoldenSubscription.ToString(), data.timeGetGoldSubscription);

        PlayerPrefs.SetInt("Crystal_Subcription", data.crystalSubscription);
        PlayerPrefs.SetInt("TotalDayInCrystalSubscription", data.totalDayInCrystalSubscription);
        PlayerPrefs.SetString(SubscriptionState.CrystalSubcription.ToString(), data.timeGetCrystalSubscription);

        PlayerPrefs.SetInt("Legendary_Subscription", data.legendarySubscription);
        PlayerPrefs.SetInt("TotalDayInLegendarySubscription", data.totalDayInCrystalSubscription);
        PlayerPrefs.SetString(SubscriptionState.LegendarySubscription.ToString(), data.timeGetLegendarySubscription);

        // Indexed up to MAX_LEVEL_SPECIAL without a length check, so both special arrays need at
        // least that many entries.
        for (int i = 0; i < MAX_LEVEL_SPECIAL; i++)
        {
            PlayerPrefs.SetInt("PassLevelSpecial" + (i + 1).ToString(), data.passLevelSpecial[i]);
            PlayerPrefs.SetInt("PassSkinSpecial" + (i + 1).ToString(), data.passLevelSpecialSkin[i]);
        }

        PlayerPrefs.SetInt("SecWeekyQuest", data.secWeekyQuest);
        PlayerPrefs.SetInt("CheckClaimEndLess", data.CheckClaimEndLess);
        PlayerPrefs.SetString("FriendListB", data.FriendListB);

        PlayerPrefs.SetString(GAMESTATE.TICKET, data.ticket);

        for (int i = 1; i <= data.ownedMiniships.Length; i++)
            PlayerPrefs.SetInt("MiniShip" + i.ToString(), data.ownedMiniships[i - 1]);

        for (int i = 1; i <= data.powerMiniships.Length; i++)
            PlayerPrefs.SetInt("PowerMiniShip" + i.ToString(), data.powerMiniships[i - 1]);

        //skill card
        PlayerPrefs.SetInt("CardDroneTime", data.cardDroneTime);
        PlayerPrefs.SetInt("CardQuestDrop", data.cardQuestDrop);
        PlayerPrefs.SetInt("CountClickRewardedVideo", data.countClickRewardedVideo);
        PlayerPrefs.SetInt("CountOpenRewardedVideo", data.countOpenRewardedVideo);
        PlayerPrefs.SetInt("CountViewRewardedVideo", data.countViewRewardedVideo);

        // rewardPVPRank's own length sets how many RewardPVPRank keys are written, which matches
        // the read only while SyncData keeps the same size.
        for (int i = 1; i <= data.rewardPVPRank.Length; i++)
            PlayerPrefs.SetInt("RewardPVPRank" + i.ToString(), data.rewardPVPRank[i - 1]);
    }
}
