// Stand-in of the SubtitlesParser library: SrtParser, SRT text to SubtitleItems. Blocks are separated
// by blank lines; in a block, the line "hh:mm:ss,mmm --> hh:mm:ss,mmm" gives the times (lines above
// it, the index, are skipped) and the lines below it are the text. Lines before the first timed
// block are the title.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SubtitlesParser
{
    public class SrtParser
    {
        public static Stream GenerateStreamFromString(string s)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(s ?? string.Empty));
        }

        public List<SubtitleItem> ParseStream(Stream srtStream, Encoding encoding, ref string title)
        {
            List<SubtitleItem> items = new List<SubtitleItem>();
            List<string> titleLines = new List<string>();
            string text;
            using (StreamReader reader = new StreamReader(srtStream, encoding, true))
            {
                text = reader.ReadToEnd();
            }

            foreach (List<string> block in Blocks(text))
            {
                int timeLine = block.FindIndex(line => line.Contains("-->"));
                int start, end;
                if (timeLine < 0 || !TryParseTimes(block[timeLine], out start, out end))
                {
                    if (items.Count == 0)
                    {
                        titleLines.AddRange(block);
                    }
                    continue;
                }
                SubtitleItem item = new SubtitleItem();
                item.StartTime = start;
                item.EndTime = end;
                item.Lines.AddRange(block.GetRange(timeLine + 1, block.Count - timeLine - 1));
                items.Add(item);
            }

            if (titleLines.Count > 0)
            {
                title = string.Join(" ", titleLines.ToArray());
            }
            // With no timed block this returns an empty list, where the library's parser throws.
            return items;
        }

        static IEnumerable<List<string>> Blocks(string text)
        {
            List<string> block = new List<string>();
            foreach (string raw in text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0)
                {
                    if (block.Count > 0)
                    {
                        yield return block;
                        block = new List<string>();
                    }
                    continue;
                }
                block.Add(line);
            }
            if (block.Count > 0)
            {
                yield return block;
            }
        }

        static bool TryParseTimes(string line, out int start, out int end)
        {
            start = end = 0;
            string[] parts = line.Split(new string[] { "-->" }, StringSplitOptions.None);
            return parts.Length == 2 && TryParseTime(parts[0], out start) && TryParseTime(parts[1], out end);
        }

        /// <summary>"hh:mm:ss,mmm" (or with a dot) to milliseconds.</summary>
        static bool TryParseTime(string text, out int milliseconds)
        {
            milliseconds = 0;
            string[] fields = text.Trim().Replace('.', ',').Split(':');
            if (fields.Length != 3)
            {
                return false;
            }
            string[] secondParts = fields[2].Split(',');
            int hours, minutes, seconds, millis = 0;
            if (!int.TryParse(fields[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out hours) ||
                !int.TryParse(fields[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out minutes) ||
                !int.TryParse(secondParts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out seconds) ||
                (secondParts.Length > 1 && !int.TryParse(secondParts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out millis)))
            {
                return false;
            }
            milliseconds = ((hours * 60 + minutes) * 60 + seconds) * 1000 + millis;
            return true;
        }
    }
}
