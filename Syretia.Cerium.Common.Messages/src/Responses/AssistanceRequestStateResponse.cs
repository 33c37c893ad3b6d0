/*
 * Reports an assistance request's state with the assigned provider and company. State defaults to
 * AwaitingAssignment, value 0, and both assignees stay null until set.
 */
using Syretia.Cerium.Common.Messages.Dtos;

namespace Syretia.Cerium.Common.Messages.Responses
{
    public sealed class AssistanceRequestStateResponse : CeriumResponse
    {
        public AssistanceRequestState State { get; set; }
        public ServiceProviderDto AssignedServiceProvider { get; set; }
        public CompanyDto AssignedCompany { get; set; }

        public AssistanceRequestStateResponse()
        {
        }

        public AssistanceRequestStateResponse(System.Guid correlationId) : base(correlationId)
        {
        }
    }
}
