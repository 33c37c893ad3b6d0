/*
 * Provider command completing a service request, carrying whether completion was forced, the
 * completed carbon workflows, a link id, a definition id, the completion mechanism and reason, a
 * comment and a verification flag. Besides the parameterless constructor there are four argument
 * overloads; three are obsolete as errors, leaving the one with isVerified as the only callable
 * one. Each argument overload forwards request id, current location, device id and correlation id
 * to ServiceRequestCommand and then copies the rest into properties.
 */
using System;
using System.Collections.Generic;

using CalveTor.Neon.Common.Messages.Dtos;
using CalveTor.Neon.Common.Enums;

namespace CalveTor.Neon.Common.Messages.Commands.Provider
{
	public class CompleteServiceRequestCommand : ServiceRequestCommand
	{
		/// <summary>
		/// Leaves every property at its default: IsForceCompleted and IsVerified false, Mechanism
		/// and Reason NotSet, and the list and comment null.
		/// </summary>
		public CompleteServiceRequestCommand()
		{
		}

		/// <summary>
		/// Oldest overload: mechanism, reason and comment are not taken, so they stay NotSet and
		/// null.
		/// </summary>
		[Obsolete("24/03/2017 - move to new ctor with completionReason,Mechanism and comment ", true)]
		public CompleteServiceRequestCommand(Guid caseServiceDefinitionId, Guid physicalDevicePersonLinkId,
			List<CompletedCarbonWorkflow> completedCarbonWorkflows, bool isForceCompleted,
			Guid serviceRequestId, LocationDto currentLocation, string deviceId, Guid correlationId = default(Guid))
			: base(serviceRequestId, currentLocation, deviceId, correlationId)
		{
			this.IsForceCompleted = isForceCompleted;
			this.CompletedCarbonWorkflows = completedCarbonWorkflows;
			this.PhysicalDevicePersonLinkId = physicalDevicePersonLinkId;
			this.CaseServiceDefinitionId = caseServiceDefinitionId;
		}

		[Obsolete("15/01/2018 - move to new ctor with isVerified property", true)]
		public CompleteServiceRequestCommand(Guid caseServiceDefinitionId, Guid physicalDevicePersonLinkId,
			List<CompletedCarbonWorkflow> completedCarbonWorkflows, bool isForceCompleted,
			CompletionMechanism mechanism, CompletionReason reason, string comment,
			Guid serviceRequestId, LocationDto currentLocation, string deviceId, Guid correlationId = default(Guid))
			: base(serviceRequestId, currentLocation, deviceId, correlationId)
		{
			this.IsForceCompleted = isForceCompleted;
			this.CompletedCarbonWorkflows = completedCarbonWorkflows;
			this.PhysicalDevicePersonLinkId = physicalDevicePersonLinkId;
			this.CaseServiceDefinitionId = caseServiceDefinitionId;
			this.Mechanism = mechanism;
			this.Reason = reason;
			this.Comment = comment;
		}

		/// <summary>
		/// Takes the base fields first and requires correlationId, unlike the other overloads where
		/// it is optional and last.
		/// </summary>
		[Obsolete("15/01/2018 - move to new ctor with isVerified property", true)]
		public CompleteServiceRequestCommand(Guid serviceRequestId, LocationDto currentLocation,
			string deviceId, Guid correlationId, bool isForceCompleted,
			List<CompletedCarbonWorkflow> completedCarbonWorkflows, Guid physicalDevicePersonLinkId, Guid caseServiceDefinitionId,
			CompletionMechanism mechanism, CompletionReason reason, string comment)
			: base(serviceRequestId, currentLocation, deviceId, correlationId)
		{
			this.IsForceCompleted = isForceCompleted;
			this.CompletedCarbonWorkflows = completedCarbonWorkflows;
			this.PhysicalDevicePersonLinkId = physicalDevicePersonLinkId;
			this.CaseServiceDefinitionId = caseServiceDefinitionId;
			this.Mechanism = mechanism;
			this.Reason = reason;
			this.Comment = comment;
		}

		/// <summary>
		/// Current overload: isVerified follows comment and precedes serviceRequestId, and only
		/// correlationId is optional.
		/// </summary>
		public CompleteServiceRequestCommand(Guid caseServiceDefinitionId, Guid physicalDevicePersonLinkId,
			List<CompletedCarbonWorkflow> completedCarbonWorkflows, bool isForceCompleted,
			CompletionMechanism mechanism, CompletionReason reason, string comment, bool isVerified,
			Guid serviceRequestId, LocationDto currentLocation, string deviceId, Guid correlationId = default(Guid))
			: base(serviceRequestId, currentLocation, deviceId, correlationId)
		{
			this.IsForceCompleted = isForceCompleted;
			this.CompletedCarbonWorkflows = completedCarbonWorkflows;
			this.PhysicalDevicePersonLinkId = physicalDevicePersonLinkId;
			this.CaseServiceDefinitionId = caseServiceDefinitionId;
			this.Mechanism = mechanism;
			this.Reason = reason;
			this.Comment = comment;
			this.IsVerified = isVerified;
		}

		/// <summary>
		/// Stored as given; nothing in this class ties it to Mechanism or Reason.
		/// </summary>
		public bool IsForceCompleted { get; set; }

		/// <summary>
		/// The list reference is stored as passed, not copied.
		/// </summary>
		public List<CompletedCarbonWorkflow> CompletedCarbonWorkflows { get; set; }

		public Guid PhysicalDevicePersonLinkId { get; set; }

		public Guid CaseServiceDefinitionId { get; set; }

		public CompletionMechanism Mechanism { get; set; }
		public CompletionReason Reason { get; set; }
		public string Comment { get; set; }

		public bool IsVerified { get; set; }
	}
}
