/*
 * Fetches 50 global leaderboard entries for the id stored under the PlayerPrefs key currentID.
 * Each returned record is converted to a User and appended to GAMESTATE.USall, and the rank string
 * is stored in GAMESTATE.rankGlobal. result gets true when records arrive and false otherwise, and
 * OnError also forwards the message to error. Both callbacks are invoked without null checks, so
 * they are required.
 */
using BraroTo.Message.Impl;
using UnityEngine;
using System;

public class TestQueryLeaderboard : RequestBehaviour<QueryLeaderboardRequest, QueryLeaderboardResponse>
{
    private Action<bool> result;
    private Action<string> error;
    public void RequestLeaderBoardGlobal(Action<bool> result, Action<string> error)
    {
        this.error = error;
        this.result = result;
        QueryLeaderboardRequest req = new QueryLeaderboardRequest();
        req.id = PlayerPrefs.GetString("currentID");
        req.global = true;
        req.idCountry = "c78";
        req.size = 50;
        PostRequest(req);
    }
    public override void OnError(string mesager)
    {
        error(mesager);
        result(false);
        base.OnError(mesager);
    }
    public override void Process(QueryLeaderboardResponse data)
    { 
        Debug.Log("rank: " + data.rank);
        Debug.Log("records: " + data.records);
        if (data != null && data.records != null)
        {
            foreach (var item in data.records)
            {
                User user = Singleton<DungRequestBehaviour>.Instance.ConvertToUser(item);
                GAMESTATE.USall.Add(user);
            }
            GAMESTATE.rankGlobal = data.rank;
            result(true);
        }
        else result(false);
    }
}
