// Stand-in for Mono.Android's Android.Graphics and Android.Graphics.Drawables: the members the Droid head calls. A bitmap keeps its size and one fill colour; it encodes as a PNG of that colour.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public Color(int r, int g, int b, int a)
        {
            argb = (a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255);
        }

        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;

        public static Color Transparent => new Color(0);
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));

        /// <summary>
        /// "#RRGGBB" or "#AARRGGBB".
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            var value = Convert.ToUInt32(colorString.TrimStart('#'), 16);
            return new Color(unchecked((int)(colorString.Length == 7 ? value | 0xFF000000 : value)));
        }

        public static implicit operator int(Color color) => color.argb;
    }

    public class Point : Java.Lang.Object
    {
        public int X { get; set; }
        public int Y { get; set; }
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1
    }

    public class Typeface : Java.Lang.Object
    {
        Typeface(string asset)
        {
            Asset = asset;
        }

        public string Asset { get; }

        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path) => new Typeface(path);
    }

    public class Shader : Java.Lang.Object
    {
        public sealed class TileMode : Java.Lang.Object
        {
            public static TileMode Mirror { get; } = new TileMode();
        }
    }

    public class LinearGradient : Shader
    {
        public LinearGradient(float x0, float y0, float x1, float y1, Color color0, Color color1, TileMode tile)
        {
            Color0 = color0;
        }

        internal Color Color0 { get; }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            public static Mode SrcAtop { get; } = new Mode();
        }
    }

    public class Paint : Java.Lang.Object
    {
        public Paint()
        {
        }

        public Paint(PaintFlags flags)
        {
            AntiAlias = flags.HasFlag(PaintFlags.AntiAlias);
        }

        public bool Dither { get; set; }
        public bool AntiAlias { get; set; }
        public Color Color { get; set; }
        public float TextSize { get; set; }
        public Align TextAlign { get; set; }
        internal Shader Shader { get; private set; }

        public Shader SetShader(Shader shader)
        {
            Shader = shader;
            return shader;
        }

        public void SetShadowLayer(float radius, float dx, float dy, Color shadowColor)
        {
        }

        public sealed class Align : Java.Lang.Object
        {
            public static Align Left { get; } = new Align();
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        readonly Config bitmapConfig;

        Bitmap(int width, int height, Config config)
        {
            Width = width;
            Height = height;
            bitmapConfig = config;
        }

        public int Width { get; }
        public int Height { get; }
        internal Color Fill { get; set; }

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height, config);

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight, src.bitmapConfig) { Fill = src.Fill };

        public Config GetConfig() => bitmapConfig;

        public Bitmap Copy(Config config, bool isMutable) => new Bitmap(Width, Height, config) { Fill = Fill };

        /// <summary>
        /// Writes the bitmap as a PNG whatever the format asked for (there is no JPEG encoder here).
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            var header = new byte[13];
            WriteInt(header, 0, Width);
            WriteInt(header, 4, Height);
            header[8] = 8;
            header[9] = 6;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + Width * 4];
                for (int x = 0; x < Width; x++)
                {
                    row[1 + x * 4] = Fill.R;
                    row[2 + x * 4] = Fill.G;
                    row[3 + x * 4] = Fill.B;
                    row[4 + x * 4] = Fill.A;
                }
                for (int y = 0; y < Height; y++)
                {
                    z.Write(row, 0, row.Length);
                }
            }
            stream.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            WriteChunk(stream, "IHDR", header);
            WriteChunk(stream, "IDAT", raw.ToArray());
            WriteChunk(stream, "IEND", new byte[0]);
            return true;
        }

        static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static void WriteChunk(Stream stream, string type, byte[] data)
        {
            var chunk = new byte[8 + data.Length];
            WriteInt(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                chunk[4 + i] = (byte)type[i];
            }
            Array.Copy(data, 0, chunk, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < chunk.Length; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            stream.Write(chunk, 0, chunk.Length);
            var tail = new byte[4];
            WriteInt(tail, 0, (int)~crc);
            stream.Write(tail, 0, 4);
        }

        public sealed class Config : Java.Lang.Object
        {
            public static Config Argb8888 { get; } = new Config();
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            public static CompressFormat Jpeg { get; } = new CompressFormat();
            public static CompressFormat Png { get; } = new CompressFormat();
        }
    }

    /// <summary>
    /// Reads an image's size from its PNG or JPEG header; the pixels themselves are not decoded.
    /// Gives null for data that is neither, as Android does for what it can't decode.
    /// </summary>
    public class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var d = new ReadOnlySpan<byte>(data, offset, length);
            if (d.Length > 24 && d[0] == 137 && d[1] == 'P')
            {
                return Bitmap.CreateBitmap(ReadInt(d, 16), ReadInt(d, 20), Bitmap.Config.Argb8888);
            }
            for (int i = 2; d.Length > 1 && d[0] == 0xFF && d[1] == 0xD8 && i + 9 < d.Length;)
            {
                byte marker = d[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    return Bitmap.CreateBitmap(d[i + 7] << 8 | d[i + 8], d[i + 5] << 8 | d[i + 6], Bitmap.Config.Argb8888);
                }
                i += 2 + (d[i + 2] << 8 | d[i + 3]);
            }
            return null;
        }

        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
        {
            var file = res.FindImageFile(id);
            if (file == null || !File.Exists(file))
            {
                return null;
            }
            var bytes = File.ReadAllBytes(file);
            return DecodeByteArray(bytes, 0, bytes.Length);
        }

        static int ReadInt(ReadOnlySpan<byte> d, int offset) => d[offset] << 24 | d[offset + 1] << 16 | d[offset + 2] << 8 | d[offset + 3];

        public class Options : Java.Lang.Object
        {
        }
    }

    public class Canvas : Java.Lang.Object
    {
        readonly Bitmap bitmap;
        int saveCount;

        public Canvas(Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        public int Width => bitmap.Width;

        public void DrawColor(Color color) => bitmap.Fill = color;

        public void DrawPaint(Paint paint) => bitmap.Fill = paint.Shader is LinearGradient gradient ? gradient.Color0 : paint.Color;

        public int Save() => ++saveCount;

        public void Translate(float x, float y)
        {
        }

        public void Restore() => saveCount--;
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public virtual void Draw(Canvas canvas)
        {
        }

        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
        }
    }

    public class GradientDrawable : Drawable
    {
        Color? color;

        public void SetColor(Color argb) => color = argb;

        public void SetStroke(int width, Color color)
        {
        }

        public void SetCornerRadius(float radius)
        {
        }

        public override void Draw(Canvas canvas)
        {
            if (color != null)
            {
                canvas.DrawColor(color.Value);
            }
        }
    }

    public class StateListDrawable : Drawable
    {
        readonly List<(int[] states, Drawable drawable)> items = new List<(int[], Drawable)>();

        public void AddState(int[] stateSet, Drawable drawable) => items.Add((stateSet, drawable));

        public override void Draw(Canvas canvas)
        {
            var normal = items.Find(item => item.states.Length == 0);
            normal.drawable?.Draw(canvas);
        }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }
}
