// Stand-in of the FullSerializer library: fsJsonPrinter, fsData to compact JSON text (written by
// System.Text.Json). Non-finite doubles are written as the strings "NaN", "Infinity", "-Infinity".
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace FullSerializer
{
    public static class fsJsonPrinter
    {
        public static string CompressedJson(fsData data)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                JsonWriterOptions options = new JsonWriterOptions();
                options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
                options.SkipValidation = false;
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    Write(writer, data);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter writer, fsData data)
        {
            switch (data.Type)
            {
                case fsDataType.Null:
                    writer.WriteNullValue();
                    break;
                case fsDataType.Boolean:
                    writer.WriteBooleanValue(data.AsBool);
                    break;
                case fsDataType.Int64:
                    writer.WriteNumberValue(data.AsInt64);
                    break;
                case fsDataType.Double:
                {
                    double value = data.AsDouble;
                    if (double.IsNaN(value))
                    {
                        writer.WriteStringValue("NaN");
                    }
                    else if (double.IsPositiveInfinity(value))
                    {
                        writer.WriteStringValue("Infinity");
                    }
                    else if (double.IsNegativeInfinity(value))
                    {
                        writer.WriteStringValue("-Infinity");
                    }
                    else
                    {
                        // Utf8JsonWriter writes a whole double such as 2.0 as 2, which
                        // fsJsonParser reads back as Int64, whereas FullSerializer appends .0 to
                        // keep it a double. fsSerializer still converts it back for a float or
                        // double member, but a value declared as object comes back as a long.
                        writer.WriteNumberValue(value);
                    }
                    break;
                }
                case fsDataType.String:
                    writer.WriteStringValue(data.AsString);
                    break;
                case fsDataType.Array:
                    writer.WriteStartArray();
                    foreach (fsData item in data.AsList)
                    {
                        Write(writer, item);
                    }
                    writer.WriteEndArray();
                    break;
                case fsDataType.Object:
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, fsData> pair in data.AsDictionary)
                    {
                        writer.WritePropertyName(pair.Key);
                        Write(writer, pair.Value);
                    }
                    writer.WriteEndObject();
                    break;
            }
        }
    }
}
