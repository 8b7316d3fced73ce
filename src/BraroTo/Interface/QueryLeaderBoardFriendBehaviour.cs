/*
 * Sends the player's id with the friend id list. When the answer holds records, GAMESTATE.friend
 * is filled with them, each converted by DungRequestBehaviour. No callback runs, so the result can
 * be seen only through that list.
 */
using BraroTo.Message.Impl;

// The Facebook friends' scores (GAMESTATE.ListIdFriend) into GAMESTATE.friend.
public class QueryLeaderBoardFriendBehaviour : RequestBehaviour<QueryLeaderboardFriendRequest, QueryLeaderboardResponse>
{
    public void QueryLeaderBoardFriendFacebook()
    {
        QueryLeaderboardFriendRequest req = new QueryLeaderboardFriendRequest();
        req.id = GAMESTATE.user_id;
        req.fId = GAMESTATE.ListIdFriend;
        PostRequest(req);
    }

    public override void Process(QueryLeaderboardResponse data)
    {
        if (data != null && data.records != null)
        {
            // The list is cleared inside the check, so a missing answer or null records keep the
            // previous friends.
            GAMESTATE.friend.Clear();
            foreach (var item in data.records)
            {
                GAMESTATE.friend.Add(Singleton<DungRequestBehaviour>.Instance.ConvertToUser(item));
            }
        }
    }
}
