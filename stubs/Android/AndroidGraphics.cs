// Stand-in for Mono.Android's Android.Graphics and Android.Graphics.Drawables: the members the Droid head calls. A bitmap keeps its pixels in SkiaSharp, which decodes, scales, crops and encodes them (PNG or JPEG as asked); a canvas only fills its bitmap with one colour.
using System;
using System.Collections.Generic;
using System.IO;
using SkiaSharp;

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
            // Only hex digits are read: a colour name such as "red", which Android accepts, throws
            // FormatException here. Any length other than 7 is used as given, where Android throws
            // for lengths other than 7 and 9.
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
        /// <summary>
        /// Only the first colour is kept; the end points, second colour and tile mode are ignored,
        /// so no gradient is drawn.
        /// </summary>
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

        Bitmap(SKBitmap pixels, Config config)
        {
            Pixels = pixels;
            bitmapConfig = config;
        }

        public int Width => Pixels.Width;
        public int Height => Pixels.Height;
        internal SKBitmap Pixels { get; }

        internal void Fill(Color color) => Pixels.Erase(new SKColor((uint)(int)color));

        internal static Bitmap Decode(SKBitmap pixels) => pixels == null ? null : new Bitmap(pixels, Config.Argb8888);

        /// <summary>
        /// A new bitmap of transparent pixels.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            var bitmap = new Bitmap(new SKBitmap(width, height), config);
            bitmap.Fill(Color.Transparent);
            return bitmap;
        }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height)
        {
            var subset = new SKBitmap();
            source.Pixels.ExtractSubset(subset, SKRectI.Create(x, y, width, height));
            return new Bitmap(subset.Copy(), source.bitmapConfig);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) =>
            new Bitmap(src.Pixels.Resize(new SKImageInfo(dstWidth, dstHeight), new SKSamplingOptions(filter ? SKFilterMode.Linear : SKFilterMode.Nearest)), src.bitmapConfig);

        public Config GetConfig() => bitmapConfig;

        /// <summary>
        /// Frees the pixels; the bitmap must not be drawn or read afterwards.
        /// </summary>
        public void Recycle() => Pixels.Dispose();

        public Bitmap Copy(Config config, bool isMutable) => new Bitmap(Pixels.Copy(), config);

        public bool Compress(CompressFormat format, int quality, Stream stream) =>
            Pixels.Encode(stream, format == CompressFormat.Jpeg ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Png, quality);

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
    /// Decodes PNG and JPEG (and the other formats SkiaSharp reads); null for data it can't
    /// decode, as Android gives.
    /// </summary>
    public class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => Bitmap.Decode(SKBitmap.Decode(new ReadOnlySpan<byte>(data, offset, length)));

        public static Bitmap DecodeFile(string pathName) => File.Exists(pathName) ? Bitmap.Decode(SKBitmap.Decode(pathName)) : null;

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

        /// <summary>
        /// Erase replaces every pixel, so a translucent colour is not blended over what is there as
        /// Android's DrawColor does.
        /// </summary>
        public void DrawColor(Color color) => bitmap.Fill(color);

        public void DrawPaint(Paint paint) => bitmap.Fill(paint.Shader is LinearGradient gradient ? gradient.Color0 : paint.Color);

        public int Save() => ++saveCount;

        public void Translate(float x, float y)
        {
        }

        /// <summary>
        /// Only a counter: no state is saved or restored, and it goes negative where Android throws
        /// for more restores than saves.
        /// </summary>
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

        /// <summary>
        /// Always draws the first item with an empty state set, whatever the view's state; Android
        /// picks the first item matching the current state.
        /// </summary>
        public override void Draw(Canvas canvas)
        {
            var normal = items.Find(item => item.states.Length == 0);
            normal.drawable?.Draw(canvas);
        }
    }

    /// <summary>
    /// Draw is not overridden, so this draws nothing, unlike Android, which draws the bitmap.
    /// </summary>
    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }
}
