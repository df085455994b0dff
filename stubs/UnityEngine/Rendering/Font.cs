// Stand-in of the Unity engine: Font (size and glyph table kept as values; no glyphs are rasterised, so the
// table holds only what is set).
namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }

        /// <summary>The size the font was imported at (16 by default, as the engine's importer).</summary>
        public int fontSize { get; set; } = 16;

        public CharacterInfo[] characterInfo { get; set; } = new CharacterInfo[0];

        /// <summary>Would rasterise the glyphs into the font texture; there is no texture here.</summary>
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
    }

    public struct CharacterInfo
    {
        public int index;
        public int advance { get; set; }
    }
}
