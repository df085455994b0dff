// Stand-in of the Unity engine: Sprite (a rectangle of a texture with a pivot, kept as values).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public Texture2D associatedAlphaSplitTexture { get { return null; } }

        /// <summary>The pivot is given normalised (0..1) and kept in pixels, as the engine reports it.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            var s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.name = string.Empty;
            return s;
        }
    }
}
