// Stand-in for the maker's JSON library, which can't be had here: only the members that the
// program calls, handing the work on to Newtonsoft.Json. An object reads as a Hashtable, an
// array as an ArrayList, anything else as its plain value.
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JSONAdaptor
{
    public class JSONFormatter
    {
        public static JSONFormatter Instance { get; } = new JSONFormatter();

        public object ToObject(string json)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                return ToObject(JToken.ReadFrom(reader));
            }
        }

        private static object ToObject(JToken token)
        {
            if (token is JObject)
            {
                Hashtable table = new Hashtable();
                foreach (JProperty property in ((JObject)token).Properties())
                    table[property.Name] = ToObject(property.Value);
                return table;
            }
            if (token is JArray)
            {
                ArrayList list = new ArrayList();
                foreach (JToken item in token)
                    list.Add(ToObject(item));
                return list;
            }
            return ((JValue)token).Value;
        }

        public string ToJSON(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
