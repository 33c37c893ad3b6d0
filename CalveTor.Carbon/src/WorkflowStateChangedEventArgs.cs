using System;

namespace CalveTor.Carbon
{
	/// <summary>
	/// Arguments for the State Change event.
	/// </summary>
	public class WorkflowStateChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WorkflowStateChangedEventArgs"/> class.
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		/// <param name="serializedState">State of the serialized.</param>
		public WorkflowStateChangedEventArgs(WorkflowStateChangeType typeOfChange, string serializedState)
		{
			// The timestamp is taken when the arguments are created, in local time with its
			// offset, not when the event is handled.
			SerializedState = serializedState;
			TypeOfChange = typeOfChange;
			DateOfChange = DateTimeOffset.Now;
		}

		/// <summary>
		/// Gets the state of the serialized.
		/// </summary>
		/// <value>
		/// The state of the serialized.
		/// </value>
		public string SerializedState { get; }

		public DateTimeOffset DateOfChange { get; }

		/// <summary>
		/// What updated the workflow.
		/// </summary>
		public WorkflowStateChangeType TypeOfChange { get; }
	}
}
