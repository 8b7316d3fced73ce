// Stand-in for SimpleJSON: JSON.Parse and read-only JSONNode over Newtonsoft.Json's JToken.
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string json) => new JSONNode(JToken.Parse(json));
    }

    public class JSONNode
    {
        readonly JToken token;
        internal JSONNode(JToken token) { this.token = token; }

        public JSONNode this[string key] => new JSONNode((token as JObject)?[key]);
        // A missing node reads as null; a string as itself; anything else as its JSON text.
        public string Value => token == null || token.Type == JTokenType.Null ? null
            : token.Type == JTokenType.String ? (string)token : token.ToString(Newtonsoft.Json.Formatting.None);
        public override string ToString() => token?.ToString(Newtonsoft.Json.Formatting.None) ?? "";
        public static implicit operator string(JSONNode node) => node?.Value;
    }
}
