// Stand-in of the FullSerializer library: fsJsonParser, JSON text to fsData (the text itself is read
// by System.Text.Json). Malformed text throws.
using System.Collections.Generic;
using System.Text.Json;

namespace FullSerializer
{
    public static class fsJsonParser
    {
        public static fsData Parse(string input)
        {
            using (JsonDocument document = JsonDocument.Parse(input ?? string.Empty))
            {
                return Convert(document.RootElement);
            }
        }

        static fsData Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                {
                    Dictionary<string, fsData> dict = new Dictionary<string, fsData>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        dict[property.Name] = Convert(property.Value);
                    }
                    return new fsData(dict);
                }
                case JsonValueKind.Array:
                {
                    List<fsData> list = new List<fsData>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(Convert(item));
                    }
                    return new fsData(list);
                }
                case JsonValueKind.String:
                    return new fsData(element.GetString());
                case JsonValueKind.Number:
                {
                    long integer;
                    if (element.TryGetInt64(out integer))
                    {
                        return new fsData(integer);
                    }
                    return new fsData(element.GetDouble());
                }
                case JsonValueKind.True:
                    return new fsData(true);
                case JsonValueKind.False:
                    return new fsData(false);
                default:
                    return fsData.Null;
            }
        }
    }
}
