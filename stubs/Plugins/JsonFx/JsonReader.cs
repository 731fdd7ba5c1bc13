// Stand-in for the JsonFx v1 plug-in (JsonFx.Json.JsonReader), handed on to Newtonsoft.Json.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NJ = Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonReader
    {
        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None,
            Converters = { new ExactMembers() }
        });

        public static T Deserialize<T>(string value)
        {
            return (T)Deserialize(value, typeof(T));
        }

        // Errors (bad JSON, a value that can't be coerced) throw, as JsonFx does.
        public static object Deserialize(string value, Type type)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(value)))
                return serializer.Deserialize(reader, type);
        }

        // JsonFx's member binding for plain classes: default constructor, then each key set on the public
        // field or property of exactly that name (case-sensitive); unknown keys ignored, missing keys and
        // nulls into value types leave the default. Numbers and strings coerce both ways through Newtonsoft;
        // arrays and Dictionary<string,X> are Newtonsoft's own.
        class ExactMembers : JsonConverter
        {
            public override bool CanConvert(Type t)
            {
                return t.IsClass && t != typeof(string) && t != typeof(object) && !t.IsArray && !typeof(IEnumerable).IsAssignableFrom(t);
            }

            public override object ReadJson(NJ.JsonReader reader, Type type, object existing, JsonSerializer s)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                JObject o = JObject.Load(reader);
                object obj = Activator.CreateInstance(type);
                foreach (JProperty p in o.Properties())
                {
                    FieldInfo f = type.GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
                    PropertyInfo pi = f == null ? type.GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance) : null;
                    Type mt = f != null ? f.FieldType : pi != null && pi.CanWrite ? pi.PropertyType : null;
                    if (mt == null || (p.Value.Type == JTokenType.Null && mt.IsValueType)) continue;
                    object v = p.Value.ToObject(mt, s);
                    if (f != null) f.SetValue(obj, v); else pi.SetValue(obj, v);
                }
                return obj;
            }

            public override bool CanWrite { get { return false; } }

            public override void WriteJson(NJ.JsonWriter writer, object value, JsonSerializer s)
            {
                throw new NotSupportedException();
            }
        }
    }
}
