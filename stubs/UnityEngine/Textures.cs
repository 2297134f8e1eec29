// Stand-in for the Unity engine's textures, sprites and screen capture: sizes and stored pixels only, no renderer.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGBAFloat = 20, ASTC_RGB_12x12 = 53 }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) { Dimensionner(width, height); }
        /// <summary>
        /// The format and mip-chain arguments are ignored: pixels are always kept as one Color per
        /// texel, unlike Unity, which stores the requested format and builds mipmaps when asked.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        void Dimensionner(int l, int h) { width = l; height = h; pixels = null; }
        Color[] Pixels => pixels ??= new Color[width * height];

        /// <summary>Takes the size from a PNG or JPEG header (the pixels are not decoded); other data gives Unity's 8x8 error image and false.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data != null && data.Length >= 24 && data[0] == 0x89 && Encoding.ASCII.GetString(data, 1, 3) == "PNG")
            {
                Dimensionner(GrosBoutiste(data, 16, 4), GrosBoutiste(data, 20, 4));
                return true;
            }
            for (int i = 2; data != null && data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length; )
            {
                if (data[i] != 0xFF) break;
                byte m = data[i + 1];
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    Dimensionner(GrosBoutiste(data, i + 7, 2), GrosBoutiste(data, i + 5, 2));
                    return true;
                }
                i += 2 + GrosBoutiste(data, i + 2, 2);
            }
            Dimensionner(8, 8);
            return false;
        }
        static int GrosBoutiste(byte[] d, int debut, int n) { int v = 0; for (int i = 0; i < n; i++) v = v << 8 | d[debut + i]; return v; }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var bloc = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) Array.Copy(Pixels, (y + j) * width + x, bloc, j * blockWidth, blockWidth);
            return bloc;
        }
        public void SetPixels(Color[] colors) => Array.Copy(colors, Pixels, Pixels.Length);
        /// <summary>
        /// Does nothing here, whereas Unity's Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        /// <summary>
        /// The pivot argument is dropped in this stub, whereas a Unity sprite keeps it and reports
        /// it through Sprite.pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public static class ScreenCapture
    {
        public const int Largeur = 1920, Hauteur = 1080;

        /// <summary>There is no renderer: writes a black PNG of 1920x1080 times superSize (Unity writes PNG data whatever the extension).</summary>
        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            int f = Math.Max(1, superSize);
            try { File.WriteAllBytes(filename, PngVide(Largeur * f, Hauteur * f)); }
            catch (Exception e) { Debug.LogError("Failed to store screen shot (" + filename + "): " + e.Message); }
        }

        static byte[] PngVide(int l, int h)
        {
            var brut = new MemoryStream();
            using (var z = new ZLibStream(brut, CompressionLevel.Optimal, true))
            {
                var ligne = new byte[1 + 3 * l];
                for (int y = 0; y < h; y++) z.Write(ligne, 0, ligne.Length);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            Bloc(png, "IHDR", new byte[] { (byte)(l >> 24), (byte)(l >> 16), (byte)(l >> 8), (byte)l, (byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, 2, 0, 0, 0 });
            Bloc(png, "IDAT", brut.ToArray());
            Bloc(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Bloc(Stream s, string type, byte[] donnees)
        {
            byte[] tout = new byte[4 + donnees.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, tout, 0);
            donnees.CopyTo(tout, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in tout) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
            crc = ~crc;
            void Entier(uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
            Entier((uint)donnees.Length);
            s.Write(tout, 0, tout.Length);
            Entier(crc);
        }
    }
}
