/*
 * Empty signal; CameraPage sends it when the back button is pressed.
 */
namespace CalveTor.Nitrogen.Camera.Messages
{
    public class CancelCameraMessage
    {
    }
}
