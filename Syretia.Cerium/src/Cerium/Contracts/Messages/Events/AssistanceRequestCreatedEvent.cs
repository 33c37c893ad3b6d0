/*
 * Carries the assistance request that has just been stored locally, so subscribers can react to
 * the new request object.
 */
using Syretia.Cerium.Contracts.Dtos;

namespace Syretia.Cerium.Contracts.Messages.Events
{
    /// <summary>
    /// Cerium accepted an assistance request.
    /// </summary>
    public class AssistanceRequestCreatedEvent
    {
        public AssistanceRequestCreatedEvent(AssistanceRequest request)
        {
            Request = request;
        }

        public AssistanceRequest Request { get; }
    }
}
