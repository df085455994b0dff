using System;
using System.Collections.Generic;
using System.Linq;

namespace SubtitlesParser
{
    /// <summary>
    /// Represents a single subtitle element
    /// </summary>
    public class SubtitleItem
    {
        /// <summary>
        /// Default ctor
        /// </summary>
        public SubtitleItem()
        {
            // Lines starts empty, so ToString works before any line is added.
            Lines = new List<string>();
        }

        /// <summary>
        /// Start time (in milliseconds)
        /// </summary>
        public int StartTime { get; set; }

        /// <summary>
        /// End time (in milliseconds)
        /// </summary>
        public int EndTime { get; set; }

        /// <summary>
        /// The subtitle's lines
        /// </summary>
        public List<string> Lines { get; set; }

        /// <summary>
        /// The string representation
        /// </summary>
        /// <returns>The formatted subtitle string</returns>
        public override string ToString()
        {
            // Uses the default TimeSpan format: 61500 ms prints as 00:01:01.5000000. Joined lines
            // make the text span several lines.
            var start = new TimeSpan(0, 0, 0, 0, StartTime);
            var end = new TimeSpan(0, 0, 0, 0, EndTime);
            var desc = string.Format("{0} --> {1}: {2}",
                                     start.ToString(),
                                     end.ToString(),
                                     string.Join(Environment.NewLine, Lines.ToArray()));

            return desc;
        }
    }
}
