// Stands in for the Android host: Mono.Android's Android.Graphics, Android.Graphics.Drawables and
// Android.Media.ExifInterface. Plain: no pixels. A bitmap knows its size (read from the image file's header
// when decoded); drawables hold what they were given; encoding a bitmap is not possible here.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public Color(int argb) : this((byte)(argb >> 16), (byte)(argb >> 8), (byte)argb, (byte)(argb >> 24)) { }

        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color Argb(int alpha, int red, int green, int blue) => new Color((byte)red, (byte)green, (byte)blue, (byte)alpha);

        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;

        public static implicit operator int(Color color) => color.ToArgb();

        public static bool operator ==(Color left, Color right) => left.ToArgb() == right.ToArgb();

        public static bool operator !=(Color left, Color right) => !(left == right);

        public override bool Equals(object obj) => obj is Color c && c == this;

        public override int GetHashCode() => ToArgb();

        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Gray => new Color(unchecked((int)0xFF808080));
        public static Color LightGray => new Color(unchecked((int)0xFFD3D3D3));
        public static Color Yellow => new Color(unchecked((int)0xFFFFFF00));
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3,
    }

    public sealed class Typeface : Java.Lang.Object
    {
        Typeface(string family, TypefaceStyle style)
        {
            Family = family;
            Style = style;
        }

        public string Family { get; }

        public TypefaceStyle Style { get; }

        public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);

        public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName ?? Default.Family, style);

        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface((family ?? Default).Family, style);

        public static Typeface DefaultFromStyle(TypefaceStyle style) => new Typeface(Default.Family, style);

        /// <summary>A font of the app's assets; a missing asset throws, as on Android.</summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            mgr.Open(path).Dispose();
            return new Typeface(path, TypefaceStyle.Normal);
        }
    }

    public sealed class Rect : Java.Lang.Object
    {
        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
    }

    public static class PorterDuff
    {
        public enum Mode
        {
            Clear,
            SrcAtop,
        }
    }

    public class Paint : Java.Lang.Object
    {
        public Color Color { get; set; }

        public float StrokeWidth { get; set; }

        public Style PaintStyle { get; private set; } = Style.Fill;

        public void SetStyle(Style style) => PaintStyle = style;

        public sealed class Style : Java.Lang.Object
        {
            Style() { }

            public static readonly Style Fill = new Style();
            public static readonly Style Stroke = new Style();
        }
    }

    /// <summary>The transform of a bitmap; only its quarter turns change the size of what it makes.</summary>
    public class Matrix : Java.Lang.Object
    {
        internal float rotation;
        internal float scaleX = 1, scaleY = 1;

        public bool PreRotate(float degrees)
        {
            rotation += degrees;
            return true;
        }

        public bool PostScale(float sx, float sy)
        {
            scaleX *= sx;
            scaleY *= sy;
            return true;
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        /// <summary>
        /// No size check here: Android throws an IllegalArgumentException when width or height is
        /// zero or less.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);

        /// <summary>
        /// Neither the source nor its bounds are checked here, whereas Android throws when x +
        /// width or y + height goes past the source's size.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height) => new Bitmap(width, height);

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            var w = (int)Math.Round(width * Math.Abs(m.scaleX));
            var h = (int)Math.Round(height * Math.Abs(m.scaleY));
            // Android maps the rectangle through the whole matrix and takes its bounding box, so a
            // 45° turn grows the bitmap there. Here rotation / 90 is rounded to even, so 45 gives
            // 0 and a 400×300 source stays 400×300, while 90 gives 300×400.
            return ((int)Math.Round(m.rotation / 90) % 2 == 0) ? new Bitmap(w, h) : new Bitmap(h, w);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight);

        internal static Bitmap OfSize(int width, int height) => new Bitmap(width, height);

        /// <summary>Encoding needs the pixels, which the stand-in does not keep.</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream) =>
            throw new NotSupportedException("The Android stand-in keeps no pixels: a bitmap cannot be encoded here.");

        public sealed class Config : Java.Lang.Object
        {
            Config() { }

            public static readonly Config Argb8888 = new Config();
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            CompressFormat() { }

            public static readonly CompressFormat Jpeg = new CompressFormat();
            public static readonly CompressFormat Png = new CompressFormat();
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);

        /// <summary>Reads the image's size from its file; null when the file is missing or not an image.
        /// With InJustDecodeBounds only the options are filled in.</summary>
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (!File.Exists(pathName))
                return null;
            using (var stream = File.OpenRead(pathName))
                return DecodeStream(stream, opts);
        }

        public static Bitmap DecodeStream(Stream stream, Options opts = null)
        {
            var header = new byte[64 * 1024];
            int length = 0, read;
            while (length < header.Length && (read = stream.Read(header, length, header.Length - length)) > 0)
                length += read;
            // When decoding fails, Android sets OutWidth and OutHeight to -1, but here they keep
            // what they held. Only the first 64 KiB are searched, and WebP, which Android decodes,
            // gives null here.
            if (!ImageSize(header, length, out var width, out var height))
                return null;
            // Android rounds InSampleSize down to a power of two, but here any value divides as
            // is, so 3 turns a width of 1200 into 400 where Android gives 600.
            var sample = Math.Max(1, opts?.InSampleSize ?? 1);
            if (opts != null)
            {
                opts.OutWidth = width / sample;
                opts.OutHeight = height / sample;
                if (opts.InJustDecodeBounds)
                    return null;
            }
            return Bitmap.OfSize(width / sample, height / sample);
        }

        static int Big16(byte[] b, int i) => (b[i] << 8) | b[i + 1];

        /// <summary>The size from a PNG, GIF, BMP or JPEG header.</summary>
        static bool ImageSize(byte[] b, int length, out int width, out int height)
        {
            width = height = 0;
            if (length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                width = (Big16(b, 16) << 16) | Big16(b, 18);
                height = (Big16(b, 20) << 16) | Big16(b, 22);
            }
            else if (length >= 10 && b[0] == 'G' && b[1] == 'I' && b[2] == 'F')
            {
                width = b[6] | (b[7] << 8);
                height = b[8] | (b[9] << 8);
            }
            else if (length >= 26 && b[0] == 'B' && b[1] == 'M')
            {
                width = BitConverter.ToInt32(b, 18);
                height = Math.Abs(BitConverter.ToInt32(b, 22));
            }
            else if (length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                for (int i = 2; i + 9 < length && b[i] == 0xFF; i += 2 + Big16(b, i + 2))
                {
                    var marker = b[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = Big16(b, i + 5);
                        width = Big16(b, i + 7);
                        break;
                    }
                }
            }
            return width > 0 && height > 0;
        }
    }

    /// <summary>
    /// Every drawing call of this Canvas is empty: unlike on Android, nothing reaches the bitmap's
    /// pixels.
    /// </summary>
    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap) { }

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) { }

        public void DrawColor(Color color) { }

        public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) { }
    }
}

namespace Android.Graphics.Drawables
{
    using Android.Graphics;

    public class Drawable : Java.Lang.Object
    {
        public Rect Bounds { get; set; }

        public Color? ColorFilter { get; private set; }

        /// <summary>
        /// The mode is ignored and only the color kept, whereas Android blends with the given
        /// Porter-Duff mode.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = color;

        public void ClearColorFilter() => ColorFilter = null;

        public void SetBounds(int left, int top, int right, int bottom) => Bounds = new Rect(left, top, right, bottom);

        protected virtual bool OnStateChange(int[] state) => false;
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }

        public Color Color { get; set; }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }

        /// <summary>
        /// The resources are ignored, whereas Android uses them to set the bitmap's target density.
        /// </summary>
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap) : this(bitmap) { }

        public Bitmap Bitmap { get; }
    }

    public class StateListDrawable : Drawable
    {
        readonly List<KeyValuePair<int[], Drawable>> states = new List<KeyValuePair<int[], Drawable>>();

        /// <summary>
        /// The pairs are only stored: unlike on Android, no state change ever picks one of them to
        /// draw.
        /// </summary>
        public void AddState(int[] stateSet, Drawable drawable) => states.Add(new KeyValuePair<int[], Drawable>(stateSet, drawable));
    }

    public class LayerDrawable : Drawable
    {
        public LayerDrawable(Drawable[] layers) { Layers = layers; }

        public Drawable[] Layers { get; }
    }

    public enum ShapeType
    {
        Rectangle = 0,
        Oval = 1,
        Line = 2,
        Ring = 3,
    }

    public class GradientDrawable : Drawable
    {
        public ShapeType Shape { get; private set; }
        public Color Color { get; private set; }
        public int StrokeWidth { get; private set; }
        public Color StrokeColor { get; private set; }
        public float CornerRadius { get; private set; }

        public void SetShape(ShapeType shape) => Shape = shape;
        public void SetColor(Color argb) => Color = argb;
        public void SetStroke(int width, Color color) { StrokeWidth = width; StrokeColor = color; }
        public void SetCornerRadius(float radius) => CornerRadius = radius;
    }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable() { }

        public ShapeDrawable(Shapes.Shape s) { Shape = s; }

        public Shapes.Shape Shape { get; }

        public Paint Paint { get; } = new Paint();

        public int IntrinsicWidth { get; private set; } = -1;

        public int IntrinsicHeight { get; private set; } = -1;

        public void SetIntrinsicWidth(int width) => IntrinsicWidth = width;

        public void SetIntrinsicHeight(int height) => IntrinsicHeight = height;

        /// <summary>
        /// Padding is dropped here, whereas Android keeps it and hands it back from GetPadding.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom) { }
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object
    {
    }

    public class RectShape : Shape
    {
    }
}

namespace Android.Media
{
    /// <summary>The Exif tags of a JPEG file; only the orientation tag is read.</summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        readonly string orientation;

        public ExifInterface(string filename)
        {
            var b = File.ReadAllBytes(filename);
            for (int i = 2; i + 4 < b.Length && b[0] == 0xFF && b[1] == 0xD8 && b[i] == 0xFF; i += 2 + ((b[i + 2] << 8) | b[i + 3]))
            {
                if (b[i + 1] != 0xE1 || i + 10 >= b.Length || b[i + 4] != 'E' || b[i + 5] != 'x' || b[i + 6] != 'i' || b[i + 7] != 'f')
                    continue;
                int tiff = i + 10;
                bool little = b[tiff] == 'I';
                int U16(int p) => little ? b[p] | (b[p + 1] << 8) : (b[p] << 8) | b[p + 1];
                int U32(int p) => little ? U16(p) | (U16(p + 2) << 16) : (U16(p) << 16) | U16(p + 2);
                int ifd = tiff + U32(tiff + 4);
                for (int n = 0, count = U16(ifd); n < count && ifd + 14 + n * 12 <= b.Length; n++)
                    if (U16(ifd + 2 + n * 12) == 0x0112)
                        orientation = U16(ifd + 2 + n * 12 + 8).ToString();
                break;
            }
        }

        public string GetAttribute(string tag) => tag == TagOrientation ? orientation : null;
    }
}
