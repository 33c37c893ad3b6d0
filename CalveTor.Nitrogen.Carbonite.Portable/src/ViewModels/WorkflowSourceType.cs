/*
 * Where a workflow comes from: a file or online.
 */
namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
	public enum WorkflowSourceType
	{
		File,
		Online
	}
}
