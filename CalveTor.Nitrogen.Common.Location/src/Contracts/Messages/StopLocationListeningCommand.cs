/*
 * Empty message type; its type alone requests that location listening stop.
 */
namespace CalveTor.Nitrogen.Common.Location.Contracts.Messages
{
    public class StopLocationListeningCommand
    {
    }
}
