// The statuses the clan server (/api1/mihawk/pack) answers with: 0 is done, the others say why not.
public enum ClanStt
{
    ACTION_OK = 0,
    INVALID_PARAM = 100,
    NOT_IN_CLAN = 101,
    ALREADY_IN_CLAN = 102,
    CLAN_NOT_FOUND = 103,
    NOT_LEADER = 104,
    CLAN_FULL = 105,
    REWARD_TIME = 106,
    NOT_ENOUGH_CLAN_GOLD = 107,
    CLAN_NAME_EXISTED = 108,
    LIMIT_REACHED = 110,
    REQUEST_NOT_FOUND = 111,
    WAIT_TO_JOIN = 112,
    ALREADY_REQUESTED = 113,
    MEMBER_NOT_FOUND = 114,
    MAX_SIZE = 115,
    LEADER_HAS_MEMBERS = 116
}
