/*
 * Keeps session-wide values in static fields, so they survive scene loads and are shared by every
 * instance of the component; only the two sprite arrays and the two lookup methods belong to an
 * instance. The static fields start at the defaults written here and change only when other code
 * assigns them. Url is filled once, by reflection, when the type is first used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraroTo.Data;
using Clan;
using UnityEngine;

// The game's shared state: the session's user, server answers kept between scenes, and the names of sounds and
// pref keys. Not the save snapshot `gamstate`.
public class GAMESTATE : MonoBehaviour
{
    /// <summary>
    /// Only the string values reach the sound and music lookups, so renaming a constant is
    /// harmless, while editing its value changes the name asked for.
    /// </summary>
    public const string SOUND_CLICK = "Click";
    public const string SOUND_CLICK_GETCOINDAILY = "GetCoinDaily";
    public const string SOUND_DAILY_START = "DailyStart";
    public const string SOUND_DAILY_SUCCESS = "DailySuccess";
    public const string SOUND_DAILYTASK_START = "DailyTaskStart";
    public const string SOUND_DAILYTASK_SUCCESS = "DailyTaskSuccess";
    public const string SOUND_SPIN = "Spin";
    public const string SOUND_COIN = "Coin";
    public const string SOUND_BOMB = "Bomb";
    public const string SOUND_ENEMY_DIE = "EnemyDie";
    public const string SOUND_EXPLOSE1 = "Explose1";
    public const string SOUND_STONE_EXPLOSE = "StoneExplose";
    public const string SOUND_TELEPORT = "Teleport";
    public const string SOUND_TRANSFORM10 = "Transform10";
    public const string SOUND_BULLET10 = "Bullet10";
    public const string SOUND_BROKEN_GUN = "BrokenGun";
    public const string MUSIC_MENU1 = "Menu1";
    public const string MUSIC_MENU2 = "Menu2";
    public const string MUSIC_GAMEPLAY1 = "Gameplay1";
    public const string MUSIC_GAMEPLAY2 = "Gameplay2";
    public const string MUSIC_GAMEPLAY3 = "Gameplay3";
    public const string MUSIC_GAMEPLAY4 = "Gameplay4";
    public const string MUSIC_VICTORY2 = "Victory2";
    public const string MUSIC_DEFEAT = "Defeat";
    public const string MUSIC_CLAN = "Clan";
    public const string MUSIC_BOSS_WORLD = "BossWorld";
    public const string MUSIC_ARENA = "Arena";

    /// <summary>
    /// For the constants used as PlayerPrefs keys, changing a value leaves anything stored under
    /// the old key unread rather than moved.
    /// </summary>
    public const string PREF_CLAIM_ITEM_QUEST = "ClaimItemQuest";
    public const string PREF_ITEM_QUEST_PROGRESS = "ItemQuestProgress";
    public const string PREF_ITEM_QUEST_ID = "ItemQuestId";
    public const string PREF_CLAIM_DAILY_QUEST = "ClaimDailyQuest";
    public const string CLAIM_CHEST_BOSS = "ClaimChestBoss";
    public const string NORMAL_CHEST = "NormalChest";
    public const string EPIC_CHEST = "EpicChest";
    public const string PIECE = "Piece";
    public const string TICKET = "TicketMiniship";
    public const string STATE_GUN10_ENDLESS = "StateGun10Endless";
    public const string FIRST_PLAY_PVP = "FirstPlayPvP";
    public const string FIRST_PLAY_CLAN = "FirstPlayClan";
    public const string FIRST_PLAY_BOSSWORLD = "FirstPlayBossWorld";
    public const string FIRST_PLAY_EVENT = "FirstPlayEvent";
    public const string FIRST_PLAY_TOURNAMENT = "FirstPlayTournament";
    public static string videoClan = "https://youtu.be/GVpo8WmA73U";

    // The session's user.
    public static string user_id = "";
    /// <summary>
    /// These start as empty strings, and avatar as null, until sign-in code assigns them.
    /// </summary>
    public static string name = "";
    public static string user_email = "";
    public static Texture2D avatar;
    // The player's own profile, from the server once signed in.
    public static User Us = new User { n = "", k = "" };
    public static List<string> ListIdFriend = new List<string>();
    public static List<User> friend = new List<User>();

    // Leaderboards.
    public static List<User> USall = new List<User>();
    public static List<User> UScontry = new List<User>();
    public static string rankGlobal = "--";
    public static string rankCountry = "--";
    public static List<UserEndless> ENDLESS = new List<UserEndless>();

    // Event.
    public static string nameEvent = "";
    public static bool GetEvent;
    public static EventInfo eventInfo;
    public static List<EventGame> EV = new List<EventGame>();
    /// <summary>
    /// FirebaseManager.CheckGiveGift reads this: a rank from 1 to 20 with no Claimed record sets
    /// CheckClamGive to 1.
    /// </summary>
    public static int rank;
    public static int CheckClamGive;
    public static AwardEvent awardevent;

    // Gift code, messages, sales, rent.
    public static Award award;
    public static Message Mes;
    public static int IsMessage;
    public static int IsGift;
    public static bool isBestSale;
    public static DataBestSale dataBestSale = new DataBestSale();
    public static DateTime timeStartBestSaleInDevice;
    public static int hasLiveOps;
    public static int _has_rentpack;
    public static bool isPushNotification;
    public static bool isPauseAds;

    // Clan.
    public static bool isClan = true;
    public static ClanInfo clanInfo;
    public static MemberInfo memberInfo;
    public static string idLeader = "";
    public static string nameLeader = "";
    public static string rankClan = "";
    public static int expandCost;
    public static int remainDonateClan;
    public static int avatarVIP;
    public static bool inFirst27Day;
    /// <summary>
    /// Five entries, all zero until assigned.
    /// </summary>
    public static int[] contributeClanPoint = new int[5];

    // World boss.
    public static bool isBossWorld;
    public static bool isBossWorldGoing;
    public static bool isMaxTurnInBossWorld;
    public static WorldBossConfig bossWorld = new WorldBossConfig();
    public static int timeWaitForOneTurn = 15;

    // Play.
    public static bool isPvP;
    public static bool isWaitting;
    public static int lastLoseLevel;
    public static int recordlevelPlay;
    public static bool scrollLevelFirstTime = true;
    /// <summary>
    /// Ten entries, all zero until assigned; percentLuckyShip starts at 1.
    /// </summary>
    public static int[] turnDropSpaceShip = new int[10];
    public static float percentLuckyShip = 1f;
    // The tutorial video of each level.
    public static string[] Url = Enumerable.Range(1, 140)
        .Select(i => typeof(Tutorial).GetField("level_" + i)?.GetValue(new Tutorial()) as string ?? "").ToArray();

    /// <summary>
    /// Both arrays start empty, so GetAvatarClan returns null until sprites are assigned to these
    /// serialized fields.
    /// </summary>
    public Sprite[] avatarClan = new Sprite[0];
    public Sprite[] avatarClanVip = new Sprite[0];

    public Sprite GetAvatarClan(int avatar, int vip)
    {
        // Only vip == 1 picks the VIP set; 0, 2 or any other value uses the ordinary one.
        Sprite[] list = vip == 1 ? avatarClanVip : avatarClan;
        // An index outside the chosen array gives null instead of an exception: with three
        // sprites, avatar 3 or -1 returns null.
        return avatar >= 0 && avatar < list.Length ? list[avatar] : null;
    }

    // The friends whose campaign level is this one.
    public List<User> GetFriendByLevel(int level)
    {
        // Matches each friend's c against level and keeps the friend list's order; with no match
        // the method returns null, not an empty list, so callers must check for null.
        List<User> atLevel = friend.Where(f => f.c == level).ToList();
        return atLevel.Count > 0 ? atLevel : null;
    }
}
