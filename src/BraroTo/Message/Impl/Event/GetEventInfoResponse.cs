/*
 * Extends the top event response, so it carries records and rank as well as the event info and a
 * list of rank rewards.
 */
using BraroTo.Data;
using System.Collections.Generic;

namespace BraroTo.Message.Impl.Event
{
    public class GetEventInfoResponse : GetTopEventResponse
    {
        public GetEventInfoResponse() { }

        public EventInfo info { get; set; }

        public List<EventAward> rankRewards { get; set; }
    }
}
