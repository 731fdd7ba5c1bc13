// Stand-in for the JsonFx v1 plug-in (JsonFx.Json.JsonWriter), handed on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonWriter
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            Formatting = Formatting.None,
            StringEscapeHandling = StringEscapeHandling.EscapeNonAscii
        };

        // Compact; public properties and fields under their own names; null written as null.
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, settings);
        }
    }
}
