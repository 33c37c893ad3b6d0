// Stand-in for Android.Util.Size of Mono.Android.
namespace Android.Util
{
    public class Size
    {
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }
    }
}
