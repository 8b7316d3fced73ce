/*
 * Base class of the request messages. It holds the AbiRequestType and exposes the public instance
 * properties as a dictionary through ObjectExtensions.ToDictionary.
 */
using System.Collections.Generic;
using System.Reflection;

namespace BraroTo.Message
{
    public class BaseRequest
    {
        public AbiRequestType type { get; set; }

        public BaseRequest(AbiRequestType type)
        {
            this.type = type;
        }
        public IDictionary<string, object> ToDictionary()
        {
            return ObjectExtensions.ToDictionary(this, BindingFlags.Instance | BindingFlags.Public);
        }
    }
}
