/*
 * Sends a player's score to the leaderboard service. RequestLeaderBoardGlobal wraps a UserScore in
 * a push request and posts it through the base request behaviour. The reply is handled in Process,
 * which only logs its status.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace BallClient
{
    public class UserScore
    {
        /// <summary>
        /// These properties are serialized under the lowercase keys given in the JsonProperty
        /// attributes, so the wire names stay fixed even if a property is renamed.
        /// </summary>
        [JsonProperty("id")]public string id { get;set;}
        [JsonProperty("name")] public string name { get; set; }
        [JsonProperty("level")] public int level { get; set; }
        [JsonProperty("point")] public int point { get; set; }
    }

    public class PushLeaderboardBehaviour : BallRequestBehaviour<PushLeaderboardRequest, PushLeaderboardResponse>
    {

        public void RequestLeaderBoardGlobal(UserScore _userScore)
        {          
            PushLeaderboardRequest request = new PushLeaderboardRequest(_userScore);            
            PostRequest(request, 10);
        }

        public override void OnError(string error)
        {
            base.OnError(error);
        }

        public override void Process(PushLeaderboardResponse data)
        {
            Debug.Log("status: " + data.status);
        }
    }
}
