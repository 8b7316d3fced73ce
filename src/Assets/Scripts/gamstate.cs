/*
 * Holds one snapshot of the game's saved player values as plain properties and moves it between
 * Unity's PlayerPrefs store and JSON. getdata fills most properties from PlayerPrefs keys, and
 * setdata writes the same properties back under the identical key strings, so the two methods must
 * stay in step key for key. GetJson turns the current property values into a JSON string using
 * Newtonsoft.Json, keyed by property name rather than by PlayerPrefs key. The object has no link
 * to the store between calls: changes to properties reach PlayerPrefs only when setdata runs. To
 * snapshot stored data, call getdata before GetJson; to persist edits, call setdata.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The object is a mutable record with no validation: every member is a public auto-property, and
/// values are only checked by whatever code reads them later. A freshly constructed instance holds
/// null for the three strings and 0 for every int. So calling setdata on a new instance without
/// getdata first overwrites any stored values with those zeros, and may pass nulls to SetString.
/// [Serializable] marks the type for .NET-style serialization. Unity's own serializer works on
/// fields, not auto-properties, so the shown JSON output comes from Newtonsoft in GetJson.
/// </summary>
[Serializable]
public class gamstate
{
    /// <summary>
    /// Loaded from key "NameUser". If that key is absent, getdata fills in "NoName", and the next
    /// setdata stores that text, so the key exists from then on.
    /// </summary>
    public string NameUser { get; set; }
    /// <summary>
    /// Read with the literal text "empty" as its fallback when the key is absent. Code comparing
    /// against that literal depends on getdata having run.
    /// </summary>
    public string currentID { get; set; }
    /// <summary>
    /// Same fallback rule as currentID: the literal "empty" is used when key "currentVRs" is
    /// missing.
    /// </summary>
    public string currentVRs { get; set; }
    /// <summary>
    /// From here on the int properties map to PlayerPrefs ints, which are 32-bit like C# int, so
    /// values round-trip without truncation.
    /// </summary>
    public int ActiveCard { get; set; }
    public int ActiveDay { get; set; }
    public int ActiveItemBoom { get; set; }
    public int ActiveItemInvi { get; set; }
    public int ActiveLife { get; set; }
    public int AllDayReturn { get; set; }
    /// <summary>
    /// The stored key keeps this exact spelling, "Archiverment0". PlayerPrefs keys are case- and
    /// spelling-sensitive, so the property name and key text must match in both methods.
    /// </summary>
    public int Archiverment0 { get; set; }
    public int Begin { get; set; }
    public int CardDamage { get; set; }
    public int CardPower { get; set; }
    public int CardTimeSuper { get; set; }
    public int ClickFour { get; set; }
    public int ClickOne { get; set; }
    public int ClickThree { get; set; }
    public int ClickTwo { get; set; }
    public int CombatPower { get; set; }
    /// <summary>
    /// Key names for this and the next property keep the lowercase first letter, "coutBoosterUse"
    /// and "coutChickenKill". Capitalising the key in only one method would split the value across
    /// two keys.
    /// </summary>
    public int coutBoosterUse { get; set; }
    public int coutChickenKill { get; set; }
    public int CoutMake { get; set; }
    public int CrystalDrop14 { get; set; }
    public int Day { get; set; }
    public int DayReturn { get; set; }
    public int DTBoss { get; set; }
    public int DTCampaign { get; set; }
    public int DTEndless { get; set; }
    public int DTPVP { get; set; }
    public int FirstLoginFB { get; set; }
    public int Gold { get; set; }
    public int GoldInvite1 { get; set; }
    public int GoldInvite2 { get; set; }
    /// <summary>
    /// HighScore1 through HighScore60 each map to their own key, "HighScore" followed by the
    /// number. Adding or removing one means editing the property, its getdata line and its setdata
    /// line together.
    /// </summary>
    public int HighScore1 { get; set; }
    public int HighScore2 { get; set; }
    public int HighScore3 { get; set; }
    public int HighScore4 { get; set; }
    public int HighScore5 { get; set; }
    public int HighScore6 { get; set; }
    public int HighScore7 { get; set; }
    public int HighScore8 { get; set; }
    public int HighScore9 { get; set; }
    public int HighScore10 { get; set; }
    public int HighScore11 { get; set; }
    public int HighScore12 { get; set; }
    public int HighScore13 { get; set; }
    public int HighScore14 { get; set; }
    public int HighScore15 { get; set; }
    public int HighScore16 { get; set; }
    public int HighScore17 { get; set; }
    public int HighScore18 { get; set; }
    public int HighScore19 { get; set; }
    public int HighScore20 { get; set; }
    public int HighScore21 { get; set; }
    public int HighScore22 { get; set; }
    public int HighScore23 { get; set; }
    public int HighScore24 { get; set; }
    public int HighScore25 { get; set; }
    public int HighScore26 { get; set; }
    public int HighScore27 { get; set; }
    public int HighScore28 { get; set; }
    public int HighScore29 { get; set; }
    public int HighScore30 { get; set; }
    public int HighScore31 { get; set; }
    public int HighScore32 { get; set; }
    public int HighScore33 { get; set; }
    public int HighScore34 { get; set; }
    public int HighScore35 { get; set; }
    public int HighScore36 { get; set; }
    public int HighScore37 { get; set; }
    public int HighScore38 { get; set; }
    public int HighScore39 { get; set; }
    public int HighScore40 { get; set; }
    public int HighScore41 { get; set; }
    public int HighScore42 { get; set; }
    public int HighScore43 { get; set; }
    public int HighScore44 { get; set; }
    public int HighScore45 { get; set; }
    public int HighScore46 { get; set; }
    public int HighScore47 { get; set; }
    public int HighScore48 { get; set; }
    public int HighScore49 { get; set; }
    public int HighScore50 { get; set; }
    public int HighScore51 { get; set; }
    public int HighScore52 { get; set; }
    public int HighScore53 { get; set; }
    public int HighScore54 { get; set; }
    public int HighScore55 { get; set; }
    public int HighScore56 { get; set; }
    public int HighScore57 { get; set; }
    public int HighScore58 { get; set; }
    public int HighScore59 { get; set; }
    public int HighScore60 { get; set; }
    /// <summary>
    /// getdata and setdata contain no PlayerPrefs line for HighWave. It keeps whatever value code
    /// assigns directly, 0 on a new instance, and it still appears in GetJson output.
    /// </summary>
    public int HighWave { get; set; }
    public int IsBottom { get; set; }
    public int IsTouch { get; set; }
    public int ItemSale { get; set; }
    public int Level { get; set; }
    public int LevelBoss { get; set; }
    public int LevelBossCheck { get; set; }
    public int LevelBossSee { get; set; }
    /// <summary>
    /// LimitPower1 through LimitPower10 each use their own key, "LimitPower" plus the number, with
    /// no fallback beyond GetInt's default of 0.
    /// </summary>
    public int LimitPower1 { get; set; }
    public int LimitPower2 { get; set; }
    public int LimitPower3 { get; set; }
    public int LimitPower4 { get; set; }
    public int LimitPower5 { get; set; }
    public int LimitPower6 { get; set; }
    public int LimitPower7 { get; set; }
    public int LimitPower8 { get; set; }
    public int LimitPower9 { get; set; }
    public int LimitPower10 { get; set; }
    public int LoseMulti { get; set; }
    public int maxStagePassEndless { get; set; }
    /// <summary>
    /// Besides being stored, this value is pushed into Context.musicSetting during getdata.
    /// Assigning Music by hand does not update Context.
    /// </summary>
    public int Music { get; set; }
    public int NewGame { get; set; }
    public int NumBoom { get; set; }
    public int NumLife { get; set; }
    public int NumPower { get; set; }
    public int NumShield { get; set; }
    /// <summary>
    /// NumSpaceship1 through NumSpaceship8 each use a key formed from the property name. These are
    /// separate keys from the SpaceShip4–SpaceShip10 entries further down, which get their keys
    /// from UpgradeWP.
    /// </summary>
    public int NumSpaceship1 { get; set; }
    public int NumSpaceship2 { get; set; }
    public int NumSpaceship3 { get; set; }
    public int NumSpaceship4 { get; set; }
    public int NumSpaceship5 { get; set; }
    public int NumSpaceship6 { get; set; }
    public int NumSpaceship7 { get; set; }
    public int NumSpaceship8 { get; set; }
    public int NumSpin { get; set; }
    public int NumSuper { get; set; }
    /// <summary>
    /// PassCampaign1 through PassCampaign60 form a numbered run with one key each, in the same
    /// style as the HighScore run.
    /// </summary>
    public int PassCampaign1 { get; set; }
    public int PassCampaign2 { get; set; }
    public int PassCampaign3 { get; set; }
    public int PassCampaign4 { get; set; }
    public int PassCampaign5 { get; set; }
    public int PassCampaign6 { get; set; }
    public int PassCampaign7 { get; set; }
    public int PassCampaign8 { get; set; }
    public int PassCampaign9 { get; set; }
    public int PassCampaign10 { get; set; }
    public int PassCampaign11 { get; set; }
    public int PassCampaign12 { get; set; }
    public int PassCampaign13 { get; set; }
    public int PassCampaign14 { get; set; }
    public int PassCampaign15 { get; set; }
    public int PassCampaign16 { get; set; }
    public int PassCampaign17 { get; set; }
    public int PassCampaign18 { get; set; }
    public int PassCampaign19 { get; set; }
    public int PassCampaign20 { get; set; }
    public int PassCampaign21 { get; set; }
    public int PassCampaign22 { get; set; }
    public int PassCampaign23 { get; set; }
    public int PassCampaign24 { get; set; }
    public int PassCampaign25 { get; set; }
    public int PassCampaign26 { get; set; }
    public int PassCampaign27 { get; set; }
    public int PassCampaign28 { get; set; }
    public int PassCampaign29 { get; set; }
    public int PassCampaign30 { get; set; }
    public int PassCampaign31 { get; set; }
    public int PassCampaign32 { get; set; }
    public int PassCampaign33 { get; set; }
    public int PassCampaign34 { get; set; }
    public int PassCampaign35 { get; set; }
    public int PassCampaign36 { get; set; }
    public int PassCampaign37 { get; set; }
    public int PassCampaign38 { get; set; }
    public int PassCampaign39 { get; set; }
    public int PassCampaign40 { get; set; }
    public int PassCampaign41 { get; set; }
    public int PassCampaign42 { get; set; }
    public int PassCampaign43 { get; set; }
    public int PassCampaign44 { get; set; }
    public int PassCampaign45 { get; set; }
    public int PassCampaign46 { get; set; }
    public int PassCampaign47 { get; set; }
    public int PassCampaign48 { get; set; }
    public int PassCampaign49 { get; set; }
    public int PassCampaign50 { get; set; }
    public int PassCampaign51 { get; set; }
    public int PassCampaign52 { get; set; }
    public int PassCampaign53 { get; set; }
    public int PassCampaign54 { get; set; }
    public int PassCampaign55 { get; set; }
    public int PassCampaign56 { get; set; }
    public int PassCampaign57 { get; set; }
    public int PassCampaign58 { get; set; }
    public int PassCampaign59 { get; set; }
    public int PassCampaign60 { get; set; }
    /// <summary>
    /// PowerUpShip1 through PowerUpShip10 each use a key of the same name.
    /// </summary>
    public int PowerUpShip1 { get; set; }
    public int PowerUpShip2 { get; set; }
    public int PowerUpShip3 { get; set; }
    public int PowerUpShip4 { get; set; }
    public int PowerUpShip5 { get; set; }
    public int PowerUpShip6 { get; set; }
    public int PowerUpShip7 { get; set; }
    public int PowerUpShip8 { get; set; }
    public int PowerUpShip9 { get; set; }
    public int PowerUpShip10 { get; set; }
    public int RateGame { get; set; }
    public int RemoveAdsNew { get; set; }
    /// <summary>
    /// Stored under key "SaveGameNew", not "SaveGame". Code reading PlayerPrefs directly must use
    /// that key to see the same value.
    /// </summary>
    public int SaveGame { get; set; }
    public int SaveLife { get; set; }
    public int SaveNumOfWave { get; set; }
    /// <summary>
    /// Its PlayerPrefs key starts with a space, " SavePower". Both methods use that exact text, so
    /// values written by setdata come back through getdata. A direct PlayerPrefs lookup of
    /// "SavePower" without the space reads a different, unrelated key.
    /// </summary>
    public int SavePower { get; set; }
    public int SaveScore { get; set; }
    public int SaveTime { get; set; }
    public int SaveTypeShip { get; set; }
    /// <summary>
    /// Stored under "SecFreeSpinNew", so the property name and key differ.
    /// </summary>
    public int SecFreeSpin { get; set; }
    public int Sound { get; set; }
    /// <summary>
    /// SpaceShip4 through SpaceShip10 have no fixed key strings here. Each key comes from
    /// UpgradeWP.GetSpaceShipPrefs(n) with n equal to the property's number, and both methods make
    /// the same call. If that method returned a different string between a setdata and a later
    /// getdata, the value would not round-trip.
    /// </summary>
    public int SpaceShip4 { get; set; }
    public int SpaceShip5 { get; set; }
    public int SpaceShip6 { get; set; }
    public int SpaceShip7 { get; set; }
    public int SpaceShip8 { get; set; }
    public int SpaceShip9 { get; set; }
    public int SpaceShip10 { get; set; }
    public int StarBoss4 { get; set; }
    /// <summary>
    /// Stored under "StartPackNew", so the property name and key differ.
    /// </summary>
    public int StartPack { get; set; }
    public int SumStar { get; set; }
    /// <summary>
    /// Its PlayerPrefs key ends with a trailing space, "TimeSale ". Both methods use that exact
    /// text, so a plain "TimeSale" lookup elsewhere reads a different key.
    /// </summary>
    public int TimeSale { get; set; }
    public int timesKillboss { get; set; }
    public int timesPassWaveCampaign { get; set; }
    public int timesPlayEndless { get; set; }
    public int timesPlayPVP { get; set; }
    public int timesRollLuckySpin { get; set; }
    public int timesUpgradeSpaceship { get; set; }
    public int timesVictoryCampaign { get; set; }
    public int TotalCrystal { get; set; }
    public int UnityGraphicsQuality { get; set; }
    public int WinMulti { get; set; }
    public int x2Crystal { get; set; }
    public int x2Gold { get; set; }
    public int x2Inapp1 { get; set; }
    public int x2Inapp2 { get; set; }
    public int x2Inapp3 { get; set; }
    public int x2Inapp4 { get; set; }
    public int x2Inapp5 { get; set; }
    public int x2Inapp6 { get; set; }
    public int Year { get; set; }
    /// <summary>
    /// From here on the properties start lowercase but their PlayerPrefs keys start uppercase:
    /// checkEvent is stored as "CheckEvent", ccoin as "Ccoin", and so on. The mapping is fixed by
    /// the literals in getdata and setdata, not by the property names.
    /// </summary>
    public int checkEvent { get; set; }
    public int levelEventC { get; set; }
    public int ccoin { get; set; }
    public int language { get; set; }
    public int goldInvite3 { get; set; }
    public int goldInvite4 { get; set; }
    public int pointVip { get; set; }
    public int vip { get; set; }
    public int collectVip { get; set; }
    public int skinActive1 { get; set; }
    public int skinActive2 { get; set; }
    public int skinActive3 { get; set; }
    public int skinActive4 { get; set; }
    public int skinActive7 { get; set; }
    public int cardSnowBullet { get; set; }
    public int cardSnowEnemy { get; set; }
    /// <summary>
    /// Stored under key "CardSheildTime". That spelling differs from the property name, and both
    /// methods must keep it for stored values to be found.
    /// </summary>
    public int cardShieldTime { get; set; }
    public int cardBombDamage { get; set; }
    /// <summary>
    /// SecWeekyQuest is the last property and uses a key identical to its name.
    /// </summary>
    public int SecWeekyQuest { get; set; }

    /// <summary>
    /// Replaces the current property values with what PlayerPrefs holds, overwriting any edits made
    /// to this object since the last load. The first nine reads pass an explicit fallback:
    /// "NoName", "empty", or 0. The rest use the one-argument GetInt, which returns 0 for a missing
    /// key, so a missing key always yields 0 or one of those string fallbacks and never throws.
    /// Example: with nothing stored, Gold becomes 0, NameUser becomes "NoName", and currentID
    /// becomes "empty". Besides filling properties, it copies Music into Context.musicSetting.
    /// </summary>
    public void getdata()
    {
        // The two-argument GetString returns the fallback only when the key is absent; a stored
        // value of any content, including blank text, is returned as is.
        NameUser = PlayerPrefs.GetString("NameUser", "NoName");
        currentID = PlayerPrefs.GetString("currentID", "empty");
        currentVRs = PlayerPrefs.GetString("currentVRs", "empty");
        // The explicit 0 here gives the same result as the one-argument GetInt used from
        // Archiverment0 onwards.
        ActiveCard = PlayerPrefs.GetInt("ActiveCard", 0);
        ActiveDay = PlayerPrefs.GetInt("ActiveDay", 0);
        ActiveItemBoom = PlayerPrefs.GetInt("ActiveItemBoom", 0);
        ActiveItemInvi = PlayerPrefs.GetInt("ActiveItemInvi", 0);
        ActiveLife = PlayerPrefs.GetInt("ActiveLife", 0);
        AllDayReturn = PlayerPrefs.GetInt("AllDayReturn", 0);
        // From this line on, the key falls back to 0 when absent, because the one-argument GetInt
        // returns 0 for a missing key.
        Archiverment0 = PlayerPrefs.GetInt("Archiverment0");
        Begin = PlayerPrefs.GetInt("Begin");
        CardDamage = PlayerPrefs.GetInt("CardDamage");
        CardPower = PlayerPrefs.GetInt("CardPower");
        CardTimeSuper = PlayerPrefs.GetInt("CardTimeSuper");
        ClickFour = PlayerPrefs.GetInt("ClickFour");
        ClickOne = PlayerPrefs.GetInt("ClickOne");
        ClickThree = PlayerPrefs.GetInt("ClickThree");
        ClickTwo = PlayerPrefs.GetInt("ClickTwo");
        CombatPower = PlayerPrefs.GetInt("CombatPower");
        coutBoosterUse = PlayerPrefs.GetInt("coutBoosterUse");
        coutChickenKill = PlayerPrefs.GetInt("coutChickenKill");
        CoutMake = PlayerPrefs.GetInt("CoutMake");
        CrystalDrop14 = PlayerPrefs.GetInt("CrystalDrop14");
        Day = PlayerPrefs.GetInt("Day");
        DayReturn = PlayerPrefs.GetInt("DayReturn");
        DTBoss = PlayerPrefs.GetInt("DTBoss");
        DTCampaign = PlayerPrefs.GetInt("DTCampaign");
        DTEndless = PlayerPrefs.GetInt("DTEndless");
        DTPVP = PlayerPrefs.GetInt("DTPVP");
        FirstLoginFB = PlayerPrefs.GetInt("FirstLoginFB");
        Gold = PlayerPrefs.GetInt("Gold");
        GoldInvite1 = PlayerPrefs.GetInt("GoldInvite1");
        GoldInvite2 = PlayerPrefs.GetInt("GoldInvite2");
        // Each HighScore read uses the key with the same number as the property it fills. A
        // mismatched number here would move scores between slots, and the error would persist
        // through the next setdata.
        HighScore1 = PlayerPrefs.GetInt("HighScore1");
        HighScore2 = PlayerPrefs.GetInt("HighScore2");
        HighScore3 = PlayerPrefs.GetInt("HighScore3");
        HighScore4 = PlayerPrefs.GetInt("HighScore4");
        HighScore5 = PlayerPrefs.GetInt("HighScore5");
        HighScore6 = PlayerPrefs.GetInt("HighScore6");
        HighScore7 = PlayerPrefs.GetInt("HighScore7");
        HighScore8 = PlayerPrefs.GetInt("HighScore8");
        HighScore9 = PlayerPrefs.GetInt("HighScore9");
        HighScore10 = PlayerPrefs.GetInt("HighScore10");
        HighScore11 = PlayerPrefs.GetInt("HighScore11");
        HighScore12 = PlayerPrefs.GetInt("HighScore12");
        HighScore13 = PlayerPrefs.GetInt("HighScore13");
        HighScore14 = PlayerPrefs.GetInt("HighScore14");
        HighScore15 = PlayerPrefs.GetInt("HighScore15");
        HighScore16 = PlayerPrefs.GetInt("HighScore16");
        HighScore17 = PlayerPrefs.GetInt("HighScore17");
        HighScore18 = PlayerPrefs.GetInt("HighScore18");
        HighScore19 = PlayerPrefs.GetInt("HighScore19");
        HighScore20 = PlayerPrefs.GetInt("HighScore20");
        HighScore21 = PlayerPrefs.GetInt("HighScore21");
        HighScore22 = PlayerPrefs.GetInt("HighScore22");
        HighScore23 = PlayerPrefs.GetInt("HighScore23");
        HighScore24 = PlayerPrefs.GetInt("HighScore24");
        HighScore25 = PlayerPrefs.GetInt("HighScore25");
        HighScore26 = PlayerPrefs.GetInt("HighScore26");
        HighScore27 = PlayerPrefs.GetInt("HighScore27");
        HighScore28 = PlayerPrefs.GetInt("HighScore28");
        HighScore29 = PlayerPrefs.GetInt("HighScore29");
        HighScore30 = PlayerPrefs.GetInt("HighScore30");
        HighScore31 = PlayerPrefs.GetInt("HighScore31");
        HighScore32 = PlayerPrefs.GetInt("HighScore32");
        HighScore33 = PlayerPrefs.GetInt("HighScore33");
        HighScore34 = PlayerPrefs.GetInt("HighScore34");
        HighScore35 = PlayerPrefs.GetInt("HighScore35");
        HighScore36 = PlayerPrefs.GetInt("HighScore36");
        HighScore37 = PlayerPrefs.GetInt("HighScore37");
        HighScore38 = PlayerPrefs.GetInt("HighScore38");
        HighScore39 = PlayerPrefs.GetInt("HighScore39");
        HighScore40 = PlayerPrefs.GetInt("HighScore40");
        HighScore41 = PlayerPrefs.GetInt("HighScore41");
        HighScore42 = PlayerPrefs.GetInt("HighScore42");
        HighScore43 = PlayerPrefs.GetInt("HighScore43");
        HighScore44 = PlayerPrefs.GetInt("HighScore44");
        HighScore45 = PlayerPrefs.GetInt("HighScore45");
        HighScore46 = PlayerPrefs.GetInt("HighScore46");
        HighScore47 = PlayerPrefs.GetInt("HighScore47");
        HighScore48 = PlayerPrefs.GetInt("HighScore48");
        HighScore49 = PlayerPrefs.GetInt("HighScore49");
        HighScore50 = PlayerPrefs.GetInt("HighScore50");
        HighScore51 = PlayerPrefs.GetInt("HighScore51");
        HighScore52 = PlayerPrefs.GetInt("HighScore52");
        HighScore53 = PlayerPrefs.GetInt("HighScore53");
        HighScore54 = PlayerPrefs.GetInt("HighScore54");
        HighScore55 = PlayerPrefs.GetInt("HighScore55");
        HighScore56 = PlayerPrefs.GetInt("HighScore56");
        HighScore57 = PlayerPrefs.GetInt("HighScore57");
        HighScore58 = PlayerPrefs.GetInt("HighScore58");
        HighScore59 = PlayerPrefs.GetInt("HighScore59");
        HighScore60 = PlayerPrefs.GetInt("HighScore60");
        IsBottom = PlayerPrefs.GetInt("IsBottom");
        IsTouch = PlayerPrefs.GetInt("IsTouch");
        ItemSale = PlayerPrefs.GetInt("ItemSale");
        Level = PlayerPrefs.GetInt("Level");
        LevelBoss = PlayerPrefs.GetInt("LevelBoss");
        LevelBossCheck = PlayerPrefs.GetInt("LevelBossCheck");
        LevelBossSee = PlayerPrefs.GetInt("LevelBossSee");
        LimitPower1 = PlayerPrefs.GetInt("LimitPower1");
        LimitPower2 = PlayerPrefs.GetInt("LimitPower2");
        LimitPower3 = PlayerPrefs.GetInt("LimitPower3");
        LimitPower4 = PlayerPrefs.GetInt("LimitPower4");
        LimitPower5 = PlayerPrefs.GetInt("LimitPower5");
        LimitPower6 = PlayerPrefs.GetInt("LimitPower6");
        LimitPower7 = PlayerPrefs.GetInt("LimitPower7");
        LimitPower8 = PlayerPrefs.GetInt("LimitPower8");
        LimitPower9 = PlayerPrefs.GetInt("LimitPower9");
        LimitPower10 = PlayerPrefs.GetInt("LimitPower10");
        LoseMulti = PlayerPrefs.GetInt("LoseMulti");
        maxStagePassEndless = PlayerPrefs.GetInt("maxStagePassEndless");
        Music = PlayerPrefs.GetInt("Music");
        // Context.musicSetting is set from the value just loaded, so it reflects storage at the
        // moment getdata runs. This line must stay after the Music read above; placing it earlier
        // would copy the previous in-memory Music value instead.
        Context.musicSetting = Music;
        NewGame = PlayerPrefs.GetInt("NewGame");
        NumBoom = PlayerPrefs.GetInt("NumBoom");
        NumLife = PlayerPrefs.GetInt("NumLife");
        NumPower = PlayerPrefs.GetInt("NumPower");
        NumShield = PlayerPrefs.GetInt("NumShield");
        NumSpaceship1 = PlayerPrefs.GetInt("NumSpaceship1");
        NumSpaceship2 = PlayerPrefs.GetInt("NumSpaceship2");
        NumSpaceship3 = PlayerPrefs.GetInt("NumSpaceship3");
        NumSpaceship4 = PlayerPrefs.GetInt("NumSpaceship4");
        NumSpaceship5 = PlayerPrefs.GetInt("NumSpaceship5");
        NumSpaceship6 = PlayerPrefs.GetInt("NumSpaceship6");
        NumSpaceship7 = PlayerPrefs.GetInt("NumSpaceship7");
        NumSpaceship8 = PlayerPrefs.GetInt("NumSpaceship8");
        NumSpin = PlayerPrefs.GetInt("NumSpin");
        NumSuper = PlayerPrefs.GetInt("NumSuper");
        PassCampaign1 = PlayerPrefs.GetInt("PassCampaign1");
        PassCampaign2 = PlayerPrefs.GetInt("PassCampaign2");
        PassCampaign3 = PlayerPrefs.GetInt("PassCampaign3");
        PassCampaign4 = PlayerPrefs.GetInt("PassCampaign4");
        PassCampaign5 = PlayerPrefs.GetInt("PassCampaign5");
        PassCampaign6 = PlayerPrefs.GetInt("PassCampaign6");
        PassCampaign7 = PlayerPrefs.GetInt("PassCampaign7");
        PassCampaign8 = PlayerPrefs.GetInt("PassCampaign8");
        PassCampaign9 = PlayerPrefs.GetInt("PassCampaign9");
        PassCampaign10 = PlayerPrefs.GetInt("PassCampaign10");
        PassCampaign11 = PlayerPrefs.GetInt("PassCampaign11");
        PassCampaign12 = PlayerPrefs.GetInt("PassCampaign12");
        PassCampaign13 = PlayerPrefs.GetInt("PassCampaign13");
        PassCampaign14 = PlayerPrefs.GetInt("PassCampaign14");
        PassCampaign15 = PlayerPrefs.GetInt("PassCampaign15");
        PassCampaign16 = PlayerPrefs.GetInt("PassCampaign16");
        PassCampaign17 = PlayerPrefs.GetInt("PassCampaign17");
        PassCampaign18 = PlayerPrefs.GetInt("PassCampaign18");
        PassCampaign19 = PlayerPrefs.GetInt("PassCampaign19");
        PassCampaign20 = PlayerPrefs.GetInt("PassCampaign20");
        PassCampaign21 = PlayerPrefs.GetInt("PassCampaign21");
        PassCampaign22 = PlayerPrefs.GetInt("PassCampaign22");
        PassCampaign23 = PlayerPrefs.GetInt("PassCampaign23");
        PassCampaign24 = PlayerPrefs.GetInt("PassCampaign24");
        PassCampaign25 = PlayerPrefs.GetInt("PassCampaign25");
        PassCampaign26 = PlayerPrefs.GetInt("PassCampaign26");
        PassCampaign27 = PlayerPrefs.GetInt("PassCampaign27");
        PassCampaign28 = PlayerPrefs.GetInt("PassCampaign28");
        PassCampaign29 = PlayerPrefs.GetInt("PassCampaign29");
        PassCampaign30 = PlayerPrefs.GetInt("PassCampaign30");
        PassCampaign31 = PlayerPrefs.GetInt("PassCampaign31");
        PassCampaign32 = PlayerPrefs.GetInt("PassCampaign32");
        PassCampaign33 = PlayerPrefs.GetInt("PassCampaign33");
        PassCampaign34 = PlayerPrefs.GetInt("PassCampaign34");
        PassCampaign35 = PlayerPrefs.GetInt("PassCampaign35");
        PassCampaign36 = PlayerPrefs.GetInt("PassCampaign36");
        PassCampaign37 = PlayerPrefs.GetInt("PassCampaign37");
        PassCampaign38 = PlayerPrefs.GetInt("PassCampaign38");
        PassCampaign39 = PlayerPrefs.GetInt("PassCampaign39");
        PassCampaign40 = PlayerPrefs.GetInt("PassCampaign40");
        PassCampaign41 = PlayerPrefs.GetInt("PassCampaign41");
        PassCampaign42 = PlayerPrefs.GetInt("PassCampaign42");
        PassCampaign43 = PlayerPrefs.GetInt("PassCampaign43");
        PassCampaign44 = PlayerPrefs.GetInt("PassCampaign44");
        PassCampaign45 = PlayerPrefs.GetInt("PassCampaign45");
        PassCampaign46 = PlayerPrefs.GetInt("PassCampaign46");
        PassCampaign47 = PlayerPrefs.GetInt("PassCampaign47");
        PassCampaign48 = PlayerPrefs.GetInt("PassCampaign48");
        PassCampaign49 = PlayerPrefs.GetInt("PassCampaign49");
        PassCampaign50 = PlayerPrefs.GetInt("PassCampaign50");
        PassCampaign51 = PlayerPrefs.GetInt("PassCampaign51");
        PassCampaign52 = PlayerPrefs.GetInt("PassCampaign52");
        PassCampaign53 = PlayerPrefs.GetInt("PassCampaign53");
        PassCampaign54 = PlayerPrefs.GetInt("PassCampaign54");
        PassCampaign55 = PlayerPrefs.GetInt("PassCampaign55");
        PassCampaign56 = PlayerPrefs.GetInt("PassCampaign56");
        PassCampaign57 = PlayerPrefs.GetInt("PassCampaign57");
        PassCampaign58 = PlayerPrefs.GetInt("PassCampaign58");
        PassCampaign59 = PlayerPrefs.GetInt("PassCampaign59");
        PassCampaign60 = PlayerPrefs.GetInt("PassCampaign60");
        PowerUpShip1 = PlayerPrefs.GetInt("PowerUpShip1");
        PowerUpShip2 = PlayerPrefs.GetInt("PowerUpShip2");
        PowerUpShip3 = PlayerPrefs.GetInt("PowerUpShip3");
        PowerUpShip4 = PlayerPrefs.GetInt("PowerUpShip4");
        PowerUpShip5 = PlayerPrefs.GetInt("PowerUpShip5");
        PowerUpShip6 = PlayerPrefs.GetInt("PowerUpShip6");
        PowerUpShip7 = PlayerPrefs.GetInt("PowerUpShip7");
        PowerUpShip8 = PlayerPrefs.GetInt("PowerUpShip8");
        PowerUpShip9 = PlayerPrefs.GetInt("PowerUpShip9");
        PowerUpShip10 = PlayerPrefs.GetInt("PowerUpShip10");
        RateGame = PlayerPrefs.GetInt("RateGame");
        RemoveAdsNew = PlayerPrefs.GetInt("RemoveAdsNew");
        // The key differs from the property name; it must match the literal in setdata for the
        // value to round-trip.
        SaveGame = PlayerPrefs.GetInt("SaveGameNew");
        SaveLife = PlayerPrefs.GetInt("SaveLife");
        SaveNumOfWave = PlayerPrefs.GetInt("SaveNumOfWave");
        // The leading space in " SavePower" is part of the key. Removing it here alone would make
        // getdata read a key that setdata never writes, so SavePower would come back as 0.
        SavePower = PlayerPrefs.GetInt(" SavePower");
        SaveScore = PlayerPrefs.GetInt("SaveScore");
        SaveTime = PlayerPrefs.GetInt("SaveTime");
        SaveTypeShip = PlayerPrefs.GetInt("SaveTypeShip");
        // Key "SecFreeSpinNew" must match the setdata literal.
        SecFreeSpin = PlayerPrefs.GetInt("SecFreeSpinNew");
        Sound = PlayerPrefs.GetInt("Sound");
        // The key comes from UpgradeWP.GetSpaceShipPrefs(4) rather than a literal. Any change to
        // how that method builds keys changes which stored value this line reads.
        SpaceShip4 = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(4));
        SpaceShip5 = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(5));
        SpaceShip6 = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(6));
        SpaceShip7 = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(7));
        SpaceShip8 = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(8));
        SpaceShip9 = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(9));
        SpaceShip10 = PlayerPrefs.GetInt(UpgradeWP.GetSpaceShipPrefs(10));
        StarBoss4 = PlayerPrefs.GetInt("StarBoss4");
        // Key "StartPackNew" must match setdata.
        StartPack = PlayerPrefs.GetInt("StartPackNew");
        SumStar = PlayerPrefs.GetInt("SumStar");
        // The trailing space in "TimeSale " is part of the key and must match the setdata literal
        // exactly.
        TimeSale = PlayerPrefs.GetInt("TimeSale ");
        timesKillboss = PlayerPrefs.GetInt("timesKillboss");
        timesPassWaveCampaign = PlayerPrefs.GetInt("timesPassWaveCampaign");
        timesPlayEndless = PlayerPrefs.GetInt("timesPlayEndless");
        timesPlayPVP = PlayerPrefs.GetInt("timesPlayPVP");
        timesRollLuckySpin = PlayerPrefs.GetInt("timesRollLuckySpin");
        timesUpgradeSpaceship = PlayerPrefs.GetInt("timesUpgradeSpaceship");
        timesVictoryCampaign = PlayerPrefs.GetInt("timesVictoryCampaign");
        TotalCrystal = PlayerPrefs.GetInt("TotalCrystal");
        UnityGraphicsQuality = PlayerPrefs.GetInt("UnityGraphicsQuality");
        WinMulti = PlayerPrefs.GetInt("WinMulti");
        x2Crystal = PlayerPrefs.GetInt("x2Crystal");
        x2Gold = PlayerPrefs.GetInt("x2Gold");
        x2Inapp1 = PlayerPrefs.GetInt("x2Inapp1");
        x2Inapp2 = PlayerPrefs.GetInt("x2Inapp2");
        x2Inapp3 = PlayerPrefs.GetInt("x2Inapp3");
        x2Inapp4 = PlayerPrefs.GetInt("x2Inapp4");
        x2Inapp5 = PlayerPrefs.GetInt("x2Inapp5");
        x2Inapp6 = PlayerPrefs.GetInt("x2Inapp6");
        Year = PlayerPrefs.GetInt("Year");
        // The key is capitalised, "CheckEvent", unlike the property. PlayerPrefs distinguishes
        // case, so "checkEvent" would be a separate entry.
        checkEvent = PlayerPrefs.GetInt("CheckEvent");
        levelEventC = PlayerPrefs.GetInt("LevelEventC");
        ccoin = PlayerPrefs.GetInt("Ccoin");
        language = PlayerPrefs.GetInt("Language");
        goldInvite3 = PlayerPrefs.GetInt("GoldInvite3");
        goldInvite4 = PlayerPrefs.GetInt("GoldInvite4");
        pointVip = PlayerPrefs.GetInt("PointVip");
        vip = PlayerPrefs.GetInt("Vip");
        collectVip = PlayerPrefs.GetInt("CollectVip");
        skinActive1 = PlayerPrefs.GetInt("SkinActive1");
        skinActive2 = PlayerPrefs.GetInt("SkinActive2");
        skinActive3 = PlayerPrefs.GetInt("SkinActive3");
        skinActive4 = PlayerPrefs.GetInt("SkinActive4");
        skinActive7 = PlayerPrefs.GetInt("SkinActive7");
        cardSnowBullet = PlayerPrefs.GetInt("CardSnowBullet");
        cardSnowEnemy = PlayerPrefs.GetInt("CardSnowEnemy");
        // Reads key "CardSheildTime" into cardShieldTime; the key text must stay identical to the
        // one setdata writes.
        cardShieldTime = PlayerPrefs.GetInt("CardSheildTime");
        cardBombDamage = PlayerPrefs.GetInt("CardBombDamage");
        SecWeekyQuest = PlayerPrefs.GetInt("SecWeekyQuest");
    }

    /// <summary>
    /// Writes the in-memory values to PlayerPrefs under the same keys getdata reads, so setdata
    /// then getdata gives back the same values, except HighWave, which neither method touches.
    /// Every write replaces the stored entry, so a default left from a missing key becomes a real
    /// stored value. Example: with no "Gold" key, getdata sets Gold to 0, and setdata then creates
    /// "Gold" = 0. The method does not call PlayerPrefs.Save, so when the data reaches disk depends
    /// on Unity's own save timing or on callers.
    /// </summary>
    public void setdata()
    {
        // SetString is given NameUser as it stands. After getdata this is never null, since the
        // fallback fills it, but a new instance saved directly has null here.
        PlayerPrefs.SetString("NameUser", NameUser);
        PlayerPrefs.SetString("currentID", currentID);
        PlayerPrefs.SetString("currentVRs", currentVRs);
        // Int writes from here on use the same key literals as the matching getdata lines. Keep
        // both sides in the same order to make mismatches easy to spot.
        PlayerPrefs.SetInt("ActiveCard", ActiveCard);
        PlayerPrefs.SetInt("ActiveDay", ActiveDay);
        PlayerPrefs.SetInt("ActiveItemBoom", ActiveItemBoom);
        PlayerPrefs.SetInt("ActiveItemInvi", ActiveItemInvi);
        PlayerPrefs.SetInt("ActiveLife", ActiveLife);
        PlayerPrefs.SetInt("AllDayReturn", AllDayReturn);
        PlayerPrefs.SetInt("Archiverment0", Archiverment0);
        PlayerPrefs.SetInt("Begin", Begin);
        PlayerPrefs.SetInt("CardDamage", CardDamage);
        PlayerPrefs.SetInt("CardPower", CardPower);
        PlayerPrefs.SetInt("CardTimeSuper", CardTimeSuper);
        PlayerPrefs.SetInt("ClickFour", ClickFour);
        PlayerPrefs.SetInt("ClickOne", ClickOne);
        PlayerPrefs.SetInt("ClickThree", ClickThree);
        PlayerPrefs.SetInt("ClickTwo", ClickTwo);
        PlayerPrefs.SetInt("CombatPower", CombatPower);
        PlayerPrefs.SetInt("coutBoosterUse", coutBoosterUse);
        PlayerPrefs.SetInt("coutChickenKill", coutChickenKill);
        PlayerPrefs.SetInt("CoutMake", CoutMake);
        PlayerPrefs.SetInt("CrystalDrop14", CrystalDrop14);
        PlayerPrefs.SetInt("Day", Day);
        PlayerPrefs.SetInt("DayReturn", DayReturn);
        PlayerPrefs.SetInt("DTBoss", DTBoss);
        PlayerPrefs.SetInt("DTCampaign", DTCampaign);
        PlayerPrefs.SetInt("DTEndless", DTEndless);
        PlayerPrefs.SetInt("DTPVP", DTPVP);
        PlayerPrefs.SetInt("FirstLoginFB", FirstLoginFB);
        PlayerPrefs.SetInt("Gold", Gold);
        PlayerPrefs.SetInt("GoldInvite1", GoldInvite1);
        PlayerPrefs.SetInt("GoldInvite2", GoldInvite2);
        PlayerPrefs.SetInt("HighScore1", HighScore1);
        PlayerPrefs.SetInt("HighScore2", HighScore2);
        PlayerPrefs.SetInt("HighScore3", HighScore3);
        PlayerPrefs.SetInt("HighScore4", HighScore4);
        PlayerPrefs.SetInt("HighScore5", HighScore5);
        PlayerPrefs.SetInt("HighScore6", HighScore6);
        PlayerPrefs.SetInt("HighScore7", HighScore7);
        PlayerPrefs.SetInt("HighScore8", HighScore8);
        PlayerPrefs.SetInt("HighScore9", HighScore9);
        PlayerPrefs.SetInt("HighScore10", HighScore10);
        PlayerPrefs.SetInt("HighScore11", HighScore11);
        PlayerPrefs.SetInt("HighScore12", HighScore12);
        PlayerPrefs.SetInt("HighScore13", HighScore13);
        PlayerPrefs.SetInt("HighScore14", HighScore14);
        PlayerPrefs.SetInt("HighScore15", HighScore15);
        PlayerPrefs.SetInt("HighScore16", HighScore16);
        PlayerPrefs.SetInt("HighScore17", HighScore17);
        PlayerPrefs.SetInt("HighScore18", HighScore18);
        PlayerPrefs.SetInt("HighScore19", HighScore19);
        PlayerPrefs.SetInt("HighScore20", HighScore20);
        PlayerPrefs.SetInt("HighScore21", HighScore21);
        PlayerPrefs.SetInt("HighScore22", HighScore22);
        PlayerPrefs.SetInt("HighScore23", HighScore23);
        PlayerPrefs.SetInt("HighScore24", HighScore24);
        PlayerPrefs.SetInt("HighScore25", HighScore25);
        PlayerPrefs.SetInt("HighScore26", HighScore26);
        PlayerPrefs.SetInt("HighScore27", HighScore27);
        PlayerPrefs.SetInt("HighScore28", HighScore28);
        PlayerPrefs.SetInt("HighScore29", HighScore29);
        PlayerPrefs.SetInt("HighScore30", HighScore30);
        PlayerPrefs.SetInt("HighScore31", HighScore31);
        PlayerPrefs.SetInt("HighScore32", HighScore32);
        PlayerPrefs.SetInt("HighScore33", HighScore33);
        PlayerPrefs.SetInt("HighScore34", HighScore34);
        PlayerPrefs.SetInt("HighScore35", HighScore35);
        PlayerPrefs.SetInt("HighScore36", HighScore36);
        PlayerPrefs.SetInt("HighScore37", HighScore37);
        PlayerPrefs.SetInt("HighScore38", HighScore38);
        PlayerPrefs.SetInt("HighScore39", HighScore39);
        PlayerPrefs.SetInt("HighScore40", HighScore40);
        PlayerPrefs.SetInt("HighScore41", HighScore41);
        PlayerPrefs.SetInt("HighScore42", HighScore42);
        PlayerPrefs.SetInt("HighScore43", HighScore43);
        PlayerPrefs.SetInt("HighScore44", HighScore44);
        PlayerPrefs.SetInt("HighScore45", HighScore45);
        PlayerPrefs.SetInt("HighScore46", HighScore46);
        PlayerPrefs.SetInt("HighScore47", HighScore47);
        PlayerPrefs.SetInt("HighScore48", HighScore48);
        PlayerPrefs.SetInt("HighScore49", HighScore49);
        PlayerPrefs.SetInt("HighScore50", HighScore50);
        PlayerPrefs.SetInt("HighScore51", HighScore51);
        PlayerPrefs.SetInt("HighScore52", HighScore52);
        PlayerPrefs.SetInt("HighScore53", HighScore53);
        PlayerPrefs.SetInt("HighScore54", HighScore54);
        PlayerPrefs.SetInt("HighScore55", HighScore55);
        PlayerPrefs.SetInt("HighScore56", HighScore56);
        PlayerPrefs.SetInt("HighScore57", HighScore57);
        PlayerPrefs.SetInt("HighScore58", HighScore58);
        PlayerPrefs.SetInt("HighScore59", HighScore59);
        PlayerPrefs.SetInt("HighScore60", HighScore60);
        PlayerPrefs.SetInt("IsBottom", IsBottom);
        PlayerPrefs.SetInt("IsTouch", IsTouch);
        PlayerPrefs.SetInt("ItemSale", ItemSale);
        PlayerPrefs.SetInt("Level", Level);
        PlayerPrefs.SetInt("LevelBoss", LevelBoss);
        PlayerPrefs.SetInt("LevelBossCheck", LevelBossCheck);
        PlayerPrefs.SetInt("LevelBossSee", LevelBossSee);
        PlayerPrefs.SetInt("LimitPower1", LimitPower1);
        PlayerPrefs.SetInt("LimitPower2", LimitPower2);
        PlayerPrefs.SetInt("LimitPower3", LimitPower3);
        PlayerPrefs.SetInt("LimitPower4", LimitPower4);
        PlayerPrefs.SetInt("LimitPower5", LimitPower5);
        PlayerPrefs.SetInt("LimitPower6", LimitPower6);
        PlayerPrefs.SetInt("LimitPower7", LimitPower7);
        PlayerPrefs.SetInt("LimitPower8", LimitPower8);
        PlayerPrefs.SetInt("LimitPower9", LimitPower9);
        PlayerPrefs.SetInt("LimitPower10", LimitPower10);
        PlayerPrefs.SetInt("LoseMulti", LoseMulti);
        PlayerPrefs.SetInt("maxStagePassEndless", maxStagePassEndless);
        // Only the stored Music value is written. Context.musicSetting is not read back, so a
        // change made there alone is lost unless Music is updated too.
        PlayerPrefs.SetInt("Music", Music);
        PlayerPrefs.SetInt("NewGame", NewGame);
        PlayerPrefs.SetInt("NumBoom", NumBoom);
        PlayerPrefs.SetInt("NumLife", NumLife);
        PlayerPrefs.SetInt("NumPower", NumPower);
        PlayerPrefs.SetInt("NumShield", NumShield);
        PlayerPrefs.SetInt("NumSpaceship1", NumSpaceship1);
        PlayerPrefs.SetInt("NumSpaceship2", NumSpaceship2);
        PlayerPrefs.SetInt("NumSpaceship3", NumSpaceship3);
        PlayerPrefs.SetInt("NumSpaceship4", NumSpaceship4);
        PlayerPrefs.SetInt("NumSpaceship5", NumSpaceship5);
        PlayerPrefs.SetInt("NumSpaceship6", NumSpaceship6);
        PlayerPrefs.SetInt("NumSpaceship7", NumSpaceship7);
        PlayerPrefs.SetInt("NumSpaceship8", NumSpaceship8);
        PlayerPrefs.SetInt("NumSpin", NumSpin);
        PlayerPrefs.SetInt("NumSuper", NumSuper);
        PlayerPrefs.SetInt("PassCampaign1", PassCampaign1);
        PlayerPrefs.SetInt("PassCampaign2", PassCampaign2);
        PlayerPrefs.SetInt("PassCampaign3", PassCampaign3);
        PlayerPrefs.SetInt("PassCampaign4", PassCampaign4);
        PlayerPrefs.SetInt("PassCampaign5", PassCampaign5);
        PlayerPrefs.SetInt("PassCampaign6", PassCampaign6);
        PlayerPrefs.SetInt("PassCampaign7", PassCampaign7);
        PlayerPrefs.SetInt("PassCampaign8", PassCampaign8);
        PlayerPrefs.SetInt("PassCampaign9", PassCampaign9);
        PlayerPrefs.SetInt("PassCampaign10", PassCampaign10);
        PlayerPrefs.SetInt("PassCampaign11", PassCampaign11);
        PlayerPrefs.SetInt("PassCampaign12", PassCampaign12);
        PlayerPrefs.SetInt("PassCampaign13", PassCampaign13);
        PlayerPrefs.SetInt("PassCampaign14", PassCampaign14);
        PlayerPrefs.SetInt("PassCampaign15", PassCampaign15);
        PlayerPrefs.SetInt("PassCampaign16", PassCampaign16);
        PlayerPrefs.SetInt("PassCampaign17", PassCampaign17);
        PlayerPrefs.SetInt("PassCampaign18", PassCampaign18);
        PlayerPrefs.SetInt("PassCampaign19", PassCampaign19);
        PlayerPrefs.SetInt("PassCampaign20", PassCampaign20);
        PlayerPrefs.SetInt("PassCampaign21", PassCampaign21);
        PlayerPrefs.SetInt("PassCampaign22", PassCampaign22);
        PlayerPrefs.SetInt("PassCampaign23", PassCampaign23);
        PlayerPrefs.SetInt("PassCampaign24", PassCampaign24);
        PlayerPrefs.SetInt("PassCampaign25", PassCampaign25);
        PlayerPrefs.SetInt("PassCampaign26", PassCampaign26);
        PlayerPrefs.SetInt("PassCampaign27", PassCampaign27);
        PlayerPrefs.SetInt("PassCampaign28", PassCampaign28);
        PlayerPrefs.SetInt("PassCampaign29", PassCampaign29);
        PlayerPrefs.SetInt("PassCampaign30", PassCampaign30);
        PlayerPrefs.SetInt("PassCampaign31", PassCampaign31);
        PlayerPrefs.SetInt("PassCampaign32", PassCampaign32);
        PlayerPrefs.SetInt("PassCampaign33", PassCampaign33);
        PlayerPrefs.SetInt("PassCampaign34", PassCampaign34);
        PlayerPrefs.SetInt("PassCampaign35", PassCampaign35);
        PlayerPrefs.SetInt("PassCampaign36", PassCampaign36);
        PlayerPrefs.SetInt("PassCampaign37", PassCampaign37);
        PlayerPrefs.SetInt("PassCampaign38", PassCampaign38);
        PlayerPrefs.SetInt("PassCampaign39", PassCampaign39);
        PlayerPrefs.SetInt("PassCampaign40", PassCampaign40);
        PlayerPrefs.SetInt("PassCampaign41", PassCampaign41);
        PlayerPrefs.SetInt("PassCampaign42", PassCampaign42);
        PlayerPrefs.SetInt("PassCampaign43", PassCampaign43);
        PlayerPrefs.SetInt("PassCampaign44", PassCampaign44);
        PlayerPrefs.SetInt("PassCampaign45", PassCampaign45);
        PlayerPrefs.SetInt("PassCampaign46", PassCampaign46);
        PlayerPrefs.SetInt("PassCampaign47", PassCampaign47);
        PlayerPrefs.SetInt("PassCampaign48", PassCampaign48);
        PlayerPrefs.SetInt("PassCampaign49", PassCampaign49);
        PlayerPrefs.SetInt("PassCampaign50", PassCampaign50);
        PlayerPrefs.SetInt("PassCampaign51", PassCampaign51);
        PlayerPrefs.SetInt("PassCampaign52", PassCampaign52);
        PlayerPrefs.SetInt("PassCampaign53", PassCampaign53);
        PlayerPrefs.SetInt("PassCampaign54", PassCampaign54);
        PlayerPrefs.SetInt("PassCampaign55", PassCampaign55);
        PlayerPrefs.SetInt("PassCampaign56", PassCampaign56);
        PlayerPrefs.SetInt("PassCampaign57", PassCampaign57);
        PlayerPrefs.SetInt("PassCampaign58", PassCampaign58);
        PlayerPrefs.SetInt("PassCampaign59", PassCampaign59);
        PlayerPrefs.SetInt("PassCampaign60", PassCampaign60);
        PlayerPrefs.SetInt("PowerUpShip1", PowerUpShip1);
        PlayerPrefs.SetInt("PowerUpShip2", PowerUpShip2);
        PlayerPrefs.SetInt("PowerUpShip3", PowerUpShip3);
        PlayerPrefs.SetInt("PowerUpShip4", PowerUpShip4);
        PlayerPrefs.SetInt("PowerUpShip5", PowerUpShip5);
        PlayerPrefs.SetInt("PowerUpShip6", PowerUpShip6);
        PlayerPrefs.SetInt("PowerUpShip7", PowerUpShip7);
        PlayerPrefs.SetInt("PowerUpShip8", PowerUpShip8);
        PlayerPrefs.SetInt("PowerUpShip9", PowerUpShip9);
        PlayerPrefs.SetInt("PowerUpShip10", PowerUpShip10);
        PlayerPrefs.SetInt("RateGame", RateGame);
        PlayerPrefs.SetInt("RemoveAdsNew", RemoveAdsNew);
        // SaveGame goes to "SaveGameNew", the same key getdata reads.
        PlayerPrefs.SetInt("SaveGameNew", SaveGame);
        PlayerPrefs.SetInt("SaveLife", SaveLife);
        PlayerPrefs.SetInt("SaveNumOfWave", SaveNumOfWave);
        // The leading space in " SavePower" must match getdata exactly, or the saved value is not
        // found on the next load.
        PlayerPrefs.SetInt(" SavePower", SavePower);
        PlayerPrefs.SetInt("SaveScore", SaveScore);
        PlayerPrefs.SetInt("SaveTime", SaveTime);
        PlayerPrefs.SetInt("SaveTypeShip", SaveTypeShip);
        PlayerPrefs.SetInt("SecFreeSpinNew", SecFreeSpin);
        PlayerPrefs.SetInt("Sound", Sound);
        // The key is recomputed by UpgradeWP.GetSpaceShipPrefs(4), the same call getdata uses.
        // This keeps both methods on one key as long as that call returns the same string each
        // time.
        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(4), SpaceShip4);
        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(5), SpaceShip5);
        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(6), SpaceShip6);
        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7), SpaceShip7);
        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(8), SpaceShip8);
        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9), SpaceShip9);
        PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(10), SpaceShip10);
        PlayerPrefs.SetInt("StarBoss4", StarBoss4);
        // StartPack goes to "StartPackNew", the same key getdata reads.
        PlayerPrefs.SetInt("StartPackNew", StartPack);
        PlayerPrefs.SetInt("SumStar", SumStar);
        // The trailing space in "TimeSale " must be kept to match getdata.
        PlayerPrefs.SetInt("TimeSale ", TimeSale);
        PlayerPrefs.SetInt("timesKillboss", timesKillboss);
        PlayerPrefs.SetInt("timesPassWaveCampaign", timesPassWaveCampaign);
        PlayerPrefs.SetInt("timesPlayEndless", timesPlayEndless);
        PlayerPrefs.SetInt("timesPlayPVP", timesPlayPVP);
        PlayerPrefs.SetInt("timesRollLuckySpin", timesRollLuckySpin);
        PlayerPrefs.SetInt("timesUpgradeSpaceship", timesUpgradeSpaceship);
        PlayerPrefs.SetInt("timesVictoryCampaign", timesVictoryCampaign);
        PlayerPrefs.SetInt("TotalCrystal", TotalCrystal);
        PlayerPrefs.SetInt("UnityGraphicsQuality", UnityGraphicsQuality);
        PlayerPrefs.SetInt("WinMulti", WinMulti);
        PlayerPrefs.SetInt("x2Crystal", x2Crystal);
        PlayerPrefs.SetInt("x2Gold", x2Gold);
        PlayerPrefs.SetInt("x2Inapp1", x2Inapp1);
        PlayerPrefs.SetInt("x2Inapp2", x2Inapp2);
        PlayerPrefs.SetInt("x2Inapp3", x2Inapp3);
        PlayerPrefs.SetInt("x2Inapp4", x2Inapp4);
        PlayerPrefs.SetInt("x2Inapp5", x2Inapp5);
        PlayerPrefs.SetInt("x2Inapp6", x2Inapp6);
        PlayerPrefs.SetInt("Year", Year);
        // Key capitalisation here, "CheckEvent", matches getdata; both must change together.
        PlayerPrefs.SetInt("CheckEvent", checkEvent);
        PlayerPrefs.SetInt("LevelEventC", levelEventC);
        PlayerPrefs.SetInt("Ccoin", ccoin);
        PlayerPrefs.SetInt("Language", language);
        PlayerPrefs.SetInt("GoldInvite3", goldInvite3);
        PlayerPrefs.SetInt("GoldInvite4", goldInvite4);
        PlayerPrefs.SetInt("PointVip", pointVip);
        PlayerPrefs.SetInt("Vip", vip);
        PlayerPrefs.SetInt("CollectVip", collectVip);
        PlayerPrefs.SetInt("SkinActive1", skinActive1);
        PlayerPrefs.SetInt("SkinActive2", skinActive2);
        PlayerPrefs.SetInt("SkinActive3", skinActive3);
        PlayerPrefs.SetInt("SkinActive4", skinActive4);
        PlayerPrefs.SetInt("SkinActive7", skinActive7);
        PlayerPrefs.SetInt("CardSnowBullet", cardSnowBullet);
        PlayerPrefs.SetInt("CardSnowEnemy", cardSnowEnemy);
        // Written under "CardSheildTime", the same literal getdata reads for cardShieldTime.
        PlayerPrefs.SetInt("CardSheildTime", cardShieldTime);
        PlayerPrefs.SetInt("CardBombDamage", cardBombDamage);
        // SecWeekyQuest is the last write. Nothing after it commits or flushes the PlayerPrefs
        // entries.
        PlayerPrefs.SetInt("SecWeekyQuest", SecWeekyQuest);
    }

    /// <summary>
    /// Returns the current in-memory values as JSON and does not touch PlayerPrefs, so the result
    /// reflects storage only if getdata ran first and nothing changed since. Field names in the
    /// output are property names, not PlayerPrefs keys: SaveGame appears as "SaveGame" even though
    /// it is stored under "SaveGameNew", and HighWave appears too. With Newtonsoft's default
    /// settings, a null string is written as null, for example "NameUser":null on an instance where
    /// getdata never ran.
    /// </summary>
    public string GetJson()
    {
        // JsonConvert.SerializeObject with no settings emits the public readable properties of
        // this object; methods such as getdata are not part of the output.
        return JsonConvert.SerializeObject(this);
    }
}
