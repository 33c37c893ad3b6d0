using System;
namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	/// <summary>
	/// An upload status message for one workflow item, or for no item.
	/// </summary>
	public class WorkflowItemUploadMessage
	{
		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>The type.</value>
		public WorkflowItemMessageType MessageType { get; set; }

		/// <summary>
		/// Gets or sets the carbon workflow item identifier.
		/// </summary>
		/// <value>The carbon workflow item identifier.</value>
		public Guid CarbonWorkflowItemId { get; set; }

		public WorkflowItemUploadMessage(Guid carbonWorkflowItemId, WorkflowItemMessageType type)
		{
			CarbonWorkflowItemId = carbonWorkflowItemId;
			MessageType = type;
		}

		/// <summary>
		/// With no item given, the id is Guid.Empty.
		/// </summary>
		public WorkflowItemUploadMessage(WorkflowItemMessageType type) : this(Guid.Empty, type)
		{
		}
	}
}
