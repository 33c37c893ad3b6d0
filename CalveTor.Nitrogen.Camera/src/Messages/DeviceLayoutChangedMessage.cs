/*
 * Main page width and height, sent by CameraPage on layout changes.
 */
namespace CalveTor.Nitrogen.Camera.Messages
{
    public class DeviceLayoutChangedMessage
    {
        public double Width { get; set; }
        public double Height { get; set; }
    }
}
