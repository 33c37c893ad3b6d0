/*
 * Empty message Oxide sends periodically while an access token is present.
 */
namespace CalveTor.Nitrogen.Oxide.Contracts.Messages
{
    public class OxideUserHasValidTokenEvent
    {
        public OxideUserHasValidTokenEvent()
        {
        }
    }
}
