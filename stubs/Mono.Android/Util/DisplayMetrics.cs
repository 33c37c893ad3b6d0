// Stand-in for Android.Util.DisplayMetrics of Mono.Android: the size and density of the display
// (see Resources).
namespace Android.Util
{
    public class DisplayMetrics
    {
        public float Density { get; internal set; }

        public int HeightPixels { get; internal set; }

        public int WidthPixels { get; internal set; }
    }
}
