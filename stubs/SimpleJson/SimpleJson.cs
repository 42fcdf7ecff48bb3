// Stands in for SimpleJson.SimpleJson: hands on to Newtonsoft.Json. Objects are read into JsonObject,
// arrays into JsonArray, whole numbers into long and other numbers into double; text stays text.
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJson
{
    public static class SimpleJson
    {
        public static string SerializeObject(object json) => JsonConvert.SerializeObject(json);

        public static object DeserializeObject(string json)
        {
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                return ToObject(JToken.ReadFrom(reader));
        }

        private static object ToObject(JToken token)
        {
            switch (token)
            {
                case JObject o:
                    var jsonObject = new JsonObject();
                    foreach (JProperty property in o.Properties())
                        jsonObject[property.Name] = ToObject(property.Value);
                    return jsonObject;
                case JArray a:
                    return new JsonArray(a.Select(ToObject));
                case JValue v when v.Type == JTokenType.Integer:
                    return v.ToObject<long>();
                case JValue v when v.Type == JTokenType.Float:
                    return v.ToObject<double>();
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
