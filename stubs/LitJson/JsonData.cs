// Stand-in for LitJson: JsonMapper.ToObject and JsonData (an object, an array or a value) over Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            using (var reader = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None })
                return JsonData.From(JToken.ReadFrom(reader));
        }
    }

    public class JsonData
    {
        Dictionary<string, JsonData> obj;
        List<JsonData> arr;
        object value;

        public JsonData() { }
        JsonData(object v) { value = v; }

        public static implicit operator JsonData(bool v) => new JsonData(v);
        public static implicit operator JsonData(int v) => new JsonData(v);
        public static implicit operator JsonData(long v) => new JsonData(v);
        public static implicit operator JsonData(double v) => new JsonData(v);
        public static implicit operator JsonData(string v) => new JsonData(v);

        // Setting a key makes this an object; reading a key it lacks throws, as the library does.
        public JsonData this[string key]
        {
            get { return (obj ?? throw new System.InvalidOperationException("Instance of JsonData is not a dictionary"))[key]; }
            set { obj ??= new Dictionary<string, JsonData>(); arr = null; obj[key] = value; }
        }

        /// <summary>
        /// This indexer is read-only here, unlike LitJson, whose int indexer also sets an element.
        /// </summary>
        public JsonData this[int index] =>
            arr != null ? arr[index] : throw new System.InvalidOperationException("Instance of JsonData is not a list");

        /// <summary>
        /// A plain value or a new, empty JsonData counts 0 here, where LitJson throws
        /// InvalidOperationException for an instance that is neither an object nor an array.
        /// </summary>
        public int Count => obj?.Count ?? arr?.Count ?? 0;
        public ICollection<string> Keys => obj?.Keys ?? (ICollection<string>)new string[0];

        /// <summary>
        /// An object or an array prints as its compact JSON here, while LitJson's ToString gives
        /// only a fixed label for these; ToJson gives the same JSON text in both.
        /// </summary>
        public override string ToString() => obj != null || arr != null ? ToJson() : value?.ToString() ?? "";

        public string ToJson() => ToToken().ToString(Formatting.None);

        JToken ToToken()
        {
            if (obj != null) { var o = new JObject(); foreach (var p in obj) o[p.Key] = p.Value?.ToToken() ?? JValue.CreateNull(); return o; }
            if (arr != null) { var a = new JArray(); foreach (JsonData d in arr) a.Add(d?.ToToken() ?? JValue.CreateNull()); return a; }
            return value == null ? JValue.CreateNull() : new JValue(value);
        }

        internal static JsonData From(JToken token)
        {
            var d = new JsonData();
            switch (token)
            {
                case JObject o:
                    d.obj = new Dictionary<string, JsonData>();
                    foreach (var p in o) d.obj[p.Key] = From(p.Value);
                    break;
                case JArray a:
                    d.arr = new List<JsonData>();
                    foreach (JToken t in a) d.arr.Add(From(t));
                    break;
                case JValue v when v.Type == JTokenType.Integer:
                    long l = v.Value<long>();
                    d.value = l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
                    break;
                case JValue v when v.Type == JTokenType.Float: d.value = v.Value<double>(); break;
                case JValue v: d.value = v.Value; break;
            }
            return d;
        }
    }
}
