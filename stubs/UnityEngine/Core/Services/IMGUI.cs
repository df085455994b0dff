// Stand-in of the Unity engine: the immediate-mode GUI types the game uses to measure text (GUIStyle, GUIContent).
// Plain holders: nothing is laid out or drawn, so a measured size is zero.
namespace UnityEngine
{
    public class GUIContent
    {
        public GUIContent(string text) { this.text = text; }

        public string text { get; set; }
    }

    public class GUIStyle
    {
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public bool wordWrap { get; set; }

        public Vector2 CalcSize(GUIContent content) => Vector2.zero;

        public float CalcHeight(GUIContent content, float width) => 0f;
    }
}
