// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and Sprite (Unity engine): sizes and settings, and for
// Texture2D real pixels with a real PNG encoder and decoder (RGBA8 through zlib).
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGBAHalf = 17, RFloat = 18, RGBAFloat = 20, ETC_RGB4 = 34, ETC2_RGBA8 = 47, ASTC_6x6 = 50 }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, Default = 7, DefaultHDR = 9, ARGBFloat = 11 }
    public enum SpriteMeshType { FullRect, Tight }

    public class Texture : Object
    {
        protected int texWidth, texHeight;
        public TextureWrapMode wrapMode;
        public FilterMode filterMode = FilterMode.Bilinear;
        public int anisoLevel = 1;
        public float mipMapBias;

        protected Texture() { }
        internal Texture(int width, int height) { texWidth = width; texHeight = height; objName = ""; }
        public virtual int width { get { return texWidth; } set { texWidth = value; } }
        public virtual int height { get { return texHeight; } set { texHeight = value; } }
        public Vector2 texelSize { get { return new Vector2(texWidth > 0 ? 1f / texWidth : 0f, texHeight > 0 ? 1f / texHeight : 0f); } }
        public IntPtr GetNativeTexturePtr() { return IntPtr.Zero; }
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTextureFormat format = RenderTextureFormat.Default;
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) : base(width, height) { this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public bool Create() { return true; }
        public void Release() { }
        public bool IsCreated() { return true; }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) { return new RenderTexture(width, height, depthBuffer); }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        Texture2D pixelsOwner;
        public TextureFormat format { get; private set; }
        public int mipmapCount { get; private set; }
        public bool alphaIsTransparency;

        Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height)
        {
            format = textureFormat;
            mipmapCount = mipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(width, height)), 2)) : 1;
            pixels = new Color32[width * height];
            pixelsOwner = this;
        }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height, textureFormat, mipChain) { }

        public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); t.SetPixels32(Enumerable.Repeat(new Color32(255, 255, 255, 255), 16).ToArray()); return t; } }
        public static Texture2D blackTexture { get { var t = new Texture2D(4, 4); t.SetPixels32(Enumerable.Repeat(new Color32(0, 0, 0, 255), 16).ToArray()); return t; } }

        // The pixel array, rows from the bottom; a memberwise copy (Object.Instantiate) gets its own on first use.
        Color32[] Px
        {
            get
            {
                if (!ReferenceEquals(pixelsOwner, this)) { pixels = (Color32[])pixels?.Clone() ?? new Color32[texWidth * texHeight]; pixelsOwner = this; }
                if (pixels.Length != texWidth * texHeight) pixels = new Color32[texWidth * texHeight];
                return pixels;
            }
        }
        public override int width { get { return texWidth; } set { throw new InvalidOperationException("Texture2D.width can't be set; use Reinitialize."); } }
        public override int height { get { return texHeight; } set { throw new InvalidOperationException("Texture2D.height can't be set; use Reinitialize."); } }

        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Repeat) { x = ((x % texWidth) + texWidth) % texWidth; y = ((y % texHeight) + texHeight) % texHeight; }
            else { x = Mathf.Clamp(x, 0, texWidth - 1); y = Mathf.Clamp(y, 0, texHeight - 1); }
            return y * texWidth + x;
        }
        public Color GetPixel(int x, int y) { return texWidth == 0 || texHeight == 0 ? Color.clear : (Color)Px[Index(x, y)]; }
        public Color GetPixelBilinear(float u, float v) { return GetPixel(Mathf.FloorToInt(u * texWidth), Mathf.FloorToInt(v * texHeight)); }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < texWidth && y < texHeight) Px[y * texWidth + x] = color; }
        public Color[] GetPixels() { return Px.Select(c => (Color)c).ToArray(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) result[j * blockWidth + i] = GetPixel(x + i, y + j);
            return result;
        }
        public void SetPixels(Color[] colors) { SetPixels(0, 0, texWidth, texHeight, colors); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        public Color32[] GetPixels32() { return (Color32[])Px.Clone(); }
        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < texWidth * texHeight) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, Px, texWidth * texHeight);
        }
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
        public bool Resize(int width, int height) { return Reinitialize(width, height); }
        public bool Reinitialize(int width, int height) { texWidth = width; texHeight = height; pixels = new Color32[width * height]; pixelsOwner = this; return true; }
        public bool Reinitialize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; return Reinitialize(width, height); }

        // Reads from the screen: nothing is drawn, so the area reads as the main camera's background colour.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            Camera cam = Camera.main;
            Color fill = cam != null ? cam.backgroundColor : Color.black;
            fill.a = 1f;
            for (int j = 0; j < (int)source.height; j++) for (int i = 0; i < (int)source.width; i++) SetPixel(destX + i, destY + j, fill);
        }

        public byte[] EncodeToPNG() { return Png.Encode(texWidth, texHeight, Px); }
        // Decodes a PNG (8-bit grey, RGB, palette, grey+alpha or RGBA, not interlaced) and takes its size; false for anything else.
        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (!Png.TryDecode(data, out int w, out int h, out Color32[] px)) return false;
            texWidth = w; texHeight = h; pixels = px; pixelsOwner = this; format = TextureFormat.RGBA32;
            return true;
        }
        public void LoadRawTextureData(byte[] data)
        {
            Color32[] px = Px;
            for (int i = 0; i < px.Length && i * 4 + 3 < data.Length; i++) px[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
        }
        public byte[] GetRawTextureData() { return Px.SelectMany(c => new[] { c.r, c.g, c.b, c.a }).ToArray(); }
    }

    // A minimal PNG codec: RGBA8 out; 8-bit non-interlaced images in.
    static class Png
    {
        static readonly uint[] CrcTable = Enumerable.Range(0, 256).Select(n =>
        {
            uint c = (uint)n;
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
            return c;
        }).ToArray();
        static uint Crc(byte[] data, int start, int length)
        {
            uint c = 0xFFFFFFFFu;
            for (int i = start; i < start + length; i++) c = CrcTable[(c ^ data[i]) & 0xFF] ^ (c >> 8);
            return c ^ 0xFFFFFFFFu;
        }
        static void BE(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
        static uint BE(byte[] b, int i) { return (uint)(b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]); }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            BE(s, (uint)data.Length);
            s.Write(body, 0, body.Length);
            BE(s, Crc(body, 0, body.Length));
        }

        public static byte[] Encode(int w, int h, Color32[] px)
        {
            var raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++) { Color32 c = px[y * w + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var ihdr = new MemoryStream();
            BE(ihdr, (uint)w); BE(ihdr, (uint)h);
            ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            Chunk(png, "IHDR", ihdr.ToArray());
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        public static bool TryDecode(byte[] data, out int w, out int h, out Color32[] px)
        {
            w = h = 0; px = null;
            if (data == null || data.Length < 33 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71) return false;
            int depth = 0, type = 0, interlace = 0;
            byte[] palette = null, trns = null;
            var idat = new MemoryStream();
            for (int i = 8; i + 8 <= data.Length;)
            {
                int len = (int)BE(data, i);
                string ct = System.Text.Encoding.ASCII.GetString(data, i + 4, 4);
                if (i + 12 + len > data.Length) return false;
                if (ct == "IHDR") { w = (int)BE(data, i + 8); h = (int)BE(data, i + 12); depth = data[i + 16]; type = data[i + 17]; interlace = data[i + 20]; }
                else if (ct == "PLTE") palette = data.Skip(i + 8).Take(len).ToArray();
                else if (ct == "tRNS") trns = data.Skip(i + 8).Take(len).ToArray();
                else if (ct == "IDAT") idat.Write(data, i + 8, len);
                else if (ct == "IEND") break;
                i += 12 + len;
            }
            int channels = type switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 0 };
            if (depth != 8 || channels == 0 || interlace != 0 || w <= 0 || h <= 0 || (type == 3 && palette == null)) return false;
            byte[] raw;
            try
            {
                idat.Position = 0;
                var outStream = new MemoryStream();
                using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(outStream);
                raw = outStream.ToArray();
            }
            catch (InvalidDataException) { return false; }
            int stride = w * channels;
            if (raw.Length < h * (stride + 1)) return false;
            var prev = new byte[stride];
            var cur = new byte[stride];
            px = new Color32[w * h];
            for (int y = 0; y < h; y++)
            {
                int f = raw[y * (stride + 1)];
                for (int i = 0; i < stride; i++)
                {
                    int x = raw[y * (stride + 1) + 1 + i], a = i >= channels ? cur[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                    int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                    cur[i] = (byte)(f switch { 1 => x + a, 2 => x + b, 3 => x + (a + b) / 2, 4 => x + (pa <= pb && pa <= pc ? a : pb <= pc ? b : c), _ => x });
                }
                for (int x = 0; x < w; x++)
                {
                    int o = x * channels;
                    Color32 col;
                    switch (type)
                    {
                        case 0: col = new Color32(cur[o], cur[o], cur[o], 255); break;
                        case 2: col = new Color32(cur[o], cur[o + 1], cur[o + 2], 255); break;
                        case 3: int k = cur[o] * 3; col = k + 2 < palette.Length ? new Color32(palette[k], palette[k + 1], palette[k + 2], trns != null && cur[o] < trns.Length ? trns[cur[o]] : (byte)255) : new Color32(0, 0, 0, 255); break;
                        case 4: col = new Color32(cur[o], cur[o], cur[o], cur[o + 1]); break;
                        default: col = new Color32(cur[o], cur[o + 1], cur[o + 2], cur[o + 3]); break;
                    }
                    px[(h - 1 - y) * w + x] = col;
                }
                var t = prev; prev = cur; cur = t;
            }
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 textureRectOffset { get { return Vector2.zero; } }
        // The pivot in pixels from the rect's bottom-left corner, as Unity reports it.
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        public bool packed { get { return false; } }

        Sprite() { objName = ""; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default(Vector4))
        {
            if (texture == null) return null;
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, border = border, objName = "" };
        }
        // The sprite's box in local units around its pivot.
        public Bounds bounds
        {
            get
            {
                Vector2 size = rect.size / pixelsPerUnit, center = (rect.size * 0.5f - pivot) / pixelsPerUnit;
                return new Bounds(new Vector3(center.x, center.y, 0f), new Vector3(size.x, size.y, 0f));
            }
        }
    }
}
