// Stand-in of the Unity engine: Texture (size and sampling settings kept as values).
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int _width, _height;

        public int width { get { return _width; } }
        public int height { get { return _height; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
}
