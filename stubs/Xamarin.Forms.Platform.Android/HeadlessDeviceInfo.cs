// Stand-in for the Android device info of Xamarin.Forms.Platform.Android (what Forms.Init puts in
// Device.Info): a portrait phone screen of 1080 by 1920 pixels at a density of 3.
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class HeadlessDeviceInfo : DeviceInfo
    {
        const double Density = 3;
        static readonly Size Pixels = new Size(1080, 1920);

        public HeadlessDeviceInfo()
        {
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => Pixels;

        public override Size ScaledScreenSize => new Size(Pixels.Width / Density, Pixels.Height / Density);

        public override double ScalingFactor => Density;
    }
}
