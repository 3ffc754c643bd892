// Stand-in for Unity's textures and sprites: Texture, Texture2D, RenderTexture, Sprite and their enums (the engine is not rebuilt; no GPU).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0
    }

    public enum RenderTextureReadWrite
    {
        Default = 0
    }

    public enum FilterMode
    {
        Bilinear = 1
    }

    public enum TextureWrapMode
    {
        Clamp = 1
    }

    public class Texture : Object
    {
        protected int _Width;
        protected int _Height;

        public int width { get { return _Width; } }
        public int height { get { return _Height; } }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    // Keeps the image bytes it is given; LoadImage reads only the size from a PNG or JPEG header.
    public class Texture2D : Texture
    {
        private byte[] _ImageBytes;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// Unlike Unity, the format and mipChain arguments are ignored; the stub keeps only the
        /// size.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            _Width = width;
            _Height = height;
        }

        // On data that is neither PNG nor JPEG the texture becomes 8x8 and false is returned, as in Unity.
        public bool LoadImage(byte[] data)
        {
            int w;
            int h;
            if (data != null && (TryReadPngSize(data, out w, out h) || TryReadJpegSize(data, out w, out h)))
            {
                _Width = w;
                _Height = h;
                _ImageBytes = data;
                return true;
            }
            _Width = 8;
            _Height = 8;
            _ImageBytes = null;
            return false;
        }

        // Nothing is rendered, so the pixels stay as they were; the size does not change.
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

        /// <summary>
        /// Does nothing here, where Unity uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>
        /// Does nothing here, so the size and stored bytes stay as they were; Unity converts the
        /// texture to a compressed format.
        /// </summary>
        public void Compress(bool highQuality) { }

        /// <summary>
        /// Unity encodes the current pixels; this returns the bytes LoadImage kept when they were a
        /// PNG, otherwise a blank PNG of the texture's size, where a size of 0 becomes 1.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            int w;
            int h;
            if (_ImageBytes != null && TryReadPngSize(_ImageBytes, out w, out h)) return _ImageBytes;
            return MinimalPng(Math.Max(1, _Width), Math.Max(1, _Height));
        }

        public byte[] EncodeToJPG() { return EncodeToJPG(75); }

        /// <summary>
        /// The quality is ignored: a JPEG given to LoadImage comes back unchanged, and anything
        /// else comes back as a mid-grey JPEG.
        /// </summary>
        public byte[] EncodeToJPG(int quality)
        {
            int w;
            int h;
            if (_ImageBytes != null && TryReadJpegSize(_ImageBytes, out w, out h)) return _ImageBytes;
            return MinimalJpeg(Math.Max(1, _Width), Math.Max(1, _Height));
        }

        private static int ReadBigEndian32(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }

        private static bool TryReadPngSize(byte[] data, out int width, out int height)
        {
            width = 0;
            height = 0;
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data.Length < 24) return false;
            for (int i = 0; i < signature.Length; i++) if (data[i] != signature[i]) return false;
            // The first chunk must be IHDR: length(4) "IHDR"(4) width(4) height(4).
            if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R') return false;
            width = ReadBigEndian32(data, 16);
            height = ReadBigEndian32(data, 20);
            return width > 0 && height > 0;
        }

        // Walks the JPEG markers up to the first start-of-frame, which holds the size.
        private static bool TryReadJpegSize(byte[] data, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8) return false;
            int pos = 2;
            while (pos + 4 <= data.Length)
            {
                if (data[pos] != 0xFF) return false;
                byte marker = data[pos + 1];
                if (marker == 0xFF) { pos++; continue; }
                if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { pos += 2; continue; }
                if (marker == 0xD9 || marker == 0xDA) return false;
                int length = (data[pos + 2] << 8) | data[pos + 3];
                bool bStartOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                if (bStartOfFrame)
                {
                    if (pos + 9 > data.Length) return false;
                    height = (data[pos + 5] << 8) | data[pos + 6];
                    width = (data[pos + 7] << 8) | data[pos + 8];
                    return width > 0 && height > 0;
                }
                pos += 2 + length;
            }
            return false;
        }

        // A w x h PNG, 8-bit RGBA, every pixel transparent black.
        private static byte[] MinimalPng(int w, int h)
        {
            MemoryStream raw = new MemoryStream();
            byte[] row = new byte[1 + w * 4];
            for (int y = 0; y < h; y++) raw.Write(row, 0, row.Length);
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(z);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] ihdr = new byte[13];
            WriteBigEndian32(ihdr, 0, w);
            WriteBigEndian32(ihdr, 4, h);
            ihdr[8] = 8;
            ihdr[9] = 6;
            WritePngChunk(png, "IHDR", ihdr);
            WritePngChunk(png, "IDAT", packed.ToArray());
            WritePngChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteBigEndian32(byte[] b, int i, int v)
        {
            b[i] = (byte)(v >> 24);
            b[i + 1] = (byte)(v >> 16);
            b[i + 2] = (byte)(v >> 8);
            b[i + 3] = (byte)v;
        }

        private static void WritePngChunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteBigEndian32(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = Crc32Step(crc, head[i]);
            foreach (byte b in data) crc = Crc32Step(crc, b);
            crc ^= 0xFFFFFFFF;
            byte[] tail = new byte[4];
            WriteBigEndian32(tail, 0, (int)crc);
            s.Write(tail, 0, 4);
        }

        private static uint Crc32Step(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }

        // A w x h baseline greyscale JPEG, every pixel mid grey. Each Huffman table holds one
        // 1-bit code (DC difference 0, AC end-of-block), so every 8x8 block is the bits "00".
        private static byte[] MinimalJpeg(int w, int h)
        {
            MemoryStream s = new MemoryStream();
            s.Write(new byte[] { 0xFF, 0xD8 }, 0, 2);
            // Quantisation table 0, all ones.
            s.Write(new byte[] { 0xFF, 0xDB, 0x00, 0x43, 0x00 }, 0, 5);
            for (int i = 0; i < 64; i++) s.WriteByte(1);
            // Baseline frame, 8-bit, one component (id 1, 1x1 sampling, table 0).
            s.Write(new byte[] { 0xFF, 0xC0, 0x00, 0x0B, 0x08, (byte)(h >> 8), (byte)h, (byte)(w >> 8), (byte)w, 0x01, 0x01, 0x11, 0x00 }, 0, 13);
            // Huffman tables: DC 0 and AC 0, one code of length 1 for symbol 0.
            byte[] counts = new byte[16];
            counts[0] = 1;
            foreach (byte tableClass in new byte[] { 0x00, 0x10 })
            {
                s.Write(new byte[] { 0xFF, 0xC4, 0x00, 0x14, tableClass }, 0, 5);
                s.Write(counts, 0, 16);
                s.WriteByte(0x00);
            }
            // Start of scan: one component, tables 0/0, full spectrum.
            s.Write(new byte[] { 0xFF, 0xDA, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3F, 0x00 }, 0, 10);
            long blocks = (long)((w + 7) / 8) * ((h + 7) / 8);
            long bits = blocks * 2;
            long zeroBytes = bits / 8;
            for (long i = 0; i < zeroBytes; i++) s.WriteByte(0x00);
            int rest = (int)(bits % 8);
            if (rest > 0) s.WriteByte((byte)(0xFF >> rest));
            s.Write(new byte[] { 0xFF, 0xD9 }, 0, 2);
            return s.ToArray();
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.ARGB32) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
            : this(width, height, depth, format, RenderTextureReadWrite.Default) { }

        /// <summary>
        /// Depth, format and readWrite are ignored, and no GPU surface is made, unlike Unity.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            _Width = width;
            _Height = height;
        }

        /// <summary>
        /// A plain static property here; in Unity, setting it changes the GPU render target that
        /// ReadPixels reads from.
        /// </summary>
        public static RenderTexture active { get; set; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// rect and pivot are ignored, so the sprite keeps only the texture; Unity uses them to cut
        /// out and place the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null) return null;
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            return sprite;
        }
    }
}
