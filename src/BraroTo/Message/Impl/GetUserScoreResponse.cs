/*
 * Response with the UserScore, plus the global and country ranks as public string fields.
 */
using BraroTo.Data;
using UnityEngine;

namespace BraroTo.Message.Impl
{
    public class GetUserScoreResponse : BaseResponse
    {

        public UserScore user { get; set; }
        public string rankGlobal;
        public string rankCountry;
    }
}
