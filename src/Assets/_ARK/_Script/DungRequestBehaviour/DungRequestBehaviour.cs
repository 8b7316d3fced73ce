/*
 * Builds the request hub in Awake. It marks its object persistent, adds one component for each
 * clan request and the profile request, and stores each one in a static field. It then calls the
 * partial methods that add the gift code, event and world boss requests. InitClan and
 * ContributeClanPoint chain calls to those components, ConverClanSttToString turns a clan status
 * into a message, and ConvertToUser copies a UserScore into a User.
 */
using ABIPlugins;
using BraroTo;
using BraroTo.Data;
using Clan;
using UnityEngine;

// The request hub: one object, kept between scenes, that carries the request behaviours (they post through
// coroutines) and hands them out through the static fields the callers use. The requests of the other
// services are added in the partial files beside this one.
public partial class DungRequestBehaviour : Singleton<DungRequestBehaviour>
{
    /// <summary>
    /// These fields are static so callers can reach the requests without the instance, but they
    /// stay null until Awake has run.
    /// </summary>
    public static ReadClanInfor mReadClanInfor;
    public static ReadFullClanInfor mReadFullClanInfor;
    public static FetchRandomClan mFetchRandomClan;
    public static SearchClan mSearchClan;
    public static ReadTopClan mReadTopClan;
    public static ReadTopMember mReadTopMember;
    public static ReadHistoryTopMember mReadHistoryTopMember;
    public static ReadHistoryTopClan mReadHistoryTopClan;
    public static CreatClan mCreatClan;
    public static EditClan mEditClan;
    public static DeleteClan mDeleteClan;
    public static LeaveClan mLeaveClan;
    public static ExpandClan mExpandClan;
    public static AskJoinClan mAskJoinCLan;
    public static CancelSentJoinClan mCancelSentJoin;
    public static ApproveJoinClan mApproveJoinClan;
    public static FetchJoinClan mFetchJoinClan;
    public static FethSentJoinClan mFethSentJoinClan;
    public static KichMember mKichMember;
    public static RelinquishLeader mRelinquishLeader;
    public static TranferAcount mTranferAcount;
    public static AttendClan mAttendClan;
    public static CheckAttendClan mCheckAttend;
    public static CheckDonateClan mCheckDonateClan;
    public static DonateClan mDonateClan;
    public static CheckClaimAccumClanAward mCheckClaimAccum;
    public static ClaimAccumClanAward mClaimAccumClan;
    public static ConsumeClanGold mConsumeClanGold;
    public static ContributeClanPoint mContributeClanPoint;
    public static CheckContributeClanPoint mCheckContributeClanPoint;
    public static ProfileBehaviour mProfileBehaviour;

    /// <summary>
    /// A partial method with no implementing part is legal, and calling it then does nothing, so
    /// Awake works with any set of these parts.
    /// </summary>
    partial void AddGiftCodeRequests();
    partial void AddEventRequests();
    partial void AddWorldBossRequests();

    private void Awake()
    {
        // Keeps the object and every request component alive through scene loads, such as the one
        // InitClan starts.
        DontDestroyOnLoad(gameObject);
        mReadClanInfor = gameObject.AddComponent<ReadClanInfor>();
        mReadFullClanInfor = gameObject.AddComponent<ReadFullClanInfor>();
        mFetchRandomClan = gameObject.AddComponent<FetchRandomClan>();
        mSearchClan = gameObject.AddComponent<SearchClan>();
        mReadTopClan = gameObject.AddComponent<ReadTopClan>();
        mReadTopMember = gameObject.AddComponent<ReadTopMember>();
        mReadHistoryTopMember = gameObject.AddComponent<ReadHistoryTopMember>();
        mReadHistoryTopClan = gameObject.AddComponent<ReadHistoryTopClan>();
        mCreatClan = gameObject.AddComponent<CreatClan>();
        mEditClan = gameObject.AddComponent<EditClan>();
        mDeleteClan = gameObject.AddComponent<DeleteClan>();
        mLeaveClan = gameObject.AddComponent<LeaveClan>();
        mExpandClan = gameObject.AddComponent<ExpandClan>();
        mAskJoinCLan = gameObject.AddComponent<AskJoinClan>();
        mCancelSentJoin = gameObject.AddComponent<CancelSentJoinClan>();
        mApproveJoinClan = gameObject.AddComponent<ApproveJoinClan>();
        mFetchJoinClan = gameObject.AddComponent<FetchJoinClan>();
        mFethSentJoinClan = gameObject.AddComponent<FethSentJoinClan>();
        mKichMember = gameObject.AddComponent<KichMember>();
        mRelinquishLeader = gameObject.AddComponent<RelinquishLeader>();
        mTranferAcount = gameObject.AddComponent<TranferAcount>();
        mAttendClan = gameObject.AddComponent<AttendClan>();
        mCheckAttend = gameObject.AddComponent<CheckAttendClan>();
        mCheckDonateClan = gameObject.AddComponent<CheckDonateClan>();
        mDonateClan = gameObject.AddComponent<DonateClan>();
        mCheckClaimAccum = gameObject.AddComponent<CheckClaimAccumClanAward>();
        mClaimAccumClan = gameObject.AddComponent<ClaimAccumClanAward>();
        mConsumeClanGold = gameObject.AddComponent<ConsumeClanGold>();
        mContributeClanPoint = gameObject.AddComponent<ContributeClanPoint>();
        mCheckContributeClanPoint = gameObject.AddComponent<CheckContributeClanPoint>();
        mProfileBehaviour = gameObject.AddComponent<ProfileBehaviour>();
        AddGiftCodeRequests();
        AddEventRequests();
        AddWorldBossRequests();
    }

    /// Reads the player's clan and its daily contribution counts, then opens ClanHome. A player in no clan
    /// (status 101) keeps the blank clan set first.
    public void InitClan()
    {
        GAMESTATE.memberInfo = new MemberInfo();
        GAMESTATE.clanInfo = new ClanInfo();
        // The waiting popup is hidden either in the contribution callback or in the error callback
        // of the clan read.
        SingletonPopup<UIWating>.Instance.Show();
        mReadClanInfor.Request(result =>
        {
            // A false result ends the chain here: the contribution counts are not read and no
            // scene is loaded.
            if (!result) return;
            // The scene loads whatever ok is; the second callback stores the remaining counts in
            // GAMESTATE.contributeClanPoint, indexed by ClanPointSupply.
            mCheckContributeClanPoint.Request(ok =>
            {
                SingletonPopup<UIWating>.Instance.Hide();
                Singleton<WaitScene>.Instance.LoadScene("LoadingClan");
            }, remain => GAMESTATE.contributeClanPoint = remain);
        }, error => SingletonPopup<UIWating>.Instance.Hide(error, null, "Clan"));
    }

    /// Adds clan points from a quest, the tournament, PvP or the world boss to the player's clan.
    public void ContributeClanPoint(ClanPointSupply supply, int point)
    {
        // The outcome is only logged; the caller gets no result back.
        mContributeClanPoint.Request(supply, point, result => Debug.Log("ContributeClanPoint " + supply + " " + point + " " + result), error => Debug.Log("ContributeClanPoint " + error));
    }

    /// <summary>
    /// Each ClanStt value gets its own message; any other value cast from a server code, such as
    /// 109, falls to "Error Occurred".
    /// </summary>
    public string ConverClanSttToString(ClanStt status)
    {
        switch (status)
        {
            case ClanStt.ACTION_OK: return "Done";
            case ClanStt.INVALID_PARAM: return "Invalid information";
            case ClanStt.NOT_IN_CLAN: return "You are not in a Clan";
            case ClanStt.ALREADY_IN_CLAN: return "You need to leave your current Clan to join a new one";
            case ClanStt.CLAN_NOT_FOUND: return "Clan not found!";
            case ClanStt.NOT_LEADER: return "Only the Clan leader can do this";
            case ClanStt.CLAN_FULL: return "This Clan is full";
            case ClanStt.REWARD_TIME: return "The Clan rewards of this month are being given";
            case ClanStt.NOT_ENOUGH_CLAN_GOLD: return "Not enough Clan Gold";
            case ClanStt.CLAN_NAME_EXISTED: return "This Clan name is already taken";
            case ClanStt.LIMIT_REACHED: return "You have reached today's limit";
            case ClanStt.REQUEST_NOT_FOUND: return "This request no longer exists";
            case ClanStt.WAIT_TO_JOIN: return "You have to wait 7 hours after leaving a Clan to join a new one";
            case ClanStt.ALREADY_REQUESTED: return "You have already asked to join this Clan";
            case ClanStt.MEMBER_NOT_FOUND: return "This member is not in your Clan";
            case ClanStt.MAX_SIZE: return "Your Clan has reached its maximum size";
            case ClanStt.LEADER_HAS_MEMBERS: return "You need to transfer the leadership of your clan before your leave";
            default: return "Error Occurred";
        }
    }

    /// <summary>
    /// Arguments are positional, so this order must match the User constructor's parameters
    /// exactly.
    /// </summary>
    public User ConvertToUser(UserScore userScore)
    {
        return new User(userScore.n, userScore.a, userScore.b, userScore.c, userScore.d, userScore.k, userScore.e, userScore.f, userScore.g, userScore.h,
            userScore.idCountry, userScore.timeSpan, userScore.pvpPoint, userScore.listSpaceShip, userScore.listCard, userScore.listMiniShip,
            userScore.vip, userScore.clanName, userScore.clanAvatar, userScore.clanAvatarVip);
    }
}
