// Stand-in of the Unity engine: RenderTexture (size, depth and format kept as values; nothing is drawn
// into it). The active target and temporary textures are plain bookkeeping.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
            : this(width, height, depth, RenderTextureFormat.Default, RenderTextureReadWrite.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
            : this(width, height, depth, format, RenderTextureReadWrite.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            _width = width;
            _height = height;
            this.depth = depth;
            this.format = format;
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }

        /// <summary>Makes the GPU surface in the engine; here there is none to make or free.</summary>
        public bool Create() { return true; }
        public void Release() { }

        public static RenderTexture active { get; set; }

        /// <summary>Handles of the colour and depth surfaces; there are none behind them.</summary>
        public RenderBuffer colorBuffer { get { return new RenderBuffer(); } }
        public RenderBuffer depthBuffer { get { return new RenderBuffer(); } }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public struct RenderBuffer { }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Default = 7,
        ARGBHalf = 2,
        R8 = 16,
        ARGBFloat = 11,
    }

    public enum RenderTextureReadWrite { Default = 0, Linear = 1, sRGB = 2 }
}
