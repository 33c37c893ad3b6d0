/*
 * Event snapshot of a finished workflow run, holding identifiers, version, name and document type
 * plus its input and output parameter dictionaries. The public parameterless constructor allows
 * property-by-property setup, while the internal one fills every property at once.
 */
using System;
using System.Collections.Generic;

namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public class WorkflowCompletedEvent
	{
		public Guid WorkflowId { get; set; }
		public Guid WorkflowInstanceId { get; set; }
		public string WorkflowName { get; set; }
		public Guid ModelPackageId { get; set; }
		public string ModelVersion { get; set; }
		public string DocumentType { get; set; }
		public Dictionary<string, object> InputParameters { get; set; }

		public Dictionary<string, object> OutputParameters { get; set; }

		public WorkflowCompletedEvent()
		{
		}

		/// <summary>
		/// Parameter order differs from property order, with package id and version first, so
		/// positional callers must follow this signature.
		/// </summary>
		internal WorkflowCompletedEvent(Guid modelPackageId, string modelVersion, Guid workflowId, Guid workflowInstanceId, string workflowName, string documentType, Dictionary<string, object> inputParameters, Dictionary<string, object> outputParameters)
		{
			WorkflowId = workflowId;
			WorkflowInstanceId = workflowInstanceId;
			WorkflowName = workflowName;
			OutputParameters = outputParameters;
			ModelPackageId = modelPackageId;
			InputParameters = inputParameters;
			ModelVersion = modelVersion;
			DocumentType = documentType;
		}
	}
}
