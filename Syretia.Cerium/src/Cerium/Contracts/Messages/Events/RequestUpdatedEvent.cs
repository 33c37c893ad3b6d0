using Syretia.Cerium.Contracts.Dtos;

namespace Syretia.Cerium.Contracts.Messages.Events
{
    /// <summary>
    /// The state or provider of an assistance request changed.
    /// </summary>
    public class RequestUpdatedEvent
    {
        public RequestUpdatedEvent(AssistanceRequest request)
        {
            Request = request;
        }

        public AssistanceRequest Request { get; }
    }
}
