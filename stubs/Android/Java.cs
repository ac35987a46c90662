// Stands in for the Java side of the Android SDK: the JDK and org.json classes it is handed.
using System.Collections.Generic;
using System.Text.Json;

namespace java.util
{
    public class HashMap : Dictionary<object, object>
    {
        public object put(object key, object value)
        {
            object old;
            TryGetValue(key, out old);
            this[key] = value;
            return old;
        }
    }
}

namespace org.json
{
    public class JSONObject
    {
        private readonly string json;

        /// <summary>Text that is not a JSON object throws, as JSONException does.</summary>
        public JSONObject(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new JsonException("not a JSON object: " + json);
                }
            }
            this.json = json;
        }

        public string toString()
        {
            return json;
        }
    }
}
