/*
 * Keeps PvP leaderboards in Firebase Realtime Database, with one global table and one table per
 * badge tier under a shared root node, and caches each table's sorted entries and lowest score in
 * memory. ReadPvPLeaderboard fetches a table or serves the cache, sorts it by points with the
 * highest first, and hands it to the caller. It then calls AddOrUpdatePvPLeaderBoard to write the
 * caller's own entry. That write runs as a Firebase transaction that trims oversized tables,
 * refreshes an existing entry, or evicts the lowest scorer when the table is full. Entries are
 * stored as string-keyed dictionaries built by ToDictionaryPvPRankUser and read back by
 * ParseRankUser, while PvPBadgeInfo turns levels and stored names into badge tiers.
 */
using System.Collections.Generic;
using Firebase.Database;
using Firebase.Extensions;
using UnityEngine;

/// <summary>
/// Receives a leaderboard sorted highest first, plus a score whose meaning depends on the caller:
/// after a read it is the last entry's points, and after a write it is the lowest score seen in a
/// full table, or 0.
/// </summary>
public delegate void OnReceivedLeaderBoardUserEvent(PvPRankUser[] topTopScoreUsers, int minScoreLeaderboard);
/// <summary>
/// Receives one parsed entry, or null when the entry is missing or the read fails.
/// </summary>
public delegate void OnReceivedUserInfoEvent(PvPRankUser userInfo);

public class FiBPvPLeaderBoard : TSingleton<FiBPvPLeaderBoard>
{
    /// <summary>
    /// SortAndCutTopUser applies this cap to every table it trims, badge tables included, not only
    /// the global one.
    /// </summary>
    public const int MAX_GLOBAL_PVP_TOP_USER = 50;
    /// <summary>
    /// Entry count at which AddOrUpdatePvPLeaderBoard treats a table as full, so a new user can
    /// only get in by evicting the lowest scorer.
    /// </summary>
    public const int MAX_TOUR_TOP_BADGE_USER = 50;
    public const int SEND_DURATION_IN_DAY = 1;  //Only Allow Update Updated bestpvppoint after 1 day
    /// <summary>
    /// Root node; every table path built by GetPreference is a child of it.
    /// </summary>
    public const string NODE_PVP_LEADERBOARD = "PvPLeaderboard_V8";

    #region Node
    public const string NODE_PVP_GLOBAL_LEADERBOARD = "PvPGlobalLeaderboard";
    /// <summary>
    /// Holds the same string as NODE_PVP_GLOBAL_LEADERBOARD, so both constants name one node.
    /// </summary>
    public const string NODE_PVP_GLOBAL_LEADERBOARD_SORTED = "PvPGlobalLeaderboard";

    //Key
    private const string KEY_PVP_POINT = "pvpPoint";
    /// <summary>
    /// Field names of each stored entry; KEY_ID also serves as the PlayerPrefs key for the device's
    /// own id in GetOrRandomUserId.
    /// </summary>
    private const string KEY_ID = "id";
    private const string KEY_USERID = "userId";
    private const string KEY_NICKNAME = "nickname";
    private const string KEY_BADGE = "badge";
    private const string KEY_STARS = "stars";
    private const string KEY_RANK = "rank";

    public const string NODE_PVP_GOLD_LEADERBOARD = "PvPGoldLeaderboard";
    public const string NODE_PVP_SILVER_LEADERBOARD = "PvPSilverLeaderboard";
    public const string NODE_PVP_COPPER_LEADERBOARD = "PvPCopperLeaderboard";
    public const string NODE_PVP_PLATIUM_LEADERBOARD = "PvPPlatiumLeaderboard";
    public const string NODE_PVP_DIAMOND_LEADERBOARD = "PvPDiamondLeaderboard";
    #endregion

    #region LeaderBoard
    /// <summary>
    /// Per-table caches of the last fetched list, sorted highest first and written only by
    /// SaveLocalLeaderboardUsers.
    /// </summary>
    private PvPRankUser[] mPvPGlobalRankUsers;
    private PvPRankUser[] mPvPGoldRankUsers;
    private PvPRankUser[] mPvPSilverRankUsers;
    private PvPRankUser[] mPvPCopperRankUsers;
    private PvPRankUser[] mPvPPlatiumRankUsers;
    private PvPRankUser[] mPvPDiamondRankUsers;
    #endregion LeaderBoard

    #region MinTopScore
    /// <summary>
    /// Lowest points per table as last recorded by SaveLocalLeaderboardMinScore; they start at 0,
    /// so before any read every score passes the entry check in AddOrUpdatePvPLeaderBoard.
    /// </summary>
    private int minGlobalTopPvpPoint;
    private int minGoldTopPvpPoint;
    private int minSilverTopPvpPoint;
    private int minCopperTopPvpPoint;
    private int minPlatiumTopPvpPoint;
    private int minDiamondTopPvpPoint;
    #endregion MinTopScore

    #region UpdateGlobalLeaderboard
    private float minDayUntilNextPrompInMilisecond;
    #endregion UpdateGlobalLeaderboard

    #region Monobehavior
    /// <summary>
    /// Starts every cache as an empty array rather than null, so ReadPvPLeaderboard's Length check
    /// goes to a server read on first use.
    /// </summary>
    void Awake()
    {
        this.gameObject.name = "[FiBPvPLeaderBoard]";
        mPvPGlobalRankUsers = new PvPRankUser[0];
        mPvPGoldRankUsers = new PvPRankUser[0];
        mPvPSilverRankUsers = new PvPRankUser[0];
        mPvPCopperRankUsers = new PvPRankUser[0];
        mPvPPlatiumRankUsers = new PvPRankUser[0];
        mPvPDiamondRankUsers = new PvPRankUser[0];
    }

    public void Init()
    {
    }
    #endregion Monobehavior

    #region Cloud Data

    /// <summary>
    /// Orders players by pvpPoint, highest first, without a comparer. It sorts a copy of the points
    /// ascending, walks that copy from the end, and for each value moves the first remaining player
    /// with that score into the result, so ties keep their input order. Example: points 30, 10, 30
    /// sort to 10, 30, 30; the walk takes the first 30, then the second 30, then 10.
    /// </summary>
    PvPRankUser[] SortTopUser(PvPRankUser[] players)
    {
        List<PvPRankUser> threeBestNumbers = Util.ArrayToList(players);

        //Sorting  
        int[] pvpPoints = new int[threeBestNumbers.Count];
        for (int i = 0; i < threeBestNumbers.Count; i++)
        {
            pvpPoints[i] = threeBestNumbers[i].pvpPoint;
        }
        System.Array.Sort(pvpPoints);

        //Sort Desc
        List<PvPRankUser> result = new List<PvPRankUser>();
        for (int i = 0; i < pvpPoints.Length; i++)
        {
            for (int j = 0; j < threeBestNumbers.Count; j++)
            {
                // Indexing from the end of the ascending array means i = 0 reads the highest
                // score.
                if (pvpPoints[(pvpPoints.Length - i - 1)] == threeBestNumbers[j].pvpPoint)
                {
                    result.Add(threeBestNumbers[j]);
                    // Removing the matched player stops a later equal score from picking the same
                    // player twice.
                    threeBestNumbers.RemoveAt(j);
                    break;
                }
            }
        }
        return Util.ListToArrays(result);
    }

    /// <summary>
    /// Rewrites the dictionary in place with at most MAX_GLOBAL_PVP_TOP_USER best entries. The list
    /// is parsed and sorted before Clear runs, because Clear empties the source. Survivors are
    /// re-keyed by their own id field.
    /// </summary>
    void SortAndCutTopUser(ref Dictionary<string, object> userList)
    {
        PvPRankUser[] users = SortTopUser(ParsePvPRankUserList(userList));
        userList.Clear();
        for (int i = 0; i < users.Length; i++)
        {
            if (i < MAX_GLOBAL_PVP_TOP_USER)
            {
                userList.Add(users[i].id, ToDictionaryPvPRankUser(users[i]));
            }
        }
    }

    /// <summary>
    /// The badge is stored as the enum name, which ParseRankUser reads back through
    /// PvPBadgeInfo.ToPvPBadgeEnum(string).
    /// </summary>
    Dictionary<string, object> ToDictionaryPvPRankUser(PvPRankUser user)
    {
        return new Dictionary<string, object>
        {
            { KEY_ID, user.id},
            { KEY_NICKNAME, user.nickname},
            { KEY_USERID, user.userId},
            { KEY_BADGE, user.badge.ToString()},
            { KEY_STARS, user.stars},
            { KEY_PVP_POINT, user.pvpPoint},
            { KEY_RANK, user.rank}
        };
    }

    /// <summary>
    /// Builds one entry per child value in enumeration order; the dictionary keys are ignored and
    /// the result is unsorted.
    /// </summary>
    PvPRankUser[] ParsePvPRankUserList(Dictionary<string, object> userList)
    {
        PvPRankUser[] topUsers = new PvPRankUser[userList.Count];
        int idx = 0;
        foreach (KeyValuePair<string, object> kvp in userList)
        {
            topUsers[idx] = new PvPRankUser();
            Dictionary<string, object> bestStrategy = kvp.Value as Dictionary<string, object>;
            topUsers[idx] = ParseRankUser(bestStrategy);
            idx++;
        }
        return topUsers;
    }

    /// <summary>
    /// Inverse of ToDictionaryPvPRankUser; each field is read by key through the Util helpers.
    /// </summary>
    PvPRankUser ParseRankUser(Dictionary<string, object> userDict)
    {
        return new PvPRankUser
        {
            id = Util.TryGetDictString(userDict, KEY_ID),
            nickname = Util.TryGetDictString(userDict, KEY_NICKNAME),
            userId = Util.TryGetDictString(userDict, KEY_USERID),
            pvpPoint = Util.TryGetDictInt(userDict, KEY_PVP_POINT),
            stars = Util.TryGetDictInt(userDict, KEY_STARS),
            rank = Util.TryGetDictInt(userDict, KEY_RANK),
            badge = PvPBadgeInfo.ToPvPBadgeEnum(Util.TryGetDictString(userDict, KEY_BADGE))
        };
    }

    /// <summary>
    /// A global request ignores the badge, and a badge outside the five tiers, such as None, reads
    /// the Bronze cache.
    /// </summary>
    PvPRankUser[] GetLeaderboardRankUser(bool globalTable, PvPBadge badge)
    {
        if (globalTable)
        {
            return mPvPGlobalRankUsers;
        }
        switch (badge)
        {
            case PvPBadge.Gold:
                return mPvPGoldRankUsers;
            case PvPBadge.Bronze:
                return mPvPCopperRankUsers;
            case PvPBadge.Diamond:
                return mPvPDiamondRankUsers;
            case PvPBadge.Platinum:
                return mPvPPlatiumRankUsers;
            case PvPBadge.Silver:
                return mPvPSilverRankUsers;
        }
        return mPvPCopperRankUsers;
    }

    /// <summary>
    /// Mirror of GetLeaderboardRankUser for writes, except that a badge outside the five tiers
    /// stores nothing.
    /// </summary>
    void SaveLocalLeaderboardUsers(bool globalTable, PvPBadge badge, PvPRankUser[] userLists)
    {
        if (globalTable)
        {
            mPvPGlobalRankUsers = userLists;
            return;
        }
        switch (badge)
        {
            case PvPBadge.Gold:
                mPvPGoldRankUsers = userLists;
                break;
            case PvPBadge.Bronze:
                mPvPCopperRankUsers = userLists;
                break;

            case PvPBadge.Diamond:
                mPvPDiamondRankUsers = userLists;
                break;
            case PvPBadge.Platinum:
                mPvPPlatiumRankUsers = userLists;
                break;
            case PvPBadge.Silver:
                mPvPSilverRankUsers = userLists;
                break;
        }
    }

    /// <summary>
    /// Delivers a table sorted highest first. When reloadFromServer is false and the cache is
    /// non-empty, the cache and its last, lowest score return at once with no network use.
    /// Otherwise the table is read from the server and the continuation runs through
    /// ContinueWithOnMainThread, so the callback may touch Unity objects.
    /// </summary>
    public void ReadPvPLeaderboard(PvPRankUser pvpRankUser, bool globalTable, bool reloadFromServer = true, OnReceivedLeaderBoardUserEvent callback = null)
    {
        PvPRankUser[] listLeaderUsers = GetLeaderboardRankUser(globalTable, pvpRankUser.badge);
        if (!reloadFromServer && listLeaderUsers != null && listLeaderUsers.Length > 0)
        {
            if (callback != null)
            {
                callback(listLeaderUsers, listLeaderUsers[listLeaderUsers.Length - 1].pvpPoint);
            }
            return;
        }
        var leaderboardPath = GetPreference(pvpRankUser.badge, globalTable);

        leaderboardPath.GetValueAsync().ContinueWithOnMainThread(task =>
        {
            // IsFaulted must be tested first, because IsCompleted is also true for a faulted task.
            if (task.IsFaulted)
            {
            }
            else if (task.IsCompleted)
            {
                Dictionary<string, object> userList = task.Result.Value as Dictionary<string, object>;
                if (userList != null)
                {
                    //Parse JSON to PvPRankUser[]
                    if (callback != null)
                    {
                        PvPRankUser[] users = ParsePvPRankUserList(userList);
                        listLeaderUsers = SortTopUser(users);
                        // The last element of the descending list is the lowest score, which is
                        // passed as the table's threshold.
                        callback(listLeaderUsers, listLeaderUsers[listLeaderUsers.Length - 1].pvpPoint);
                        SaveLocalLeaderboardUsers(globalTable, pvpRankUser.badge, listLeaderUsers);
                        // Storing this minimum before AddOrUpdatePvPLeaderBoard runs means the
                        // write below compares the user against the lowest score just read.
                        SaveLocalLeaderboardMinScore(globalTable, pvpRankUser.badge, listLeaderUsers[listLeaderUsers.Length - 1].pvpPoint);

                        // The user's own entry is pushed only after the caller has the list, and
                        // the outcome of that write is not reported to this callback.
                        AddOrUpdatePvPLeaderBoard(pvpRankUser, globalTable);
                        return;
                    }
                }
                else
                {
                    // An empty node means the table does not exist yet, so the write creates it
                    // with this user as its only entry.
                    AddOrUpdatePvPLeaderBoard(pvpRankUser, globalTable);
                }
            }
            else if (task.Exception != null)
            {
            }
            // On failure or an empty node, the caller gets the cache read at the start, possibly
            // empty, with a threshold of 0.
            if (callback != null)
            {
                callback(listLeaderUsers, 0);
            }
        });
    }

    /// <summary>
    /// Maps a table to its node under NODE_PVP_LEADERBOARD. Bronze uses the copper node, and a
    /// badge outside the five tiers leaves the result null.
    /// </summary>
    DatabaseReference GetPreference(PvPBadge badge, bool globalTable)
    {
        DatabaseReference leaderboardPath = null;
        if (globalTable)
        {
            leaderboardPath = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_GLOBAL_LEADERBOARD);
        }
        else
        {
            switch (badge)
            {
                case PvPBadge.Bronze:
                    leaderboardPath = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_COPPER_LEADERBOARD);
                    break;
                case PvPBadge.Diamond:
                    leaderboardPath = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_DIAMOND_LEADERBOARD);
                    break;
                case PvPBadge.Gold:
                    leaderboardPath = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_GOLD_LEADERBOARD);
                    break;
                case PvPBadge.Platinum:
                    leaderboardPath = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_PLATIUM_LEADERBOARD);
                    break;
                case PvPBadge.Silver:
                    leaderboardPath = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_SILVER_LEADERBOARD);
                    break;
            }
        }
        return leaderboardPath;
    }

    /// <summary>
    /// Builds the same references as GetPreference, with no ordering or limit applied to them.
    /// </summary>
    DatabaseReference GetSortedPreference(PvPBadge badge, bool globalTable)
    {
        DatabaseReference leaderboardPath = null;
        if (globalTable)
        {
            leaderboardPath = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_GLOBAL_LEADERBOARD);
        }
        else
        {
            switch (badge)
            {
                case PvPBadge.Bronze:
                    leaderboardPath = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_COPPER_LEADERBOARD);
                    break;
                case PvPBadge.Diamond:
                    leaderboardPath = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_DIAMOND_LEADERBOARD);
                    break;
                case PvPBadge.Gold:
                    leaderboardPath = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_GOLD_LEADERBOARD);
                    break;
                case PvPBadge.Platinum:
                    leaderboardPath = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_PLATIUM_LEADERBOARD);
                    break;
                case PvPBadge.Silver:
                    leaderboardPath = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_PVP_LEADERBOARD).Child(NODE_PVP_SILVER_LEADERBOARD);
                    break;
            }
        }
        return leaderboardPath;
    }

    /// <summary>
    /// Copies the stored minimum for the table into the ref argument; for a badge outside the five
    /// tiers the caller's value is left unchanged.
    /// </summary>
    void GetMinTopPvPPoint(bool globalTable, PvPBadge badge, ref int currentMinTopPvpPoint)
    {
        if (globalTable)
        {
            currentMinTopPvpPoint = minGlobalTopPvpPoint;
            return;
        }
        switch (badge)
        {
            case PvPBadge.Bronze:
                currentMinTopPvpPoint = minCopperTopPvpPoint;
                break;
            case PvPBadge.Diamond:
                currentMinTopPvpPoint = minDiamondTopPvpPoint;
                break;
            case PvPBadge.Gold:
                currentMinTopPvpPoint = minGoldTopPvpPoint;
                break;
            case PvPBadge.Platinum:
                currentMinTopPvpPoint = minPlatiumTopPvpPoint;
                break;
            case PvPBadge.Silver:
                currentMinTopPvpPoint = minSilverTopPvpPoint;
                break;
        }
    }

    #endregion

    #region Read/Write
    /// <summary>
    /// Returns the device's own id from PlayerPrefs. When none is stored, or the stored value
    /// equals one fixed string, it creates a 10-character random id and saves it. The id persists
    /// across sessions, so every write from this device reuses it.
    /// </summary>
    public static void GetOrRandomUserId(ref string id)
    {
        id = PlayerPrefs.GetString(KEY_ID, string.Empty);
        if (string.IsNullOrEmpty(id) || id.Equals("làlndfoasheose"))
        {
            id = StringUtils.RandomString(10);
            PlayerPrefs.SetString(KEY_ID, id);
        }
    }

    /// <summary>
    /// Returns true for every badge and table, so the gate at the top of AddOrUpdatePvPLeaderBoard
    /// never stops a write.
    /// </summary>
    bool MinDayUtilNextPrompPassed(PvPBadge badge, bool global)
    {
        return true;
    }

    /// <summary>
    /// Builds a PlayerPrefs key per table, for example lastSendGlobal, or lastSendGold for the Gold
    /// badge.
    /// </summary>
    string LeaderBoardPrefKey(PvPBadge badge, bool global)
    {
        return global ? "lastSendGlobal" : "lastSend" + badge.ToString();
    }

    /// <summary>
    /// Reads the one entry stored at the child named by the user's id. It uses plain ContinueWith,
    /// so unlike ReadPvPLeaderboard the callback is not marshalled to the main thread. A missing
    /// entry or a failed read yields null.
    /// </summary>
    public void ReadOwnerInfo(PvPRankUser mPvPBadgeRankUser, bool globalTable, OnReceivedUserInfoEvent callback = null)
    {
        DatabaseReference leaderboardPath = GetPreference(mPvPBadgeRankUser.badge, globalTable);
        leaderboardPath.Child(mPvPBadgeRankUser.id).GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
            }
            else if (task.IsCompleted)
            {
                Dictionary<string, object> userDict = task.Result.Value as Dictionary<string, object>;
                if (userDict != null)
                {
                    PvPRankUser userInfo = ParseRankUser(userDict);
                    if (callback != null)
                    {
                        callback(userInfo);
                    }
                    return;
                }
            }
            else if (task.Exception != null)
            {
            }

            if (callback != null)
            {
                callback(null);
            }
        });
    }

    /// <summary>
    /// Inserts or refreshes the user's entry in one table. It first replaces the user's id with the
    /// device id, so entries are keyed per device whatever id the caller set. It skips the write
    /// when the user's points are below the table's stored minimum. Otherwise it runs a Firebase
    /// transaction, so concurrent writers each work on the latest table.
    /// </summary>
    public void AddOrUpdatePvPLeaderBoard(PvPRankUser mPvPBadgeRankUser, bool globalTable, OnReceivedLeaderBoardUserEvent callback = null)
    {
        if (!MinDayUtilNextPrompPassed(mPvPBadgeRankUser.badge, globalTable))
        {
            return;
        }

        int currentMinTopPvpPoint = 0;
        // Lowest score found during a full-table scan; it stays int.MaxValue when no scan runs,
        // and the continuation then reports 0.
        int tempMinBestPvPPoint = int.MaxValue;

        // Because this is a ref, the caller's object is overwritten and the id it held is lost
        // after this call.
        GetOrRandomUserId(ref mPvPBadgeRankUser.id);
        DatabaseReference leaderboardPath = GetPreference(mPvPBadgeRankUser.badge, globalTable);

        GetMinTopPvPPoint(globalTable, mPvPBadgeRankUser.badge, ref currentMinTopPvpPoint);

        if (mPvPBadgeRankUser.pvpPoint < currentMinTopPvpPoint)   //PvPPoint la khong du de vao TopList
        {
            return;
        }

        leaderboardPath.RunTransaction(mutableData =>
        {
            Dictionary<string, object> users = mutableData.Value as Dictionary<string, object>;
            // With no data at the node, the table starts with this user alone.
            if (users == null)
            {
                users = new Dictionary<string, object>();
                users.Add(mPvPBadgeRankUser.id, ToDictionaryPvPRankUser(mPvPBadgeRankUser));
            }
            else
            {
                // A table that has grown past 60 entries is first cut to the best
                // MAX_GLOBAL_PVP_TOP_USER before the user is placed.
                if (users.Count > 60)
                {
                    SortAndCutTopUser(ref users);
                }

                bool hasExitstingUser = false;
                foreach (KeyValuePair<string, object> kvp in users)
                {
                    Dictionary<string, object> userDict = kvp.Value as Dictionary<string, object>;
                    // Matches on the stored id field, then writes the fresh entry under the key
                    // equal to that id. Returning right after the assignment means enumeration
                    // never resumes over the changed dictionary.
                    if (Util.TryGetDictString(userDict, KEY_ID).Equals(mPvPBadgeRankUser.id))
                    {
                        hasExitstingUser = true;
                        userDict = ToDictionaryPvPRankUser(mPvPBadgeRankUser);
                        users[mPvPBadgeRankUser.id] = userDict;
                        mutableData.Value = users;
                        return TransactionResult.Success(mutableData);
                    }
                }

                // In a full table, a new user gets in only by displacing the lowest scorer.
                // Example with the lowest at 120: a user with 150 replaces that entry, and so does
                // a user with 120, because the abort test is strictly greater. A user with 100
                // aborts the transaction, and nothing is written.
                if (mutableData.ChildrenCount >= MAX_TOUR_TOP_BADGE_USER)
                {
                    if (!hasExitstingUser)
                    {
                        //Find the lowest data and only replace that
                        string lowestUserId = string.Empty;
                        foreach (KeyValuePair<string, object> kvp in users)
                        {
                            Dictionary<string, object> userDict = kvp.Value as Dictionary<string, object>;
                            int pvpPoint = Util.TryGetDictInt(userDict, KEY_PVP_POINT);
                            if (pvpPoint < tempMinBestPvPPoint)
                            {
                                tempMinBestPvPPoint = pvpPoint;
                                // The removal below uses this stored id field as the key, the same
                                // convention the insert uses.
                                lowestUserId = Util.TryGetDictString(userDict, KEY_ID);
                            }
                        }

                        if (tempMinBestPvPPoint > mPvPBadgeRankUser.pvpPoint)
                        {
                            return TransactionResult.Abort();
                        }
                        else
                        {
                            users.Remove(lowestUserId);
                            users.Add(mPvPBadgeRankUser.id, ToDictionaryPvPRankUser(mPvPBadgeRankUser));
                        }
                    }
                }
                else
                {
                    // With room left, the user is added beside the existing entries.
                    users.Add(mPvPBadgeRankUser.id, ToDictionaryPvPRankUser(mPvPBadgeRankUser));
                }
            }
            mutableData.Value = users;
            return TransactionResult.Success(mutableData);
        }).ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
            }
            else if (task.Exception != null)
            {
            }
            else if (task.IsCompleted)
            {
                // On success, task.Result is the committed snapshot, which is re-sorted for the
                // callback. This continuation uses plain ContinueWith, so the callback is not
                // marshalled to the main thread. The value stored as the minimum is
                // tempMinBestPvPPoint, the lowest score seen before any eviction, not the lowest
                // score in the new list.
                Dictionary<string, object> userList = task.Result.Value as Dictionary<string, object>;
                PvPRankUser[] users = SortTopUser(ParsePvPRankUserList(userList));
                // No full-table scan ran, so 0 is stored and reported, which lets any score
                // through the next entry check.
                if (tempMinBestPvPPoint == int.MaxValue)
                {
                    tempMinBestPvPPoint = 0;
                }
                SaveLocalLeaderboardMinScore(globalTable, mPvPBadgeRankUser.badge, tempMinBestPvPPoint);
                if (callback != null)
                {
                    callback(users, tempMinBestPvPPoint);
                }
                return;
            }
            // Failures give the callback an empty list and 0.
            if (callback != null)
            {
                callback(new PvPRankUser[0], 0);
            }
        });
    }

    /// <summary>
    /// Write side of GetMinTopPvPPoint; a badge outside the five tiers records nothing.
    /// </summary>
    void SaveLocalLeaderboardMinScore(bool globalTable, PvPBadge badge, int minLeaderboardPvPPoint)
    {
        if (globalTable)
        {
            minGlobalTopPvpPoint = minLeaderboardPvPPoint;
            return;
        }
        switch (badge)
        {
            case PvPBadge.Bronze:
                minCopperTopPvpPoint = minLeaderboardPvPPoint;
                break;
            case PvPBadge.Diamond:
                minDiamondTopPvpPoint = minLeaderboardPvPPoint;
                break;
            case PvPBadge.Gold:
                minGoldTopPvpPoint = minLeaderboardPvPPoint;
                break;
            case PvPBadge.Platinum:
                minPlatiumTopPvpPoint = minLeaderboardPvPPoint;
                break;
            case PvPBadge.Silver:
                minSilverTopPvpPoint = minLeaderboardPvPPoint;
                break;
        }
    }

    #endregion Read/Write
}

/// <summary>
/// Pairs a badge tier with a star count, keeping the int tier alongside its enum.
/// </summary>
public class PvPBadgeInfo
{
    public PvPBadge badge;
    public int stars;
    int mBadge;
    /// <summary>
    /// The defaults give Bronze with one star.
    /// </summary>
    public PvPBadgeInfo(int badge = 1, int stars = 1)
    {
        this.mBadge = badge;
        this.stars = stars;
        this.badge = ToPvPBadgeEnum(this.mBadge);
    }

    /// <summary>
    /// Splits a 1-based level into a tier of three levels each and a star from 1 to 3. Example:
    /// level 7 gives tier 6/3+1 = 3 (Gold) and star 6%3+1 = 1, and level 15 gives Diamond with 3
    /// stars. Level 16 gives tier 6, which maps to Bronze. Level 0 gives tier 1 but star 0, since
    /// C# division and remainder truncate toward zero.
    /// </summary>
    public static PvPBadgeInfo Parse(int pvpLevel)
    {
        int badge = (pvpLevel - 1) / 3 + 1;
        int star = (pvpLevel - 1) % 3 + 1;
        return new PvPBadgeInfo(badge, star);
    }

    /// <summary>
    /// Tiers 1 to 5 map from Bronze to Diamond; any other number falls back to Bronze.
    /// </summary>
    public static PvPBadge ToPvPBadgeEnum(int badge)
    {
        switch (badge)
        {
            case 1:
                return PvPBadge.Bronze;
            case 2:
                return PvPBadge.Silver;
            case 3:
                return PvPBadge.Gold;
            case 4:
                return PvPBadge.Platinum;
            case 5:
                return PvPBadge.Diamond;
            default:
                return PvPBadge.Bronze;
        }
    }

    /// <summary>
    /// Reads a stored badge name. Copper, and any name not matched, including Bronze as written by
    /// ToDictionaryPvPRankUser, gives Bronze.
    /// </summary>
    public static PvPBadge ToPvPBadgeEnum(string badge)
    {
        switch (badge)
        {
            case "Copper":
                return PvPBadge.Bronze;
            case "Silver":
                return PvPBadge.Silver;
            case "Gold":
                return PvPBadge.Gold;
            case "Platinum":
                return PvPBadge.Platinum;
            case "Diamond":
                return PvPBadge.Diamond;
            default:
                return PvPBadge.Bronze;
        }
    }
}
