/*
 * Carries the flash mode the user picked in CameraPage's action sheet.
 */
namespace CalveTor.Nitrogen.Camera.Messages
{
    public class ChangeFlashModeMessage
    {
        public ChangeFlashModeMessage(FlashMode useFlashMode)
        {
            UseFlashMode = useFlashMode;
        }

        public FlashMode UseFlashMode { get; set; }
    }
}
