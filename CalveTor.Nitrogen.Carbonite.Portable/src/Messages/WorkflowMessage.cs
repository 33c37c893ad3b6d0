/*
 * Mutable workflow notification built with the empty constructor and filled through public
 * setters, so any property left unset keeps its null, false or enum default.
 */
using CalveTor.Carbon;

namespace CalveTor.Nitrogen.Carbonite.Portable.Messages
{
	public class WorkflowMessage
	{
		public WorkflowMessageType MessageType { get; set; }

		public string Message { get;set; }

		public byte[] CapturedImageData { get; set;}

		public string CapturedImagePath { get; set;}

		public string CapturedImageDataName { get;set;}

		public ValidationReport ValidationReport { get;set;}

		public bool DisplayValidationAlert { get;set;}

		public string WorkflowName { get;set;}

		public bool ShouldScrollToFirstError { get;set;}

		public WorkflowMessage()
		{
		}
	}
}
