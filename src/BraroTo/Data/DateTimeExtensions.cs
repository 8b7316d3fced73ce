/*
 * Gives the current UTC time as whole seconds since the Unix epoch.
 */
using System;

namespace BraroTo.Data
{
    public static class DateTimeExtensions
    {
        public static long CurrentUnixTimestamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
