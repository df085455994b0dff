// Stand-in of the Unity UI Extensions library: TextPic, a UI Text that can show icons named in its
// text (a plain holder of its icon list; nothing is drawn).
namespace UnityEngine.UI.Extensions
{
    public class TextPic : Text
    {
        [System.Serializable]
        public struct IconName
        {
            public string name;
            public Sprite sprite;
        }

        public IconName[] inspectorIconList;
    }
}
