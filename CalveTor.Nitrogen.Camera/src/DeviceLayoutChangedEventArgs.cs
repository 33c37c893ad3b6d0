/*
 * Event arguments carrying a width and height, set once in the constructor and read-only to
 * callers afterwards.
 */
using System;

namespace CalveTor.Nitrogen.Camera
{
    public class DeviceLayoutChangedEventArgs : EventArgs
    {
        public DeviceLayoutChangedEventArgs(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; private set; }
        public double Height { get; private set; }
    }
}
