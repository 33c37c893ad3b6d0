/*
 * Has no payload; the message type itself is the request.
 */
namespace CalveTor.Nitrogen.Camera.Messages
{
    public class TakePictureMessage
    {
    }
}
