// Stand-in for the SimpleJSON asset: JSON.Parse and read-only JSONNode, handing on to Newtonsoft.Json.
// A missing key or index reads as an empty node (Value "", AsBool false, AsInt 0, Count 0).
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JsonConvert.DeserializeObject<JToken>(aJSON,
                new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }));
        }
    }

    public class JSONNode
    {
        readonly JToken token;

        internal JSONNode(JToken token)
        {
            this.token = token;
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JObject o = token as JObject;
                return new JSONNode(o != null ? o[aKey] : null);
            }
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                JArray a = token as JArray;
                return new JSONNode(a != null && aIndex >= 0 && aIndex < a.Count ? a[aIndex] : null);
            }
        }

        // A string's raw text, or a number's or boolean's JSON text; "" for anything else.
        public string Value
        {
            get
            {
                JValue v = token as JValue;
                if (v == null || v.Value == null)
                {
                    // A JSON null gives "" here; SimpleJSON's JSONNull gives "null".
                    return "";
                }
                return v.Type == JTokenType.String ? (string)v.Value : v.ToString(Formatting.None);
            }
        }

        public bool AsBool
        {
            get
            {
                bool b;
                // Non-boolean, non-empty text gives false here; SimpleJSON gives true.
                return bool.TryParse(Value, out b) && b;
            }
        }

        public int AsInt
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
        }

        public int Count
        {
            get
            {
                JContainer c = token as JContainer;
                return c != null ? c.Count : 0;
            }
        }

        public override string ToString()
        {
            return token != null ? token.ToString(Formatting.None) : "";
        }
    }
}
