/*
 * Carries option names CameraPage lists in an action sheet, then parses the choice to FlashMode.
 */
namespace CalveTor.Nitrogen.Camera.Messages
{
    public class RequestFlashModeMessage
    {
        public RequestFlashModeMessage(string[] flashModeOptions)
        {
            FlashModeOptions = flashModeOptions;
        }

        public string[] FlashModeOptions { get; set; }
    }
}
