/*
 * Names each kind of clan request; the 31 members are listed alphabetically, so their order says
 * nothing about when each request is used.
 */
namespace Clan
{
    // The request types of the clan server (/api1/mihawk/pack): each clan request's `type`.
    public enum ClanRequestType
    {
        /// <summary>
        /// Each member's integer is its position from 0, so adding a member anywhere but at the end
        /// renumbers every member after it.
        /// </summary>
        APPROVE_JOIN_CLAN,
        ASK_JOIN_CLAN,
        ATTEND_CLAN,
        CANCEL_SENT_JOIN_CLAN,
        CHECK_ATTEND_CLAN,
        CHECK_CLAIM_ACCUM_CLAN_AWARD,
        CHECK_CONTRIBUTE_CLAN_POINT,
        CHECK_DONATE_CLAN,
        CLAIM_ACCUM_CLAN_AWARD,
        CONSUME_CLAN_GOLD,
        CONTRIBUTE_CLAN_POINT,
        CREATE_CLAN,
        DELETE_CLAN,
        DONATE_CLAN,
        EDIT_CLAN,
        EXPAND_CLAN_SIZE,
        FETCH_JOIN_CLAN,
        FETCH_RANDOM_CLAN,
        FETCH_SENT_JOIN_CLAN,
        KICK_MEMBER,
        LEAVE_CLAN,
        LOAD_CHANNEL_HISTORY,
        READ_CLAN_INFO,
        READ_FULL_CLAN_INFO,
        READ_HISTORY_TOP_CLAN,
        READ_HISTORY_TOP_MEMBER,
        READ_TOP_CLAN,
        READ_TOP_MEMBER,
        RELINQUISH_LEADER,
        SEARCH_CLAN,
        TRANSFER_CLAN_ACCOUNT
    }
}
