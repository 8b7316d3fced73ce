/*
 * Leaderboard score submission and its empty reply; both constructors set the UPDATE_LEADERBOARD
 * type.
 */
using BraroTo.Data;
using GameDevWare.Serialization;

namespace BraroTo.Message.Impl
{
    public class UpdateLeaderboardRequest: BaseRequest
    {
        public UpdateLeaderboardRequest() : base(AbiRequestType.UPDATE_LEADERBOARD) { }

        /// <summary>
        /// This constructor logs score.idCountry, so a null score throws here before anything is
        /// sent.
        /// </summary>
        public UpdateLeaderboardRequest(UserScore score) : base(AbiRequestType.UPDATE_LEADERBOARD)
        {
            this.score = score;
            BPDebug.LogMessage("score+======================" + score.idCountry, false);
        }

        public UserScore score { get; set; }
    }

    public class UpdateLeaderboardResponse: BaseResponse
    {
        public UpdateLeaderboardResponse() { }
    }
}
