/*
 * Empty marker message with no data; its type alone carries meaning.
 */
namespace CalveTor.Nitrogen.Oxide.Contracts.Messages
{
    public class OxideUserNotAuthenticatedEvent
    {
        public OxideUserNotAuthenticatedEvent()
        {
        }
    }
}
