// Stands in for MiniJSON's Json: parses through Newtonsoft.Json into the Dictionary<string, object>, List<object>, string, long, double, bool and null that MiniJSON gives.
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            JToken token;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
                {
                    token = JToken.ReadFrom(reader);
                }
            }
            catch (JsonException)
            {
                return null;
            }
            return ToPlain(token);
        }

        private static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        dict[property.Name] = ToPlain(property.Value);
                    }
                    return dict;
                case JTokenType.Array:
                    var list = new List<object>();
                    foreach (JToken item in (JArray)token)
                    {
                        list.Add(ToPlain(item));
                    }
                    return list;
                // An integer beyond the range of long comes back here as a double, and 1e5 is read
                // as 100000.0. MiniJSON instead tries Int64.TryParse on any number without a '.'
                // and returns 0 when that fails.
                case JTokenType.Integer:
                    object number = ((JValue)token).Value;
                    return number is long ? number : (double)(BigInteger)number;
                case JTokenType.Float:
                    return token.Value<double>();
                case JTokenType.String:
                    return token.Value<string>();
                case JTokenType.Boolean:
                    return token.Value<bool>();
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return token.ToString();
            }
        }
    }
}
