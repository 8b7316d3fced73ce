// Stand-in for Firebase Remote Config: there is no console to fetch from, so a fetch completes with nothing new and
// every value is the default the game set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus { Success, Failure, Pending }

    public sealed class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; } = LastFetchStatus.Pending;
        public DateTime FetchTime { get; internal set; }
    }

    public struct ConfigValue
    {
        readonly string text;
        internal ConfigValue(string text) { this.text = text; }
        public string StringValue => text ?? string.Empty;
        public long LongValue => long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l) ? l : (long)DoubleValue;
        public double DoubleValue => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;
        public bool BooleanValue => text != null && (text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase)
            || text.Equals("yes", StringComparison.OrdinalIgnoreCase) || text.Equals("on", StringComparison.OrdinalIgnoreCase));
    }

    public static class FirebaseRemoteConfig
    {
        public static readonly TimeSpan DefaultCacheExpiration = TimeSpan.FromHours(12);
        static readonly Dictionary<string, string> defaults = new Dictionary<string, string>();
        public static ConfigInfo Info { get; } = new ConfigInfo();

        public static void SetDefaults(IDictionary<string, object> values)
        {
            lock (defaults)
            {
                defaults.Clear();
                foreach (var kv in values) defaults[kv.Key] = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The configNamespace argument is ignored here: every key is looked up in the single set
        /// of defaults.
        /// </summary>
        public static ConfigValue GetValue(string key, string configNamespace = null)
        {
            lock (defaults) return new ConfigValue(defaults.TryGetValue(key, out string v) ? v : null);
        }

        /// <summary>
        /// The cacheExpiration argument is ignored and no request is made, so the status turns
        /// Success at once; Firebase fetches from its servers unless the cached values are younger
        /// than that time.
        /// </summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            Info.LastFetchStatus = LastFetchStatus.Success;
            Info.FetchTime = DateTime.Now;
            return Task.CompletedTask;
        }

        // The fetched set (always empty here) becomes active.
        public static bool ActivateFetched() => Info.LastFetchStatus == LastFetchStatus.Success;
    }
}
