// Stand-in for Plugin.Media.CrossMedia and Plugin.Media.Abstractions.IMedia of the
// Xam.Plugin.Media package. There is no camera here: whoever plays the device says whether one is
// there by setting IsCameraAvailable.
using System;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsCameraAvailable { get; }
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        private static readonly Lazy<MediaImplementation> Implementation = new Lazy<MediaImplementation>(() => new MediaImplementation());

        public static Abstractions.IMedia Current => Implementation.Value;
    }

    public class MediaImplementation : Abstractions.IMedia
    {
        public bool IsCameraAvailable { get; set; } = true;
    }
}
