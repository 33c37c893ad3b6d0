// Stand-in for Android.Graphics (Bitmap, BitmapFactory, Color, SurfaceTexture) and
// Android.Graphics.Drawables.Drawable of Mono.Android, for what the code calls. The app's images
// are not in this build: a Drawable here is the resource it was loaded from, and a Bitmap the
// resource it was decoded from, at the size it was scaled to (0 by 0 until then).
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content.Res;

namespace Android.Graphics
{
    public class SurfaceTexture
    {
    }

    public class Bitmap : IDisposable
    {
        internal Bitmap(int resourceId, int width, int height)
        {
            ResourceId = resourceId;
            Width = width;
            Height = height;
        }

        public enum CompressFormat
        {
            Jpeg,
            Png,
        }

        public int ResourceId { get; }

        public int Width { get; }

        public int Height { get; }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (src == null)
                throw new ArgumentNullException(nameof(src));
            return new Bitmap(src.ResourceId, dstWidth, dstHeight);
        }

        public Task<bool> CompressAsync(CompressFormat format, int quality, Stream stream)
        {
            return Task.FromResult(false);
        }

        public void Dispose()
        {
        }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeResource(Resources res, int id)
        {
            return new Bitmap(id, 0, 0);
        }
    }

    /// <summary>A colour as Android keeps it: alpha, red, green and blue, a byte each.</summary>
    public readonly struct Color
    {
        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public byte A { get; }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public override string ToString() => $"#{A:x2}{R:x2}{G:x2}{B:x2}";
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        internal Drawable(int resourceId)
        {
            ResourceId = resourceId;
        }

        public int ResourceId { get; }
    }
}
