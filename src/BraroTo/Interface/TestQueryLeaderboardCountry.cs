/*
 * Fetches 50 leaderboard entries for the player's country, read from the PlayerPrefs key
 * countryCode with the string "empty" as default. Each record becomes a User appended to
 * GAMESTATE.UScontry. The rank goes to GAMESTATE.rankCountry, and FirebaseManager.GEttop30 is set
 * to false. result reports true after a non-null response and false otherwise, and OnError also
 * passes the message to error. Both callbacks are invoked without null checks.
 */
using BraroTo.Message.Impl;
using UnityEngine;
using System;

public class TestQueryLeaderboardCountry : RequestBehaviour<QueryLeaderboardRequest, QueryLeaderboardResponse>
{
    private Action<bool> result;
    private Action<string> error;

    public void RequestLeaderBoardCountry(Action<bool> result, Action<string> error)
    {
        this.error = error;
        this.result = result;
        QueryLeaderboardRequest req = new QueryLeaderboardRequest();
        req.id = PlayerPrefs.GetString("currentID");
        req.global = false;
        req.idCountry = PlayerPrefs.GetString("countryCode", "empty");
        req.size = 50;
        PostRequest(req);
    }
    public override void OnError(string message)
    {
        error(message);
        result(false);
        base.OnError(message);
    }
    public override void Process(QueryLeaderboardResponse data)
    {
        Debug.Log("rank: " + data.rank);
        Debug.Log("records: " + data.records);
        if (data != null)
        {
            foreach (var item in data.records)
            {
                User user = Singleton<DungRequestBehaviour>.Instance.ConvertToUser(item);
                GAMESTATE.UScontry.Add(user);
            }
            FirebaseManager.GEttop30 = false;
            GAMESTATE.rankCountry = data.rank;
            Debug.Log("Rank Global ============" + data.rank);
            result(true);
        }
        else result(false);
    }
}
