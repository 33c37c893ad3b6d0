/*
 * Carries a single flash mode, given to the constructor as UsingFlashMode.
 */
namespace CalveTor.Nitrogen.Camera.Messages
{
    public class FlashModeChangedMessage
    {
        public FlashModeChangedMessage(FlashMode usingFlashMode)
        {
            UsingFlashMode = usingFlashMode;
        }

        public FlashMode UsingFlashMode { get; set; }
    }
}
