/*
 * Fetches a user's score data by id through RequestBehaviour and hands the reply to one stored
 * callback: the response itself when its status is 0, otherwise null.
 */
using System;
using BraroTo.Message.Impl;
using UnityEngine;

namespace BraroTo
{
    ///<summary>
    /// ProfileBehaviour
    ///</summary>
    public class ProfileBehaviour : RequestBehaviour<GetUserScoreRequest, GetUserScoreResponse>
    {
        /// <summary>
        /// Only one callback is held, so calling RequestData again before a reply replaces the
        /// earlier one.
        /// </summary>
        Action<GetUserScoreResponse> callback;

        public void RequestData(string fbUserId, Action<GetUserScoreResponse> callback)
        {
            this.callback = callback;
            GetUserScoreRequest request = new GetUserScoreRequest();
            request.id = fbUserId;
            PostRequest(request, 10);
        }

        public override void OnError(string error)
        {
            if (callback != null)
            {
                callback(null);
            }
        }

        public override void Process(GetUserScoreResponse data)
        {
            // A null response leaves the callback uncalled.
            if (callback != null && data != null)
            {
                callback(data.status == 0 ? data : null);
            }
        }
    }
}
