/*
 * Empty message class; Oxide sends it periodically when no access token is held.
 */
namespace CalveTor.Nitrogen.Oxide.Contracts.Messages
{
    public class NoOxideUserTokenEvent
    {
        public NoOxideUserTokenEvent()
        {
        }
    }
}
