// Stand-in for JsonFx.Json: JsonReader/JsonWriter over Newtonsoft.Json (public fields and properties).
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonReader
    {
        public static T Deserialize<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }

    public class JsonWriter
    {
        public static string Serialize(object value) => JsonConvert.SerializeObject(value);
    }
}
