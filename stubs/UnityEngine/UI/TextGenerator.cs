// Stand-in of the Unity engine: TextGenerator and TextGenerationSettings (text measuring; no glyphs are rendered,
// so every character is taken to be half the font size wide).
namespace UnityEngine
{
    public struct TextGenerationSettings
    {
        public Font font;
        public int fontSize;
        public bool richText;
    }

    public sealed class TextGenerator
    {
        private const float CharacterWidthPerFontSize = 0.5f;

        // Width of the longest line in pixels, rich-text tags left out when rich text is on.
        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            if (string.IsNullOrEmpty(str))
                return 0f;
            if (settings.richText)
                str = System.Text.RegularExpressions.Regex.Replace(str, "<[^>]*>", "");
            int longest = 0;
            foreach (string line in str.Split('\n'))
                if (line.Length > longest)
                    longest = line.Length;
            return longest * settings.fontSize * CharacterWidthPerFontSize;
        }
    }
}
