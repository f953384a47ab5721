// Engine stand-in: UnityEngine Texture, Texture2D and Sprite (pixels kept in memory; PNG read and written, JPEG written, nothing drawn).
using System;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }

    public class Texture : Object
    {
        public Texture() { }
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        private int m_width;
        private int m_height;
        private Color32[] m_pixels;    // row 0 is the bottom row, as in Unity; made on first use

        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The mipChain argument is ignored, so this stub keeps a single array of pixels, whereas
        /// Unity allocates mip levels below the full-size image when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_width = width;
            m_height = height;
            format = textureFormat;
        }

        public override int width { get { return m_width; } set { throw new NotSupportedException("Texture2D.width cannot be set"); } }
        public override int height { get { return m_height; } set { throw new NotSupportedException("Texture2D.height cannot be set"); } }
        public TextureFormat format { get; private set; }

        private Color32[] pixels
        {
            get
            {
                if (m_pixels == null)
                {
                    m_pixels = new Color32[m_width * m_height];
                    if (format == TextureFormat.RGB24) for (int i = 0; i < m_pixels.Length; i++) m_pixels[i].a = 255;
                }
                return m_pixels;
            }
        }

        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length != m_width * m_height) throw new ArgumentException("SetPixels32: the array size does not match the texture");
            m_pixels = (Color32[])colors.Clone();
        }
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_width && y < m_height) pixels[y * m_width + x] = color;
        }
        /// <summary>
        /// Apply does nothing in this stub, where the pixels live only in memory. Unity uploads
        /// them to the GPU, rebuilds the mip levels when updateMipmaps is set, and drops the
        /// readable copy when makeNoLongerReadable is set.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        // there is no screen to read: the read area becomes opaque black
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, Color.black);
        }

        public byte[] EncodeToPNG() { return ImageCodec.encodePng(m_width, m_height, pixels); }
        public byte[] EncodeToJPG() { return EncodeToJPG(75); }
        /// <summary>
        /// The quality argument is never passed to the encoder here, whereas Unity uses it to trade
        /// file size against detail.
        /// </summary>
        public byte[] EncodeToJPG(int quality) { return ImageCodec.encodeJpg(m_width, m_height, pixels); }

        // PNG is decoded; a JPEG gives its size with blank pixels
        public bool LoadImage(byte[] data)
        {
            int w, h;
            Color32[] px = ImageCodec.decode(data, out w, out h);
            if (px == null) return false;
            m_width = w;
            m_height = h;
            m_pixels = px;
            format = TextureFormat.RGBA32;
            return true;
        }
    }

    public sealed class Sprite : Object
    {
        // a blank placeholder of one world unit
        public Sprite() : this(new Texture2D(100, 100), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f), 100f) { }

        private Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            this.texture = texture;
            this.rect = rect;
            this.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            this.pixelsPerUnit = pixelsPerUnit;
        }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }   // in pixels from the rect's corner
        public float pixelsPerUnit { get; private set; }

        public Bounds bounds
        {
            get
            {
                Vector2 size = rect.size / pixelsPerUnit;
                Vector2 center = (rect.size * 0.5f - pivot) / pixelsPerUnit;
                return new Bounds(center, size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) throw new NullReferenceException("Sprite.Create: texture is null");
            return new Sprite(texture, rect, pivot, pixelsPerUnit);
        }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
    }
}
