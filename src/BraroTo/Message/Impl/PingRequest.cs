/*
 * Each ping gets a distinct, increasing id from a shared static counter through
 * Interlocked.Increment, even when pings are built on several threads. It also carries the current
 * Unix timestamp.
 */
using System.Threading;

using BraroTo.Data;

namespace BraroTo.Message.Impl
{
    public class PingRequest : BaseRequest
    {
        private static int counter = 0;
        public int id { get; set; }
        public long timestamp { get; set; }

        public PingRequest() : base(AbiRequestType.PING)
        {
            this.id = Interlocked.Increment(ref counter);
            this.timestamp = DateTimeExtensions.CurrentUnixTimestamp();
        }

    }
}
