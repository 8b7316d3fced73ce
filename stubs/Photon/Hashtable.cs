// Stand-in for ExitGames.Client.Photon (Photon's client library): Hashtable (a missing key reads as null) and DebugLevel.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get => TryGetValue(key, out object v) ? v : null;
            set => base[key] = value;
        }

        // What a receiver gets: the values as they were when sent (nested tables copied too).
        internal static Hashtable Copy(Hashtable from)
        {
            if (from == null) return null;
            var to = new Hashtable();
            foreach (KeyValuePair<object, object> kv in from) to.Add(kv.Key, Copy(kv.Value));
            return to;
        }
        internal static object Copy(object value) => value is Hashtable h ? Copy(h) : value;
    }

    public enum DebugLevel : byte { OFF = 0, ERROR = 1, WARNING = 2, INFO = 3, ALL = 5 }
}
