/*
 * Provider command withdrawing acceptance of an assigned service request, carrying how and why it
 * was cancelled, a comment, completed carbon workflows, a link id, a definition id and a
 * verification flag. Beside the parameterless constructor there are three argument overloads, but
 * two are obsolete as errors, so the overload ending in isVerified is the only one callable with
 * arguments. Each argument overload passes request id, current location, device id and correlation
 * id to ServiceRequestCommand and then sets its own properties.
 */
using System;
using System.Collections.Generic;

using CalveTor.Neon.Common.Enums;
using CalveTor.Neon.Common.Messages.Dtos;

namespace CalveTor.Neon.Common.Messages.Commands.Provider
{
	public sealed class CancelAcceptanceOfAssignedServiceRequestCommand : ServiceRequestCommand
	{
		/// <summary>
		/// Leaves all properties at defaults: Mechanism and Reason read as NotSet, IsVerified
		/// false, and the list and comment null.
		/// </summary>
		public CancelAcceptanceOfAssignedServiceRequestCommand()
		{
		}

		/// <summary>
		/// Oldest overload, without workflows, link id or definition id; comment defaults to null
		/// here.
		/// </summary>
		[Obsolete("10/04/2017 - move to new ctor with CompletedCarbonWorkflows and PhysicalDevicePersonLinkId", true)]
		public CancelAcceptanceOfAssignedServiceRequestCommand(Guid serviceRequestId, LocationDto currentLocation,
			string deviceId, CancellationMechanism mechanism, CancellationReason reason, string comment = null,
			Guid correlationId = default(Guid))
			: base(serviceRequestId, currentLocation, deviceId, correlationId)
		{
			Mechanism = mechanism;
			Reason = reason;
			Comment = comment;
		}

		/// <summary>
		/// Same as the current overload except that IsVerified is never set and so stays false.
		/// </summary>
		[Obsolete("15/01/2018 - move to new ctor with isVerified property", true)]
		public CancelAcceptanceOfAssignedServiceRequestCommand(Guid serviceRequestId, LocationDto currentLocation,
			string deviceId, CancellationMechanism mechanism, CancellationReason reason, string comment,
			List<CompletedCarbonWorkflow> completedCarbonWorkflows, Guid physicalDevicePersonLinkId, Guid caseServiceDefinitionId,
			Guid correlationId = default(Guid))
			: base(serviceRequestId, currentLocation, deviceId, correlationId)
		{
			this.CompletedCarbonWorkflows = completedCarbonWorkflows;
			this.PhysicalDevicePersonLinkId = physicalDevicePersonLinkId;
			this.CaseServiceDefinitionId = caseServiceDefinitionId;
			Mechanism = mechanism;
			Reason = reason;
			Comment = comment;
		}

		/// <summary>
		/// isVerified has no default, so callers must pass it; only correlationId is optional.
		/// </summary>
		public CancelAcceptanceOfAssignedServiceRequestCommand(Guid serviceRequestId, LocationDto currentLocation,
			string deviceId, CancellationMechanism mechanism, CancellationReason reason, string comment,
			List<CompletedCarbonWorkflow> completedCarbonWorkflows, Guid physicalDevicePersonLinkId, Guid caseServiceDefinitionId, bool isVerified,
			Guid correlationId = default(Guid))
			: base(serviceRequestId, currentLocation, deviceId, correlationId)
		{
			this.CompletedCarbonWorkflows = completedCarbonWorkflows;
			this.PhysicalDevicePersonLinkId = physicalDevicePersonLinkId;
			this.CaseServiceDefinitionId = caseServiceDefinitionId;
			Mechanism = mechanism;
			Reason = reason;
			Comment = comment;
			IsVerified = isVerified;
		}

		
		/// <summary>
		/// The list reference is stored as passed, not copied, and a null argument stays null.
		/// </summary>
		public List<CompletedCarbonWorkflow> CompletedCarbonWorkflows { get; set; }

		
		public Guid PhysicalDevicePersonLinkId { get; set; }

		
		public Guid CaseServiceDefinitionId { get; set; }

		public CancellationMechanism Mechanism { get; set; }
		public CancellationReason Reason { get; set; }
		public string Comment { get; set; }

		public bool IsVerified { get; set; }
	}
}
