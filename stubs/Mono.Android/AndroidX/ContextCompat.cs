// Stand-in for AndroidX.Core.Content.ContextCompat of the AndroidX Core binding
// (Xamarin.AndroidX.Core): a drawable of the app's resources, by id.
using Android.Content;
using Android.Graphics.Drawables;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Drawable GetDrawable(Context context, int id)
        {
            return new Drawable(id);
        }
    }
}
