/*
 * Reply to a leaderboard read: a list of UserScore records plus a rank, which arrives as a string.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BallClient
{
    public class ReadLeaderboardResponse: BallResponse
    {
        public ReadLeaderboardResponse()
        {

        }

        public List<UserScore> records { get; set; }
        public string rank { get; set; }
    }
}
