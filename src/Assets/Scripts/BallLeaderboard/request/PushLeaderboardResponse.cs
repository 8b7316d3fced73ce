/*
 * Reply to a leaderboard push; it adds nothing to the base response.
 */
using UnityEngine;

namespace BallClient
{
    public class PushLeaderboardResponse: BallResponse
    {
        public PushLeaderboardResponse()
        {

        }
    }
}
