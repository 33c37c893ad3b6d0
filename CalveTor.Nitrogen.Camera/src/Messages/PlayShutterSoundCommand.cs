/*
 * Empty message type; its type alone identifies the request.
 */
namespace CalveTor.Nitrogen.Camera.Messages
{
    public class PlayShutterSoundCommand
    {
    }
}
