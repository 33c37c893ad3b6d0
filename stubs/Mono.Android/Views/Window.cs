// Stand-in for Android.Views.Window and its flags, of Mono.Android: an activity's window keeps its
// flags in its attributes, as on Android.
using System;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x80,
        Fullscreen = 0x400,
        TranslucentStatus = 0x4000000,
        DrawsSystemBarBackgrounds = int.MinValue,
    }

    public class WindowManagerLayoutParams
    {
        public WindowManagerFlags Flags { get; set; }
    }

    public class Window
    {
        public WindowManagerLayoutParams Attributes { get; } = new WindowManagerLayoutParams();

        /// <summary>Sets the flags of the mask to their value in flags; the others stay.</summary>
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
            Attributes.Flags = (Attributes.Flags & ~mask) | (flags & mask);
        }

        public void AddFlags(WindowManagerFlags flags)
        {
            SetFlags(flags, flags);
        }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3,
    }

    public class Display
    {
        public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;
    }
}
