// Stand-in of the Unity engine: Texture2D (the pixels are a plain array; SetPixels/GetPixels/Apply work on
// it, GetRawTextureData/LoadRawTextureData give and take its raw bytes, EncodeToPNG writes a real PNG of it
// and LoadImage reads one back).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the pixels as a Color32 array that every read and write goes through directly, with
    /// the format deciding which channels are stored and how raw bytes are laid out; unlike Unity,
    /// the mipChain and linear arguments are ignored, whereas Unity builds mip levels and picks the
    /// colour space from them.
    /// </summary>
    public sealed class Texture2D : Texture
    {
        Color32[] _pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
            : this(width, height, textureFormat, mipChain, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            format = textureFormat;
            Reset(width, height);
        }

        public TextureFormat format { get; private set; }

        void Reset(int w, int h)
        {
            _width = Math.Max(0, w);
            _height = Math.Max(0, h);
            _pixels = new Color32[_width * _height];
        }

        Color32 Store(Color32 c)
        {
            // The format decides which channels are kept (Alpha8 has only alpha, RGB24 no alpha).
            if (format == TextureFormat.Alpha8) return new Color32(255, 255, 255, c.a);
            if (format == TextureFormat.RGB24) return new Color32(c.r, c.g, c.b, 255);
            return c;
        }

        public Color GetPixel(int x, int y)
        {
            x = Math.Clamp(x, 0, _width - 1); y = Math.Clamp(y, 0, _height - 1);
            return _pixels[y * _width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= _width || y >= _height) return;
            _pixels[y * _width + x] = Store(color);
        }

        public Color[] GetPixels()
        {
            var a = new Color[_pixels.Length];
            for (int i = 0; i < a.Length; i++) a[i] = _pixels[i];
            return a;
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            var a = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    a[j * blockWidth + i] = _pixels[(y + j) * _width + x + i];
            return a;
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, _width, _height, colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors == null || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("SetPixels: not enough colours for the block");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    _pixels[(y + j) * _width + x + i] = Store(colors[j * blockWidth + i]);
        }

        public Color32[] GetPixels32() { return (Color32[])_pixels.Clone(); }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < _pixels.Length)
                throw new ArgumentException("SetPixels32: not enough colours for the texture");
            for (int i = 0; i < _pixels.Length; i++) _pixels[i] = Store(colors[i]);
        }

        void CheckBlock(int x, int y, int w, int h)
        {
            if (x < 0 || y < 0 || w < 0 || h < 0 || x + w > _width || y + h > _height)
                throw new ArgumentException("Texture block is outside the texture");
        }

        /// <summary>Uploads to the GPU in the engine; the pixels are already the texture here.</summary>
        public void Apply() { }
        /// <summary>
        /// updateMipmaps is ignored, since no mip levels exist here; Unity would recompute them
        /// from level zero when it is true.
        /// </summary>
        public void Apply(bool updateMipmaps) { }

        /// <summary>Reads from the active render texture, into which nothing is drawn: the block becomes clear black.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            int w = (int)source.width, h = (int)source.height;
            for (int j = 0; j < h; j++)
                for (int i = 0; i < w; i++)
                    SetPixel(destX + i, destY + j, new Color(0f, 0f, 0f, 0f));
        }

        /// <summary>Fills the pixels from raw bytes laid out as the texture's format.</summary>
        public void LoadRawTextureData(byte[] data)
        {
            int bpp = format == TextureFormat.Alpha8 ? 1 : format == TextureFormat.RGB24 ? 3 : 4;
            if (data == null || data.Length < _pixels.Length * bpp)
                throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
            for (int i = 0; i < _pixels.Length; i++)
            {
                int o = i * bpp;
                switch (format)
                {
                    case TextureFormat.Alpha8: _pixels[i] = new Color32(255, 255, 255, data[o]); break;
                    case TextureFormat.RGB24: _pixels[i] = new Color32(data[o], data[o + 1], data[o + 2], 255); break;
                    case TextureFormat.ARGB32: _pixels[i] = new Color32(data[o + 1], data[o + 2], data[o + 3], data[o]); break;
                    default: _pixels[i] = new Color32(data[o], data[o + 1], data[o + 2], data[o + 3]); break;
                }
            }
        }

        /// <summary>The pixels as raw bytes laid out as the texture's format (what LoadRawTextureData reads).</summary>
        public byte[] GetRawTextureData()
        {
            int bpp = format == TextureFormat.Alpha8 ? 1 : format == TextureFormat.RGB24 ? 3 : 4;
            var data = new byte[_pixels.Length * bpp];
            for (int i = 0; i < _pixels.Length; i++)
            {
                Color32 c = _pixels[i];
                int o = i * bpp;
                switch (format)
                {
                    case TextureFormat.Alpha8: data[o] = c.a; break;
                    case TextureFormat.RGB24: data[o] = c.r; data[o + 1] = c.g; data[o + 2] = c.b; break;
                    case TextureFormat.ARGB32: data[o] = c.a; data[o + 1] = c.r; data[o + 2] = c.g; data[o + 3] = c.b; break;
                    default: data[o] = c.r; data[o + 1] = c.g; data[o + 2] = c.b; data[o + 3] = c.a; break;
                }
            }
            return data;
        }

        /// <summary>A real PNG (8-bit RGBA) of the pixels.</summary>
        public byte[] EncodeToPNG()
        {
            return PngCodec.Encode(_width, _height, _pixels);
        }

        /// <summary>Reads a PNG: the texture takes its size and pixels. False when the data is no readable PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            int w, h;
            Color32[] px = PngCodec.Decode(data, out w, out h);
            if (px == null) return false;
            if (format == TextureFormat.Alpha8 || format == TextureFormat.RGB24) format = TextureFormat.RGBA32;
            _width = w; _height = h;
            _pixels = px;
            return true;
        }
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB32 = 5,
        RGB24 = 3,
        RGBA32 = 4,
    }
}
