// Stand-in for MiniJSON (the standalone, global-namespace Json class): parsing is handed to
// System.Text.Json, and the result is given as MiniJSON gives it: Dictionary<string, object>,
// List<object>, string, long, double, bool or null; text that is not JSON gives null.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                    return toObject(document.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object toObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> table = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                        table[property.Name] = toObject(property.Value);
                    return table;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                        list.Add(toObject(item));
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long whole;
                    return element.TryGetInt64(out whole) ? (object)whole : element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
