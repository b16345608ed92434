// Stand-in for the old Json.NET API (JavaScriptConvert, JavaScriptObject, JavaScriptArray) that
// GarbeFen.GetJson calls; it hands the parsing on to Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Newtonsoft.Json
{
    public class JavaScriptObject : Dictionary<string, object>
    {
    }

    public class JavaScriptArray : List<object>
    {
    }

    public static class JavaScriptConvert
    {
        public static object DeserializeObject(string value)
        {
            return ToObject(JToken.Parse(value));
        }

        private static object ToObject(JToken token)
        {
            if (token.Type == JTokenType.Object)
            {
                JavaScriptObject obj = new JavaScriptObject();
                foreach (JProperty p in ((JObject)token).Properties())
                    obj[p.Name] = ToObject(p.Value);
                return obj;
            }
            if (token.Type == JTokenType.Array)
            {
                JavaScriptArray arr = new JavaScriptArray();
                foreach (JToken item in token)
                    arr.Add(ToObject(item));
                return arr;
            }
            return ((JValue)token).Value;
        }
    }
}
