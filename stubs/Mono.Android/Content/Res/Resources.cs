// Stand-in for Android.Content.Res.Resources of Mono.Android: the resources a context reads, for
// what the code calls. The display is a portrait phone screen of 1080 by 1920 pixels at a density
// of 3 (the screen that Xamarin.Forms' device info reports, see HeadlessDeviceInfo); the system's
// dimensions are those of Android's own resources: the status bar is 24 dp high, the navigation
// bar 48 dp. The app's resources are not compiled into this build; each assembly's Resource class
// holds their ids.
using System;
using System.Collections.Generic;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources
    {
        /// <summary>The system's dimensions: name, id, size in dp.</summary>
        static readonly Dictionary<string, (int Id, float Dp)> SystemDimensions = new Dictionary<string, (int, float)>
        {
            ["status_bar_height"] = (0x01050010, 24f),
            ["navigation_bar_height"] = (0x01050011, 48f),
        };

        internal static Resources Current { get; } = new Resources();

        Resources()
        {
        }

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 3f };

        /// <summary>The id of a resource by name, type and package; 0 when there is none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            if (defType == "dimen" && defPackage == "android" && SystemDimensions.TryGetValue(name, out var dimension))
                return dimension.Id;
            return 0;
        }

        /// <summary>A dimension in whole pixels, rounded to the nearest.</summary>
        public int GetDimensionPixelSize(int id)
        {
            foreach (var dimension in SystemDimensions.Values)
            {
                if (dimension.Id == id)
                    return (int)(dimension.Dp * DisplayMetrics.Density + 0.5f);
            }

            throw new NotFoundException($"Resource ID #0x{id:x}");
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}
