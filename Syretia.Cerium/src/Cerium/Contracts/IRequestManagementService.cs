/*
 * Contract for assistance requests: creating one, reading the active one, cancelling, clearing
 * all, listing recent ones and creating one from a completed workflow. Creating and cancelling are
 * asynchronous and return responses. Reading, listing, clearing and workflow creation are
 * synchronous.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syretia.Cerium.Contracts.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;

namespace Syretia.Cerium.Contracts
{
    public interface IRequestManagementService
    {
        /// <summary>
        /// scheduledDate is nullable, so a request may be created without a schedule.
        /// </summary>
        Task<CreateRequestResponse> CreateRequestAssistance(RequestAssistanceActionItem actionItem,
            Guid serviceDefinitionId, string vehicleKey, AddressLocation location, DateTime? scheduledDate);

        AssistanceRequest GetActiveAssistanceRequest();

        /// <summary>
        /// Cancellation is keyed by a brokerage Guid, not by a request object.
        /// </summary>
        Task<Response> CancelRequest(Guid brokerageId);
        
        void ClearAllRequests();

        /// <summary>
        /// The count argument sets how many recent requests the caller asks for.
        /// </summary>
        List<RequestBase> GetLatestRequest(int count);
        void CreateWorkflowRequest(WorkflowCompletedEvent evt, WorkflowActionItem workflowActionItem, Vehicle selectedVehicle);
    }
}
