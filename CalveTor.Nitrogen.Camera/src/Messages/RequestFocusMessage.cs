/*
 * Has no payload; receiving it is the whole signal.
 */
namespace CalveTor.Nitrogen.Camera.Messages
{
    public class RequestFocusMessage
    {
    }
}
