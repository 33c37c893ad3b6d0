/*
 * Message name constants for refreshing the workflow list and for state changes.
 */
namespace CalveTor.Nitrogen.Common
{
	public static class Messages
	{
		public const string RefreshWorkflowList = "RefreshWorkflowList";

		public const string StateChanged = "StateChanged";
	}
}
