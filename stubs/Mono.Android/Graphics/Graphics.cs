// Stand-in for Android.Graphics (Bitmap, SurfaceTexture) and Android.Graphics.Drawables.Drawable of
// Mono.Android, for what the code calls. A Drawable here is the resource it was loaded from.
using System.IO;
using System.Threading.Tasks;

namespace Android.Graphics
{
    public class SurfaceTexture
    {
    }

    public class Bitmap
    {
        public enum CompressFormat
        {
            Jpeg,
            Png,
        }

        public Task<bool> CompressAsync(CompressFormat format, int quality, Stream stream)
        {
            return Task.FromResult(false);
        }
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
