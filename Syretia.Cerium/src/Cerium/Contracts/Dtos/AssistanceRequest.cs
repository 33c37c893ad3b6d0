using System;
using Syretia.Cerium.Common;

namespace Syretia.Cerium.Contracts.Dtos
{
    /// <summary>
    /// An assistance request that Cerium accepted; BrokerageId names it in later state and cancel
    /// calls.
    /// </summary>
    public class AssistanceRequest : RequestBase
    {
        public Guid BrokerageId { get; set; }

        public Guid ServiceDefinitionId { get; set; }

        public string Title { get; set; }

        public string Reference { get; set; }

        public string CaseServiceReference { get; set; }

        public AddressLocation AssistanceLocation { get; set; }

        public DateTime? ScheduledDate { get; set; }

        public string ServiceProviderName { get; set; }

        public string ServiceProviderContactNumber { get; set; }

        public AddressLocation ServiceProviderLocation { get; set; }

        public string CompanyName { get; set; }

        /// <summary>
        /// A cancelled request, and one the provider has arrived at, are over.
        /// </summary>
        public bool IsActive => RequestStateBase.State != RequestState.Cancelled && RequestStateBase.State != RequestState.Arrived;

        public override string GetTitle() => Title;
    }
}
