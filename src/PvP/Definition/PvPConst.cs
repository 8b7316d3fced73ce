/*
 * Holds the shared PvP constants, the match settings record and a per-player record that is sent
 * as a Photon Hashtable under short string keys. CreateData writes every player field under its
 * key constant, and Parse reads them back. Parse reads the older keys without checking that they
 * exist, but it checks each later key first, so data that lacks those keys still parses. The key
 * constants are therefore the wire format, and both methods must be changed together when a field
 * is added or renamed.
 */
using ExitGames.Client.Photon;

public class PvPConst
{
    public const int SUPER_LEAGUE_ROOM_CODE = 10000;
    public const int COUNT_DOWN_ON_DEATH = 45;

    public const int OPPONENT_WAIT_LOADING_TIME_OUT = 15;
    public const int OPPONENT_WAIT_REPLAY_TIME_OUT = 30;
    public const int DELAY_BEFORE_START_LOADING_GAME = 3;
    public const int TOTAL_MATCH_TIME_IN_MINUTES = 5;
    public const int ABOVE_WAVE_TO_WIN = 6;

    public const string KEY_ROOM_FILTER = "a";
    public const string KEY_ROOM_PASSWORD = "b";
    public const string KEY_EVENT_CODE = "c";
    public const string KEY_LOAD_COMPLETED = "d";
    public const string KEY_PLAYER_DEATH = "f";
    public const string KEY_PLAYER_DATA = "g";
    public const string KEY_DEATH_PLAYER_DATA = "h";
    public const string KEY_HIGHEST_DEATH_PLAYER_DATA = "i";
    public const string KEY_REPLAY_REQUEST = "j";
    public const string KEY_ROOM_PLAYING = "k";
    public const string KEY_START_COUNTDOWN = "l";
    public const string KEY_STOP_COUNTDOWN = "m";
    public const string KEY_WIN_PLAYER_DATA = "n";

    /// <summary>
    /// Every key from here down goes into the one hashtable that CreateData builds, so each value
    /// must stay distinct or Hashtable.Add will throw on the duplicate.
    /// </summary>
    public const string USER_ID_KEY = "o";
    public const string VIP_KEY = "p";
    public const string DEFEATED_KEY = "q";
    public const string MATCH_TIME_KEY = "r";
    public const string WIN_REASON_KEY = "s";
    public const string NAME_KEY = "t";
    public const string PVP_POIN_KEY = "u";
    public const string CP_KEY = "v";
    public const string WIN_PERCENTAGE_KEY = "w";
    public const string OWNER_SHIP_KEY = "x";
    public const string SHIP_SKILL_KEY = "y";
    public const string COUNTRY_CODE_KEY = "z";
    public const string WAVE_KEY = "aa";
    public const string WAVE_TIME_KEY = "ab";
    public const string LIFE_KEY = "ac";
    public const string ID_KEY = "ad";
    public const string KEY_CHAT_CODE = "ae";
    public const string KEY_CHAT_AFTER_MATCH = "af";
    public const string KEY_REPLAY_AFTER_MATCH = "ag";
    public const string KEY_CHAT_SENDER_ID = "ah";
    public const string KEY_ARENA_WIN = "ai";
    public const string KEY_ARENA_REMAIN_HEART = "ak";

    public static string version = "1.21";
    public static int intVersion = 21;

}

/// <summary>
/// Plain bag of match settings handed to the game flow; it does no validation of its own.
/// </summary>
public class PvPGameConfig
{
    public int bet;
    public BetType betType;
    public int[] roomFilters;
    public int roomFilterIndex;
    public string password;
    public int maxPlayer;
}

/// <summary>
/// Field-for-field mirror of the keys below; isLocalPlayer has no key, so it is never sent and
/// every parsed instance has it false.
/// </summary>
public class PvPPlayerData
{
    public bool isLocalPlayer;
    public string userId;
    public bool isDefeat;
    public float matchTime;
    public WinReason winReason;
    public string name;
    public int pvpPoint;
    public int cp;
    public int winPercent;
    public int ownedShip;
    public int shipSkill;
    public string countryCode;
    public string id;
    public int wave;
    public int life;
    public int waveTime;
    public int vip;
    public int chatCode;
    public bool chatAfterMacth;
    public bool replayAfterMath;
    public string chatSenderID;
    public int arenaWin;
    public int arenaRemainHeart;

    /// <summary>
    /// Required fields are cast straight out of the table, and an unboxing cast does not convert,
    /// so a boxed long or double under an int or float key makes Parse throw rather than coerce.
    /// </summary>
    public static PvPPlayerData Parse(Hashtable hashtable)
    {
        var playerData = new PvPPlayerData();
        playerData.userId = (string)hashtable[PvPConst.USER_ID_KEY];
        playerData.isDefeat = (bool)hashtable[PvPConst.DEFEATED_KEY];
        playerData.matchTime = (float)hashtable[PvPConst.MATCH_TIME_KEY];
        // Unboxing to an enum accepts either a boxed WinReason or a boxed value of its underlying
        // type, which is why CreateData can store the enum as is.
        playerData.winReason = (WinReason)hashtable[PvPConst.WIN_REASON_KEY];
        playerData.name = (string)hashtable[PvPConst.NAME_KEY];
        playerData.pvpPoint = (int)hashtable[PvPConst.PVP_POIN_KEY];
        playerData.cp = (int)hashtable[PvPConst.CP_KEY];
        playerData.winPercent = (int)hashtable[PvPConst.WIN_PERCENTAGE_KEY];
        playerData.ownedShip = (int)hashtable[PvPConst.OWNER_SHIP_KEY];
        playerData.shipSkill = (int)hashtable[PvPConst.SHIP_SKILL_KEY];
        playerData.countryCode = (string)hashtable[PvPConst.COUNTRY_CODE_KEY];
        playerData.wave = (int)hashtable[PvPConst.WAVE_KEY];
        playerData.waveTime  = (int)hashtable[PvPConst.WAVE_TIME_KEY];
        playerData.life = (int)hashtable[PvPConst.LIFE_KEY];

        // id and vip default explicitly when their key is absent, so id becomes an empty string
        // rather than null.
        if (hashtable.ContainsKey(PvPConst.ID_KEY))
        {
            playerData.id = (string)hashtable[PvPConst.ID_KEY];
        }
        else
        {
            playerData.id = string.Empty;
        }

        if (hashtable.ContainsKey(PvPConst.VIP_KEY))
        {
            playerData.vip = (int)hashtable[PvPConst.VIP_KEY];
        }
        else
        {
            playerData.vip = 0;
        }

        // These optional keys have no else branch, so a missing entry leaves the field at its type
        // default: 0, false, or null for chatSenderID.
        if (hashtable.ContainsKey(PvPConst.KEY_CHAT_CODE))
        {
            playerData.chatCode = (int)hashtable[PvPConst.KEY_CHAT_CODE];
        }

        if (hashtable.ContainsKey(PvPConst.KEY_REPLAY_AFTER_MATCH))
        {
            playerData.replayAfterMath = (bool)hashtable[PvPConst.KEY_REPLAY_AFTER_MATCH];
        }

        if (hashtable.ContainsKey(PvPConst.KEY_CHAT_AFTER_MATCH))
        {
            playerData.chatAfterMacth = (bool)hashtable[PvPConst.KEY_CHAT_AFTER_MATCH];
        }

        if (hashtable.ContainsKey(PvPConst.KEY_CHAT_SENDER_ID))
        {
            playerData.chatSenderID = (string)hashtable[PvPConst.KEY_CHAT_SENDER_ID];
        }

        if (hashtable.ContainsKey(PvPConst.KEY_ARENA_WIN))
        {
            playerData.arenaWin = (int)hashtable[PvPConst.KEY_ARENA_WIN];
        }

        if (hashtable.ContainsKey(PvPConst.KEY_ARENA_REMAIN_HEART))
        {
            playerData.arenaRemainHeart = (int)hashtable[PvPConst.KEY_ARENA_REMAIN_HEART];
        }

        return playerData;
    }

    /// <summary>
    /// Writes every key, including the optional ones, so a table built here takes every ContainsKey
    /// branch in Parse; a null string field is stored as a null value.
    /// </summary>
    public static Hashtable CreateData(PvPPlayerData playerData)
    {
        var hashtable = new Hashtable();
        hashtable.Add(PvPConst.USER_ID_KEY, playerData.userId);
        hashtable.Add(PvPConst.DEFEATED_KEY, playerData.isDefeat);
        hashtable.Add(PvPConst.MATCH_TIME_KEY, playerData.matchTime);
        hashtable.Add(PvPConst.WIN_REASON_KEY, playerData.winReason);
        hashtable.Add(PvPConst.NAME_KEY, playerData.name);
        hashtable.Add(PvPConst.PVP_POIN_KEY, playerData.pvpPoint);
        hashtable.Add(PvPConst.CP_KEY, playerData.cp);
        hashtable.Add(PvPConst.WIN_PERCENTAGE_KEY, playerData.winPercent);
        hashtable.Add(PvPConst.OWNER_SHIP_KEY, playerData.ownedShip);
        hashtable.Add(PvPConst.SHIP_SKILL_KEY, playerData.shipSkill);
        hashtable.Add(PvPConst.COUNTRY_CODE_KEY, playerData.countryCode);
        hashtable.Add(PvPConst.WAVE_KEY, playerData.wave);
        hashtable.Add(PvPConst.WAVE_TIME_KEY, playerData.waveTime);
        hashtable.Add(PvPConst.LIFE_KEY, playerData.life);
        hashtable.Add(PvPConst.VIP_KEY, playerData.vip);
        hashtable.Add(PvPConst.ID_KEY, playerData.id);
        hashtable.Add(PvPConst.KEY_CHAT_CODE, playerData.chatCode);
        hashtable.Add(PvPConst.KEY_REPLAY_AFTER_MATCH, playerData.replayAfterMath);
        hashtable.Add(PvPConst.KEY_CHAT_AFTER_MATCH, playerData.chatAfterMacth);
        hashtable.Add(PvPConst.KEY_CHAT_SENDER_ID, playerData.chatSenderID);
        hashtable.Add(PvPConst.KEY_ARENA_WIN, playerData.arenaWin);
        hashtable.Add(PvPConst.KEY_ARENA_REMAIN_HEART, playerData.arenaRemainHeart); 
        return hashtable;
    }
}
