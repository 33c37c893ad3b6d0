/*
 * Empty message class with no data; its type alone is the signal.
 */
namespace CalveTor.Nitrogen.Oxide.Contracts.Messages
{
    public class OxideUserAuthenticatedEvent
    {
        public OxideUserAuthenticatedEvent()
        {
        }
    }
}
